/*
 * Static relay that forwards a new camera position to the subscribed handler and hands its
 * enumerator back for the caller to run. With several subscribers, only the last handler's
 * enumerator is returned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovementEventHandler : MonoBehaviour
{
    public delegate IEnumerator CameraEventHandler(Vector2 updatedCameraPosition); 
    public static event CameraEventHandler OnPlayerRoomChange;
    public static IEnumerator CameraPositionUpdated(Vector2 updatedCameraPosition)
    {
        return OnPlayerRoomChange.Invoke(updatedCameraPosition);
    }

}
