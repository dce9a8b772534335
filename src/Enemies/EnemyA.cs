/*
 * Moves a group of enemies along negative z at speed until it passes a depth picked between 2 and
 * 10, and destroys the group once it has no children left. It also holds the group's alive count,
 * which starts at 5 and is lowered by EnemyDeath on each child.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyA : MonoBehaviour 
{

    public float speed;

    float randomPositionZ;

    int numEnemyAlive;

    // Use this for initialization
	void Start () 
    {

        randomPositionZ = Random.Range(2.0f, 10.0f);

        numEnemyAlive = 5;

    }
	
	// Update is called once per frame
	void Update () 
    {
        if (GetComponent<Transform>().position.z > randomPositionZ)
        {
            GetComponent<Transform>().position += new Vector3(0, 0, -speed * Time.deltaTime);
        }

        if (gameObject.transform.childCount == 0)
        {
            Destroy(this.gameObject);
        }


    }

    public int GetWaveEnemyAlive()
    {
        return numEnemyAlive;
    }

    public void DecrementEnemyAlive()
    {

        numEnemyAlive--;

    }
}
