/// <summary>
/// Marker for the kind of ability; StandardAbilitySpawner uses each kind its own way.
/// </summary>
public interface IDash
{
    
}
