/*
 * Abstract base for door components, extended by NormalDoor and BossDoor.
 */
using UnityEngine;

public abstract class Door : MonoBehaviour
{
}
