/// <summary>
/// Marker for enemies; it adds nothing to the entity contract it extends.
/// </summary>
public interface IEnemy : IEntity
{
    
}
