/*
 * The level's scenery is checked through what the scripts leave behind: texture offsets, object
 * positions and object lifetimes.
 */
using UnityEngine;
using Xunit;

// The background, the shadow, the play area, explosions and the camera shake's test box
public class SceneryTests : SceneTest
{
    [Fact]
    public void SceneryScrollsFollowsCleansUpAndShakes()
    {
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        // The background's texture scrolls at 0.1 per second of game time.
        Assert.Equal(Time.time * 0.1f, GameObject.FindWithTag("Background").GetComponent<Renderer>().material.mainTextureOffset.y);
        // The shadow stays at y -1.95 while Goku moves up.
        Assert.Equal(-1.95f, GameObject.Find("Shadow").transform.position.y);

        GameObject shot = Place(Goku.shot, new Vector3(0, 0, 26));
        GameObject explosion = Place(Game.boss.GetComponent<Boss>().enemyExplosion, new Vector3());
        Engine.Run(0.4f);
        // A blast at z 26 is removed within 0.4 s; an explosion lasts between 0.4 and 0.6 s.
        Assert.True(shot == null);
        Assert.True(explosion != null);
        Engine.Run(0.2f);
        Assert.True(explosion == null);

        // The test flag shakes the camera with no hit, within 0.1 of x 0, and lets it settle
        // within 0.5 s.
        Camera.main.GetComponent<PerlinShake>().test = true;
        Engine.Step();
        Vector3 shaken = Camera.main.transform.position;
        Assert.False(shaken == new Vector3(0, 0, -5));
        Assert.InRange(shaken.x, -0.1f, 0.1f);
        Engine.Step();
        Assert.False(Camera.main.transform.position == shaken);
        Engine.Run(0.5f);
        Assert.True(Camera.main.transform.position == new Vector3(0, 0, -5));
    }
}
