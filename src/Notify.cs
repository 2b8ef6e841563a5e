using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a single animated on-screen message. Notification only works after Start has set the
/// static obj.
/// </summary>
public class Notify : MonoBehaviour
{
    public UILabel lable;
    public UIButtonTween controller;
    public TweenColor colorTween;
    public TweenPosition positionTween;
    public float duration = 2f;
    public float notifyDelay = 0.5f;
    public float notifyUppearsDuration = 0.5f;
    public static GameObject obj;

    bool playing;

    public void Start()
    {
        obj = gameObject;
    }

    //Referense to this object so we can reach the object from whereever too display informative text
    //when something has happend
    public static void Notification(string text, Color color)
    {
        Notify notify = obj.GetComponent<Notify>();
        // A call made while a message is still showing is dropped, not queued.
        notify.StartCoroutine(notify.TriggerNotify(text, color));
    }

    //Show and then hide the notification in an animated way
    IEnumerator TriggerNotify(string text, Color color)
    {
        if (!playing)
        {
            playing = true;

            colorTween.duration = notifyUppearsDuration;
            colorTween.to = color;

			// On the way in the panel moves at once and the colour follows after notifyDelay; on
			// the way out the order is swapped.
			positionTween.duration = notifyUppearsDuration;

            lable.text = text;
            positionTween.delay = 0;
            colorTween.delay = notifyDelay;

			yield return new WaitForEndOfFrame();

            // Each OnClick toggles the tween direction: the first call shows the panel and the
            // second hides it.
            controller.OnClick();

			yield return new WaitForSeconds(duration);
 
			positionTween.delay = notifyDelay;
			colorTween.delay = 0;

			//Wait till the menu is back in orginal transparency before bringing it back to the screen
			yield return new WaitForEndOfFrame();

			controller.OnClick();

			// Waits for the hiding tween before accepting a new message.
			yield return new WaitForSeconds(notifyDelay);
			
			playing = false;
        }
    }
}
