using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work queued from any thread as coroutines on the main thread, in order, in Update.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher _instance;
    private readonly Queue<IEnumerator> _executionQueue = new Queue<IEnumerator>();

    /// <summary>
    /// The scene's dispatcher, made on a new GameObject when there is none.
    /// </summary>
    public static UnityMainThreadDispatcher Instance()
    {
        if (_instance == null)
        {
            _instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
        }
        return _instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (_executionQueue)
        {
            _executionQueue.Enqueue(action);
        }
    }

    void Update()
    {
        lock (_executionQueue)
        {
            while (_executionQueue.Count > 0)
            {
                StartCoroutine(_executionQueue.Dequeue());
            }
        }
    }
}
