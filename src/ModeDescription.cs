/*
 * Fills a label with localized mode description text. On start it waits until the end of the first
 * frame and then shows the story text.
 */
using System.Collections;
using Blocksters.Terrain;
using UnityEngine;

public class ModeDescription : MonoBehaviour
{
    public UILabel lable;

    private IEnumerator Start()
    {
        //Wait until language file has been loaded
        yield return new WaitForEndOfFrame();
        Story();
    }

    private void Story()
    {
        lable.text = Language.Get("Desc_Story");
    }

    private void Creative()
    {
        // Creative and Hardcore pass this component to Language.Get as a second argument, while
        // Story passes only the key.
        lable.text = Language.Get("Desc_Creative", this);
    }

    private void Hardcore()
    {
        lable.text = Language.Get("Desc_Hardcore", this);
    }
}
