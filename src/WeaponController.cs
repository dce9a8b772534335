/*
 * Fires the shot prefab from shotSpawn, aimed at the player: Fire turns the spawn point toward the
 * player and creates the shot with that rotation. The player is looked up once in Start, and if
 * none was found, Fire does nothing.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{

    public GameObject shot;

    public Transform shotSpawn;

    PlayerController playerController;



    // Use this for initialization
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            playerController = player.GetComponent<PlayerController>();
        }
    }


    public void Fire()
    {

        if (playerController != null)
        {
            shotSpawn.transform.LookAt(playerController.transform);
            Instantiate(shot, shotSpawn.position, shotSpawn.rotation);
        }

    }
}
