/*
 * Kills melee enemies in the tutorial room by holding fire on them, then watches which droppable
 * items appear as root objects, checking the fixed order of the first ability drops before items
 * from the random pool. Other tests pick up items and check the player's stats, the stat texts,
 * the health bar and the on-screen messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : PlayerActionTest
{
    private static string[] DroppedItems() =>
        All<Transform>().Where(root => root.parent == null).Select(root => root.name.Replace("(Clone)", ""))
            .Where(name => Prefabs.droppables.items.Any(item => item.name == name)).ToArray();

    private static string KillAt(float x, float y, bool mayDrop)
    {
        var room = All<RoomObject>().First(r => r.GetProperty().GetRoomType() == RoomTypes.TutorialRoom);
        var enemy = Object.Instantiate(Prefabs.meleeEnemy, new Vector3(x, y, 0), Quaternion.identity);
        enemy.canDropItem = mayDrop;
        enemy.SetAssociatedRoomOfTheEnemy(room);
        var before = DroppedItems();
        ShootDown(enemy);
        // Returns the one new drop by name, or null if there is none; two new drops make
        // SingleOrDefault throw.
        return DroppedItems().Except(before).SingleOrDefault();
    }

    [Fact]
    public void FirstEnemyOfASetDropsFireWallThenRageThenBombThenFromThePool()
    {
        StartGame();
        var tutorialEnemies = All<BasicBehavior>();
        Assert.True(tutorialEnemies.OfType<MeeleBehavior>().Single().canDropItem);
        Assert.False(tutorialEnemies.OfType<RangedBehavior>().Single().canDropItem);

        // An enemy with canDropItem false drops nothing, and the tutorial's own melee enemy then
        // drops the first ability.
        Assert.Null(KillAt(3, 2, false));
        ShootDown(tutorialEnemies.OfType<MeeleBehavior>().Single());
        Assert.Equal(new[] { "FireWallAbilityItem" }, DroppedItems());
        Assert.Equal("RageAbilityItem", KillAt(3, 2, true));
        Assert.Equal("BombAbilityItem", KillAt(3, -2, true));

        // After the three abilities the drop is drawn from the item pool, so only its membership
        // is checked.
        var poolItem = KillAt(-3, -2, true);
        Assert.Contains(poolItem, new[] { "SinAttacksItem", "RocketAttacksItem", "ShotgunAttacksItem 1", "PrototypeItem" });
        var controller = GameController.GameControllerInstance;
        Assert.True(controller.fireAbilityWasDropped && controller.rageAbilityWasDropped && controller.bombAbilityWasDropped);
    }

    [Fact]
    public void PickingUpAnAbilityItemEquipsItAndShowsItsBonus()
    {
        StartGame();
        PickUp("FireWallAbilityItem");

        Assert.Same(Prefabs.firewallAbility, Player.playerAbilityController.standardAbilitySpawner.abilitySlotOne);
        Assert.Equal(5 + 1, StatOf(Player.entityStats, new MovementSpeed()));
        // A stat with a bonus shows as base plus bonus; one without shows its base followed by a
        // space.
        Assert.Equal("5 + 1", Text("MovementSpeed"));
        Assert.Equal("10 ", Text("AttackDamage"));
        Assert.Empty(All<ChangeAbilityItem>());
        Assert.Contains("Firewall installed [1]", Engine.RenderScreen());
    }

    [Fact]
    public void PrototypeItemRaisesEveryStatAndTheDisplayShowsBasePlusSum()
    {
        StartGame();
        PickUp("ShotgunAttacksItem 1");
        PickUp("PrototypeItem");

        Assert.Equal(150, StatOf(Player.entityStats, new Health()));
        Assert.Equal("150", Text("HealthText"));
        // The bar width follows health: 116 at the base 100, so 150 health gives 174.
        Assert.Equal(116 * 1.5f, All<HealthBarStatsUI>().Single().healthBar.GetComponent<RectTransform>().sizeDelta.x, 0.01f);
        Assert.Equal("3 + 2", Text("AttackSpeed"));
        Assert.Equal("10 + 10", Text("AttackDamage"));
        Assert.Equal("10 + 2", Text("ProjectileVelocity"));
        Assert.Equal(3 + 2, StatOf(Player.entityStats, new AttackSpeed()));
        Assert.Contains("GOD MODE", Engine.RenderScreen());
        Assert.Empty(All<PrototypeItem>());
    }
}
