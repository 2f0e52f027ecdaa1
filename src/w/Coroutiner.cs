/*
 * Lets plain classes start Unity coroutines through one shared host. The first start creates a
 * "Coroutiner" GameObject with a CoroutinerInstance, puts it under "MonoSingletonRoot" when that
 * object exists, and marks it to survive scene loads. Later calls reuse the host. Remove destroys
 * it and clears the reference, so the next start builds a new one.
 */
using System;
using System.Collections;
using UnityEngine;

namespace w
{
    public class Coroutiner
    {
        /// <summary>
        /// Null means no host exists yet; StartCoroutine checks this before creating one.
        /// </summary>
        static private GameObject _go = null;

        /// <summary>
        /// 移除协程
        /// </summary>
        static public void Remove()
        {
            if (_go != null)
            {
                // Destroying the host also stops every coroutine still running on its
                // CoroutinerInstance.
                UnityEngine.Object.Destroy(_go);
                _go = null;
            }
        }

        static public void RemoveEx()
        {
            if (_go != null)
            {
                UnityEngine.Object.Destroy(_go);
                _go = null;
            }
        }

        static public void startCoroutineEx(IEnumerator coroutine)
        {
            StartCoroutine(coroutine);
        }

        static public void startCoroutine(IEnumerator coroutine)
        {
            StartCoroutine(coroutine);
		}

        /// <summary>
        /// 启动协程
        /// </summary>
        /// <param name="coroutine"></param>
        static public Coroutine StartCoroutine(IEnumerator coroutine)
        {
            // Lazy creation: the host is built on the first call after startup or after Remove.
            if (_go == null)
            {
                _go = new GameObject("Coroutiner");

                GameObject gameObject = GameObject.Find("MonoSingletonRoot");
                if (gameObject != null)
                {
                    _go.transform.parent = gameObject.transform;
                }

                UnityEngine.Object.DontDestroyOnLoad(_go);

                _instance = _go.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
            }

            return _instance.startCoroutine(coroutine);
        }

        static public Coroutine StartCoroutineEx(IEnumerator coroutine)
        {
            if (_go == null)
            {
                _go = new GameObject("Coroutiner");

                GameObject gameObject = GameObject.Find("MonoSingletonRoot");
                if (gameObject != null)
                {
                    _go.transform.parent = gameObject.transform;
                }

                UnityEngine.Object.DontDestroyOnLoad(_go);

                _instance = _go.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
            }

            return _instance.startCoroutine(coroutine);
        }

        /// <summary>
        /// Set together with _go and only read through it, so it is valid whenever _go is non-null.
        /// </summary>
        static CoroutinerInstance _instance;
        
    }
}
