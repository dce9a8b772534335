/*
 * Handles trigger contacts for the object it sits on, branching on its own tag and on the other
 * object's tag. If this object is Ground, touching the Player shakes the main camera, and a
 * level-1 player ends the game and is destroyed with an explosion. Any contact other than an Enemy
 * Ki Blast costs a higher-level player one level and throws them upward. Enemies and Goku Ki
 * Blasts that touch an object not tagged as an enemy or enemy blast are destroyed with an
 * explosion.
 */
using UnityEngine;

public class DamageOnContact : MonoBehaviour
{

    private PlayerController playerController;

    private GameController gameController;

    public GameObject enemyExplosion;


    // Use this for initialization
    void Start()
    {

        GameObject player = GameObject.FindWithTag("Player");
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");

        if (player != null)
        {
            playerController = player.GetComponent<PlayerController>();
        }
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }

    }


    private void OnTriggerEnter(Collider other)
    {


        if (other.tag == "Player")
        {

            if (tag == "Ground")
            {

                // Needs a MainCamera-tagged object that carries PerlinShake.
                GameObject.FindWithTag("MainCamera").GetComponent<PerlinShake>().PlayShake();

                if (playerController.GetPlayerLevel() == 1)
                {
                    gameController.GameOver();
                    playerController.LevelDown();
          
                    Instantiate(enemyExplosion, other.transform.position + new Vector3(0, 0.5f, 0), other.transform.rotation);
                    Destroy(other.gameObject);
                }
            }

            if (tag != "Enemy Ki Blast")
            {

                if (playerController.GetPlayerLevel() > 1)
                {
                    playerController.LevelDown();

                    playerController.GetComponent<AudioSource>().Play();

                    // Pushes the player up along y with 4000 units of force, which needs a
                    // Rigidbody on the player.
                    other.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, 4000, 0));
                }

            }
           
        }


        if (other.tag == "Enemy A" || other.tag == "Enemy B" || other.tag == "Goku Ki Blast")
        {

            // Enemies and enemy blasts leave each other alone.
            if (tag == "Enemy A" || tag == "Enemy B" || tag == "Enemy Ki Blast")
            {

            }

            else
            {
                Destroy(other.gameObject);

                // The other object's transform can still be read here because Destroy takes effect
                // at the end of the frame.
                Instantiate(enemyExplosion, other.transform.position + new Vector3(0, 0.5f, 0), transform.rotation);
            }

        }

    }

}
