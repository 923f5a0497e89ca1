/*
 * Drives the main menu with engine input commands: a typed room count must land in a static field
 * and reach the game scene's LayoutController, an empty entry must keep the old count, and Quit
 * must request an exit.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void TypedRoomCountIsKeptAndPlayOpensTheGame()
    {
        StartMenu();
        Engine.Do("type RoomsInput 3");
        Assert.Equal(3, MainMenu.AmountOfAdditionalRooms);

        Engine.Do("click Play");
        Engine.Wait(0.2f);
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal(3, Object.FindObjectOfType<LayoutController>().amountOfAdditionalRooms);
    }

    [Fact]
    public void EmptyFieldLeavesTheCountUnchanged()
    {
        StartMenu();
        Engine.Do("type RoomsInput 5");
        // An empty entry must not overwrite the 5 typed before it.
        Engine.Do("type RoomsInput");

        Assert.Equal(5, MainMenu.AmountOfAdditionalRooms);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        StartMenu();
        Engine.Do("click Quit");
        Assert.True(Engine.QuitRequested);
    }
}
