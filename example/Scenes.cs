/*
 * Register gives SceneManager one build method per scene, in build order. SceneManager runs that
 * method when the scene loads and before any Start, so every field set here is in place when the
 * scripts start. BuildMenu wires four buttons to Menu methods on two canvases. BuildGame lays out
 * the camera, scenery and bounds, builds the MakePrefab objects for shots, waves, the boss and
 * explosions, and hands them to GameController and PlayerController. Click lets the host press a
 * button by its name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds the Main Menu and the game scene in code, as Unity's scenes and prefabs
// would hold them. Art, materials and sounds are blank placeholders.
public static class Scenes
{
    public static void Register()
    {
        // The order is the build index: the host loads index 0, so the Main Menu must stay first,
        // while Game is loaded by name.
        SceneManager.AddScene("Main Menu", BuildMenu);
        SceneManager.AddScene("Game", BuildGame);
    }

    // Clicks the button of that name, only while it and the canvas it is on are enabled
    public static bool Click(string name)
    {
        // Only the menu scene holds buttons (Start, Exit, Yes and No); BuildGame adds none, so
        // every click fails in the Game scene.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        // GetComponentInParent starts at the button's own object, so the canvas checked is the
        // nearest one above it. Yes and No give false while the Quit Menu canvas is disabled.
        if (button == null || !button.enabled || !button.GetComponentInParent<Canvas>().enabled)
            return false;
        button.onClick();
        return true;
    }

    static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, GameObject parent = null)
    {
        var obj = new GameObject(name) { tag = tag };
        // The parent is set before the position, so the position given is in world space. For
        // example, an HP icon at (-2.6, 2.5, 0) under Goku HP at (-3, 2.5, 0) stores the local
        // position (0.4, 0, 0).
        obj.transform.parent = parent?.transform;
        obj.transform.position = position;
        return obj;
    }

    static void BuildMenu()
    {
        Menu menu = Make("Menu").AddComponent<Menu>();
        GameObject mainCanvas = Make("Menu Canvas");
        mainCanvas.AddComponent<Canvas>();
        GameObject quitCanvas = Make("Quit Menu");
        menu.quitMenu = quitCanvas.AddComponent<Canvas>();
        menu.startGameText = MakeButton("Start", mainCanvas, menu.StartGame);
        menu.exitText = MakeButton("Exit", mainCanvas, menu.ExitPress);
        MakeButton("Yes", quitCanvas, menu.ExitGame);
        MakeButton("No", quitCanvas, menu.NoPress);
    }

    static Button MakeButton(string name, GameObject canvas, System.Action onClick)
    {
        // The button is a child of the canvas object, which is what lets Click find that canvas
        // through GetComponentInParent.
        Button button = Make(name, parent: canvas).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    static void BuildGame()
    {
        // The camera behind Goku: the aim point 10 units in lies among the enemies
        GameObject camera = Make("Main Camera", "MainCamera", new Vector3(0, 0, -5));
        camera.AddComponent<Camera>();
        camera.AddComponent<PerlinShake>();

        // Scenery
        GameObject background = Make("Background", "Background", new Vector3(0, 5, 30));
        background.AddComponent<Renderer>().material = new Material();
        background.AddComponent<BGScroller>().scrollSpeed = 0.1f;
        var ground = new Material();
        Make("Ground Top", "Ground Top", new Vector3(0, -2, 5)).AddComponent<Renderer>().material = ground;
        Make("Ground Bottom", "Ground Bottom", new Vector3(0, -2, 20)).AddComponent<Renderer>().material = ground;

        GameObject explosion = MakeExplosion("Explosion", 0.5f);
        GameObject groundObject = Make("Ground", "Ground", new Vector3(0, -3, 5));
        // The box spans x -25..25, y -4..-2 and z -17..27. A unit box centred at y -2 overlaps it,
        // since |(-2) - (-3)| = 1 is under (1 + 2) / 2 = 1.5.
        groundObject.AddComponent<BoxCollider>().size = new Vector3(50, 2, 44);
        groundObject.AddComponent<DamageOnContact>().enemyExplosion = explosion;
        GameObject playArea = Make("Boundary", "Untagged", new Vector3(0, 2, 5));
        // The box spans x -25..25, y -10..14 and z -17..27. When an object crosses out of it, they
        // stop overlapping, and the physics step then sends OnTriggerExit to both while both are
        // active.
        playArea.AddComponent<BoxCollider>().size = new Vector3(50, 24, 44);
        playArea.AddComponent<DestroyByBoundary>();

        // Prefabs
        GameObject gokuShot = MakeShot("Goku Ki Blast", 15);
        gokuShot.AddComponent<DestroyByContact>();
        GameObject powerUp = Make("Power Up", "PowerUp").MakePrefab();
        powerUp.AddComponent<BoxCollider>();
        powerUp.AddComponent<Mover>();
        GameObject pickUpSound = Make("Power Up Sound").MakePrefab();
        pickUpSound.AddComponent<AudioSource>();
        powerUp.AddComponent<PowerUpSound>().zPowerUpSound = pickUpSound;

        // Enemy A gets no shot, so MakeWave gives its enemies no weapon. Enemy B's five enemies
        // all share one shot object that moves at speed 5.
        GameObject enemyA = MakeWave("Enemy A", powerUp, explosion, null);
        enemyA.AddComponent<EnemyA>().speed = 4;
        GameObject enemyB = MakeWave("Enemy B", powerUp, explosion, MakeShot("Enemy Ki Blast", 5));
        enemyB.AddComponent<EnemyB>();

        // The boss, its dragon balls and its life bar
        GameObject boss = Make("Boss", "Boss").MakePrefab();
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        Boss bossScript = boss.AddComponent<Boss>();
        bossScript.enemyExplosion = explosion;
        bossScript.bigFinalExplosion = MakeExplosion("Big Explosion", 1.5f);
        AddWeapon(boss, MakeShot("Boss Ki Blast", 6));
        // The seven balls sit 2π/7 apart (about 51.4°) on a circle of radius 2.5 around the boss,
        // 1 unit nearer the camera. Ball i = 0 is at (2.5, 0, -1), and ball i = 1 is at about
        // (1.56, 1.95, -1).
        for (int i = 0; i < 7; ++i)
        {
            float angle = i * 2 * System.MathF.PI / 7;
            GameObject ball = Make("Dragon Ball", "Shenron Balls", new Vector3(2.5f * System.MathF.Cos(angle), 2.5f * System.MathF.Sin(angle), -1), boss);
            ball.AddComponent<SpriteRenderer>();
            ball.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
            ball.AddComponent<BossBall>().explosion = explosion;
        }
        GameObject lifeBar = Make("Boss Life Bar", "BossLifeBar").MakePrefab();
        // The fifteen segments are 0.2 apart at x = i·0.2 - 1.4, running from -1.4 (i = 0) to 1.4
        // (i = 14), so the bar is centred.
        for (int i = 0; i < 15; ++i)
            Make("Life", "Untagged", new Vector3(i * 0.2f - 1.4f, 0, 0), lifeBar).AddComponent<SpriteRenderer>();

        // The game controller with its texts
        GameObject controller = Make("Game Controller", "GameController", new Vector3(0, 0, 8));
        GameController game = controller.AddComponent<GameController>();
        controller.AddComponent<Fading>();
        game.enemyTypes = new[] { enemyA, enemyB };
        game.boss = boss;
        game.bossLifeBar = lifeBar;
        game.survivalTimer = 10;
        game.spawnValues = new Vector3(3, 2.5f, 0);
        game.spawnAWait = 3;
        game.spawnBWait = 4;
        game.startWait = 1;
        game.bossTimeWait = 2;
        game.scoreText = Make("Score Text").AddComponent<GUIText>();
        game.gameOverText = Make("Game Over Text").AddComponent<GUIText>();
        game.goBackToMenuText = Make("Back To Menu Text").AddComponent<GUIText>();
        game.bossBG = new Material { name = "Boss Sky" };
        game.bossGround = new Material { name = "Boss Ground" };

        // Goku's HP icons, lit by his level
        GameObject hp = Make("Goku HP", "Goku HP", new Vector3(-3, 2.5f, 0));
        for (int i = 0; i < 3; ++i)
            Make("HP Icon", "Untagged", new Vector3(-3 + i * 0.4f, 2.5f, 0), hp).SetActive(false);

        // Goku
        GameObject goku = Make("Goku", "Player");
        goku.AddComponent<Rigidbody>().useGravity = false;
        goku.AddComponent<BoxCollider>();
        goku.AddComponent<AudioSource>();
        var idle = new Sprite { name = "Goku Idle" };
        Make("Goku Sprite", "Goku Sprite", parent: goku).AddComponent<SpriteRenderer>().sprite = idle;
        Make("Shadow", "Untagged", new Vector3(0, -1.95f, 0), goku).AddComponent<Shadow>();
        PlayerController player = goku.AddComponent<PlayerController>();
        player.speed = 5;
        player.boundary = new Boundary { xMin = -3.5f, xMax = 3.5f, yMin = -2, yMax = 2.5f };
        player.shot = gokuShot;
        player.shotSpawns = new[] { Make("Shot Spawn", "Untagged", new Vector3(0, 0, 0.25f), goku).transform, null, null };
        player.fireRate = 0.25f;
        player.playerLevel = 1;
        player.idleSprite = idle;
        player.upgradeSprite = new Sprite { name = "Goku Upgrade" };
        player.deadSprite = new Sprite { name = "Goku Dead" };
        player.lightsUp = Make("Lights Up").MakePrefab();
        player.lightsUp.AddComponent<SpriteRenderer>();
    }

    // A wave of five enemies, each able to die, hurt Goku and, given a shot, fire at him
    static GameObject MakeWave(string tag, GameObject powerUp, GameObject explosion, GameObject shot)
    {
        // Make(tag) leaves the wave object itself Untagged. Only its five children carry the tag,
        // at x = i·1.5 - 3, that is -3, -1.5, 0, 1.5 and 3, and they share one death sprite
        // object.
        GameObject wave = Make(tag).MakePrefab();
        var deathSprite = new Sprite { name = tag + " Dead" };
        for (int i = 0; i < 5; ++i)
        {
            GameObject enemy = Make(tag + " Enemy", tag, new Vector3(i * 1.5f - 3, 0, 0), wave);
            enemy.AddComponent<SpriteRenderer>();
            enemy.AddComponent<BoxCollider>();
            EnemyDeath death = enemy.AddComponent<EnemyDeath>();
            death.powerUp = powerUp;
            death.DeathSprite = deathSprite;
            death.scoreValue = 10;
            enemy.AddComponent<DamageOnContact>().enemyExplosion = explosion;
            if (shot != null)
                AddWeapon(enemy, shot);
        }
        return wave;
    }

    static void AddWeapon(GameObject owner, GameObject shot)
    {
        WeaponController weapon = owner.AddComponent<WeaponController>();
        weapon.shot = shot;
        // The spawn point sits 0.6 units nearer the camera than its owner, in world space: an
        // enemy at (1.5, 0, 0) gets one at (1.5, 0, -0.6).
        weapon.shotSpawn = Make("Shot Spawn", "Untagged", owner.transform.position + new Vector3(0, 0, -0.6f), owner).transform;
    }

    // A ki blast that flies forward
    static GameObject MakeShot(string tag, float speed)
    {
        GameObject shot = Make(tag, tag).MakePrefab();
        shot.AddComponent<Rigidbody>().useGravity = false;
        shot.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        shot.AddComponent<Mover>().speed = speed;
        return shot;
    }

    // An explosion whose animation calls DestroyExplosion's Destroy at its end
    static GameObject MakeExplosion(string name, float length)
    {
        GameObject explosion = Make(name).MakePrefab();
        explosion.AddComponent<DestroyExplosion>();
        Animation animation = explosion.AddComponent<Animation>();
        // The Animation starts its timer at Start, so an explosion's Destroy message comes
        // clipLength seconds later: 0.5 s, or 1.5 s for the big one.
        animation.clipLength = length;
        animation.functionName = "Destroy";
        return explosion;
    }
}
