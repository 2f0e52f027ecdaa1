/*
 * Declares an abstract localization contract: subclasses supply initialization, sound names, text
 * by id and variant, and the game name; Release and the finalizer do nothing.
 */
using WFL7_Gameplay_Poker_Game_Logic_;

internal abstract class LocManagerBase
{
    protected virtual void Release()
    {
    }

    internal abstract string GetSoundName(int soundId);
    internal abstract void Init();
    internal abstract string GetText(int textId, LocVariant variant);
    internal abstract GameName GetGameName();

    ~LocManagerBase()
    {
    }
}

namespace WFL7_Gameplay_Poker_Game_Logic_
{
    internal enum LocVariant
    {
    }

    internal enum GameName
    {
    }
}
