/*
 * Checks the game-over and pause screens: both must stop time, freeze enemies and ignore input,
 * and their menu buttons must lead to the main menu with time restored, from where Play starts a
 * fresh game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    private static Vector3 MeleePosition => All<MeeleBehavior>().Single().transform.position;

    private static void Press(string action)
    {
        Engine.Do(action);
        Engine.Wait(0.1f);
    }

    [Fact]
    public void DeathShowsGameOverAndStopsTimeThenMenuAndPlayStartAfresh()
    {
        StartGame();
        // A -95 modifier leaves 5 of the 100 health, so the tutorial enemies are left to finish
        // the player within 2 s.
        Player.entityStats.AddSpecificModifierToStat(new Modifier(new Health(), -95));
        Engine.Wait(2f);
        // Unity objects compare false once destroyed, so this checks the player object is gone.
        Assert.False(PlayerMainController.Player);
        Assert.Contains("GameOverTitle: Game over", Engine.RenderScreen());
        Assert.Equal(0f, Time.timeScale);
        var time = Time.time;
        var melee = MeleePosition;
        Engine.Wait(1f);
        // Equal Time.time and melee position after a further second show nothing advances at time
        // scale 0.
        Assert.Equal(time, Time.time);
        Assert.Equal(melee, MeleePosition);

        Press("click Menu");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal(1f, Time.timeScale);
        Press("click Play");
        Assert.Equal("Game", Engine.SceneName);
        Assert.True(PlayerMainController.Player);
        Assert.Equal(100, StatOf(Player.entityStats, new Health()));
        Assert.DoesNotContain("Game over", Engine.RenderScreen());
        // The new game must have full health and both tutorial enemies again.
        Assert.Equal(2, All<BasicBehavior>().Length);
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseMenuLeadsBackOrToTheMenu()
    {
        StartGame();
        Press("key press Escape");
        Assert.Contains("PauseMenuTitle: Paused", Engine.RenderScreen());
        Assert.Equal(0f, Time.timeScale);
        var time = Time.time;
        var melee = MeleePosition;
        Engine.Do("key down D");
        // Holding D and mouse button 0 during the pause must neither move the player nor spawn a
        // BasicAttack.
        Engine.Do("button down 0");
        Engine.Wait(0.5f);
        Engine.Do("button up 0");
        Assert.Equal(Vector3.zero, PlayerMainController.Player.transform.position);
        Assert.Empty(All<BasicAttack>());
        Assert.Equal(time, Time.time);
        Assert.Equal(melee, MeleePosition);

        Press("key press Escape");
        Assert.DoesNotContain("Paused", Engine.RenderScreen());
        Assert.Equal(1f, Time.timeScale);
        // D is still held, so once resumed the player must start moving right.
        Assert.True(PlayerMainController.Player.transform.position.x > 0.2f);
        Engine.Do("key up D");

        Press("key press Escape");
        Press("click Resume");
        Assert.False(PauseMenu.GameIsPaused);
        Assert.Equal(1f, Time.timeScale);
        Press("key press Escape");
        Press("click Menu");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.False(PauseMenu.GameIsPaused);
        Assert.Equal(1f, Time.timeScale);
    }
}
