/*
 * Builds a game with six extra rooms, puts the player in one of its three boss rooms and watches
 * the boss frame by frame: the rotating boss's spin, patrol, still corner guards and turning
 * four-way volleys; the AINet boss's movement and shot speed at each health threshold; and the
 * adaptation boss's hidden enemy waves, then its triangle patrol and aimed shots. Enter stores the
 * room that InRoom reads, so InRoom works only after Enter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    private RoomObject _room;

    /// <summary>
    /// A game with all three boss rooms; the player steps into the given one.
    /// </summary>
    private T Enter<T>(RoomTypes type, float dx = 0f) where T : BasicBehavior
    {
        StartGame(6);
        _room = All<RoomObject>().Single(room => room.GetProperty().GetRoomType() == type);
        PutPlayerAt(_room.transform.position.x + dx, _room.transform.position.y);
        // The boss may appear a few frames after the player enters, so up to five frames are
        // waited before Single demands exactly one.
        for (var frame = 0; frame < 5 && All<T>().Length == 0; frame++)
        {
            Engine.Wait(1 / 60f);
        }
        return All<T>().Single();
    }

    /// <summary>
    /// Inside means strictly under half the room's width and height from its centre on each axis.
    /// </summary>
    private bool InRoom(Component thing) =>
        Mathf.Abs(thing.transform.position.x - _room.transform.position.x) < Prefabs.RoomWidth / 2 &&
        Mathf.Abs(thing.transform.position.y - _room.transform.position.y) < Prefabs.RoomHeight / 2;

    /// <summary>
    /// The boss shots fired over that many seconds, in firing order: velocity and the way to the player when first seen.
    /// </summary>
    private static List<(Vector2 velocity, Vector2 toPlayer)> BossShots(float seconds, System.Action eachFrame = null)
    {
        var old = All<BasicEnemyAttack>();
        var seen = new Dictionary<BasicEnemyAttack, (Vector2, Vector2)>();
        // seconds * 60 frames, so 1.1 s is 66 frames; shots alive before the window or already
        // recorded are skipped, and each new one keeps its first-frame values.
        for (var frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Wait(1 / 60f);
            eachFrame?.Invoke();
            foreach (var shot in All<BasicEnemyAttack>().Where(shot => shot.name == "BossAttack(Clone)" && !seen.ContainsKey(shot) && !old.Contains(shot)))
            {
                seen[shot] = (shot.GetComponent<Rigidbody2D>().velocity, ToPlayer(shot));
            }
        }
        return seen.Values.ToList();
    }

    private static Vector2 Position(Component thing) => thing.transform.position;

    private static Vector2 ToPlayer(Component from) => ((Vector2)PlayerMainController.Player.transform.position - Position(from)).normalized;

    [Fact]
    public void RotatingBossSpinsPatrolsGuardsTheCornersAndTurnsItsVolleys()
    {
        var boss = Enter<BossRotatingBehavior>(RoomTypes.RotationBossRoom);
        var angle = boss.transform.eulerAngles.z;
        var from = Position(boss);
        var shots = BossShots(1.1f);
        // Adding 360 before the modulo keeps the turn positive across the wrap: 350 to 56 degrees
        // gives (56 - 350 + 360) % 360 = 66, one degree per frame over 66 frames.
        Assert.Equal(66f, (boss.transform.eulerAngles.z - angle + 360f) % 360f, 0);
        var path = All<Checkpoint>().OrderBy(point => point.checkpointID).Select(Position).ToArray();
        Assert.Equal(4, path.Length);
        // Over the window the boss moved straight toward the second checkpoint of its four-point
        // path.
        Assert.Equal(1f, Vector2.Dot((Position(boss) - from).normalized, (path[1] - from).normalized), 2);

        var corners = All<RangedBehavior>().Where(InRoom).ToArray();
        Assert.Equal(4, corners.Length);
        Assert.All(corners, corner => Assert.Equal(0, corner.GetSpecificModifiedStat(new MovementSpeed()).GetModifiedStatValue()));
        Assert.All(corners, corner =>
        {
            var offset = Position(corner) - Position(_room);
            // Each guard sits 5 units across and 2.7 units up or down from the room centre and has
            // movement speed 0.
            Assert.True(Vector2.Distance(new Vector2(5f, 2.7f), new Vector2(Mathf.Abs(offset.x), Mathf.Abs(offset.y))) < 0.01f);
        });
        Assert.Equal(5, _room.GetEnemyCount());

        Assert.Equal(12, shots.Count);
        var sides = new[] { Vector2.down, Vector2.left, Vector2.up, Vector2.right };
        for (var i = 0; i < shots.Count; i++)
        {
            // Shot i goes to side i % 4 (down, left, up, right), turned pi/30 radians (6 degrees)
            // more for each full volley before it: shot 5 is left turned 6 degrees, shot 11 is
            // right turned 12.
            var turned = BossEnemyAttackSpawner.Rotate(sides[i % 4], i / 4 * Mathf.PI / 30);
            Assert.Equal(1f, Vector2.Dot(shots[i].velocity.normalized, turned), 4);
        }
    }

    /// <summary>
    /// Health is set to each share of the full health in turn; a share may skip a limit, as one heavy hit does.
    /// </summary>
    [Theory]
    [InlineData(0.74f, 0.49f, 0.24f)]
    [InlineData(0.49f, 0.24f)]
    [InlineData(0.74f, 0.24f)]
    public void AINetBossStaysStillUntilThreeQuartersAndSpeedsUpAtHalfAndAQuarter(params float[] shares)
    {
        var boss = Enter<BossAINetBehavior>(RoomTypes.AINetBossRoom, -5.5f);
        var full = StatOf(boss.entityStats, new Health());
        var start = Position(boss);
        // At full health the boss fires nothing and stays exactly where it began for a second.
        Assert.Empty(BossShots(1f));
        Assert.Equal(start, Position(boss));

        foreach (var share in shares)
        {
            // Expected movement and shot speed for this share: below a quarter 4 and 12, below a
            // half 2 and 10, otherwise 0 and 9, so at 0.74 the boss shoots at 9 without moving.
            var (speed, shotSpeed) = share < 0.25f ? (4f, 12f) : share < 0.5f ? (2f, 10f) : (0f, 9f);
            // The modifier is target minus current health, so health lands on (int)(full * share):
            // with full 200, the 148 left after share 0.74 gets -50 to reach 98 at 0.49.
            boss.entityStats.AddSpecificModifierToStat(new Modifier(new Health(), (int)(full * share) - StatOf(boss.entityStats, new Health())));
            Engine.Wait(0.05f);
            var before = Position(boss);
            var shots = BossShots(0.5f);
            // In half a second speed 2 covers about 1 unit and speed 0 none, checked to one
            // decimal place.
            Assert.Equal(speed / 2, Vector2.Distance(before, Position(boss)), 1);
            Assert.NotEmpty(shots);
            Assert.All(shots, shot => Assert.Equal(shotSpeed, shot.velocity.magnitude, 3));
        }
    }

    [Fact]
    public void AdaptationBossSendsHiddenWavesThenAppearsPatrolsATriangleAndAimsAtThePlayer()
    {
        var boss = Enter<BossAdaptationBehavior>(RoomTypes.AdaptationBossRoom, 3f);
        var sprite = boss.GetComponent<SpriteRenderer>();
        var start = Position(boss);
        // Seven enemies in waves of two, two and three; the boss stays hidden and in place while
        // each one is alive.
        foreach (var size in new[] { 2, 2, 3 })
        {
            for (var spawned = 0; spawned < size; spawned++)
            {
                Assert.False(sprite.enabled);
                // Each enemy appears about two seconds after the previous one, is the only other
                // enemy in the room, and the room counts two enemies meanwhile.
                Engine.Wait(2.05f);
                var enemy = All<BasicBehavior>().Single(other => other != boss && InRoom(other));
                Assert.Equal(2, _room.GetEnemyCount());
                Assert.Equal(start, Position(boss));
                for (var hit = 0; hit < 4; hit++)
                {
                    // Four player shots spawned on the enemy; the next pass expects just one other
                    // enemy in the room, so they have to remove this one.
                    Object.Instantiate(Prefabs.basicAttack, enemy.transform.position, Quaternion.identity);
                }
                Engine.Wait(0.05f);
            }
        }
        Assert.True(sprite.enabled);

        var path = All<PatrollingPath>().Single(path => path.transform.parent == boss.transform).GetPath().Select(Position).ToArray();
        var visits = new List<int>();
        var shots = BossShots(4.5f, () =>
        {
            // Index of the path point within 1.2 units of the boss, or -1 between points; an index
            // is added only when it differs from the last, so lingering near a point counts once.
            var at = System.Array.FindIndex(path, point => Vector2.Distance(point, Position(boss)) < 1.2f);
            if (at >= 0 && (visits.Count == 0 || visits[^1] != at))
            {
                visits.Add(at);
            }
        });
        Assert.True(shots.Count > 3);
        // Every shot leaves straight at the player as placed on the shot's first frame.
        Assert.All(shots, shot => Assert.Equal(1f, Vector2.Dot(shot.velocity.normalized, shot.toPlayer), 3));
        // The patrol visits 0, 1, 2 and returns to 0, closing the triangle.
        Assert.Equal(new[] { 0, 1, 2, 0 }, visits.Take(4));
    }
}
