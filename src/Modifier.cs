/// <summary>
/// A value added to every stat of the same stat type.
/// </summary>
public class Modifier
{
    public IStatType StatType { get; }
    public int ModifierValue { get; }

    public Modifier(IStatType statType, int modifierValue)
    {
        StatType = statType;
        ModifierValue = modifierValue;
    }
}
