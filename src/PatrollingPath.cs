/*
 * Holds an ordered list of checkpoints for patrolling. GetPath returns the list itself, and
 * SetPath stores the caller's list, so both sides share changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatrollingPath : MonoBehaviour
{
    public List<Checkpoint> checkpointsOfThePath;

    public List<Checkpoint> GetPath()
    {
        return checkpointsOfThePath;
    }

    public void AddCheckpointToPath(Checkpoint checkpoint)
    {
        checkpointsOfThePath.Add(checkpoint);
    }

    public void SetPath(List<Checkpoint> patrollingPath)
    {
        checkpointsOfThePath = patrollingPath;
    }
}
