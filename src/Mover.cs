/*
 * Moves an object once it spawns. A PowerUp-tagged object glides toward (0, 0, -2) and is then
 * destroyed, while any other object gets a constant forward Rigidbody velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mover : MonoBehaviour
{
    public float speed;

    private Rigidbody rb;
    private Vector3 startPosition;
	private Vector3 endPosition;

    void Start()
    {
		startPosition = transform.position;
		endPosition = new Vector3 (0, 0, -2);

		if (tag == "PowerUp") {
			StartCoroutine(PowerUpMovement());
		}
		else {
			rb = GetComponent<Rigidbody> ();
			rb.velocity = transform.forward * speed;
		}
    }

	IEnumerator PowerUpMovement()
	{
		float t = 0;

		while (transform.position != endPosition)
		{
			// Lerp clamps t at 1, so after about 5 seconds the position reaches endPosition and
			// the loop ends.
			t += Time.deltaTime / 5;
			transform.position = Vector3.Lerp(startPosition, endPosition, t);
			yield return null;
		}
		Destroy (this.gameObject);
	}
}
