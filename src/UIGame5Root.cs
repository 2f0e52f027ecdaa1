using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The domino table's root: the live table, which of its chairs hold a player and whether a
/// sit-down request is waiting for its answer.
/// </summary>
public class UIGame5Root : MonoBehaviour
{
    private static UIGame5Root mInstance;

    /// <summary>
    /// Chairs that hold a player, filled from the table's server messages.
    /// </summary>
    private readonly HashSet<int> mSeatedChairs = new HashSet<int>();

    private bool mSitDownRequested = false;

    public static UIGame5Root GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    /// <summary>
    /// True when the chair already holds a player.
    /// </summary>
    public bool IsSelfHavePlayer(int chair)
    {
        return mSeatedChairs.Contains(chair);
    }

    public void SetSitDownRequested(bool requested)
    {
        mSitDownRequested = requested;
    }
}
