/*
 * Each test places an enemy wave or the boss into the level scene that SceneTest loads, runs
 * frames, and reads positions, sprites, score text and clones found by name. StepDodging stands in
 * for every plain step where hostile blasts are in play, so Goku is not hurt or killed partway
 * through a test about the enemies. Time windows are measured by adding Time.deltaTime in loops,
 * so the bounds depend on game time rather than on exact frame counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Enemy waves, killing them, and the boss
public class EnemyTests : SceneTest
{
    // Only the enemies that a test places
    public EnemyTests()
    {
        // Stopping the controller's coroutines keeps the scene from adding its own waves, so
        // counts of blasts, explosions and power-ups come only from what a test places.
        Game.StopAllCoroutines();
    }

    /// <summary>
    /// Placing this prefab at a target's position gives a hit without aiming the mouse.
    /// </summary>
    static GameObject GokuShot => Goku.shot;

    // Removes the enemies' and the boss's ki blasts before they reach Goku
    static void StepDodging()
    {
        Engine.Step();
        // The counting loops read the clones right after this call and still find the blasts of
        // the latest frame. This means the destroyed clones remain findable until the next step,
        // and each blast is counted once.
        foreach (GameObject shot in All("Enemy Ki Blast(Clone)").Concat(All("Boss Ki Blast(Clone)")))
            Object.Destroy(shot);
    }

    [Fact]
    public void EnemyAFliesInStaysAndGoesWithItsEnemies()
    {
        GameObject wave = Place(Game.enemyTypes[0], new Vector3(0, 1, 15.1f));
        Engine.Run(4);
        float z = wave.transform.position.z;
        // The wave enters from z 15.1, the depth where the controller spawns A waves, and must
        // have slowed to a stop between 1.9 and 10 within 4 s.
        Assert.InRange(z, 1.9f, 10);
        Engine.Run(1);
        Assert.Equal(z, wave.transform.position.z);

        for (int i = 0; i < 5; ++i)
            Object.Destroy(wave.transform.GetChild(i).gameObject);
        // With all five enemies gone, the wave object itself must be gone within 0.1 s; == null
        // uses Unity's overloaded comparison for destroyed objects.
        Engine.Run(0.1f);
        Assert.True(wave == null);
    }

    [Fact]
    public void EnemyBSweepsFiresAtTheCentreThenSettlesAndFiresOn()
    {
        GameObject wave = Place(Game.enemyTypes[1], new Vector3(0, 1, 8));
        float minX = 0, maxX = 0;
        int shots = 0;
        // About 16.6 s covers the sweep out to both sides and back. No blast is allowed in the
        // first 9 s, and between 5 and 11 may come in all.
        for (float t = 0; t < 16.6f; t += Time.deltaTime)
        {
            StepDodging();
            minX = System.Math.Min(minX, wave.transform.position.x);
            maxX = System.Math.Max(maxX, wave.transform.position.x);
            shots += All("Enemy Ki Blast(Clone)").Length;
            Assert.True(t > 9 || shots == 0);
        }
        // Exact equality means the sweep reaches x -20 and 20 exactly, not just near them.
        Assert.Equal((-20, 20), (minX, maxX));
        Assert.InRange(shots, 5, 11);
        Vector3 settled = wave.transform.position;
        Assert.InRange(settled.x, -2.5f, 2.5f);

        for (float t = 0; t < 3; t += Time.deltaTime)
        {
            StepDodging();
            shots += All("Enemy Ki Blast(Clone)").Length;
        }
        // Three more seconds must add at least one blast beyond the sweep's total while the wave
        // stays exactly where it settled.
        Assert.True(shots > 10);
        Assert.True(wave.transform.position == settled);
    }

    [Fact]
    public void KiBlastKillsAnEnemyThatFallsAndExplodesOnTheGround()
    {
        GameObject wave = Place(Game.enemyTypes[0], new Vector3(0, 1, 10));
        // One step lets the wave create its enemies before child 0 is read.
        Engine.Step();
        GameObject enemy = wave.transform.GetChild(0).gameObject;
        GameObject shot = Place(GokuShot, enemy.transform.position);
        Engine.Run(0.1f);
        Assert.True(shot == null);
        Assert.Equal(enemy.GetComponent<EnemyDeath>().DeathSprite, enemy.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("Score: 10", Text("Score Text"));
        // Each kill scores 10 and leaves the rest of the wave alive: 5 - 1 = 4.
        Assert.Equal(4, wave.GetComponent<EnemyA>().GetWaveEnemyAlive());
        Assert.True(RunUntil(() => enemy == null, 1));
        Assert.Single(All("Explosion(Clone)"));
    }

    [Fact]
    public void LastEnemyOfAWaveDropsOnePowerUpAndTheBonus()
    {
        GameObject wave = Place(Game.enemyTypes[0], new Vector3(0, 1, 10));
        Engine.Step();
        var enemies = wave.transform.GetComponentsInChildren(typeof(EnemyDeath)).Cast<EnemyDeath>().ToArray();
        // GotKilled is called directly, so no blasts or positions are involved.
        for (int i = 0; i < 4; ++i)
            enemies[i].GotKilled();
        Assert.Empty(All("Power Up(Clone)"));
        Assert.Equal("Score: 40", Text("Score Text"));
        enemies[4].GotKilled();
        Assert.Single(All("Power Up(Clone)"));
        // Five kills at 10 give 50; the extra 50 comes from clearing the wave.
        Assert.Equal("Score: 100", Text("Score Text"));
        // Killing an already dead enemy again must not drop a second power-up.
        enemies[4].GotKilled();
        Assert.Single(All("Power Up(Clone)"));
    }

    [Fact]
    public void BossFallsToKiBlastsOnlyWhileItsBallsAreDown()
    {
        // The positions match where GameTests expects the controller to put the boss and its life
        // bar.
        GameObject boss = Place(Game.boss, new Vector3(0, 10, 5));
        GameObject lifeBar = Place(Game.bossLifeBar, new Vector3(0, 2.6f, 0));
        // The balls are found by tag after placing the boss.
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Shenron Balls");
        int shots = 0;
        for (float t = 0; t < 3.6f; t += Time.deltaTime)
        {
            StepDodging();
            shots += All("Boss Ki Blast(Clone)").Length;
            Assert.True(t > 2.9f || shots == 0);
        }
        // Exactly two boss blasts come in 3.6 s, none in the first 2.9 s. By then the boss has
        // come down to y 1.7 or lower, and the balls show red.
        Assert.Equal(2, shots);
        Assert.True(boss.transform.position.y <= 1.7f);
        Assert.Equal(Color.red, balls[0].GetComponent<SpriteRenderer>().color);

        // Vulnerable for 5 s once every ball is down
        foreach (GameObject ball in balls)
            Place(GokuShot, ball.transform.position);
        StepDodging();
        Assert.DoesNotContain(balls, ball => ball.activeSelf);
        Assert.Equal(balls.Length, All("Explosion(Clone)").Length);
        Place(GokuShot, boss.transform.position);
        StepDodging();
        // One hit while the balls are down removes one life bar child, leaving 14, and scores 500.
        Assert.Equal(14, lifeBar.transform.childCount);
        Assert.Equal("Score: 500", Text("Score Text"));
        bool flashed = false;
        for (float t = 0; t < 5; t += Time.deltaTime)
        {
            StepDodging();
            flashed |= boss.GetComponent<SpriteRenderer>().color.Equals(Color.red);
        }
        Assert.True(flashed);
        // After the 5 s the boss must have flashed red and all balls are back up.
        Assert.All(balls, ball => Assert.True(ball.activeSelf));
        Place(GokuShot, boss.transform.position);
        StepDodging();
        // A hit while the balls are up leaves the life bar at 14.
        Assert.Equal(14, lifeBar.transform.childCount);

        foreach (GameObject ball in balls)
            Place(GokuShot, ball.transform.position);
        StepDodging();
        // Fourteen hits empty the bar; the extra step after the loop lets the boss and bar be
        // removed.
        for (int i = 0; i < 14; ++i)
        {
            Place(GokuShot, boss.transform.position);
            StepDodging();
        }
        Engine.Step();
        Assert.True(boss == null && lifeBar == null);
        Assert.Single(All("Big Explosion(Clone)"));
        Assert.Equal("Game Over!", Text("Game Over Text"));
    }
}
