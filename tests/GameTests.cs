/*
 * Tests here run whole scenes: the main menu through Scenes.Click, and the level's own wave
 * spawning, boss arrival and game over. Unlike EnemyTests, the controller's coroutines keep
 * running, so the timings checked are those the scene produces by itself. Most checks run frames
 * until a condition holds within a time limit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The menu, the waves, the boss's arrival and game over
public class GameTests : SceneTest
{
    /// <summary>
    /// Clones of both wave prefabs, in whatever order they are found.
    /// </summary>
    static GameObject[] Waves() => All("Enemy A(Clone)").Concat(All("Enemy B(Clone)")).ToArray();

    [Fact]
    public void MenuQuitDialogAndStart()
    {
        Load(0);
        Canvas quitMenu = GameObject.Find("Quit Menu").GetComponent<Canvas>();
        Assert.False(quitMenu.enabled);
        // Click reports false for a button it cannot press. Yes is not usable until Exit shows the
        // quit canvas, and Start is blocked while that canvas is shown.
        Assert.False(Scenes.Click("Yes"));
        Assert.True(Scenes.Click("Exit"));
        Assert.True(quitMenu.enabled);
        Assert.False(Scenes.Click("Start"));
        Assert.True(Scenes.Click("No"));
        Assert.False(quitMenu.enabled);
        Assert.True(Scenes.Click("Start"));
        // LoadScene only records the index; the scene is built at the end of the next frame, so a
        // step is needed before the build index reads 1.
        Engine.Step();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MenuYesQuits()
    {
        Load(0);
        Scenes.Click("Exit");
        Scenes.Click("Yes");
        // Yes ends the host's loop through Application.Quit.
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void WavesOfFiveComeUntilGameOver()
    {
        Assert.Equal("Score: 0", Text("Score Text"));
        Assert.False(RunUntil(() => Waves().Any(), 0.9f));
        // Together with the line before, the first wave must appear between 0.9 and 1.1 s after
        // the level loads.
        Assert.True(RunUntil(() => Waves().Any(), 0.2f));
        GameObject wave = Waves().Single();
        Assert.Equal(5, wave.transform.childCount);
        Vector3 position = wave.transform.position;
        // An A wave starts at z 15.1; a B wave starts at the controller's x and z.
        if (wave.name == "Enemy A(Clone)")
            Assert.Equal(15.1f, position.z);
        else
            Assert.Equal((Game.transform.position.x, Game.transform.position.z), (position.x, position.z));

        // A second wave must follow within 4.1 s.
        Assert.True(RunUntil(() => Waves().Length == 2, 4.1f));
        Game.GameOver();
        Engine.Run(5);
        // After GameOver, no further wave comes in 5 s.
        Assert.Equal(2, Waves().Length);
    }

    [Fact]
    public void BossComesWhenTheWavesAreClearedBehindAFade()
    {
        // A 2 s survival timer starts the boss phase early, yet no boss may come while a wave is
        // still alive.
        Game.survivalTimer = 2;
        Assert.True(RunUntil(() => Waves().Any(), 1.1f));
        Engine.Run(5);
        Assert.Null(GameObject.Find("Boss(Clone)"));

        foreach (Component enemy in Waves()[0].transform.GetComponentsInChildren(typeof(EnemyDeath)))
            ((EnemyDeath)enemy).GotKilled();
        // Clearing the wave must start the screen fade within 3.1 s; GUI.color keeps the overlay's
        // alpha from the last frame.
        Assert.True(RunUntil(() => GUI.color.a > 0, 3.1f));
        Renderer background = GameObject.FindWithTag("Background").GetComponent<Renderer>();
        Engine.Run(1.9f);
        Assert.Equal(1, GUI.color.a);
        Assert.NotEqual(Game.bossBG, background.material);
        Engine.Run(0.2f);
        // The background changes only after the screen is fully black, in the 0.2 s after alpha
        // reaches 1, and the fade back has begun by then.
        Assert.Equal(Game.bossBG, background.material);
        Assert.Equal(Game.bossGround, GameObject.FindWithTag("Ground Bottom").GetComponent<Renderer>().material);
        Assert.True(GUI.color.a < 1);

        Assert.True(RunUntil(() => GameObject.Find("Boss(Clone)") != null, 3.1f));
        // By the time the boss appears, the fade has returned to clear.
        Assert.Equal(0, GUI.color.a);
        Assert.True(GameObject.Find("Boss(Clone)").transform.position == new Vector3(0, 10, 5));
        Assert.True(RunUntil(() => GameObject.Find("Boss Life Bar(Clone)") != null, 3.1f));
        Assert.True(GameObject.Find("Boss Life Bar(Clone)").transform.position == new Vector3(0, 2.6f, 0));
    }

    [Fact]
    public void GameOverWhenGokuIsGoneThenRToTheMenu()
    {
        Input.PressKey(KeyCode.R);
        Engine.Step();
        // R does nothing before game over; the level stays loaded.
        Assert.Equal("", Text("Game Over Text"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        Object.Destroy(GameObject.Find("Goku"));
        Engine.Run(0.1f);
        Assert.Equal("Game Over!", Text("Game Over Text"));
        Assert.Equal("Press 'R' to go back to the Main Menu", Text("Back To Menu Text"));
        Input.PressKey(KeyCode.R);
        Engine.Step();
        // After game over, R goes back to the main menu once the next frame loads it.
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }
}
