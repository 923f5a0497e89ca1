/*
 * Static relay: calling StatsDisplayUpdated makes every subscribed stats display refresh.
 */
using UnityEngine;

public class StatsDisplayUpdateEventHandler : MonoBehaviour
{
    public delegate void StatsDisplayEventHandler();
    public static event StatsDisplayEventHandler OnPlayerCollectItem;

    public static void StatsDisplayUpdated()
    {
        OnPlayerCollectItem();
    }
}
