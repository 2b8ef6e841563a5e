using UnityEngine;

/// <summary>
/// An NGUI slider bound to a PlayerPrefs int from min to max (TerrainQualityCheck lowers max and
/// the default to what the terrain material allows); the value goes to eventReceiver.functionName
/// at start and on every change.
/// </summary>
public class IntPreference : MonoBehaviour
{
    public UISlider slider;

    public GameObject eventReceiver;
    public string functionName;

    public string Key;

    public int DefaultValue;
    public int min = 0;
    public int max = 1;

    private float shown;

    void Start()
    {
        int v = Mathf.Min(PlayerPrefs.GetInt(Key, DefaultValue), max);
        slider.sliderValue = Mathf.InverseLerp(min, max, v);
        shown = slider.sliderValue;
        eventReceiver.SendMessage(functionName, v);
    }

    void Update()
    {
        if (slider.sliderValue != shown)
        {
            shown = slider.sliderValue;
            int v = Mathf.RoundToInt(Mathf.Lerp(min, max, shown));
            PlayerPrefs.SetInt(Key, v);
            eventReceiver.SendMessage(functionName, v);
        }
    }
}
