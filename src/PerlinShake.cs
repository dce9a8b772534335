/*
 * Shakes the main camera for duration seconds with noise-driven x and y offsets. The offsets hold
 * full strength for the first half, shrink to zero by the end, and then the camera is put back.
 * PlayShake stops any running shake before starting a new one, and setting test to true triggers
 * one shake.
 */
using UnityEngine;
using System.Collections;

public class PerlinShake : MonoBehaviour
{

    public bool test = false;

    // How long the object should shake for.
    public float duration = 0.5f;
    public float speed = 1.0f;
    public float magnitude = 0.10f;

    public void PlayShake()
    {

        StopAllCoroutines();
        StartCoroutine("Shake");
    }

    private void Update()
    {

        if (test)
        {
            test = false;
            PlayShake();
        }

    }

    IEnumerator Shake()
    {

        float elapsed = 0.0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        // A random start point makes each shake follow a different stretch of the noise.
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // At 75% done, Clamp gives 0.5, so the damper is 0.5; up to 50% done it stays 1.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            // map noise to [-1, 1]
            float alpha = randomStart + speed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0.0f, 0.0f) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0.0f, alpha, 0.0f) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            // x and y are set to the offset itself rather than added to the original position, so
            // the camera shakes around x = 0, y = 0 while z is kept.
            Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);

            yield return null;
        }

        Camera.main.transform.position = originalCamPos;
    }
}
