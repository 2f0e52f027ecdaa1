using UnityEngine;

/// <summary>
/// The lobby page: opens the game the player picks in the carousel.
/// </summary>
public class UILobby : MonoBehaviour
{
    private static UILobby instance;

    /// <summary>
    /// The live lobby, or null while none is open.
    /// </summary>
    public static UILobby GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Opens the room list or room of the game with this id.
    /// </summary>
    public void JumpByText(string gameName)
    {
        switch (gameName)
        {
            default:
                Debug.LogError("No room page for game " + gameName);
                break;
        }
    }
}
