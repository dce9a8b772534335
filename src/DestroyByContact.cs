/*
 * When this object touches Enemy A or Enemy B, it is destroyed and that enemy's
 * EnemyDeath.GotKilled runs.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Enemy A" || other.tag == "Enemy B")
        {

            Destroy(this.gameObject);

            other.gameObject.GetComponent<EnemyDeath>().GotKilled();

        }
    }
}
