using UnityEngine;
using System.Collections;
using System;

using System.Collections.Generic;

/// <summary>
/// Creates its own host object for a screen-wide fade, optionally shows a progress bar while the
/// level loads asynchronously, then fades back in and destroys itself.
/// </summary>
public class LevelLoadFadeMenu : MonoBehaviour
{
    private UISlider slider;
    private UILabel lable;

    //Fade to the specified level
    public static void FadeAndLoadLevel(String level, Color color, float fadeLength, GameObject progressBar)
    {
        //Create a blank texture at 1x1 and make it that color
        Texture2D colTexture = new Texture2D(1, 1);
        colTexture.SetPixel(0, 0, color);
        //Finished changing texture so apply changes
        colTexture.Apply();

        //Create a gameObject which we can script off of and that doesn't get destroyed
        //when Application.LoadLevel(someLevel) occurs
        GameObject fadeObj = new GameObject("Fade");
        // Puts the fade object on layer 24.
        fadeObj.layer = 24;
        fadeObj.AddComponent<LevelLoadFadeMenu>();
        fadeObj.AddComponent<GUITexture>();
        // GUITexture positions are in viewport space, so (0.5, 0.5) centres it; the large z keeps
        // it in front of other GUI textures.
        fadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000);
        //Set its texture to be the color we want
        fadeObj.guiTexture.texture = colTexture;
        LevelLoadFadeMenu loadScreen = fadeObj.GetComponent<LevelLoadFadeMenu>();
        // The coroutine runs on the new object rather than the caller, so it keeps running after
        // the caller's scene is unloaded.
        loadScreen.StartCoroutine(loadScreen.DoFade(level, fadeLength, progressBar));
    }

    /// <summary>
    /// Alpha rises 0 to 1 over fadeLength seconds. With fadeLength of 0 the loop is skipped and
    /// alpha jumps straight to 1.
    /// </summary>
    IEnumerator DoFade(String level, float fadeLength, GameObject progressBar)
    {
        //Have Unity not destroy this gameObject and all of its children automatically upon the
        //start of a new scene
        DontDestroyOnLoad(gameObject);

        Color col = guiTexture.color;
        col.a = 0f;
        guiTexture.color = col;

        float time = 0f;
        //Fade until we're not transparent
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            // InverseLerp clamps to 0..1, so a large final deltaTime cannot push alpha past 1.
            col.a = Mathf.InverseLerp(0f, fadeLength, time);
            guiTexture.color = col;
            yield return 0;
        }
        // Forces fully opaque in case the last frame's step landed short of 1.
        col.a = 1f;
        guiTexture.color = col;

        //Wait a frame incase it needs to do stuff in Update
        yield return 0;

        
        // Runs while the screen is fully covered, so any hitch from the cleanup stays hidden.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        if (progressBar != null)
        {
            // Slider and label are read from this instance, so the progressBar prefab must carry a
            // LoadWithProgress component.
            GameObject load = (GameObject)GameObject.Instantiate(progressBar, transform.position, transform.rotation);
            LoadWithProgress progress = load.GetComponent<LoadWithProgress>();
            slider = progress.slider;
            lable = progress.lable;
        }

        //Then load the target level
        AsyncOperation async = Application.LoadLevelAsync(level);
        while (!async.isDone)
        {
            if(progressBar != null) {
                slider.sliderValue = async.progress;
                // For example, progress 0.456 shows as "46%".
                lable.text = Mathf.Round(async.progress * 100) + "%";
            }
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        //Then fade out again
        time = 0f;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            // Reversed bounds make alpha fall from 1 to 0 as time grows.
            col.a = Mathf.InverseLerp(fadeLength, 0, time);
            guiTexture.color = col;
            yield return 0;
        }
        col.a = 0f;
        guiTexture.color = col;

        //Wait a frame incase it needs to do stuff in Update
        yield return 0;

        // Destroy is deferred to the end of the frame, so the texture is still reachable on the
        // lines after it.
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Destroy(guiTexture.texture);
    }
}
