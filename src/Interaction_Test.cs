/*
 * Test handlers that print a fixed message or list each stat of the EntityStats on the same object
 * with its base value.
 */
using UnityEngine;

public class Interaction_Test : MonoBehaviour
{
    private EntityStats _bonusStats;

    private void Awake()
    {
        _bonusStats = GetComponent<EntityStats>();
    }

    public void Text()
    {
        print("This is already working!!! Great Success");
    }

    public void ChangeStats()
    {
        print("The following stats will be adjusted: ");
        foreach (var bonusStat in _bonusStats.baseStats)
        {
            print(bonusStat.GetStatType() + ": +" + bonusStat.value);
        }
    }
}
