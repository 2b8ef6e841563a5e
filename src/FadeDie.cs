using System.Collections;
using UnityEngine;

/// <summary>
/// The death fade, on the object tagged "Fade" with a screen-wide GUITexture: the death panel's
/// respawn button sends FadeAndRespawn, the screen fades to black and the player is sent
/// RespawnPlayer; PlayerHealth then calls FadeBack to clear the screen again.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class FadeDie : MonoBehaviour
{
    public float fadeTime = 1f;

    void FadeAndRespawn()
    {
        StopAllCoroutines();
        StartCoroutine(FadeRespawn());
    }

    IEnumerator FadeRespawn()
    {
        yield return StartCoroutine(FadeTo(1f, fadeTime));
        GameObject.FindWithTag("Player").SendMessage("RespawnPlayer");
    }

    public void FadeBack(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(FadeTo(0f, seconds));
    }

    IEnumerator FadeTo(float alpha, float seconds)
    {
        GUITexture tex = GetComponent<GUITexture>();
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
