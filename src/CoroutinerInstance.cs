/*
 * Hosts coroutines for non-MonoBehaviour code. startCoroutine and StartCoroutineEx wrap the
 * routine in NextExecute, which starts it as a nested coroutine and waits on it, so the returned
 * Coroutine finishes only when the routine does.
 */
using System.Collections;
using UnityEngine;

public class CoroutinerInstance : MonoBehaviour
{

    public Coroutine startCoroutine(IEnumerator coroutine)
    {
        return StartCoroutine(NextExecute(coroutine));
    }

    public IEnumerator NextExecute(IEnumerator coroutine)
    {
        yield return StartCoroutine(coroutine);
    }

    void OnDestroy()
    {
    }

    public Coroutine StartCoroutineEx(IEnumerator coroutine)
    {
        return StartCoroutine(NextExecute(coroutine));
    }

    public void StopCoroutineEx(IEnumerator coroutine)
    {
        StopCoroutine(coroutine);
    }

    public IEnumerator NextExecuteEx(IEnumerator coroutine)
    {
        yield return StartCoroutine(coroutine);
    }

    void OnDisable()
    {
    }

    public void startCoroutineEx(IEnumerator coroutine)
    {
        StopCoroutine(coroutine);
    }
}
