/// <summary>
/// Marker for stat types; stats are matched by the runtime type of their stat type.
/// </summary>
public interface IStatType
{
    
}
