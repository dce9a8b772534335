using UnityEngine;

// Fades the screen to black and back: an overlay drawn over everything each frame
public class Fading : MonoBehaviour
{
    public float fadeSpeed = 0.8f;

    private float alpha = 0.0f;
    private int fadeDir = -1;

    void OnGUI()
    {
        // Alpha moves by fadeSpeed a second towards black (1) or clear (0)
        alpha = Mathf.Clamp(alpha + fadeDir * fadeSpeed * Time.deltaTime, 0.0f, 1.0f);
        GUI.color = new Color(0, 0, 0, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
    }

    // 1 fades out to black, -1 fades back in
    public void BeginFade(int direction)
    {
        fadeDir = direction;
    }
}
