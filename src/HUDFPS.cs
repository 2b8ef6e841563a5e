/*
 * Shows a small on-screen readout that refreshes every updateInterval seconds: averaged frames per
 * second, the terrain's chunk count, the profiler's used heap and the main camera position. When
 * ShowAllocated is set, counts of loaded objects by type follow. Update adds up per-frame rates
 * and, when the interval runs out, writes the text to the required UILabel, colours it by rate and
 * resets the counters. Start must have cached the label first.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HUDFPS : MonoBehaviour
{
    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    public float updateInterval = 0.2F;
    public TerrainLoader terrain;
    public bool ShowAllocated = false;
    public bool MemoryDump = false;

    private UILabel label;

    void Start()
    {
        timeleft = updateInterval;
        label = GetComponent<UILabel>();
    }

    /// <summary>
    /// Picks the largest unit that fits: 1572864 gives "1.50 MB", 2048 gives "2.00 KB", 500 gives
    /// "500 B", and 0 gives an empty string.
    /// </summary>
    private String formatMemory(UInt32 size)
    {
        if (size >= 1048576)
        {
            float sz = (float)size / (1024 * 1024);
            return string.Format("{0:F2} MB", sz);
        }
        else if (size >= 1024)
        {
            float sz = (float)size / (1024);
            return string.Format("{0:F2} KB", sz);
        }
        else if (size == 0)
        {
            return string.Empty;
        }
        return string.Format("{0} B", size);
    }

    private string heapSize()
    {
        UInt32 s = UnityEngine.Profiler.usedHeapSize;
        return formatMemory(s);
    }

    private string allocatedObjects()
    {
        // Each count scans every loaded object of that type; this runs once per interval, and only
        // when ShowAllocated is set.
        return string.Format("\nAll: {0}\nText: {1}\nAudio: {2}\nMeshes: {3}\nMat: {4}\nGO: {5}\n, comp: {6}\n", 
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object)).Length,
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Texture)).Length,
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.AudioClip)).Length,
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Mesh)).Length,
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Material)).Length,
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.GameObject)).Length,
            UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Component)).Length);
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Per-frame rates are averaged over the interval and scaled by timeScale; a paused frame,
        // in which no time passes, adds 0.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        // frames counts every frame of the interval, including paused ones, and the average
        // divides accum by it. Ten frames of 0.02 seconds at timeScale 1 each add 50, so 500
        // divided by 10 gives 50 FPS.
        ++frames;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            Vector3 pos = Camera.mainCamera.transform.position;
            // Swaps y and z so the position reads as x, z, y, rounded to whole units.
            float sz = pos.y; pos.y = pos.z; pos.z = sz; string sPos = pos.ToString("F0");
            string format = string.Format("{0:F2} FPS\n{1} Chunks\n{2}\n{3}", fps, terrain.world.ChunkCount, heapSize(), sPos);
            if (ShowAllocated)
            {
                format += allocatedObjects();
            }
            label.text = format;
            // Below 10 FPS the text is red, from 10 up to 20 it is yellow, otherwise it is green.
            if (fps < 10)
                label.color = Color.red;
            else if (fps < 20)
                label.color = Color.yellow;
            else
                label.color = Color.green;
            // The timer restarts from updateInterval instead of carrying over the overshoot, so
            // each window starts fresh.
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
