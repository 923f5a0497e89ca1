/*
 * Base for pickups. Hover moves the object up and down around its start height, by 0.125 units at
 * 4 radians per second, until the coroutine stops or the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    private const float Amplitude = 0.125f; 
    private const float Frequency = 4f;
    
    public IEnumerator Hover(Vector2 startPosition)
    {
        while (true)
        {
            float y = startPosition.y + Mathf.Sin(Time.time * Frequency) * Amplitude;
            transform.position = new Vector2(startPosition.x, y);
            yield return null;
        }
    }
}
