using UnityEngine;

/// <summary>
/// A character stat (health, breath, mana): a value kept within 0..MaxValue, the base maximum that
/// skills raise. Both are kept in the character's CharPrefs under key, loaded on Awake and stored on
/// the "SaveCharacterData" broadcast.
/// </summary>
public class CharStat : MonoBehaviour
{
    public delegate void StatChangedDelegate(float value, float maxValue);
    public event StatChangedDelegate StatChanged;

    public string key = "Health";
    public float _currentValue = 100f;
    public float _baseMaxValue = 100f;

    public virtual float Value
    {
        get { return _currentValue; }
        set
        {
            _currentValue = Mathf.Clamp(value, 0f, MaxValue);
            Changed();
        }
    }

    public float BaseMaxValue
    {
        get { return _baseMaxValue; }
        set
        {
            _baseMaxValue = value;
            _currentValue = Mathf.Min(_currentValue, MaxValue);
            Changed();
        }
    }

    public float MaxValue
    {
        get { return _baseMaxValue; }
    }

    void Awake()
    {
        _baseMaxValue = CharPrefs.Current().GetFloat(key + " Max Value", _baseMaxValue);
        _currentValue = Mathf.Clamp(CharPrefs.Current().GetFloat(key + " Value", _currentValue), 0f, MaxValue);
    }

    void Start()
    {
        Changed();
    }

    void SaveCharacterData()
    {
        CharPrefs.Current().SetFloat(key + " Max Value", _baseMaxValue);
        CharPrefs.Current().SetFloat(key + " Value", _currentValue);
    }

    void Changed()
    {
        if (StatChanged != null)
        {
            StatChanged(Value, MaxValue);
        }
    }
}
