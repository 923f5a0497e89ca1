/*
 * Fills the console feed with seven events and checks its timeline: the last five shown after 1 s,
 * all five blank ">" lines by 5 s, "console -clear" typed as the last line by 10.8 s and a single
 * ">" a second later.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ConsoleTests : GameTest
{
    private static string[] Lines() =>
        All<SpecificCommand_Details>().Select(line => line.commandPromptEventText.text.Replace(" |", "")).ToArray();

    [Fact]
    public void FeedKeepsFiveLinesThenBlanksWhenIdleThenTypesTheClearCommandAndWipes()
    {
        StartGame();
        foreach (var enemy in All<BasicBehavior>())
        {
            Object.Destroy(enemy.gameObject);
        }
        var messages = Enumerable.Range(1, 7).Select(i => "Event " + i).ToArray();
        foreach (var message in messages)
        {
            CommandPromptEvent.TriggerGameEvent(message);
        }
        Engine.Wait(1f);
        Assert.Equal(messages.Skip(2), Lines());

        Engine.Wait(4f);
        Assert.Equal(Enumerable.Repeat(">", 5), Lines());

        Engine.Wait(5.8f);
        Assert.Equal("console -clear", Lines().Last());
        Engine.Wait(1f);
        Assert.Equal(new[] { ">" }, Lines());
    }
}
