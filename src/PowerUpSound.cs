/*
 * Spawns the sound prefab here when a Player-tagged collider enters, destroying that copy after
 * one second.
 */
using UnityEngine;

public class PowerUpSound : MonoBehaviour {
    public GameObject zPowerUpSound;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject powerUpSoundObject = Instantiate(zPowerUpSound, transform.position, transform.rotation);
            Destroy(powerUpSoundObject, 1.0f);
        }
    }
}
