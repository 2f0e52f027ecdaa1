using System;
using System.Collections.Generic;
using ClientProto;
using UnityEngine;

namespace LMGame
{
    /// <summary>
    /// An emoji a game's chat offers: its sprite's id and the address sent for it.
    /// </summary>
    [Serializable]
    public class ChatEmojItem
    {
        public string gameid;
        public int id;
        public string address;
    }

    /// <summary>
    /// A ready phrase a game's chat offers.
    /// </summary>
    [Serializable]
    public class ChatCommonItem
    {
        public string gameid;
        public string content;
    }

    [Serializable]
    public class ChatItemConfig
    {
        public ChatEmojItem[] emojList;
        public ChatCommonItem[] commonList;
    }
}

/// <summary>
/// Table chat: the emojis and phrases each game offers (Resources/Config/ChatItems.json), and the
/// line the player says, sent to the game as its subcmd SUBCMD_SHOW_MESSAGE with privatedata
/// {"isEmotion":false,"content":"..."}.
/// </summary>
public partial class LobbyManager
{
    public const int SUBCMD_SHOW_MESSAGE = 10;

    private LMGame.ChatItemConfig chatItems;

    public List<LMGame.ChatEmojItem> GetEmojList(string gameId)
    {
        return new List<LMGame.ChatEmojItem>(Array.FindAll(GetChatItems().emojList ?? new LMGame.ChatEmojItem[0], item => item.gameid == gameId));
    }

    public List<LMGame.ChatCommonItem> GetCommonStringList(string gameId)
    {
        return new List<LMGame.ChatCommonItem>(Array.FindAll(GetChatItems().commonList ?? new LMGame.ChatCommonItem[0], item => item.gameid == gameId));
    }

    public void SendShowMessage(bool isEmotion, string content)
    {
        CS_SHOW_MESSAGE message = new CS_SHOW_MESSAGE();
        message.isEmotion = isEmotion;
        message.content = content;
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetCurrentGameID(), SUBCMD_SHOW_MESSAGE, JsonUtility.ToJson(message));
    }

    private LMGame.ChatItemConfig GetChatItems()
    {
        if (chatItems == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("Config/ChatItems");
            chatItems = asset != null ? JsonUtility.FromJson<LMGame.ChatItemConfig>(asset.text) : new LMGame.ChatItemConfig();
        }
        return chatItems;
    }
}
