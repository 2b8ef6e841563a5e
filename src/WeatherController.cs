using UnityEngine;

/// <summary>
/// The weather: humidity (0 dry .. 1 wet) drifts toward a new random level every changeEvery
/// seconds; DayTimeManager dims the daylight by it.
/// </summary>
public class WeatherController : MonoBehaviour
{
    public float humidity;
    const float changeEvery = 300f;
    const float changeSpeed = 0.01f;

    float target;
    float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= changeEvery)
        {
            time = 0f;
            target = Random.value;
        }
        float step = changeSpeed * Time.deltaTime;
        humidity += Mathf.Clamp(target - humidity, -step, step);
    }
}
