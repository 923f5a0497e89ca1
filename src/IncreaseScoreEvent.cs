/*
 * Static event that reports the points from an enemy kill to its listeners, such as
 * GameController.
 */
using UnityEngine;

public class IncreaseScoreEvent : MonoBehaviour
{
    public delegate void ScoreEventHandler(int increase); 
    public static event ScoreEventHandler OnEnemyKill;
    public static void ScoreUpdated(int increase)
    {
        OnEnemyKill(increase);
    }
}
