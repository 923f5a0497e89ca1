/*
 * Static event hub that lets any code post a message to the command prompt console.
 */
using System;
using UnityEngine;

public class CommandPromptEvent : MonoBehaviour
{
    public static event Action<string> OnGameEvent;
 
    public static void TriggerGameEvent(string eventMessage)
    {
        OnGameEvent?.Invoke(eventMessage);
    }
}
