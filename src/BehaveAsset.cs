/*
 * Unity ScriptableObject that keeps raw Behave data in a serialized, inspector-hidden byte array
 * and exposes it read-write through Data.
 */
using UnityEngine;

[System.Serializable]
public class BehaveAsset : ScriptableObject, Behave.Assets.IBehaveAsset
{
    [HideInInspector]
    public byte[] data;


    public byte[] Data
    {
        get
        {
            return data;
        }

        set
        {
            data = value;
        }
    }


    public string Path
    {
        get
        {
            return string.Empty;
        }
    }
}
