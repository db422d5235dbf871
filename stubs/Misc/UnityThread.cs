// Stands in for UnityThread, the community helper that runs actions from other threads on Unity's main thread: here through PlayerLoop.Post.
using System;
using System.Threading;
using UnityEngine;

public static class UnityThread
{
    static int mainThreadId = -1;

    /// <summary>Call on the main thread: it records that thread for isMainThread.</summary>
    public static void initUnityThread(bool visible = false) { mainThreadId = Thread.CurrentThread.ManagedThreadId; }

    public static bool isMainThread() { return Thread.CurrentThread.ManagedThreadId == mainThreadId; }

    public static void executeInUpdate(Action action)
    {
        if (action == null) throw new ArgumentNullException("action");
        PlayerLoop.Post(action);
    }
}
