// Stand-in for the Facebook SDK (FB, FBResult): no service here; sign-in is recorded and answered as failed, so nothing is posted.
using System.Collections.Generic;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public readonly string Text;
    public readonly string Error;

    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }
}

public static class FB
{
    // What the game asked for, in order.
    public static readonly List<string> Requests = new List<string>();

    public static string AccessToken
    {
        get { return ""; }
    }

    public static bool IsLoggedIn
    {
        get { return false; }
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        Requests.Add("Login " + scope);
        Debug.Log("Facebook: no service, not signed in; nothing will be posted");
        if (callback != null)
        {
            callback(new FBResult("", "Facebook is not available"));
        }
    }
}
