using System.Collections;
using System.Collections.Generic;

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Shows a taken screenshot and shares its PNG bytes on Facebook or Twitter.
/// </summary>
public class PictureWindow : MonoBehaviour
{
    public UITexture	 uiTexture;
    public UIButtonLink  link;
    public GameObject	 buttonBar;
    public GameObject    messageBar;
    public GameObject    messageOk;
    public UILabel		 messageLabel;
    public UILabel		 caption;
    public Inventory     settings;

    private SocialNetwork    socialNetwork;
    private Texture2D        texture;
    private byte[]           bytes;
    private string           captionTxt;

    void Start()
    {
        

    }

    //To share the screenshot with facebook we are going to need its data in png format
    public void Show(byte[] bytes, Texture2D tex, string path)
    {
        uiTexture.mainTexture = tex;

        this.bytes = bytes;

        this.texture = tex;
        // Lets the link button open the saved file from disk.
        this.link.url = "file://" + path;

        //Notifiy the settings wrapper that we should show the picture screen
        GameObject.FindWithTag("Settings").SendMessage("ShowPicture");
    }

    public void FacebookButton()
    {
        // The network picked here decides where Share posts. Facebook is the enum default, so it
        // is used if no button was pressed.
        socialNetwork = SocialNetwork.Facebook;
        Debug.Log("Sharing picture on facebook");
    }

    public void TwitterButton()
    {
        socialNetwork = SocialNetwork.Twitter;
        caption.text = Language.Get("twitter picture");
        Debug.Log("Sharing picture on twitter");
    }

    enum SocialNetwork { Facebook, Twitter };

	//While on disable the texture will be destroyed
	public void OnDisable()
	{
		if (texture != null)
		{
			Debug.Log("Destroy the texture");

			uiTexture.mainTexture = null;
			Destroy(texture);
			texture = null; 

		}

		bytes = null;
	}

    void LogCallback(string response)
    {
        Debug.Log(response);
    }
    

    //Post pic on facebook, when the callback returns, update the window
    IEnumerator<WWW> PostPictureToFacebook(string caption, byte[] bytes)
    {
        // Create a form object for posting the picture
        WWWForm form = new WWWForm();

        // The caption of the picture
        form.AddField("message", caption);

        // The Graph API "source" field takes the image as a multipart file upload.
        form.AddBinaryData("source", bytes, "screenShot.png", "image/png");
        // Create a download object
        string url = "https://graph.facebook.com/me/photos?access_token=" + FB.AccessToken;
        WWW w = new WWW(url, form);

        // Waits for the upload to finish before showing the success or error message.
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            messageOk.SetActive(true);
            messageLabel.text = w.error;

        }
        else
        {
            messageOk.SetActive(true);
            messageLabel.text = "Picture successfully posted";
        }
        messageBar.SetActive(true);
    }

    void LoginCallback(FBResult result)
    {
        // A failed login shows no message; a null result means the user was already logged in.
        if (result != null &&
           !string.IsNullOrEmpty(result.Error))
        {
            return;
        }

        messageBar.SetActive(true);
        messageOk.SetActive(false);
        messageLabel.text = "Posting picture,  please wait...";

        //If the user is logged in then try to post a picture
        if (FB.IsLoggedIn)
        {
            StartCoroutine(PostPictureToFacebook(captionTxt, bytes));
        }
        else
        {
            messageBar.SetActive(true);
            messageLabel.text = "Failed to log into facebook";
        }
    }

    //Make sure we are logged in and post our picture
    void FBPostPic()
    {
        if (FB.IsLoggedIn)
        {
            LoginCallback(null);

        }
        else
        {
            // The permissions asked for include publish access, which posting the photo needs.
            FB.Login("email,publish_actions, publish_stream", LoginCallback);

        }
    }

    public void Share()
    {

        // Reads the caption at share time, so edits made after a network was chosen are kept.
        captionTxt = caption.text;

        if (socialNetwork == SocialNetwork.Facebook)
        {
            captionTxt = captionTxt + "\n" + Language.Get("facebook picture");
            FBPostPic();
        }

        else
        {
            //Post it to twitter
            TwitterSNS.Instance().PostImage(bytes, captionTxt);
        }
    }
}
