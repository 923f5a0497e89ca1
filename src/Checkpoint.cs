using UnityEngine;

/// <summary>
/// Waypoint identified by an integer ID.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    public int checkpointID;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
