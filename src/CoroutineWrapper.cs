/*
 * Drives an inner coroutine one step at a time inside an outer one, passing each yielded value on
 * to Unity. It calls finishDelegate when the inner routine ends, when the routine yields a
 * CoroutineResult, or when a step throws. On an exception, strErrMsg carries the message.
 */
using System;
using UnityEngine;
using System.Collections;

public class CoroutineWrapper<T>
{
    public class CoroutineResult
    {
        public T result;
        public string strErrMsg;
    }
    public delegate void CoroutineFinProc(CoroutineResult cr);
    public static IEnumerator wrapperCoroutine(IEnumerator routine, CoroutineFinProc finishDelegate)
    {
        while (true)
        {
            // Declared outside the try because C# forbids yield return inside a try that has a
            // catch, so the value is yielded after the block.
            object data = null;
            try
            {
                if (!routine.MoveNext())
                {
                    // 整个任务完成了，执行完成回调
                    if (finishDelegate != null)
                    {
                        CoroutineResult cr = new CoroutineResult();
                        finishDelegate(cr);
                    }
                    yield break;
                }

                data = routine.Current;
                // Exact type match only; a subclass of CoroutineResult would pass through as an
                // ordinary yield.
                if (data != null && data.GetType() == typeof(CoroutineResult))
                {
                    CoroutineResult cr = (CoroutineResult)data;
                    if (finishDelegate != null)
                    {
                        finishDelegate(cr);
                    }
                    yield break;
                }
            }
            catch(Exception ex)
            {
                if (finishDelegate != null)
                {
                    CoroutineResult cr = new CoroutineResult();
                    cr.strErrMsg = ex.Message;
                    Debug.LogError("Coroutine Exceprion:" + ex);
                    finishDelegate(cr);
                }
                yield break;
            }

            // Other values, such as null or WaitForSeconds, go to Unity unchanged.
            yield return data;
        }
    }
}
