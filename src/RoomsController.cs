/*
 * Turns the relative layout from LayoutController into spawned rooms. InitializeMap gives each
 * grid cell a room type and enemy set, scales cells to world positions by room size, finds doors
 * between neighbouring cells, and then instantiates room, spawner and door prefabs from Resources.
 * The steps share _roomPropertiesList, whose order follows relativeRoomLayout and also indexes
 * _absoluteRoomCoordinates, so they must run in the order InitializeMap uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class RoomsController : MonoBehaviour
{
    public LayoutController layoutController;
    public List<Vector2> relativeRoomLayout;
    private List<RoomProperties> _roomPropertiesList;
    private readonly List<Vector2> _absoluteRoomCoordinates;
    [SerializeField]
    public List<RoomConfiguration> roomConfigurations;
    private const int FirstRoomTypeInEnum = 2;

    public int roomCount;

    private int _bossRoomCount;
    private List<RoomTypes> _bossRooms;
    /// <summary>
    /// Runs when Unity creates the component. The boss list order Rotation, AINet, Adaptation fixes
    /// the order in which boss rooms are handed out.
    /// </summary>
    public RoomsController()
    {
        roomConfigurations = new List<RoomConfiguration>();
        _absoluteRoomCoordinates = new List<Vector2>();
        _bossRooms = new List<RoomTypes>(){RoomTypes.RotationBossRoom, RoomTypes.AINetBossRoom, RoomTypes.AdaptationBossRoom};
    }

    private void Start()
    {
        _roomPropertiesList = new List<RoomProperties>();
        // Takes the layout's own list object, so rooms added later by CreateRelativeLayout are
        // visible here.
        relativeRoomLayout = layoutController.GetRelativeRoomLayoutList();
    }

    private int GetAmountOfRoomTypes()
    {
        return Enum.GetNames(typeof(RoomTypes)).Length;
    }

    private EnemySet DetermineEnemySetForTheRoom(RoomTypes typeOfTheRoom)
    {
        // First throws if no configuration has this room type. One of its enemy sets is then
        // picked uniformly, since Random.Range excludes the upper bound.
        var roomConfiguration = roomConfigurations.First(config => config.roomType == typeOfTheRoom);
        var numbersOfEnemySets = roomConfiguration.enemySets.Count;
        var indexOfEnemySet = Random.Range(0, numbersOfEnemySets);
        return roomConfiguration.enemySets[indexOfEnemySet];
    }

    private void CreateRoomPropertiesForLayout()
    {
        GetAmountOfRoomTypes();
        const int minRoomCount = 3;
        // Local counter that hides the roomCount field.
        var roomCount = 0;
        foreach (var roomPosition in relativeRoomLayout)
        {
            // Creating the Tutorial Room!
            if (roomPosition == Vector2.zero)
            {
                var enemySet = roomConfigurations.First(config => config.roomType == RoomTypes.TutorialRoom).GetSpecificEnemySet(SetType.TutorialRoomEnemies);
                var roomProperties = new RoomProperties(RoomTypes.TutorialRoom, Vector2.zero, 13.125f, 7.5f, enemySet);
                _roomPropertiesList.Add(roomProperties);
                roomCount++;
                continue; // Continue moves to the next room!
            }
            
            // Create Normal Rooms and Boss Rooms.
            if (relativeRoomLayout.Count - roomCount > minRoomCount || CheckIfNearTutorialRoom(roomPosition))
            {
                // One RoomProperties is added per configuration of the matching type, so a type
                // listed twice yields two entries for one cell.
                foreach (var roomConfiguration in roomConfigurations)
                {
                    if (RoomTypes.NormalRoom == roomConfiguration.roomType)
                    {
                        var enemySet = DetermineEnemySetForTheRoom(roomConfiguration.roomType);
                        var roomProperties = new RoomProperties(RoomTypes.NormalRoom, roomPosition, roomConfiguration.ReturnSpriteWidth() , roomConfiguration.ReturnSpriteHeight(), enemySet);
                        _roomPropertiesList.Add(roomProperties);
                    }
                }
            }
            else
            {
                foreach (var roomConfiguration in roomConfigurations)
                {
                    
                    // _bossRoomCount indexes the three boss types and advances once per boss cell,
                    // so this branch can run at most three times.
                    if (_bossRooms[_bossRoomCount] == roomConfiguration.roomType)
                    {
                        var enemySet = DetermineEnemySetForTheRoom(roomConfiguration.roomType);
                        var roomProperties = new RoomProperties(_bossRooms[_bossRoomCount], roomPosition, roomConfiguration.ReturnSpriteWidth() , roomConfiguration.ReturnSpriteHeight(), enemySet);
                        _roomPropertiesList.Add(roomProperties);
                    }
                }

                
                _bossRoomCount++; // gets the next boss enum
                
            }
            roomCount++;
        }
    }

    private void CreateAbsoluteRoomLayout()
    {
        foreach (var currentRoom in _roomPropertiesList)
        {
            var roomWidth = currentRoom.GetRoomWidth();
            var roomHeight = currentRoom.GetRoomHeight();
            // Each room is scaled by its own size; for example, relative (1,0) with width 13.125
            // lands at (13.125, 0).
            _absoluteRoomCoordinates.Add(new Vector2(currentRoom.GetRelativeRoomPosition().x * roomWidth, currentRoom.GetRelativeRoomPosition().y * roomHeight));
        }
    }

    private void FindDoors()
    {
        // Order matters: indices 0 to 3 map to North, East, South and West below.
        var allPossibleAdjacentRooms = new List<Vector2>() { Vector2.up, Vector2.right, Vector2.down, Vector2.left };

        foreach (var roomProperty in _roomPropertiesList)
        {
            for (var i = 0; i < allPossibleAdjacentRooms.Count; i++)
            {
                var adjacent = allPossibleAdjacentRooms[i];
                if (relativeRoomLayout.Contains(roomProperty.GetRelativeRoomPosition() + adjacent))
                {
                    if (i == 0)
                    {
                        // The door sits halfway toward the neighbour in grid units; for example,
                        // room (1,0) with a neighbour at (1,1) gets a door at (1,0.5). The
                        // position and direction lists grow together, so the same index describes
                        // one door.
                        roomProperty.AddDoorPosition(roomProperty.GetRelativeRoomPosition() + adjacent / 2f);
                        roomProperty.AddDoorDirection("Door(North)");
                    }
                    
                    else if (i == 1)
                    {
                        roomProperty.AddDoorPosition(roomProperty.GetRelativeRoomPosition() + (adjacent / 2f));
                        roomProperty.AddDoorDirection("Door(East)");
                    }
                    
                    else if (i == 2)
                    {
                        roomProperty.AddDoorPosition(roomProperty.GetRelativeRoomPosition() + (adjacent / 2f));
                        roomProperty.AddDoorDirection("Door(South)");
                    }
                    
                    else if (i == 3)
                    {
                        roomProperty.AddDoorPosition(roomProperty.GetRelativeRoomPosition() + (adjacent / 2f));
                        roomProperty.AddDoorDirection("Door(West)");
                    }
                }
            }
        }
    }

    private void CreateAbsoluteDoorPosition(RoomProperties room)
    {
        var roomWidth = room.GetRoomWidth();
        var roomHeight = room.GetRoomHeight();
        var absDoorPositions = new List<Vector2>();
        
        // Converts the grid-unit midpoints from FindDoors to world positions, then moves each door
        // back toward its own room's centre by a fixed amount per side. Example: a north door at
        // (0,0.5) in a 7.5-high room becomes (0, 3.75 - 0.39063) = (0, 3.35937).
        for (var index = 0; index < room.GetDoorPositions().Count; index++)
        {
            var doorPos = room.GetDoorPositions()[index];
            var doorVector = new Vector2();
            if (room.GetDirectionOfDoors()[index] == "Door(North)")
            {
                doorVector.x = doorPos.x * roomWidth;
                doorVector.y = doorPos.y * roomHeight - 0.39063f;
                absDoorPositions.Add(doorVector);
            }
            else if (room.GetDirectionOfDoors()[index] == "Door(East)")
            {
                doorVector.x = doorPos.x*roomWidth - 0.953124f;
                doorVector.y = doorPos.y*roomHeight;
                absDoorPositions.Add(doorVector);
            }
            else if (room.GetDirectionOfDoors()[index] == "Door(South)")
            {
                doorVector.x = doorPos.x*roomWidth;
                doorVector.y = doorPos.y*roomHeight + 0.390632f;
                absDoorPositions.Add(doorVector);
            }
            else if (room.GetDirectionOfDoors()[index] == "Door(West)")
            {
                doorVector.x = doorPos.x*roomWidth + 0.95313f;
                doorVector.y = doorPos.y*roomHeight;
                absDoorPositions.Add(doorVector);
            }
        }
        // Replaces the relative positions, so this must run only once per room and only after
        // FindDoors. The direction list is kept and still lines up by index.
        room.SetDoorPositions(absDoorPositions);
    }

    private void SetAbsolutCoordinatesForProperties()
    {
        var listCount = _roomPropertiesList.Count;
        for (var i = 0; i < listCount; i++)
        {
            // Index i matches because both lists were filled from _roomPropertiesList in the same
            // order.
            _roomPropertiesList[i].SetAbsoluteRoomPosition(_absoluteRoomCoordinates[i]);
        }
    }

    private void SpawnTheMap()
    {
        var transformNormal = new Vector3(0, 0, 1);
        var angleValue = 0f;
        // Sets the public roomCount field to the number of rooms spawned.
        roomCount = _roomPropertiesList.Count;
        
        foreach (var roomProperty in _roomPropertiesList)
        {
            
            var roomType = roomProperty.GetRoomType().ToString();
            // The prefab is looked up by the enum name under Resources, so each RoomTypes value
            // needs a prefab with exactly that name.
            var room = Instantiate(Resources.Load<RoomObject>("Prefabs/Rooms/" + roomType), roomProperty.GetAbsoluteRoomPosition(), Quaternion.identity);
            room.SetProperty(roomProperty);
            
            var spawner = Instantiate(Resources.Load<Spawner>("Prefabs/Rooms/Spawner"), roomProperty.GetAbsoluteRoomPosition(), Quaternion.identity);
            // Room and spawner are linked in both directions.
            room.SetSpawner(spawner);
            spawner.SetRoom(room);
            
            // Door positions become absolute here, before the doors below are placed.
            CreateAbsoluteDoorPosition(roomProperty);
            
            for (var i = 0; i < roomProperty.GetDoorPositions().Count; i++)
            {
                

                // Rotation about z: North 0, East 270, South 180 and West 90 degrees.
                if (roomProperty.GetDirectionOfDoors()[i] == "Door(North)")
                {
                    angleValue = 0;
                }
                else if (roomProperty.GetDirectionOfDoors()[i] == "Door(East)")
                {
                    angleValue = 270;
                }
                else if (roomProperty.GetDirectionOfDoors()[i] == "Door(South)")
                {
                    angleValue = 180;
                }
                else if (roomProperty.GetDirectionOfDoors()[i] == "Door(West)")
                {
                    angleValue = 90;
                }
                
                var door = Instantiate(Resources.Load<NormalDoor>("Prefabs/Rooms/Door"), roomProperty.GetDoorPositions()[i], Quaternion.identity);
                room.AddDoorToRoom(door);
                // The direction strings are used as Unity tags, so each one must be defined in the
                // project's tag list.
                door.tag = roomProperty.GetDirectionOfDoors()[i]; // set nice tag
                door.transform.Rotate(transformNormal, angleValue);
                door.SetRoom(room);
            }
        }
    }

    public void InitializeMap()
    {
        // The lists are never cleared, so a second call would append a second map; GameController
        // calls this only once.
        CreateRoomPropertiesForLayout();
        CreateAbsoluteRoomLayout();
        SetAbsolutCoordinatesForProperties();
        FindDoors();
        SpawnTheMap();
    }
    
    private bool CheckIfNearTutorialRoom(Vector2 roomPos)
    {
        
        // True for the four cells next to the origin, which therefore always become normal rooms.
        if (roomPos == Vector2.up || roomPos == Vector2.down || roomPos == Vector2.right || roomPos == Vector2.left)
        {
            return true;
        }
        return false;
    }
    
}
