/*
 * Destroys any object whose collider leaves this trigger volume, whatever its tag.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour {

	void OnTriggerExit (Collider other) {

        Destroy(other.gameObject);

    }
}
