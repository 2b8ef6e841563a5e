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
    const float fadeTime = 1f;

    void FadeAndRespawn()
    {
        StopAllCoroutines();
        StartCoroutine(FadeRespawn());
    }

    IEnumerator FadeRespawn()
    {
        yield return StartCoroutine(Fade.To(GetComponent<GUITexture>(), 1f, fadeTime));
        GameObject.FindWithTag("Player").SendMessage("RespawnPlayer");
    }

    public void FadeBack(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Fade.To(GetComponent<GUITexture>(), 0f, seconds));
    }
}
