/*
 * Caps an integer preference on the same object to suit the terrain material's textures, setting
 * both its maximum and its default in Awake.
 */
using UnityEngine;

public class TerrainQualityCheck: MonoBehaviour
{
    public Material terrainMat;
    public int ifSpec;
    public int ifNormal;

    IntPreference pref;

    void Awake()
    {
        pref = gameObject.GetComponent<IntPreference>();

        if (terrainMat != null)
        {
            // With both normal and specular atlases the limit is ifSpec, and with only the normal
            // atlas it is ifNormal. Any other mix, or no material, leaves the preference
            // unchanged.
            if (terrainMat.GetTexture("_NormalAtlas") != null && terrainMat.GetTexture("_SpecAtlas") != null)
            {
                pref.max = ifSpec;
                pref.DefaultValue = ifSpec;
            }
            else if (terrainMat.GetTexture("_NormalAtlas") != null && terrainMat.GetTexture("_SpecAtlas") == null)
            {
               
                pref.max = ifNormal;
                pref.DefaultValue = ifNormal;
            }
            else if (terrainMat.GetTexture("_NormalAtlas") == null && terrainMat.GetTexture("_SpecAtlas") == null)
            {
                return;
            }
        }

    }
}
