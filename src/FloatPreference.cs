using UnityEngine;

/// <summary>
/// An NGUI slider bound to a PlayerPrefs float between min and max; like BoolPreference, the saved
/// value is sent to eventReceiver.functionName at start and on every change.
/// </summary>
public class FloatPreference : MonoBehaviour
{
    public UISlider slider;

    public GameObject eventReceiver;
    public string functionName;

    public string Key;

    public float DefaultValue;
    public float min = 0f;
    public float max = 1f;

    private float shown;

    // Start, not Awake: DefaultGuiScale sets DefaultValue in its Awake.
    void Start()
    {
        float v = PlayerPrefs.GetFloat(Key, DefaultValue);
        slider.sliderValue = Mathf.InverseLerp(min, max, v);
        shown = slider.sliderValue;
        Send(v);
    }

    void Update()
    {
        if (slider.sliderValue != shown)
        {
            shown = slider.sliderValue;
            float v = Mathf.Lerp(min, max, shown);
            PlayerPrefs.SetFloat(Key, v);
            Send(v);
        }
    }

    void Send(float v)
    {
        if (eventReceiver != null)
        {
            eventReceiver.SendMessage(functionName, v);
        }
    }
}
