/*
 * The tests drive Goku through the Input axes, the Fire1 button and the mouse. They place
 * power-ups and hostile blasts at his position and check his position, level, HP icons and score.
 * LevelUp and Icons are used together throughout, since each level shows one HP icon.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Goku: moving, firing, power-ups, getting hurt and the ground
public class GokuTests : SceneTest
{
    /// <summary>
    /// Counts the HP icons, which the assertions expect to equal Goku's level.
    /// </summary>
    static int Icons() => All("HP Icon").Length;

    [Fact]
    public void AxesMoveGokuInsideTheBoundary()
    {
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.4f);
        // Full axes for 0.4 s move him 2 units on each axis, or 5 units a second; facing right
        // sets flipX.
        Assert.True(Goku.transform.position == new Vector3(2, 2, 0));
        Assert.True(Goku.GetComponentInChildren<SpriteRenderer>().flipX);

        Engine.Run(2);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 0);
        Engine.Step();
        // After 2 more seconds he is held at x 3.5 and y 2.5, the edge of his area.
        Assert.True(Goku.transform.position == new Vector3(3.5f, 2.5f, 0));
    }

    [Fact]
    public void Fire1ShootsAsManyBlastsAsHisLevelAtTheMouse()
    {
        // The centre of the screen maps to the camera's own x and y, so the blast flies straight
        // along z from x 0.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetButton("Fire1", true);
        Engine.Step();
        GameObject shot = All("Goku Ki Blast(Clone)").Single();
        Engine.Run(0.2f);
        // Holding Fire1 for another 0.2 s must not fire again.
        Assert.Single(All("Goku Ki Blast(Clone)"));
        // The blast starts at z 0.25 and moves 15 units a second: 0.25 + 15 × 0.2 = 3.25.
        Assert.True(shot.transform.position == new Vector3(0, 0, 0.25f + 15 * 0.2f));

        Input.SetButton("Fire1", false);
        LevelUp();
        // The 0.3 s pause lets the fire delay pass before the two-blast volley.
        Engine.Run(0.3f);
        Input.SetButton("Fire1", true);
        Engine.Step();
        // Only blasts near the spawn (z below 1) count; at level 2 they leave from x -0.5 and 0.5.
        var shots = All("Goku Ki Blast(Clone)").Where(s => s.transform.position.z < 1).Select(s => s.transform.position.x).OrderBy(x => x);
        Assert.Equal(new[] { -0.5f, 0.5f }, shots);
    }

    [Fact]
    public void PowerUpDriftsAwayOrLevelsGokuUp()
    {
        Goku.transform.position = new Vector3(-4, 3, 0);
        GameObject drifting = Place(PowerUp, new Vector3(4, 3, 8));
        Engine.Run(2.5f);
        // Goku is moved aside so the power-up misses him. After 2.5 s it is halfway from (4, 3, 8)
        // to the origin, and it is gone by 5.1 s.
        Assert.True(drifting.transform.position == new Vector3(2, 1.5f, 3));
        Engine.Run(2.6f);
        Assert.True(drifting == null);

        LevelUp();
        Assert.Equal(2, Goku.GetPlayerLevel());
        Assert.Equal("Score: 50", Text("Score Text"));
        Assert.Equal(2, Icons());
        Assert.NotNull(Goku.shotSpawns[1]);
        Assert.Single(All("Lights Up(Clone)"));
        Assert.Single(All("Power Up Sound(Clone)"));
        // The light-up effect lasts less than 1.6 s.
        Engine.Run(1.6f);
        Assert.Empty(All("Lights Up(Clone)"));
    }

    [Fact]
    public void LevelStopsAtThreeButPowerUpsStillScore()
    {
        LevelUp();
        LevelUp();
        LevelUp();
        Assert.Equal(3, Goku.GetPlayerLevel());
        Assert.Equal(3, Icons());
        // Three power-ups score 3 × 50 = 150 even though the level stops at 3.
        Assert.Equal("Score: 150", Text("Score Text"));
    }

    [Fact]
    public void EnemyBlastTakesALevelThenKillsGoku()
    {
        // The blast prefab is taken from the B wave's weapon controller.
        GameObject shot = Game.enemyTypes[1].transform.GetComponentInChildren<WeaponController>().shot;
        LevelUp();
        Place(shot, Goku.transform.position);
        Engine.Step();
        Assert.Equal(1, Goku.GetPlayerLevel());
        Assert.Equal(1, Icons());
        // The blast costs a level and the sprite starts blinking within 0.2 s.
        Assert.True(RunUntil(() => !GameObject.FindWithTag("Goku Sprite").GetComponent<SpriteRenderer>().enabled, 0.2f));

        // Invincible for 2 s
        Place(shot, Goku.transform.position);
        Engine.Step();
        Assert.Equal(1, Goku.GetPlayerLevel());
        Engine.Run(2);
        Assert.True(GameObject.FindWithTag("Goku Sprite").GetComponent<SpriteRenderer>().enabled);

        // Once the 2 s are over and the sprite is steady again, the next blast costs his last
        // level.
        Place(shot, Goku.transform.position);
        Engine.Run(0.2f);
        Assert.Equal(0, Goku.GetPlayerLevel());
        Assert.Equal(Goku.deadSprite, Goku.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.True(Goku.transform.position.y < -0.1f);
        Assert.Equal("Game Over!", Text("Game Over Text"));
    }

    [Fact]
    public void BossBlastKillsGokuAtOnce()
    {
        LevelUp();
        LevelUp();
        // One boss blast takes Goku from level 3 straight to 0.
        Place(Game.boss.GetComponent<WeaponController>().shot, Goku.transform.position);
        Engine.Run(0.1f);
        Assert.Equal(0, Goku.GetPlayerLevel());
        Assert.Equal(0, Icons());
        Assert.Equal("Game Over!", Text("Game Over Text"));
    }

    [Fact]
    public void GroundShakesTheCameraTakesALevelThenKillsGoku()
    {
        Transform camera = Camera.main.transform;
        LevelUp();
        Input.SetAxis("Vertical", -1);
        // Holding down drives him into the ground, which costs a level within 1 s.
        Assert.True(RunUntil(() => Goku.GetPlayerLevel() == 1, 1));
        float y = Goku.transform.position.y;
        Engine.Step();
        Assert.True(Goku.transform.position.y > y + 1);
        Assert.False(camera.position == new Vector3(0, 0, -5));
        Input.SetAxis("Vertical", 0);
        Engine.Run(0.5f);
        // The hit knocks him up more than 1 unit in one frame and shakes the camera, which is back
        // at (0, 0, -5) within 0.5 s.
        Assert.True(camera.position == new Vector3(0, 0, -5));

        Input.SetAxis("Vertical", -1);
        // Touching the ground again at level 1 destroys him with an explosion.
        Assert.True(RunUntil(() => Goku == null, 1));
        Assert.Single(All("Explosion(Clone)"));
        Assert.Equal("Game Over!", Text("Game Over Text"));
    }
}
