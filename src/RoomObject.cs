using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spawned room: its properties, spawner, doors and the number of its living enemies.
/// </summary>
public class RoomObject : MonoBehaviour
{
    private RoomProperties _roomProperties;
    private Spawner _spawner;
    private readonly List<NormalDoor> _doors = new List<NormalDoor>();
    private int _enemyCount;

    public void SetProperty(RoomProperties roomProperties)
    {
        _roomProperties = roomProperties;
    }

    public RoomProperties GetProperty()
    {
        return _roomProperties;
    }

    public void SetSpawner(Spawner spawner)
    {
        _spawner = spawner;
    }

    public void AddDoorToRoom(NormalDoor door)
    {
        _doors.Add(door);
    }

    /// <summary>
    /// Clearing a room once every room has been visited opens the victory screen.
    /// </summary>
    public void SetEnemyCount(int enemyCount)
    {
        _enemyCount = enemyCount;
        if (_enemyCount == 0 && GameController.GameControllerInstance.finalRoom)
        {
            TriggerVictorScreen.ShowVictoryScreen();
        }
    }

    public int GetEnemyCount()
    {
        return _enemyCount;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            StartCoroutine(CameraMovementEventHandler.CameraPositionUpdated(transform.position));
        }
    }
}
