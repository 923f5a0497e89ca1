// Test base: runs the game through the host's scenes on the engine stand-in, one test at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>
    /// The player log of this test.
    /// </summary>
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Engine.Output = TextWriter.Null;
        Engine.Log = Log;
        // Statics that the game itself resets only on its way back to the menu.
        PauseMenu.GameIsPaused = false;
        PauseMenu.PauseMenuLocked = false;
        new GameObject("Reset").AddComponent<StandardAbilitySpawner>().ResetPlayerAbilities();
    }

    protected static Prefabs Prefabs => GameSetup.Prefabs;
    protected static PlayerMainController Player => PlayerMainController.PlayerMainControllerInstance;

    protected static void StartMenu(int seed = 1)
    {
        Random.InitState(seed);
        GameSetup.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Wait(0.1f);
    }

    /// <summary>
    /// From the main menu: types the number of additional rooms, clicks Play and lets the map be built.
    /// </summary>
    protected static void StartGame(int rooms = 4, int seed = 1)
    {
        StartMenu(seed);
        Engine.Do($"type RoomsInput {rooms}");
        Engine.Do("click Play");
        Engine.Wait(0.2f);
    }

    protected static RoomObject Tutorial => All<RoomObject>().Single(room => room.transform.position == Vector3.zero);

    protected static int StatOf(EntityStats stats, IStatType type) => stats.GetSpecificModifiedStat(type).GetModifiedStatValue();

    protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    protected static string Text(string objectName) =>
        All<TMPro.TextMeshProUGUI>().First(text => text.name == objectName).text;

    /// <summary>
    /// Moves the player's body, as a door does.
    /// </summary>
    protected static void PutPlayerAt(float x, float y) => PlayerMainController.Player.transform.position = new Vector3(x, y, 0);

    protected static void Aim(float x, float y) => Engine.Do(System.FormattableString.Invariant($"mouse {x} {y}"));

    /// <summary>
    /// Holds the fire button with the mouse on the enemy until it is gone.
    /// </summary>
    protected static void ShootDown(Component enemy)
    {
        Engine.Do("button down 0");
        for (var frame = 0; frame < 600 && enemy; frame++)
        {
            Aim(enemy.transform.position.x, enemy.transform.position.y);
            Engine.Wait(1 / 60f);
        }
        Engine.Do("button up 0");
        Engine.Wait(1 / 60f);
        Assert.False(enemy);
    }
}
