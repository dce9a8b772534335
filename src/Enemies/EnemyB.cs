using UnityEngine;
using System.Collections;

/// <summary>
/// Flies a group of enemies on three timed legs at a random height and depth. It goes from x = -20
/// or 20 across to the other side, back again, and then to a random x between -2.5 and 2.5, with
/// its scale growing from 0.75 to 1 to 1.25 over the legs. On the second leg it fires near x = 0,
/// and on arrival it fires forever through every WeaponController in its children. It also keeps
/// the group's alive count of 5 for EnemyDeath and destroys itself once no children remain.
/// </summary>
public class EnemyB : MonoBehaviour {

    int numEnemyAlive;

    Vector3 startPosition;
    Vector3 firstEndPosition;
    Vector3 secondEndPosition;
    Vector3 thirdEndPosition;

    float randomX, randomY, randomZ;

    // Use this for initialization
    void Start() {

        numEnemyAlive = 5;

        randomX = Random.Range(-2.5f, 2.5f);
        randomY = Random.Range(-0.5f, 3.75f);
        randomZ = Random.Range(3.0f, 10.0f);
		// A coin flip picks the side: a value below 0.5 starts at x = -20, otherwise at x = 20.
		if (Random.Range (0.0f, 1.0f) < 0.5) {
			startPosition = new Vector3 (-20, randomY, randomZ);
			firstEndPosition = new Vector3 (20, randomY, randomZ);
			secondEndPosition = new Vector3 (-20, randomY, randomZ);
			thirdEndPosition = new Vector3 (randomX, randomY, randomZ);
		} 
		else 
		{
			startPosition = new Vector3 (20, randomY, randomZ);
			firstEndPosition = new Vector3 (-20, randomY, randomZ);
			secondEndPosition = new Vector3 (20, randomY, randomZ);
			thirdEndPosition = new Vector3(randomX, randomY, randomZ);
		}
		StartCoroutine(SideToSide());
    }

    // Update is called once per frame
    void Update() {

        if (gameObject.transform.childCount == 0)
        {

            Destroy(this.gameObject);
        }

    }

    IEnumerator FireKiBlast(bool infiniteFire)
    {
        // Collected once. Children destroyed later stay in the array but compare equal to null
        // under Unity's overloaded equality, so they are skipped.
        Component[] comp = GetComponentsInChildren(typeof(WeaponController));

        // Each pass fires every weapon with 0.25 s between shots, then pauses 1 s; with three
        // weapons, one round takes 1.75 s.
        do
        {
            foreach(Component component in comp)
            {
                if(component != null)
                {
                    component.GetComponent<WeaponController>().Fire();
                    yield return new WaitForSeconds(0.25f);
                }

            }

            yield return new WaitForSeconds(1);

        } while (infiniteFire);
    }

    IEnumerator SideToSide()
    {
        float t = 0;
		transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // t grows by deltaTime / 5, so each of the first two legs takes about 5 seconds. Once t
        // passes 1, Lerp returns the end point exactly and the loop stops.
        while(transform.position != firstEndPosition)
        {
            t += Time.deltaTime / 5.0f;
            transform.position = Vector3.Lerp(startPosition, firstEndPosition, t);
            yield return null;
        }
        yield return new WaitForSeconds(2);
        t = 0;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        while (transform.position != secondEndPosition)
        {
            t += Time.deltaTime / 5.0f;
            transform.position = Vector3.Lerp(firstEndPosition, secondEndPosition, t);
            yield return null;

            // Every frame whose x lies within 0.1 of zero starts its own single volley.
            if(transform.position.x < 0.1f && transform.position.x > -0.1f)
            {
                StartCoroutine(FireKiBlast(false));
            }

        }
        yield return new WaitForSeconds(2);
        t = 0;
		transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        while (transform.position != thirdEndPosition)
        {
            // Dividing by 2.5 makes the last leg take about half as long as the first two.
            t += Time.deltaTime / 2.5f;
            transform.position = Vector3.Lerp(secondEndPosition, thirdEndPosition, t);
            yield return null;
        }

        StartCoroutine(FireKiBlast(true));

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
