/*
 * Runs the boss fight. The boss descends into place, fires on a fixed schedule, and can only be
 * hurt while none of the scene's dragon-ball objects are active. Update watches those balls; once
 * all are down it opens a five-second vulnerable window with a red flash, then revives every ball
 * through its restartDragonBall method. OnTriggerEnter spends one of 15 life points per Goku Ki
 * Blast during that window, removes one life-bar child per hit, and ends the game at zero.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour
{

    public GameObject enemyExplosion;

    public GameObject bigFinalExplosion;

    GameController gameController;

    /// <summary>
    /// Collected once in Start, and FindGameObjectsWithTag returns only active objects, so only
    /// balls active at that moment take part in the cycle.
    /// </summary>
    GameObject[] dragonBalls;

    GameObject lifeBar;

    private int bossLife;

    private bool vulnerable;

    private bool flashingRedStarted;

    /// <summary>
    /// Seconds left in the current vulnerable window; it counts down from 5 and is reset to 5 when
    /// the balls revive.
    /// </summary>
    private float vulnerableTimer;

    private bool ballsAlive;

// Use this for initialization
    void Start()
    {

		bossLife = 15;

        vulnerable = false;

        flashingRedStarted = false;

        vulnerableTimer = 5;

        GameObject gameControllerObject = GameObject.FindWithTag("GameController");

        dragonBalls = GameObject.FindGameObjectsWithTag("Shenron Balls");

        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }

        // After 3 seconds this fires every half second for as long as the boss exists, which needs
        // a WeaponController on the same object.
        InvokeRepeating("FireBlast", 3.0f, 0.5f);

    }

    // Update is called once per frame
    void Update()
    {

        // The boss descends at 3 units per second until y reaches 1.7, and the dragon-ball check
        // only begins after that.
        if (GetComponent<Transform>().position.y > 1.7f)
        {
            GetComponent<Transform>().position += new Vector3(0, -3 * Time.deltaTime, 0);
        }
        else
        {
            // Any active ball sets ballsAlive and stops the loop; with an empty array the flag
            // keeps its last value, which starts false.
            foreach (GameObject ball in dragonBalls)
            {

                if (ball.activeInHierarchy)
                {
                    ballsAlive = true;
                    break;
                }
                else
                {
                    ballsAlive = false;
                }
            }


            if (!ballsAlive)
            {
                vulnerableTimer -= Time.deltaTime;

                if (vulnerableTimer > 0)
                {
                    vulnerable = true;

                    // The flag keeps a new flashing coroutine from starting on every frame of the
                    // window.
                    if (!flashingRedStarted)
                    {
                        StartCoroutine(FlashVulnerablePart());
                    }

                }

                else
                {
                    vulnerable = false;
                    vulnerableTimer = 5;
                    flashingRedStarted = false;

                    // Set at once so the next frame does not count down again before the revived
                    // balls are seen.
                    ballsAlive = true;

                    foreach (GameObject ball in dragonBalls)
                    {
                        ball.SetActive(true);
                        ball.GetComponent<BossBall>().restartDragonBall();
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {

        // Looked up on every contact, so a life bar spawned after the boss is still found.
        lifeBar = GameObject.FindWithTag("BossLifeBar");

        if (vulnerable)
        {

            if (other.tag == "Goku Ki Blast")
            {

                GameObject explosion = Instantiate(enemyExplosion, other.transform.position, other.transform.rotation);

                Destroy(other.gameObject);
                Destroy(explosion, 0.5f);

                // 15 hits of 500 points each add 7500 to the score before the final explosion.
                bossLife--;

                DecrementLifeBar();

                gameController.AddScore(500);

                if (bossLife == 0)
                {

                    GameObject bigExplosion = Instantiate(bigFinalExplosion, transform.position, transform.rotation);

                    gameController.GameOver();

                    Destroy(bigExplosion, 2.0f);

                    Destroy(lifeBar.gameObject);

                    Destroy(this.gameObject);

                }

            }
        }
    }

    IEnumerator FlashVulnerablePart()
    {

        flashingRedStarted = true;

        // The flag is checked only between one-second waits, so the sprite can stay red for up to
        // about a second after the window closes before it turns white.
        while (vulnerable)
        {
            GetComponent<SpriteRenderer>().color = Color.white;

            yield return new WaitForSeconds(1);

            GetComponent<SpriteRenderer>().color = Color.red;

            yield return new WaitForSeconds(1);
        }
        GetComponent<SpriteRenderer>().color = Color.white;

    }

    void DecrementLifeBar()
    {

        // Removes the last child, so the bar shrinks from its end by one piece per hit.
        Destroy(lifeBar.transform.GetChild(lifeBar.transform.childCount-1).gameObject);

    }

    void FireBlast()
    {
        GetComponent<WeaponController>().Fire();
    }
}
