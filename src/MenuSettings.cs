/*
 * Applies menu choices globally: shader LOD caps, listener volume, main-camera far plane, fog
 * density, and skybox selection.
 */
using UnityEngine;

public class MenuSettings : MonoBehaviour {

    public Shader earthShader;
    public Shader waterShader;
    public Shader selectorShader;

    public Material[] skyboxMaterials;

    void SetTerrainLOD(int lod)
    {
        earthShader.maximumLOD = lod;
    }

    void SetWaterLOD(int lod)
    {
        waterShader.maximumLOD = lod;
    }

    void SetVolume(float volume)
    {
        AudioListener.volume = volume;
    }

    void SetViewDistance(float v)
    {

        Camera.main.farClipPlane = v;
    }

    void SetFog(float v)
    {
        RenderSettings.fogDensity = v;
        // Fog is turned on only above a density of 0.0001, so 0 disables it.
        RenderSettings.fog = RenderSettings.fogDensity > (1 / 10000.0);
    }

    void SetSelectorLOD(int lod)
    {
        selectorShader.maximumLOD = lod;
    }

    void SetSkyboxLOD(int lod)
    {
        // lod is an index into skyboxMaterials and must be below its length.
        RenderSettings.skybox = skyboxMaterials[lod];
    }
}
