/// <summary>
/// Room prefabs are loaded from Prefabs/Rooms by these names.
/// </summary>
public enum RoomTypes
{
    TutorialRoom,
    NormalRoom,
    RotationBossRoom,
    AINetBossRoom,
    AdaptationBossRoom
}
