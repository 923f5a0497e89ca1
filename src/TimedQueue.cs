/*
 * Bounded queue of console lines that destroys the oldest line's GameObject once more than MaxSize
 * are held. It also records the newest line and its text at enqueue time, which the prompt UI
 * restores after cursor blinking.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimedQueue : MonoBehaviour
{
    public const int MaxSize = 5;
    [HideInInspector]
    public string lastElementPromptText;
    [HideInInspector]
    public SpecificCommand_Details lastElement;
    private readonly Queue<SpecificCommand_Details> _queue = new Queue<SpecificCommand_Details>();
    
    public void Enqueue(SpecificCommand_Details item)
    {
        lastElement = item;
        // Snapshot taken at enqueue, so text must be written before the call to be kept.
        lastElementPromptText = item.commandPromptEventText.text;
        _queue.Enqueue(item);
        // With MaxSize 5, the sixth enqueue destroys and drops the first line.
        if (_queue.Count > MaxSize)
        {
            RemoveOldestElement();
        }
    }

    /// <summary>
    /// Destroys every line's GameObject, then empties the queue.
    /// </summary>
    public void Clear()
    {
        foreach (SpecificCommand_Details element in _queue)
        {
            Destroy(element.gameObject);
        }
        _queue.Clear();
    }

    private void RemoveOldestElement()
    {
        if (_queue.Count > 0)
        {
            Destroy(_queue.Peek().gameObject);
            _queue.Dequeue();
        }
    }
}
