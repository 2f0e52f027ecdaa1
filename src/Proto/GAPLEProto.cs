namespace GAPLEProto
{
    public enum RoomType
    {
        enRoomType_Smallest,
        enRoomType_Small,
        enRoomType_Medium,
        enRoomType_Large,
        enRoomType_VIP,
    }
}
