/*
 * Turns a game message into a Game6MessageData. FromMessage copies the sub-command into cmd, then
 * uses JsonUtility to parse the body's privatedata JSON into the one field that belongs to that
 * sub-command. The other body fields stay null, so a reader should check cmd first and then read
 * only the matching field.
 */
using ClientProto;
using Poker7Proto;
using UnityEngine;

/// <summary>
/// A game-6 message as the table takes it (event 9): the sub-command and its body, read from
/// the message's privatedata into the field of that sub-command.
/// </summary>
public class Game6MessageData
{
    public int cmd;
    public SC_SUBS_CALL_IN callIn;
    public SC_SUBS_SET_FULL setFull;
    public SC_SUBS_SEND_BET sendBet;
    public SC_SUBS_SEND_HAND_CARD sendHandCard;
    public SC_SUBS_COMP_CARDS_RES fixCard;
    public SC_SUBS_COMP_CARDS_RES compareResult;
    public SC_SUBS_GAME_START gameStart;
    public SC_SUBS_SEND_OVER sendOver;
    public SC_SUBS_REFRESH_BALANCE refreshBalance;
    public SC_SUBS_ROOM_BACKLOBBY backLobby;

    public static Game6MessageData FromMessage(SC_CMD_GAME_MESSAGE msg)
    {
        Game6MessageData data = new Game6MessageData();
        data.cmd = msg.subcmd;
        // A missing body or empty privatedata falls back to "{}". The matching field then still
        // gets an object, with its fields at their default values, instead of staying null.
        string json = msg.body != null && !string.IsNullOrEmpty(msg.body.privatedata) ? msg.body.privatedata : "{}";
        switch (msg.subcmd)
        {
            // Sub-commands 1 and 2 share the call-in body, and 4 and 5 share the bet body. 7 and 8
            // parse the same compare type, but into fixCard and compareResult respectively.
            case 1:
            case 2:
                data.callIn = JsonUtility.FromJson<SC_SUBS_CALL_IN>(json);
                break;
            case 3:
                data.setFull = JsonUtility.FromJson<SC_SUBS_SET_FULL>(json);
                break;
            case 4:
            case 5:
                data.sendBet = JsonUtility.FromJson<SC_SUBS_SEND_BET>(json);
                break;
            case 6:
                data.sendHandCard = JsonUtility.FromJson<SC_SUBS_SEND_HAND_CARD>(json);
                break;
            case 7:
                data.fixCard = JsonUtility.FromJson<SC_SUBS_COMP_CARDS_RES>(json);
                break;
            case 8:
                data.compareResult = JsonUtility.FromJson<SC_SUBS_COMP_CARDS_RES>(json);
                break;
            case 9:
                data.gameStart = JsonUtility.FromJson<SC_SUBS_GAME_START>(json);
                break;
            case 10:
                data.sendOver = JsonUtility.FromJson<SC_SUBS_SEND_OVER>(json);
                break;
            case 13:
                data.backLobby = JsonUtility.FromJson<SC_SUBS_ROOM_BACKLOBBY>(json);
                break;
            case 15:
                data.refreshBalance = JsonUtility.FromJson<SC_SUBS_REFRESH_BALANCE>(json);
                break;
        }
        // A sub-command with no case, such as 11, sets only cmd and leaves every body field null.
        return data;
    }
}
