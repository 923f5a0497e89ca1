/*
 * Builds a random grid layout of rooms around the origin. Awake reads the room count from
 * MainMenu, and Start seeds the origin room and the four unit steps. Each call from
 * CreateRelativeLayout to CreateNewRoom then adds one room, picked from the cells next to rooms
 * already placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LayoutController : MonoBehaviour
{
    public int amountOfAdditionalRooms;
    
    private List<Vector2> _relativeRoomLayout;
    private List<Vector2> _potentialSpawnPositions;
    private List<Vector2> _possibleAdjacentRooms;
    /// <summary>
    /// Cells that can never be picked again: the placed rooms plus one discarded candidate per
    /// added room.
    /// </summary>
    private List<Vector2> _blockedRooms;

    private void Awake()
    {

        amountOfAdditionalRooms = MainMenu.AmountOfAdditionalRooms;
        print(amountOfAdditionalRooms);
    }

    private void Start()
    {
        _relativeRoomLayout = new List<Vector2>() { new Vector2(0, 0) };
        _potentialSpawnPositions = new List<Vector2>() { new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1) };
        _possibleAdjacentRooms = new List<Vector2>();
        _blockedRooms = new List<Vector2>() { new Vector2(0, 0) };
    }

    /// <summary>
    /// Collects each 4-neighbour of every placed room that is neither already a candidate nor
    /// blocked. Candidates therefore build up across calls without duplicates.
    /// </summary>
    private void NeighbouringRooms()
    {
        foreach (var currentRoomPosition in _relativeRoomLayout)
        {
            foreach (var potentialSpawnPosition in _potentialSpawnPositions)
            {
                if (!_possibleAdjacentRooms.Contains(new Vector2(currentRoomPosition.x + potentialSpawnPosition.x, currentRoomPosition.y + potentialSpawnPosition.y)) &&
                    !_blockedRooms.Contains(new Vector2(currentRoomPosition.x + potentialSpawnPosition.x, currentRoomPosition.y + potentialSpawnPosition.y)))
                {
                    _possibleAdjacentRooms.Add( new Vector2(currentRoomPosition.x + potentialSpawnPosition.x, currentRoomPosition.y + potentialSpawnPosition.y));
                } 
            }
        }
    }

    private void CreateNewRoom()
    {
        NeighbouringRooms();
        var randomRoom = Random.Range(0, _possibleAdjacentRooms.Count);
        _relativeRoomLayout.Add(_possibleAdjacentRooms[randomRoom]);
        _blockedRooms.Add(_possibleAdjacentRooms[randomRoom]);
        _possibleAdjacentRooms.Remove(_possibleAdjacentRooms[randomRoom]);

        // Besides the chosen cell, one more candidate is blocked: the one that slid into the freed
        // index, or the previous one when the chosen cell was last. Example: with candidates
        // (1,0),(0,1),(-1,0),(0,-1), a pick of 3 removes (0,-1) and Count becomes 3, so (-1,0) at
        // index 2 is blocked as well.
        if (randomRoom == _possibleAdjacentRooms.Count)
        {
            _blockedRooms.Add(_possibleAdjacentRooms[randomRoom-1]);
            _possibleAdjacentRooms.Remove(_possibleAdjacentRooms[randomRoom-1]);
        }
        else
        {
            _blockedRooms.Add(_possibleAdjacentRooms[randomRoom]);
            _possibleAdjacentRooms.Remove(_possibleAdjacentRooms[randomRoom]); 
        }
    }

    public void CreateRelativeLayout()
    {
        for (int i = 0; i < amountOfAdditionalRooms; i++)
        {
            CreateNewRoom(); 
        }
    }

    public List<Vector2> GetRelativeRoomLayoutList()
    {
        return _relativeRoomLayout;
    }

    private void PrintRelativeLayout()
    {
        var index = 1;
        foreach (var roomPosition in _relativeRoomLayout)
        {
            print("Room " + index + ":(" + roomPosition.x + "," + roomPosition.y + ") ;"  );
            index++; 
        }
    }

}
