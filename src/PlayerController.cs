/*
 * Runs the player character, where playerLevel is both remaining health and the number of shot
 * spawns in use, from 0 (dead) to 3. Power-up triggers raise the level, clone a new spawn and
 * place the spawns through LevelCheck, while enemy blasts lower it through LevelDown, which opens
 * a two-second invincibility window that Update counts down. Update fires one shot per active
 * spawn toward the mouse, and FixedUpdate moves and clamps the body. The children of the object
 * tagged Goku HP mirror the level as life icons, and GameController receives score and game-over
 * calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Boundary
{
    /// <summary>
    /// World-space limits that Move clamps the rigidbody's x and y to.
    /// </summary>
    public float xMin, xMax, yMin, yMax;
}

public class PlayerController : MonoBehaviour
{
    private Rigidbody rb;

    public float speed;
    
    public Boundary boundary;
    public GameObject shot;
    public Transform[] shotSpawns;
    public float fireRate;
    /// <summary>
    /// Earliest Time.time at which the next volley may fire; it starts at 0, so the first press can
    /// fire at once.
    /// </summary>
    private float nextFire;

    public int playerLevel;

    public Sprite idleSprite;
    public Sprite upgradeSprite;
    public Sprite deadSprite;
    public GameObject lightsUp;
    /// <summary>
    /// Set by LevelDown; while true, further LevelDown calls do nothing until Update's countdown of
    /// invincibleTimer clears it.
    /// </summary>
    private bool tempInvincible;
    private float invincibleTimer;
    GameController gameController;
    GameObject gokuLife;

    // Use this for initialization
    void Start ()
    {
        tempInvincible = false;
        invincibleTimer = 2.0f;

        rb = GetComponent<Rigidbody>();
        // Its first three children are the life icons, indexed by level minus one.
        gokuLife = GameObject.FindWithTag("Goku HP");

        //Grabbing a reference to the Game Controller
        var gameObj = GameObject.FindWithTag("GameController");
        if(gameObj != null)
        {
            gameController = gameObj.GetComponent<GameController>();
        }

        // Lights one icon per starting level, e.g. playerLevel 2 activates children 0 and 1.
        for (int i = 0; i < playerLevel; ++i)
        {
            gokuLife.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (tempInvincible)
        {
            invincibleTimer -= Time.deltaTime;
            // Two seconds after a hit the window closes and the timer is reloaded for the next
            // hit.
            if(invincibleTimer <= 0.0f)
            {
                tempInvincible = false;
                invincibleTimer = 2.0f;
            }
        }

        // Level 0 means dead; this branch repeats on every frame while it holds, reapplying the
        // dead look and calling GameOver.
        if (playerLevel == 0)
        {
            GokuGotKilled();
            gameController.GameOver();
        }

        if (Input.GetButton("Fire1") && Time.time > nextFire && playerLevel >= 1)
        {
            // A z of 10 is the distance from the camera at which the screen point becomes the
            // world aim point.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f);
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);

            // Spawns are placed again relative to the player's current position before each
            // volley, as the player may have moved.
            LevelCheck(playerLevel);

            nextFire = Time.time + fireRate;
            // One shot per level, each from the spawn of the same index; slots cleared to null by
            // LevelDown are skipped.
            for(int i = 0; i < playerLevel; ++i)
            {
                if(shotSpawns[i] != null)
                {
                    GameObject gokuShot = Instantiate(shot, shotSpawns[i].position, shotSpawns[i].rotation);

                    // At level 1 the single shot aims at the mouse; at level 2 the two shots aim
                    // 0.5 left and right of it; at level 3 spawn 0 aims at it and spawns 1 and 2
                    // aim 2 units left and right.
                    switch (i)
                    {
                        case 0:
                            if (playerLevel == 2)
                            {
                                gokuShot.transform.LookAt(mousePos + new Vector3(-0.5f, 0, 0));
                                break;
                            }
                            else
                            {
                                gokuShot.transform.LookAt(mousePos);
                                break;
                            }
                        case 1:
                            if (playerLevel == 2)
                            {
                                gokuShot.transform.LookAt(mousePos + new Vector3(0.5f, 0, 0));
                                break;
                            }
                            else
                            {
                                gokuShot.transform.LookAt(mousePos + new Vector3(-2, 0, 0));
                                break;
                            }
                        case 2:
                            gokuShot.transform.LookAt(mousePos + new Vector3(2, 0, 0));
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Once dead the body is no longer driven, leaving it to the gravity GokuGotKilled turns
        // on.
        if(playerLevel >= 1)
        {
            Move();
        }
    }

    private void Move()
    {
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3(moveHorizontal, moveVertical, 0);
        // Velocity is set rather than force added, so the body moves only while an axis is held.
        rb.velocity = movement * speed;

        // The sprite is mirrored while the player is right of x = 0 and normal on the left.
        if (transform.position.x > 0)
        {
            GetComponentInChildren<SpriteRenderer>().flipX = true;
        }
        else
        {
            GetComponentInChildren<SpriteRenderer>().flipX = false;
        }

        // Clamping keeps the body inside boundary, and z is pinned to 0 so it stays on the play
        // plane.
        rb.position = new Vector3
        (
            Mathf.Clamp(rb.position.x, boundary.xMin, boundary.xMax),
            Mathf.Clamp(rb.position.y, boundary.yMin, boundary.yMax),
            0.0f

        );
    }

    void OnTriggerEnter(Collider other)
    {
        // A power-up always scores 50 and is destroyed, but it raises the level only below 3; e.g.
        // at level 2 it becomes 3, a spawn is cloned into slot 2 and the third icon is lit.
        if (other.tag == "PowerUp")
        {
            //Level Up Goku
            if (playerLevel < 3)
            {
                playerLevel++;
                StartCoroutine(LevelUp());
                // Must follow the increment, because the new spawn goes into slot playerLevel - 1.
                CreateNewShotSpawn(playerLevel);
                LevelCheck(playerLevel);
            }

            //Call UDPATE SCORE METHOD
            gameController.AddScore(50);

            Destroy(other.gameObject);
        }

        // A regular blast costs one level through LevelDown; the GameOver branch is reached only
        // when the level is already 0.
        if (other.tag == "Enemy Ki Blast")
        {
            if(GetPlayerLevel() < 1)
            {
                gameController.GameOver();
                LevelDown();
            }
            else
            {
                LevelDown();
            }
        }

        // A boss blast kills outright, regardless of level or invincibility, and hides all three
        // life icons.
        if(other.tag == "Boss Ki Blast")
        {
            GetComponent<AudioSource>().Play();
            gameController.GameOver();
            playerLevel = 0;
            for (int i = 0; i < 3; ++i)
            {
                gokuLife.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places the active spawns 0.25 ahead of the player in z: one centred spawn at level 1, two at
    /// x ±0.5 at level 2, and at level 3 a centred one plus two at ±0.15 turned ±25 degrees about
    /// y. It also lights that level's icon, and any other value changes nothing. The parameter
    /// shadows the field.
    /// </summary>
    private void LevelCheck(int playerLevel)
    {
        switch(playerLevel)
        {
            case 1:
                shotSpawns[0].position = transform.position + new Vector3(0, 0, 0.25f);
                gokuLife.transform.GetChild(0).gameObject.SetActive(true);
                break;
            case 2:
                shotSpawns[0].position = transform.position + new Vector3(-0.5f, 0, 0.25f);
                shotSpawns[0].transform.eulerAngles = new Vector3(0, 0, 0);

                shotSpawns[1].position = transform.position + new Vector3(0.5f, 0, 0.25f);
                shotSpawns[1].transform.eulerAngles = new Vector3(0, 0, 0);
                gokuLife.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case 3:
                shotSpawns[0].position = transform.position + new Vector3(0, 0, 0.25f);
                shotSpawns[0].transform.eulerAngles = new Vector3(0, 0, 0);

                shotSpawns[1].position = transform.position + new Vector3(-0.15f, 0, 0.25f);
                shotSpawns[1].transform.eulerAngles = new Vector3(0, 25, 0);
                shotSpawns[2].position = transform.position + new Vector3(0.15f, 0, 0.25f);
                shotSpawns[2].transform.eulerAngles = new Vector3(0, -25, 0);
                gokuLife.transform.GetChild(2).gameObject.SetActive(true);
                break;
        }
    }

    public int GetPlayerLevel()
    {
        return playerLevel;
    }

    /// <summary>
    /// Shows the upgrade sprite and a lights effect parented to the player for 1.5 seconds, then
    /// restores the idle sprite.
    /// </summary>
    IEnumerator LevelUp()
    {
        GetComponentInChildren<SpriteRenderer>().sprite = upgradeSprite;
        GameObject lightsUpObject = Instantiate(lightsUp, transform.position, transform.rotation);
        lightsUpObject.transform.parent = transform;
        yield return new WaitForSeconds(1.5f);
        Destroy(lightsUpObject);
        GetComponentInChildren<SpriteRenderer>().sprite = idleSprite;
    }

    //Function that creates the extra shot spawn as the player levels up
    private void CreateNewShotSpawn(int pLevel)
    {   //Level 1: Base PNG
        //Level 2: 2 ki blasts
        //Level 3: 3 ki blasts
        Transform newShotSpawn = Instantiate(shotSpawns[0], shotSpawns[0].transform.position, shotSpawns[0].transform.rotation);
        // Parenting makes the clone follow the player between LevelCheck calls.
        newShotSpawn.parent = transform;
        // shotSpawns needs at least three slots, since a level-up to 3 writes slot 2.
        shotSpawns[pLevel-1] = newShotSpawn;
    }

    public void LevelDown()
    {   
        // Acts only outside the invincibility window. Above level 1, e.g. at level 3, it clears
        // spawn slot 2, hides icon 2, drops to level 2, places the remaining spawns again and
        // starts two seconds of invincibility.
        if(!tempInvincible && playerLevel > 1)
        {
            GetComponent<AudioSource>().Play();
            tempInvincible = true;
            StartCoroutine(playerHitFlash());

            //Remove Ki Barrel
            shotSpawns[playerLevel - 1] = null;
            gokuLife.transform.GetChild(playerLevel - 1).gameObject.SetActive(false);

            //Decrement Player Level
            playerLevel--;

            //Reset barrels to center
            LevelCheck(playerLevel);
        }

        else if(playerLevel == 1 && !tempInvincible) //Last Health
        {
            // The last hit takes level 1 to 0 without starting invincibility, and Update then runs
            // the death handling.
            GetComponent<AudioSource>().Play();
            playerLevel--;
            gokuLife.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blinks the renderer of the object tagged Goku Sprite five times, 0.1 seconds on and 0.1 off,
    /// about one second in all, and leaves it visible.
    /// </summary>
    IEnumerator playerHitFlash()
    {
        int i = 0;
        while(i < 5)
        {
            GameObject.FindGameObjectWithTag("Goku Sprite").GetComponent<SpriteRenderer>().enabled = true;
            yield return new WaitForSeconds(0.1f);
            GameObject.FindGameObjectWithTag("Goku Sprite").GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(0.1f);
            ++i;
        }
        GameObject.FindGameObjectWithTag("Goku Sprite").GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// Shows the dead sprite, scales the player to 1.5 and turns on gravity so the body falls.
    /// </summary>
    private void GokuGotKilled()
    {
        GetComponentInChildren<SpriteRenderer>().sprite = deadSprite;
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        GetComponent<Rigidbody>().useGravity = true;
    }
}
