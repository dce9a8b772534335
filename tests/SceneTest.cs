using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scenes on the stand-in engine; a test gives the player's input, or places
// what the scene would bring, runs frames and reads what the scripts did
public abstract class SceneTest
{
    static SceneTest()
    {
        Scenes.Register();
    }

    /// <summary>
    /// Each test starts with idle input in a freshly loaded game scene.
    /// </summary>
    protected SceneTest()
    {
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Input.SetButton("Fire1", false);
        Load(1);
    }

    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        // One frame is stepped so the scene's Start methods have run before the test reads
        // anything.
        Engine.Step();
    }

    protected static GameController Game => GameObject.Find("Game Controller").GetComponent<GameController>();

    /// <summary>
    /// Null once Goku has been destroyed.
    /// </summary>
    protected static PlayerController Goku => GameObject.Find("Goku")?.GetComponent<PlayerController>();

    protected static string Text(string name) => GameObject.Find(name).GetComponent<GUIText>().text;

    protected static GameObject[] All(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.name == name).ToArray();

    protected static GameObject Place(GameObject prefab, Vector3 position) => UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);

    protected static GameObject PowerUp => Game.enemyTypes[0].transform.GetComponentInChildren<EnemyDeath>().powerUp;

    // Runs frames until the condition holds, for at most that much game time
    protected static bool RunUntil(Func<bool> condition, float seconds)
    {
        // The condition is checked before each frame, so an already-true condition steps nothing.
        for (float t = 0; t < seconds && !condition(); t += Time.deltaTime)
            Engine.Step();
        return condition();
    }

    // Goku touches a power-up
    protected static void LevelUp()
    {
        // One frame is enough for the trigger to fire.
        Place(PowerUp, Goku.transform.position);
        Engine.Step();
    }
}
