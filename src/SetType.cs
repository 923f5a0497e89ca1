public enum SetType
{
    /// <summary>
    /// RoomConfiguration.GetSpecificEnemySet throws when a configuration has no set of this type.
    /// </summary>
    TutorialRoomEnemies
}
