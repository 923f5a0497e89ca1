/*
 * Moves the camera toward a room position whenever CameraMovementEventHandler raises a room
 * change. MoveToRoom is subscribed in Start and removed in OnDestroy. When the enumerator it
 * returns is run as a coroutine, it eases the camera toward the target each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    public GameObject player;
    public Vector2 offset;
    public float smoothing;
    private Vector2 _lastTarget;
    private const float ERROR = 0.01f;

    private void Start()
    {
        CameraMovementEventHandler.OnPlayerRoomChange += MoveToRoom;
    }

    private void OnDestroy()
    {
        CameraMovementEventHandler.OnPlayerRoomChange -= MoveToRoom;
    }

    private void LateUpdate()
    {
    }

    private void StayOnPlayer()
    {
        // Camera stays on the player
        if (player != null)
        {
            var targetPosition = player.transform.position + (Vector3)offset;
            // Lerping with smoothing * deltaTime closes that fraction of the remaining gap each
            // frame, while z is kept unchanged.
            var smoothedTargetPosition = Vector2.Lerp(transform.position, targetPosition, smoothing * Time.deltaTime);
            transform.position = new Vector3(smoothedTargetPosition.x, smoothedTargetPosition.y, transform.position.z);
        }
    }

    private IEnumerator MoveToRoom(Vector2 updatedCameraPosition)
    {
        // Records the newest target. If another room change arrives, the older coroutine sees a
        // different _lastTarget and stops with yield break.
        _lastTarget = updatedCameraPosition;
        while (Math.Abs(updatedCameraPosition.x - transform.position.x) > ERROR 
               || Math.Abs(updatedCameraPosition.y - transform.position.y) > ERROR && _lastTarget == updatedCameraPosition)
        {
            var smoothedTargetPosition = Vector2.Lerp(transform.position, updatedCameraPosition, smoothing * Time.deltaTime);
            transform.position = new Vector3(smoothedTargetPosition.x, smoothedTargetPosition.y, transform.position.z);
            if (_lastTarget != updatedCameraPosition)
            {
                yield break;
            }
            yield return null;
        }
    }
}
