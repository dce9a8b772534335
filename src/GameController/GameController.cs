/*
 * Runs the level. After startWait it spawns enemy groups until survivalTimer runs out or the game
 * ends, then waits for every counted enemy to die before staging the boss. Each spawn adds 5 to
 * enemyCount, matching the groups' alive count, and each EnemyDeath kill takes one off. The boss
 * stage fades the screen, swaps the background and ground materials, fades back, and spawns the
 * boss and then its life bar. GameOver shows the end text and lets R load the Main Menu scene;
 * Update also calls it on every frame while no object named Goku exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameController : MonoBehaviour {
    public GameObject[] enemyTypes;
    public GameObject boss;

    public GameObject bossLifeBar;

    public float survivalTimer;

    public Vector3 spawnValues;
    public float spawnAWait;
    public float spawnBWait;
    public float startWait;
    public float bossTimeWait;
    private bool gameOver;
    private bool goToMenu;
    private int enemyCount;

    public GUIText scoreText;
    public GUIText gameOverText;
    public GUIText goBackToMenuText;

    private int score;

    private int multiplier;

    public Material bossBG;
    public Material bossGround;

    // Use this for initialization
    void Start () {
        enemyCount = 0;
        gameOver = false;
        score = 0;
        // The displayed score is score times multiplier, and multiplier stays 1 here.
        multiplier = 1;
        gameOverText.text = string.Empty;
        goBackToMenuText.text = string.Empty;
        UpdateScore();
        StartCoroutine (spawnEnemies());

    }
	
	// Update is called once per frame
	void Update () {

        // The timer stops counting once it drops below zero, and the spawn loop ends as soon as it
        // goes negative.
        if(survivalTimer >= 0)
            survivalTimer -= Time.deltaTime;

        if(goToMenu)
        {
            if(Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene("Main Menu");
            }
        }

        if(GameObject.Find("Goku") == null)
        {
            GameOver();
        }

    }

    IEnumerator spawnEnemies()
    {

        yield return new WaitForSeconds(startWait);

        while (survivalTimer >= 0 && !gameOver)
        {

            // Random.Range with ints excludes the upper bound, so any index of enemyTypes can be
            // picked; the array needs at least two entries for the check below.
            GameObject enemyType = enemyTypes[Random.Range(0, enemyTypes.Length)];

            // Index 1 spawns at the controller's x and z with a random height. Any other pick
            // spawns enemyTypes[0] at a random x within ±spawnValues.x and a z of 15.1.
            if(enemyType == enemyTypes[1])
            {

                enemyCount += 5;
                Vector3 spawnPosition = new Vector3 (transform.position.x, Random.Range(-1.3f, spawnValues.y), transform.position.z);
                Quaternion spawnRotation = Quaternion.identity;
                Instantiate(enemyTypes[1], spawnPosition, spawnRotation);
                yield return new WaitForSeconds(spawnBWait);
            }
            else
            {
                enemyCount += 5;
                Vector3 spawnPosition = new Vector3(Random.Range(-spawnValues.x, spawnValues.x), Random.Range(-0.8f, spawnValues.y), 15.1f);
                Quaternion spawnRotation = Quaternion.identity;
                Instantiate(enemyTypes[0], spawnPosition, spawnRotation);
                yield return new WaitForSeconds(spawnAWait);
            }
        }

        // Polls once a second, so the boss stage begins up to a second after the count reaches
        // zero.
        while(enemyCount > 0)
        {
            yield return new WaitForSeconds(1);
        }

        StartCoroutine(SpawnBoss());
    }

    IEnumerator SpawnBoss()
    {
        yield return new WaitForSeconds(bossTimeWait);
        // Starts a fade with 1, waits 2 seconds, swaps the materials, then fades with -1.
        GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(2);

        GameObject.FindGameObjectWithTag("Background").GetComponent<Renderer>().material = bossBG;
        GameObject.FindGameObjectWithTag("Ground Top").GetComponent<Renderer>().material = bossGround;
        GameObject.FindGameObjectWithTag("Ground Bottom").GetComponent<Renderer>().material = bossGround;

        GetComponent<Fading>().BeginFade(-1);

        yield return new WaitForSeconds(3);

        Instantiate(boss, new Vector3(0, 10, 5), transform.rotation);

        yield return new WaitForSeconds(3);

        Instantiate(bossLifeBar, new Vector3(0, 2.6f, 0), transform.rotation);
    }

    public void AddScore (int newScoreValue)
    {
        score += newScoreValue;
        UpdateScore ();
    }

    void UpdateScore ()
    {
        scoreText.text = "Score: " + (score * multiplier);
    }

    public void GameOver()
    {
        gameOverText.text = "Game Over!";
        gameOver = true;
        // Zeroing the timer and setting the gameOver flag both end the spawn loop at its next
        // check.
        survivalTimer = 0;
        if (gameOver)
        {
            goBackToMenuText.text = "Press 'R' to go back to the Main Menu";
            goToMenu = true;
        }
    }

    public void DecrementEnemyCount()
    {

        enemyCount--;

    }

}
