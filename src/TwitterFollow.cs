/*
 * Asks the TwitterSNS instance to follow the account whose id is in userId, logging the request
 * first.
 */
using UnityEngine;

public class TwitterFollow : MonoBehaviour
{
    public string userId;

    public void Follow()
    {
        Debug.Log("Following user " + userId + " in twitter");
        TwitterSNS.Instance().FollowUser(userId);
    }   
}
