/*
 * Removes its own game object when its parameterless Destroy method is invoked.
 */
using UnityEngine;

public class DestroyExplosion : MonoBehaviour {

	void Destroy () {

        Destroy(this.gameObject);
    }
}
