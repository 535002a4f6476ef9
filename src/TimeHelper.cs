/*
 * A stopwatch that records real time at construction and reports the elapsed milliseconds on each
 * Get call.
 */
using UnityEngine;

public class TimeHelper
{
    public float time;

    public TimeHelper()
    {
        time = Time.realtimeSinceStartup;
    }


    static public TimeHelper Create()
    {
        return new TimeHelper();
    }


    /// <summary>
    /// Seconds of unscaled real time converted to milliseconds, so pausing through timeScale does
    /// not stop it.
    /// </summary>
    public float Get()
    {
        return (Time.realtimeSinceStartup - time) * 1000.0f;
    }


}
