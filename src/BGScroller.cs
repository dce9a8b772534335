using UnityEngine;

public class BGScroller : MonoBehaviour
{

    public float scrollSpeed;


    // Update is called once per frame
    void Update()
    {

        // The offset grows with total elapsed time, so the texture scrolls continuously along V.
        Vector2 offset = new Vector2(0, Time.time * scrollSpeed);
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
