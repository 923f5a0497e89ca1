/*
 * Clears the tutorial room of every enemy and enemy shot, spawns one enemy prefab at a chosen
 * point tied to that room, then follows it over timed waits: the melee enemy's chase and
 * once-a-second contact damage, the ranged enemy keeping its distance and shooting, the dashing
 * enemy's aim-then-dash turns, and the patrolling enemy's four-way volley and back-and-forth walk.
 * A last test enters the rooms on either side of the tutorial room and checks the enemies spawned
 * there and how they scale with rooms visited.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    private static int PlayerHealth => StatOf(Player.entityStats, new Health());

    /// <summary>
    /// A game whose tutorial room holds only this enemy, placed there as Spawner places one.
    /// </summary>
    private static T Alone<T>(System.Func<Prefabs, T> prefab, float x, float y) where T : BasicBehavior
    {
        StartGame();
        foreach (var other in All<BasicBehavior>().Select(o => o.gameObject).Concat(All<BasicEnemyAttack>().Select(o => o.gameObject)))
        {
            Object.Destroy(other);
        }
        var enemy = Object.Instantiate(prefab(Prefabs), new Vector3(x, y, 0), Quaternion.identity);
        enemy.SetAssociatedRoomOfTheEnemy(All<RoomObject>().First(room => room.transform.position == Vector3.zero));
        return enemy;
    }

    private static float DistanceToPlayer(Component enemy) =>
        Vector2.Distance(enemy.transform.position, PlayerMainController.Player.transform.position);

    [Fact]
    public void MeleeEnemyChasesThePlayerAndHitsEverySecondOfContact()
    {
        var melee = Alone(p => p.meleeEnemy, -4f, 0f);
        Engine.Wait(1f);
        // From x = -4 the enemy reaches about x = -2 after one second, about 2 units per second,
        // without having hit yet.
        Assert.Equal(-2f, melee.transform.position.x, 1);
        Assert.Equal(100, PlayerHealth);

        Engine.Wait(0.8f);
        // The first hit of 10 lands once in contact, at 0.5 to 0.65 units from the player; the
        // next comes about a second later, after 2.6 s but by 2.9 s.
        Assert.Equal(90, PlayerHealth);
        Assert.InRange(DistanceToPlayer(melee), 0.5f, 0.65f);
        Engine.Wait(0.8f);
        Assert.Equal(90, PlayerHealth);
        Engine.Wait(0.3f);
        Assert.Equal(80, PlayerHealth);
        Assert.InRange(DistanceToPlayer(melee), 0.5f, 0.65f);

        // Stepping back ends the contact; the enemy catches up within the second and hits once on touching again.
        PutPlayerAt(PlayerMainController.Player.transform.position.x + 1f, 0f);
        Engine.Wait(0.6f);
        Assert.Equal(70, PlayerHealth);
        Engine.Wait(0.5f);
        Assert.Equal(70, PlayerHealth);
    }

    [Fact]
    public void RangedEnemyKeepsFourToFiveUnitsAwayAndShootsAtThePlayer()
    {
        var ranged = Alone(p => p.rangedEnemy, -5.5f, 0f);
        PutPlayerAt(5f, 0f);
        Engine.Wait(3.5f);
        // From 10.5 units apart the enemy closes to about 5 within 3.5 s and stays there.
        Assert.InRange(DistanceToPlayer(ranged), 4.95f, 5.05f);
        Assert.True(PlayerHealth < 100);
        var shot = All<BasicEnemyAttack>().Single();
        // Its one live shot flies along +x at speed 5, toward the player.
        Assert.Equal(new Vector2(5f, 0f), shot.GetComponent<Rigidbody2D>().velocity);

        PutPlayerAt(ranged.transform.position.x + 2f, 0f);
        Engine.Wait(1.5f);
        // With the player 2 units away the enemy backs off to 4 units, then holds still.
        Assert.InRange(DistanceToPlayer(ranged), 3.95f, 4.05f);
        var held = ranged.transform.position;
        Engine.Wait(0.5f);
        Assert.Equal(held, ranged.transform.position);
    }

    [Fact]
    public void DashingEnemyAimsThenDashesOnALockedHeadingInTurns()
    {
        var dasher = Alone(p => p.dashingEnemy, -5f, -2f);
        var start = (Vector2)dasher.transform.position;
        Engine.Wait(1.9f);
        Assert.Equal(start, (Vector2)dasher.transform.position);

        Engine.Wait(0.2f);
        // The player moves only after the aim phase; the dash heading, -start normalised, still
        // points at the origin, the player's earlier place.
        PutPlayerAt(0f, 2.5f);
        Engine.Wait(1f);
        var heading = ((Vector2)dasher.transform.position - start).normalized;
        Assert.Equal(1f, Vector2.Dot(heading, -start.normalized), 3);

        Engine.Wait(1.2f);
        var rest = dasher.transform.position;
        // A dash covers 8 units and is followed by at least 1.5 s of rest, after which the next
        // dash closes more than a unit on the player's new place.
        Assert.Equal(8f, Vector2.Distance(start, rest), 0);
        Engine.Wait(1.5f);
        Assert.Equal(rest, dasher.transform.position);
        Engine.Wait(1f);
        Assert.True(DistanceToPlayer(dasher) < Vector2.Distance(rest, new Vector2(0f, 2.5f)) - 1f);
    }

    [Fact]
    public void PatrollingEnemyWalksBetweenTwoCheckpointsShootingFourWays()
    {
        var patrol = Alone(p => p.patrollingEnemy, -3f, 0f);
        Engine.Wait(0.1f);
        var volley = All<BasicEnemyAttack>().Select(shot => shot.GetComponent<Rigidbody2D>().velocity).ToArray();
        // The volley comes at once: down, left, up, right at speed 5, in that order.
        Assert.Equal(new[] { new Vector2(0, -5), new Vector2(-5, 0), new Vector2(0, 5), new Vector2(5, 0) }, volley);

        var path = All<Checkpoint>().OrderBy(point => point.checkpointID).Select(point => (Vector2)point.transform.position).ToArray();
        Assert.Equal(new Vector2(-3f, 0f), path[0]);
        Assert.True(Vector2.Distance(path[0], path[1]) >= 4f);
        var legs = 0;
        // Targets alternate: legs 0 and 2 head for path[1] and leg 1 back to path[0]; coming
        // within 0.5 units counts the leg and switches the target, for up to 600 frames (10 s).
        for (var frame = 0; frame < 600 && legs < 3; frame++)
        {
            Engine.Wait(1 / 60f);
            if (Vector2.Distance(patrol.transform.position, path[1 - legs % 2]) < 0.5f)
            {
                legs++;
            }
        }
        Assert.Equal(3, legs);
    }

    [Fact]
    public void EnteringARoomSpawnsItsEnemiesScaledByTheRoomsVisitedBefore()
    {
        StartGame();
        var visited = 1;
        foreach (var x in new[] { Prefabs.RoomWidth, -Prefabs.RoomWidth })
        {
            // The rooms right and then left of the tutorial room, entered in that order.
            var room = All<RoomObject>().Single(r => r.transform.position.x == x && r.transform.position.y == 0);
            bool InRoom(BasicBehavior enemy) => Mathf.Abs(enemy.transform.position.x - x) < Prefabs.RoomWidth / 2;
            Assert.DoesNotContain(All<BasicBehavior>(), InRoom);

            PutPlayerAt(x, 0f);
            Engine.Wait(0.1f);
            var enemies = All<BasicBehavior>().Where(InRoom).ToArray();
            Assert.Equal(room.GetProperty().GetSpecificEnemySetOfTheRoom().enemies.Count, enemies.Length);
            Assert.Equal(enemies.Length, room.GetEnemyCount());
            foreach (var stat in enemies.SelectMany(e => e.GetEntityStats().baseStats)
                         .Where(stat => stat.GetStatType() is Health || stat.GetStatType() is AttackDamage))
            {
                // Health and attack damage rise by a tenth of the base for each room visited
                // before: a base of 100 becomes 110 in the first room entered and 120 in the
                // second.
                Assert.Equal(stat.value + stat.value * visited / 10, stat.GetModifiedStatValue());
            }
            visited++;
            // VisitedRooms starts at 1 and rises by one with each room entered.
            Assert.Equal(visited, StatOf(Player.entityStats, new VisitedRooms()));
        }
    }
}
