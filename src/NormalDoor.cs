/*
 * Door that knows the room it belongs to and records whether that room has no enemies left.
 */
using UnityEngine;

public class NormalDoor : Door
{
    private bool _isClosed;
    private RoomObject _ownerRoom;

    public void SetRoom(RoomObject room)
    {
        _ownerRoom = room;
    }

    public RoomObject GetRoom()
    {
        return _ownerRoom;
    }


    public bool IsClosed
    {
        get { return _isClosed; }
        set { _isClosed = value; }
    }

    public void CheckIfClosed()
    {
       // Needs SetRoom to have been called first. An enemy count of zero or below sets IsClosed to
       // true.
       _isClosed = _ownerRoom.GetEnemyCount() <= 0 ? true : false;
    }
}
