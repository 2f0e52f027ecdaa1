/// <summary>
/// A bet panel of the lottery screen, as the screen drives it: its row, the odds labels filled
/// from the room, the pick read for the bet slip, and the pick cleared.
/// </summary>
public interface IListenOdds
{
    void SetItemId(int itemId);

    void OnMonNormal(LotteryProto.oneRoom roomodds);

    int GetBetType();

    float GetOdds();

    /// <summary>
    /// The server locked the slip's bets.
    /// </summary>
    void OnSuccessLock();

    void OnReset();
}
