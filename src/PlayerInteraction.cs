/*
 * Exposes an inspector-set UnityEvent that Interact raises, skipping it when null.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerInteraction : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onInteract;

    public UnityEvent OnInteract => onInteract;

    public void Interact()
    {
        onInteract?.Invoke();
    }

}
