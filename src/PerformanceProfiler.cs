/*
 * Shows, every updateInterval seconds, the average frame rate and managed memory use on the
 * required GUIText, coloured green, yellow or red by frame rate. Update sums a per-frame rate and
 * counts frames until the interval runs out, then writes the text and starts a new interval. The
 * two native imports read the Mono garbage collector's sizes from symbols linked into the running
 * executable.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[RequireComponent (typeof(GUIText))]
public class PerformanceProfiler : MonoBehaviour 
{
    public float updateInterval = 0.5f;
    
    [DllImport ("__Internal", EntryPoint="mono_gc_get_used_size")]
    private static extern long mono_gc_get_used_size();
    
    [DllImport ("__Internal", EntryPoint="mono_gc_get_heap_size")]
    private static extern long mono_gc_get_heap_size();
    
    // Use this for initialization
    void Start()
    {
        // Disabling the component stops Update, so an interval never starts without timeleft set.
        if (!guiText)
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }
    
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate, timeScale / deltaTime: at 0.02 s per frame and time scale
        // 1, each frame adds 50 and the interval's average is 50.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("FPS: {0:F2} \n", fps);
            
            // GetTotalMemory(true) forces a collection before measuring.
            format += System.String.Format("GC MEM: {0:F4} Mb", 
                              System.GC.GetTotalMemory(true) / 1024f / 1024f); 
            
            if (PerformanceProfiler.mono_gc_get_used_size() > 0)
            {
                // These native sizes are shown as raw values, not converted to megabytes like the
                // line above.
                format += System.String.Format("MEM: {0:F2} / {1:F2}", 
                                  PerformanceProfiler.mono_gc_get_used_size(), 
                                  PerformanceProfiler.mono_gc_get_heap_size());
            }
            
            guiText.text = format;
            
            // Below 10 fps is red, 10 up to 30 is yellow, and 30 and above is green.
            guiText.material.color = (fps < 30) ? (fps < 10) ? Color.red : Color.yellow : Color.green;
            
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
