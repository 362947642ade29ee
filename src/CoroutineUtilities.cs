/*
 * Yields a frame at a time until realtimeSinceStartup passes the start plus time; zero or negative
 * time ends at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Waits that ignore Time.timeScale.
/// </summary>
public static class CoroutineUtilities
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
