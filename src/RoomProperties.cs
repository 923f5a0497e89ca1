/*
 * Holds one room's layout as plain data: the constructor fixes its type, grid position, size and
 * enemy set, and the world position and door data are filled in afterwards. Door positions and
 * direction tags live in two separate lists that stay index-aligned only if AddDoorPosition and
 * AddDoorDirection are called together for each door; nothing here checks their lengths.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout data of one room: type, grid and world position, size, doors and enemy set.
/// </summary>
public class RoomProperties
{
    private readonly RoomTypes _roomType;
    private readonly Vector2 _relativeRoomPosition;
    /// <summary>
    /// Not readonly, and left at (0, 0) until SetAbsoluteRoomPosition is called, so reading it
    /// earlier gives the origin.
    /// </summary>
    private Vector2 _absoluteRoomPosition;
    private readonly float _roomWidth;
    private readonly float _roomHeight;
    private List<Vector2> _doorPositions;
    private readonly List<string> _directionOfDoors;
    private readonly EnemySet _enemySet;

    public RoomProperties(RoomTypes roomType, Vector2 relativeRoomPosition, float roomWidth, float roomHeight, EnemySet enemySet)
    {
        _roomType = roomType;
        _relativeRoomPosition = relativeRoomPosition;
        _roomWidth = roomWidth;
        _roomHeight = roomHeight;
        _enemySet = enemySet;
        _doorPositions = new List<Vector2>();
        _directionOfDoors = new List<string>();
    }

    public RoomTypes GetRoomType()
    {
        return _roomType;
    }

    public Vector2 GetRelativeRoomPosition()
    {
        return _relativeRoomPosition;
    }

    public Vector2 GetAbsoluteRoomPosition()
    {
        return _absoluteRoomPosition;
    }

    public void SetAbsoluteRoomPosition(Vector2 absoluteRoomPosition)
    {
        _absoluteRoomPosition = absoluteRoomPosition;
    }

    public float GetRoomWidth()
    {
        return _roomWidth;
    }

    public float GetRoomHeight()
    {
        return _roomHeight;
    }

    /// <summary>
    /// Relative grid positions until RoomsController replaces them with world positions.
    /// </summary>
    public List<Vector2> GetDoorPositions()
    {
        // Hands out the stored list itself, so a caller that adds or edits entries changes this
        // room's doors directly.
        return _doorPositions;
    }

    public void SetDoorPositions(List<Vector2> doorPositions)
    {
        // Swaps the list object rather than its contents, so a list fetched earlier keeps the old
        // entries; the direction list is untouched, so the new list must keep the same door order.
        _doorPositions = doorPositions;
    }

    public void AddDoorPosition(Vector2 doorPosition)
    {
        _doorPositions.Add(doorPosition);
    }

    /// <summary>
    /// Door tags ("Door(North)" and so on), index-aligned with the door positions.
    /// </summary>
    public List<string> GetDirectionOfDoors()
    {
        return _directionOfDoors;
    }

    public void AddDoorDirection(string doorDirection)
    {
        _directionOfDoors.Add(doorDirection);
    }

    public EnemySet GetSpecificEnemySetOfTheRoom()
    {
        return _enemySet;
    }
}
