/*
 * Empty stat type with no fields; only its runtime class tells stats apart.
 */
using System;

[Serializable]
public class Duration : IStatType
{
    
}
