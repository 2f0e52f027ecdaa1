namespace PelriRel.PBCommonProtoESLive
{
    public enum HelperFunc_Type
    {
        enFunc_Default = 0,
        enFunc_NumbergamePage,
    }
}
