using UnityEngine;

public class Shadow : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Pins the height every frame while x and z follow the object.
        transform.position = new Vector3(transform.position.x, -1.95f, transform.position.z);
	}
}
