using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The HUD's screenshot button: once the frame is drawn it reads the screen into a texture, saves it
/// as a PNG in the data folder (as "screenShot.png", the name PictureWindow posts it under) and shows
/// it in the picture window, which shares it.
/// </summary>
public class ScreenShot : MonoBehaviour
{
    public PictureWindow pictureWindow;

    void OnClick()
    {
        StartCoroutine(Take());
    }

    IEnumerator Take()
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(Screen.width, Screen.height);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        string path = Application.persistentDataPath + "/screenShot.png";
        File.WriteAllBytes(path, bytes);
        pictureWindow.Show(bytes, tex, path);
    }
}
