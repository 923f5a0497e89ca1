/// <summary>
/// Marker for the kind of attack; StandardAttackSpawner fires each kind its own way.
/// </summary>
public interface IWavy
{
    
}
