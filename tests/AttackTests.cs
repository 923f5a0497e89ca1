/*
 * Holds the fire button through engine commands with the mouse at given world points, then reads
 * the live projectiles and their rigidbodies: the count and velocity of basic shots, item bonuses
 * carried into a shot, a laser beam turning with the mouse, the projectile types each weapon item
 * fires, the shotgun spread and the rocket's acceleration. PlayerShots counts every attack except
 * enemy shots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AttackTests : PlayerActionTest
{
    private static Attack[] PlayerShots() => All<Attack>().Where(attack => attack is not BasicEnemyAttack).ToArray();

    private static void Fire(float seconds)
    {
        Engine.Do("button down 0");
        Engine.Wait(seconds);
        Engine.Do("button up 0");
    }

    [Fact]
    public void BasicShotFliesAtTheMouseAtTheFireRate()
    {
        StartGame();
        Aim(3, 1);
        Engine.Do("button down 0");
        Engine.Wait(0.5f);

        var shots = All<BasicAttack>();
        // Two shots in half a second of holding; each flies at ProjectileVelocity 10 along the
        // normalised (3, 1), about (9.49, 3.16), which assumes the player at the origin.
        Assert.Equal(2, shots.Length);
        var expected = new Vector2(3, 1).normalized * 10;
        Assert.All(shots, shot => Assert.True((expected - shot.GetComponent<Rigidbody2D>().velocity).magnitude < 0.01f));

        Engine.Do("button up 0");
        Engine.Wait(1f);
        Assert.Empty(All<BasicAttack>());
    }

    [Fact]
    public void ShotsCarryTheCollectedItemBonuses()
    {
        StartGame();
        PickUp("PrototypeItem");
        Aim(3, 1);
        Fire(0.1f);

        var shot = All<BasicAttack>().Single().GetEntityStats();
        // Base damage 10 plus 10 from the item, base velocity 10 plus 2.
        Assert.Equal(10 + 10, StatOf(shot, new AttackDamage()));
        Assert.Equal(10 + 2, StatOf(shot, new ProjectileVelocity()));
    }

    [Fact]
    public void LaserPickupGivesABeamThatFollowsTheMouseWhileHeld()
    {
        StartGame();
        // The test expects the laser pickup at (-4, 2); E collects it while the player stands
        // there.
        PutPlayerAt(-4, 2);
        Engine.Wait(0.1f);
        Engine.Do("key press E");
        Engine.Wait(0.1f);
        Assert.Empty(All<ChangeAttackItem>());
        Assert.Contains("Laser equipped", Engine.RenderScreen());

        PutPlayerAt(3, -3);
        Aim(3, 0);
        Engine.Do("button down 0");
        Engine.Wait(0.1f);
        var beam = All<LaserAttack>().Single().GetComponent<Rigidbody2D>();
        // Rotation is the aim angle in degrees seen from the player: from (3, -3) the point (3, 0)
        // lies straight up, 90, and (0, -3) lies to the left, 180.
        Assert.Equal(90f, beam.rotation, 1f);
        Aim(0, -3);
        Engine.Wait(0.4f);
        Assert.Equal(180f, beam.rotation, 1f);
        // The beam stays on the player and is the only player shot until the release removes it.
        Assert.Equal(new Vector2(3, -3), beam.position);
        Assert.Single(PlayerShots());

        Engine.Do("button up 0");
        Engine.Wait(0.1f);
        Assert.Empty(PlayerShots());
    }

    [Theory]
    [InlineData("RocketAttacksItem", typeof(RocketAttack))]
    [InlineData("ShotgunAttacksItem 1", typeof(ShotgunAttack1), typeof(ShotgunAttack2), typeof(ShotgunAttack3))]
    [InlineData("SinAttacksItem", typeof(SinCoAttack_1), typeof(SinCoAttack_2))]
    public void PickedUpWeaponFiresItsOwnProjectiles(string itemName, params Type[] projectiles)
    {
        StartGame();
        PickUp(itemName);
        Aim(3, 0);
        Fire(0.1f);

        // Both lists are ordered by type name, so the shotgun expects ShotgunAttack1, 2, 3 and the
        // sine item SinCoAttack_1, _2.
        Assert.Equal(projectiles, PlayerShots().Select(shot => shot.GetType()).OrderBy(type => type.Name));
    }

    [Fact]
    public void ShotgunSpreadsThreePelletsAroundTheAimAndTheRocketSpeedsUp()
    {
        StartGame();
        PickUp("ShotgunAttacksItem 1");
        Aim(3, 0);
        Fire(0.1f);
        var headings = PlayerShots().Select(shot => shot.GetComponent<Rigidbody2D>().velocity)
            .Select(v => (float)(Math.Atan2(v.y, v.x) * 180 / Math.PI)).OrderBy(angle => angle);
        // With the aim along +x, one pellet flies straight ahead and the others 11.25 degrees to
        // either side.
        Assert.Equal(new[] { -11.25f, 0f, 11.25f }, headings, (a, b) => Math.Abs(a - b) < 0.1f);

        PickUp("RocketAttacksItem", 0, 1);
        Aim(3, 1);
        Fire(0.05f);
        var rocket = All<RocketAttack>().Single().GetComponent<Rigidbody2D>();
        // Speed is factor times ProjectileVelocity 8: from 0.75 up to the first factor past 1.4, never falling.
        var speeds = new List<float>();
        for (var frame = 0; frame < 36; frame++)
        {
            speeds.Add(rocket.velocity.magnitude);
            Engine.Wait(1 / 60f);
        }
        // Each frame's speed must not fall below the one before; the failure message lists all 36
        // speeds, which span 0.6 s.
        Assert.True(speeds.Zip(speeds.Skip(1)).All(pair => pair.Second >= pair.First), string.Join(" ", speeds));
        Assert.InRange(speeds[0], 6f, 6.5f);
        Assert.InRange(speeds[^1], 11.2f, 11.5f);
        Assert.True(rocket.velocity.x > 0 && Math.Abs(rocket.velocity.y) < 0.01f, $"rocket at {rocket.velocity}");
    }
}
