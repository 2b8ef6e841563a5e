// Stand-in for the Twitter sharing plug-in (TwitterSNS): no service here; requests are recorded and nothing is posted.
using System.Collections.Generic;
using UnityEngine;

public class TwitterSNS
{
    // What the game asked for, in order.
    public static readonly List<string> Requests = new List<string>();

    static TwitterSNS mInstance;

    public static TwitterSNS Instance()
    {
        if (mInstance == null)
        {
            mInstance = new TwitterSNS();
        }
        return mInstance;
    }

    public void PostImage(byte[] image, string text)
    {
        Requests.Add("PostImage " + ((image != null) ? image.Length : 0) + " bytes: " + text);
        Debug.Log("Twitter: no service, nothing was posted");
    }

    public void FollowUser(string userId)
    {
        Requests.Add("FollowUser " + userId);
        Debug.Log("Twitter: no service, " + userId + " was not followed");
    }
}
