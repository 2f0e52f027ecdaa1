/*
 * Keeps the path of the point game's room page prefab.
 */
namespace PointGame
{
    public static class UGUIHelper
    {
        public const string S_ROOMPAGE_POINTGAME = "Prefabs/PointGame/PointGameRoomPage";
    }
}
