using UnityEngine;

/// <summary>
/// One live instance per type: the one already in the scene, or a new GameObject under
/// "MonoSingletonRoot" that survives scene loads.
/// </summary>
public class LMMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();
            if (_instance == null)
            {
                GameObject root = GameObject.Find("MonoSingletonRoot");
                if (root == null)
                {
                    root = new GameObject("MonoSingletonRoot");
                    DontDestroyOnLoad(root);
                }
                GameObject go = new GameObject(typeof(T).Name);
                go.transform.SetParent(root.transform);
                _instance = go.AddComponent<T>();
            }
        }
        return _instance;
    }

    public static T GetInstanceWithoutCreate()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();
        }
        return _instance;
    }
}
