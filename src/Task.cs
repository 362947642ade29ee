using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in scaled time, on a runner kept across scene loads.
/// </summary>
public class Task : MonoBehaviour
{
    private static Task runner;

    public static void DeferredCall(float seconds, Action action)
    {
        if (runner == null)
        {
            GameObject root = new GameObject("TaskRunner");
            DontDestroyOnLoad(root);
            runner = root.AddComponent<Task>();
        }
        runner.StartCoroutine(runner.Deferred(seconds, action));
    }

    private IEnumerator Deferred(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
