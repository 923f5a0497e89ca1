/*
 * Plays the tutorial and neighbouring rooms to check kill reporting and scoring, the locked door
 * and healing on leaving, the camera following room changes, score loss over time and from hits,
 * and victory once every room is visited and cleared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    private static float PlayerX => PlayerMainController.Player.transform.position.x;

    private static int PlayerHealth => StatOf(Player.entityStats, new Health());

    private static void ShootDownAll()
    {
        foreach (var enemy in All<BasicBehavior>())
        {
            ShootDown(enemy);
        }
    }

    private static void Walk(string key, float seconds)
    {
        Engine.Do("key down " + key);
        Engine.Wait(seconds);
        Engine.Do("key up " + key);
    }

    private static void RemoveEnemies()
    {
        foreach (var enemy in All<BasicBehavior>().Select(o => o.gameObject).Concat(All<BasicEnemyAttack>().Select(o => o.gameObject)))
        {
            Object.Destroy(enemy);
        }
        // Destroy in Unity takes effect at the end of the frame, so one 60 Hz frame is waited
        // before anything counts enemies.
        Engine.Wait(1 / 60f);
    }

    /// <summary>
    /// An enemy shot fired at the player from one unit to the right.
    /// </summary>
    private static void ShootAtPlayer()
    {
        // The shot is fired one unit right of the player and aimed left, so it travels straight
        // into the player.
        var shot = Object.Instantiate(Prefabs.enemyAttack, PlayerMainController.Player.transform.position + Vector3.right, Quaternion.identity);
        shot.HandleAttack(Vector2.left);
    }

    [Fact]
    public void ShotDownEnemyIsReportedScoresAHundredAndLeavesTheRoomCount()
    {
        StartGame();
        Assert.Equal(2, Tutorial.GetEnemyCount());
        ShootDown(All<MeeleBehavior>().Single());

        Assert.Equal(1, Tutorial.GetEnemyCount());
        Assert.Equal("100", Text("Score"));
        Assert.Contains("Fixed Bug!", Engine.RenderScreen());
    }

    [Fact]
    public void DoorStaysShutWhileEnemiesLiveThenLeadsOnAndHeals()
    {
        StartGame();
        // Walking right for 1.6 s then back must leave the player between x = 4 and the room's
        // half width: the door holds while enemies live.
        Walk("D", 1.6f);
        Walk("A", 0.3f);
        Assert.InRange(PlayerX, 4f, Prefabs.RoomWidth / 2);

        ShootDownAll();
        // Health below 100 shows the enemies landed hits, and passing the door must restore it to
        // 100.
        Assert.True(PlayerHealth < 100);
        Walk("D", 0.3f);
        Assert.InRange(PlayerX, Prefabs.RoomWidth / 2 + 1f, Prefabs.RoomWidth);
        Assert.Equal(100, PlayerHealth);
        Assert.Equal("100", Text("HealthText"));
        Assert.Contains("DataSet Type: E(ast)", Engine.RenderScreen());
    }

    [Fact]
    public void CameraGlidesToTheRoomThePlayerEnters()
    {
        StartGame();
        var camera = Camera.main.transform;
        PutPlayerAt(Prefabs.RoomWidth, 1f);
        Engine.Wait(0.2f);
        Assert.InRange(camera.position.x, 1f, Prefabs.RoomWidth - 1f);
        Engine.Wait(2f);
        Assert.True(Vector2.Distance(new Vector2(Prefabs.RoomWidth, 0f), camera.position) < 0.02f);
        Assert.Equal(-10f, camera.position.z);
    }

    [Fact]
    public void ScoreCountsDownFromTheSecondRoomAndLosesOneAHit()
    {
        StartGame();
        RemoveEnemies();
        ShootAtPlayer();
        Engine.Wait(1f);
        // In the tutorial room a hit costs 5 health but leaves the score at 0.
        Assert.Equal(95, PlayerHealth);
        Assert.Equal("0", Text("Score"));

        PutPlayerAt(-Prefabs.RoomWidth, 0f);
        Engine.Wait(0.05f);
        RemoveEnemies();
        Engine.Wait(2.4f);
        // About 2.47 s in the west room, 0.05 + 1/60 + 2.4, must bring the score to -3, and the
        // next hit costs one more point.
        Assert.Equal("-3", Text("Score"));
        ShootAtPlayer();
        Engine.Wait(0.3f);
        Assert.Equal(90, PlayerHealth);
        Assert.Equal("-4", Text("Score"));
    }

    [Fact]
    public void ClearingARoomWinsOnlyOnceEveryRoomWasVisited()
    {
        StartGame(1, 3);
        ShootDownAll();
        Assert.Equal(0, Tutorial.GetEnemyCount());
        Assert.DoesNotContain("Victory", Engine.RenderScreen());

        // With 1 room and seed 3 the only other room is expected directly north of the tutorial.
        PutPlayerAt(0f, Prefabs.RoomHeight);
        Engine.Wait(0.1f);
        ShootDownAll();
        Assert.Contains("VictoryTitle: Victory", Engine.RenderScreen());
        Assert.Equal(0f, Time.timeScale);
        // Escape on the victory screen must not open the pause menu.
        Engine.Do("key press Escape");
        Engine.Wait(0.1f);
        Assert.False(PauseMenu.GameIsPaused);
    }
}
