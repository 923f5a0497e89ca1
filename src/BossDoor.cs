/*
 * Door subtype that adds no behaviour of its own beyond Door.
 */
using UnityEngine;

public class BossDoor : Door
{
    
}
