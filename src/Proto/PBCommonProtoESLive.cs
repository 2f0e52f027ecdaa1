/*
 * Numbers HelperFunc_Type from enFunc_Default at 0, each later member one more, so reordering
 * members changes their values.
 */
namespace PelriRel.PBCommonProtoESLive
{
    public enum HelperFunc_Type
    {
        enFunc_Default = 0,
        enFunc_NumbergamePage,
        enFunc_SevenPage,
        enFunc_SlotMachine,
        enFunc_FiveDragon,
        enFunc_CashCove,
        enFunc_SuperDragon,
        enFunc_SDDeluxe,
        enFunc_BirdParty,
        enFunc_NostrumGems,
    }
}
