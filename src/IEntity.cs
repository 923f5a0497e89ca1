using System.Collections.Generic;

/// <summary>
/// Anything that reports to the command prompt and whose stats can be modified.
/// </summary>
public interface IEntity
{
    void ActionToCommandPrompt();
    void ModifyEntityStats(List<Modifier> modifiers);
}
