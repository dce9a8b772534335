/*
 * Drives one dragon ball that shields the boss. It flashes white and red, and a Goku Ki Blast
 * deactivates it and leaves a one-second explosion. Deactivating a game object stops its
 * coroutines, so the boss's call to restartDragonBall only sets a flag, and the first Update after
 * reactivation restarts the flashing.
 */
using UnityEngine;
using System.Collections;

public class BossBall : MonoBehaviour
{

    private bool vulnerable;

    private bool restart;

    public GameObject explosion;

// Use this for initialization
    void Start()
    {

        restart = false;
        vulnerable = true;
        StartCoroutine(FlashVulnerablePart());

    }

    // Update is called once per frame
    void Update()
    {

        // vulnerable is never set false here, so the flashing loop runs until the object is
        // deactivated.
        if (gameObject.activeInHierarchy)
            vulnerable = true;

        if (restart)
        {
            StartCoroutine(FlashVulnerablePart());
            restart = false;
        }

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Goku Ki Blast")
        {

            gameObject.SetActive(false);
            GameObject explosionObject = Instantiate(explosion, other.transform.position, other.transform.rotation);
            Destroy(explosionObject, 1.0f);

        }
    }

    IEnumerator FlashVulnerablePart()
    {
       
        while (vulnerable)
        {
            GetComponentInChildren<SpriteRenderer>().color = Color.white;

            yield return new WaitForSeconds(1);

            GetComponentInChildren<SpriteRenderer>().color = Color.red;

            yield return new WaitForSeconds(1);
        }
        GetComponentInChildren<SpriteRenderer>().color = Color.white;

    }

    public void restartDragonBall()
    {

        restart = true;

    }
}
