using System.Collections;
using UnityEngine;

/// <summary>
/// A one-off screen fade: DoFade covers the screen with color over fadeIn seconds, keeps it for
/// hold seconds, clears it over fadeOut seconds and removes itself (PlayerHealth's sleep).
/// </summary>
public class Fade : MonoBehaviour
{
    public static void DoFade(Color color, float fadeIn, float hold, float fadeOut)
    {
        GameObject go = new GameObject("Screen Fade");
        go.transform.position = new Vector3(0.5f, 0.5f, 1000);
        GUITexture tex = go.AddComponent<GUITexture>();
        color.a = 0f;
        tex.color = color;
        Fade fade = go.AddComponent<Fade>();
        fade.StartCoroutine(fade.Run(tex, fadeIn, hold, fadeOut));
    }

    IEnumerator Run(GUITexture tex, float fadeIn, float hold, float fadeOut)
    {
        yield return StartCoroutine(To(tex, 1f, fadeIn));
        yield return new WaitForSeconds(hold);
        yield return StartCoroutine(To(tex, 0f, fadeOut));
        Destroy(gameObject);
    }

    // Moves the texture's alpha to alpha over seconds (FadeDie uses it too).
    public static IEnumerator To(GUITexture tex, float alpha, float seconds)
    {
        Color col = tex.color;
        float from = col.a;
        for (float t = 0f; t < seconds; t += Time.deltaTime)
        {
            col.a = Mathf.Lerp(from, alpha, t / seconds);
            tex.color = col;
            yield return null;
        }
        col.a = alpha;
        tex.color = col;
    }
}
