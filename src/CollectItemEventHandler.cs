/*
 * Static event that passes a collected item's stats to its subscribers; one must be subscribed
 * before CollectItem is called.
 */
using UnityEngine;

public class CollectItemEventHandler : MonoBehaviour
{
    public delegate void CollectItemHandler(EntityStats entityStats);
    public static event CollectItemHandler OnPlayerCollectItem;

    public static void CollectItem(EntityStats entityStats)
    {
        OnPlayerCollectItem(entityStats);
    }
}
