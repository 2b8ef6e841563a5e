/*
 * Once a second, checks the sound settings and whether the player is within 35 units, then sends
 * "Play" or "Stop" to the object tagged "Epic".
 */
using System.Collections;
using UnityEngine;

public class BossSoundCheck : MonoBehaviour
{
	private Transform player;
	private GameObject source;
    GameSettings settings;

	void Start ()
    {
        settings = GameObject.FindGameObjectWithTag( "Settings" ).GetComponent<GameSettings>();
        player = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<Transform>();
		source = GameObject.FindGameObjectWithTag( "Epic" );
		StartCoroutine( PlayCheck() );
	}

	void OnEnable()
	{
		// Restarts the polling that OnDisable stopped; the first start is Start's, once the
		// objects are found.
		if( player != null )
		{
			StartCoroutine( PlayCheck() );
		}
	}

	void OnDisable()
    {
        // Ends the polling loop and silences the source, so no sound plays while the component is
        // disabled.
        StopAllCoroutines();
        if( source != null )
        {
            source.SendMessage( "Stop", SendMessageOptions.DontRequireReceiver );
        }
    }

	private IEnumerator PlayCheck()
    {
		while(true)
        {
			Vector3 distance = player.position - transform.position;
            // Comparing squared distances against 35*35 = 1225 avoids a square root.
            if( settings.enableSound && settings.enableBackSound && distance.sqrMagnitude < 35*35 )
            {
				source.SendMessage("Play", SendMessageOptions.DontRequireReceiver );
				
            }
            else
            {
                source.SendMessage( "Stop", SendMessageOptions.DontRequireReceiver );
            }
			yield return new WaitForSeconds( 1f );
		}
	}
}
