// Plays the part of the engine's prefab and asset files: attacks, abilities, items, enemies, rooms and their configurations.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using static GameSetup;

/// <summary>
/// Builds every prefab as an engine asset and registers the rooms, the spawner and the door under
/// the Resources paths that RoomsController loads.
/// </summary>
public class Prefabs
{
    /// <summary>
    /// Half of each is used as a half-extent in BuildRooms: x = 13.125 / 2 = 6.5625 and y = 7.5 / 2
    /// = 3.75, so the wall loop, the room trigger and the spawner trigger all cover the same
    /// rectangle as the room sprite.
    /// </summary>
    public const float RoomWidth = 13.125f;
    public const float RoomHeight = 7.5f;

    /// <summary>
    /// Each field holds the component on a built prefab; Scenes.BuildGame reads some of them, and
    /// the later Build steps read the others to wire prefabs to each other.
    /// </summary>
    public BasicAttack basicAttack;
    public LaserAttack laserAttack;
    public RocketAttack rocketAttack;
    public ShotgunAttack1 shotgunAttack1;
    public ShotgunAttack2 shotgunAttack2;
    public ShotgunAttack3 shotgunAttack3;
    public SinCoAttack_1 sinCoAttack1;
    public SinCoAttack_2 sinCoAttack2;
    public BasicEnemyAttack enemyAttack;
    /// <summary>
    /// Same component type as enemyAttack, told apart only by its name and its stats.
    /// </summary>
    public BasicEnemyAttack bossAttack;
    public DashAbility dashAbility;
    public FirewallAbility firewallAbility;
    public RageModeAbility rageModeAbility;
    public BombAbility bombAbility;
    public Droppables droppables;
    public Checkpoint checkpoint;
    public PatrollingPath patrollingPath;
    public MeeleBehavior meleeEnemy;
    public RangedBehavior rangedEnemy;
    public DashingBehavior dashingEnemy;
    public PatrolBehavior patrollingEnemy;
    public BossRotatingBehavior rotationBoss;
    public BossAINetBehavior aiNetBoss;
    public BossAdaptationBehavior adaptationBoss;
    /// <summary>
    /// Filled by BuildRooms and handed to RoomsController when the Game scene is built.
    /// </summary>
    public List<RoomConfiguration> roomConfigurations;
    public SpecificCommand_Details consoleLine;

    /// <summary>
    /// The order of the steps matters: BuildItems reads the ability and attack fields, MakeEnemy
    /// copies droppables into every enemy, and BuildRooms reads the enemies and laserAttack, so
    /// moving a step earlier leaves those references null in the built prefabs.
    /// </summary>
    public static Prefabs Build()
    {
        var prefabs = new Prefabs();
        prefabs.BuildAttacks();
        prefabs.BuildAbilities();
        prefabs.BuildItems();
        prefabs.BuildEnemies();
        prefabs.BuildRooms();
        // A text line whose text starts as ">"; CommandPromptUI receives it as
        // commandPromptPrefab.
        var line = Engine.CreatePrefab("ConsoleLine");
        prefabs.consoleLine = line.AddComponent<SpecificCommand_Details>();
        prefabs.consoleLine.commandPromptEventText = line.AddComponent<TextMeshProUGUI>();
        prefabs.consoleLine.commandPromptEventText.text = ">";
        return prefabs;
    }

    private void BuildAttacks()
    {
        // Each tuple becomes one Stat in the attack's configuration; the laser's
        // ProjectileVelocity of 0 goes with its kinematic body below.
        basicAttack = MakeAttack<BasicAttack>("BasicAttack", PlayerAttackLayer, (new ProjectileVelocity(), 10), (new AttackDamage(), 10));
        laserAttack = MakeAttack<LaserAttack>("LaserAttack", PlayerAttackLayer, (new ProjectileVelocity(), 0), (new AttackDamage(), 8));
        // The beam reaches 4 units along its own right axis from the player, and walls do not turn it back.
        var beam = laserAttack.GetComponent<BoxCollider2D>();
        // The offset is half the length, so the box runs from 0 to 4 on the local x axis instead
        // of from -2 to 2.
        beam.size = new Vector2(4f, 0.15f);
        beam.offset = new Vector2(2f, 0f);
        laserAttack.GetComponent<Rigidbody2D>().isKinematic = true;
        rocketAttack = MakeAttack<RocketAttack>("RocketAttack", PlayerAttackLayer, (new ProjectileVelocity(), 8), (new AttackDamage(), 20));
        // Only the rocket and the three shotgun attacks get a Shadow child.
        rocketAttack.shadow = Shadow(rocketAttack.gameObject);
        shotgunAttack1 = MakeAttack<ShotgunAttack1>("ShotgunAttack1", PlayerAttackLayer, (new ProjectileVelocity(), 10), (new AttackDamage(), 7));
        shotgunAttack1.shadow = Shadow(shotgunAttack1.gameObject);
        shotgunAttack2 = MakeAttack<ShotgunAttack2>("ShotgunAttack2", PlayerAttackLayer, (new ProjectileVelocity(), 10), (new AttackDamage(), 7));
        shotgunAttack2.shadow = Shadow(shotgunAttack2.gameObject);
        shotgunAttack3 = MakeAttack<ShotgunAttack3>("ShotgunAttack3", PlayerAttackLayer, (new ProjectileVelocity(), 10), (new AttackDamage(), 7));
        shotgunAttack3.shadow = Shadow(shotgunAttack3.gameObject);
        sinCoAttack1 = MakeAttack<SinCoAttack_1>("SinCoAttack_1", PlayerAttackLayer, (new ProjectileVelocity(), 10), (new AttackDamage(), 8));
        sinCoAttack2 = MakeAttack<SinCoAttack_2>("SinCoAttack_2", PlayerAttackLayer, (new ProjectileVelocity(), 10), (new AttackDamage(), 8));
        // The enemies' spawners read their fire rate from the attack's AttackSpeed.
        enemyAttack = MakeAttack<BasicEnemyAttack>("BasicEnemyAttack", EnemyAttackLayer, (new ProjectileVelocity(), 5), (new AttackDamage(), 5), (new AttackSpeed(), 1));
        // Compared with enemyAttack, this one is slower (velocity 4 against 5), hits for 4 against
        // 5 and has AttackSpeed 2 against 1.
        bossAttack = MakeAttack<BasicEnemyAttack>("BossAttack", EnemyAttackLayer, (new ProjectileVelocity(), 4), (new AttackDamage(), 4), (new AttackSpeed(), 2));
    }

    /// <summary>
    /// Every attack prefab is tagged "Attack", has a solid 0.4 box and gets its own EntityStats,
    /// whose configuration is named after the prefab; Set fills the field named "entityStats" and
    /// throws MissingFieldException if T and its base classes have no field of that name.
    /// </summary>
    private static T MakeAttack<T>(string name, int layer, params (IStatType, int)[] stats) where T : Attack
    {
        var attack = Engine.CreatePrefab(name);
        AddBodyAndSprite(attack, "Attack", layer);
        // Large enough that a fast projectile cannot step over a wall in one physics step.
        AddBox(attack, 0.4f, 0.4f, false);
        var component = attack.AddComponent<T>();
        Set(component, "entityStats", AddStats(attack, stats));
        return component;
    }

    /// <summary>
    /// The shadow is a child prefab with only a sprite, placed 0.05 right and 0.1 down from its
    /// owner; the caller stores it in the owner's shadow field.
    /// </summary>
    private static GameObject Shadow(GameObject owner)
    {
        var shadow = Engine.CreatePrefab("Shadow", owner.transform);
        shadow.transform.localPosition = new Vector3(0.05f, -0.1f, 0f);
        shadow.AddComponent<SpriteRenderer>();
        return shadow;
    }

    private void BuildAbilities()
    {
        // Values are passed as they stand; the dash prefab gets no body or collider, only its
        // stats.
        dashAbility = MakeAbility<DashAbility>("DashAbility", (new Duration(), 200), (new Cooldown(), 1));
        // The thrown firewall is a separate prefab from FirewallAbility: a 0.25 trigger circle on
        // the player attack layer, tagged "Ability", with its own AbilityDamage of 10, the same
        // value the ability holds.
        var firewall = Engine.CreatePrefab("FirewallObject");
        AddBodyAndSprite(firewall, "Ability", PlayerAttackLayer);
        AddCircle(firewall, 0.25f, true);
        var firewallObject = firewall.AddComponent<FirewallObject>();
        Set(firewallObject, "entityStats", AddStats(firewall, (new AbilityDamage(), 10)));
        // FirewallObject and BombObject move with the ability's own ProjectileVelocity.
        firewallAbility = MakeAbility<FirewallAbility>("FirewallAbility", (new ProjectileVelocity(), 2), (new Cooldown(), 5), (new AbilityDamage(), 10));
        // Set is used because the ability keeps its object prefab in a non-public or inherited
        // serialized field.
        Set(firewallAbility, "firewallObject", firewallObject);
        // RageModeAbility flips its first stat between 5 and -5.
        rageModeAbility = MakeAbility<RageModeAbility>("RageModeAbility", (new AttackSpeed(), 5));
        // The wings prefab has only a sprite and is handed to the ability through its
        // "overdriveWings" field.
        var wings = Engine.CreatePrefab("OverdriveWings");
        wings.AddComponent<SpriteRenderer>();
        Set(rageModeAbility, "overdriveWings", wings);
        // The bomb follows the same pattern as the firewall: its own trigger circle and an
        // AbilityDamage of 15 that matches the ability's.
        var bomb = Engine.CreatePrefab("BombObject");
        AddBodyAndSprite(bomb, "Ability", PlayerAttackLayer);
        AddCircle(bomb, 0.25f, true);
        var bombObject = bomb.AddComponent<BombObject>();
        Set(bombObject, "entityStats", AddStats(bomb, (new AbilityDamage(), 15)));
        bombAbility = MakeAbility<BombAbility>("BombAbility", (new ProjectileVelocity(), 10), (new Cooldown(), 4), (new AbilityDamage(), 15));
        Set(bombAbility, "bombObject", bombObject);
    }

    /// <summary>
    /// An ability prefab gets only a layer and stats, and no body or collider, so it never collides
    /// by itself; its spawned objects carry the colliders.
    /// </summary>
    private static T MakeAbility<T>(string name, params (IStatType, int)[] stats) where T : Ability
    {
        var ability = Engine.CreatePrefab(name);
        ability.layer = PlayerAttackLayer;
        var component = ability.AddComponent<T>();
        Set(component, "entityStats", AddStats(ability, stats));
        return component;
    }

    /// <summary>
    /// One Droppables asset holds seven item roots: three abilities, three attacks and the
    /// prototype; MakeEnemy gives this same asset to every enemy.
    /// </summary>
    private void BuildItems()
    {
        droppables = ScriptableObject.CreateInstance<Droppables>();
        droppables.items = new List<GameObject>
        {
            AbilityItem("FireWallAbilityItem", "FirewallPickup", firewallAbility, "Firewall installed [1]", (new MovementSpeed(), 1)),
            AbilityItem("RageAbilityItem", "RagePickup", rageModeAbility, "Overdrive installed [2]", (new AttackSpeed(), 1)),
            AbilityItem("BombAbilityItem", "BombPickup", bombAbility, "Logic bomb installed [3]", (new AttackDamage(), 5)),
            AttackItem("SinAttacksItem", "SinPickup", sinCoAttack1, "Sine waves equipped", (new ProjectileVelocity(), 2)),
            AttackItem("RocketAttacksItem", "RocketPickup", rocketAttack, "Rockets equipped", (new AttackDamage(), 5)),
            AttackItem("ShotgunAttacksItem 1", "ShotgunPickup", shotgunAttack1, "Shotgun equipped", (new AttackSpeed(), 1)),
            MakePrototypeItem()
        };
    }

    /// <summary>
    /// The item component sits on the pickup child, and its "entityStats" points at that child's
    /// own EntityStats, so the bonuses passed in are the item's stats; an interaction on the pickup
    /// calls ChangeAbility.
    /// </summary>
    private static GameObject AbilityItem(string name, string pickupName, Ability ability, string notification, params (IStatType, int)[] stats)
    {
        var root = Engine.CreatePrefab(name);
        var pickup = Pickup(pickupName, root.transform, stats);
        var item = pickup.AddComponent<ChangeAbilityItem>();
        item.eventNotification = notification;
        item.abilityToEquip = ability;
        Set(item, "entityStats", pickup.GetComponent<EntityStats>());
        Interaction(pickup, item.ChangeAbility);
        return root;
    }

    /// <summary>
    /// Same layout as AbilityItem, but the interaction calls ChangeAttack and the item equips an
    /// attack prefab.
    /// </summary>
    private static GameObject AttackItem(string name, string pickupName, Attack attack, string notification, params (IStatType, int)[] stats)
    {
        var root = Engine.CreatePrefab(name);
        var pickup = Pickup(pickupName, root.transform, stats);
        var item = pickup.AddComponent<ChangeAttackItem>();
        item.eventNotification = notification;
        item.attackToEquip = attack;
        Set(item, "entityStats", pickup.GetComponent<EntityStats>());
        Interaction(pickup, item.ChangeAttack);
        return root;
    }

    /// <summary>
    /// The prototype carries five stat bonuses and calls CollectItem when the player interacts,
    /// instead of equipping anything.
    /// </summary>
    private static GameObject MakePrototypeItem()
    {
        var root = Engine.CreatePrefab("PrototypeItem");
        var pickup = Pickup("PrototypePickup", root.transform, (new Health(), 50), (new MovementSpeed(), 1),
            (new AttackDamage(), 10), (new AttackSpeed(), 1), (new ProjectileVelocity(), 2));
        var item = pickup.AddComponent<PrototypeItem>();
        Set(item, "entityStats", pickup.GetComponent<EntityStats>());
        Interaction(pickup, item.CollectItem);
        return root;
    }

    /// <summary>
    /// The part of an item the player stands in: sprite, trigger and stat bonuses.
    /// </summary>
    private static GameObject Pickup(string name, Transform parent, params (IStatType, int)[] stats)
    {
        // With no stats passed, as for the laser pickup, Config gets an empty array and the
        // configuration has an empty baseStats list.
        var pickup = Engine.CreatePrefab(name, parent);
        pickup.AddComponent<SpriteRenderer>();
        AddBox(pickup, 0.8f, 0.8f, true);
        AddStats(pickup, stats);
        return pickup;
    }

    /// <summary>
    /// Listeners are added in argument order, so for the test terminal Text is registered before
    /// ChangeStats.
    /// </summary>
    private static PlayerInteraction Interaction(GameObject target, params UnityAction[] actions)
    {
        var interaction = target.AddComponent<PlayerInteraction>();
        foreach (var action in actions)
        {
            interaction.OnInteract.AddListener(action);
        }
        return interaction;
    }

    private void BuildEnemies()
    {
        // The checkpoint (a tagged 0.3 trigger box) and the empty patrolling path are shared
        // prefabs, given to the patrolling enemy and to the rotation and adaptation bosses.
        var checkpointObject = Engine.CreatePrefab("Checkpoint");
        checkpointObject.tag = "Checkpoint";
        AddBox(checkpointObject, 0.3f, 0.3f, true);
        checkpoint = checkpointObject.AddComponent<Checkpoint>();
        patrollingPath = Engine.CreatePrefab("PatrollingPath").AddComponent<PatrollingPath>();

        // Tags are passed as they stand; the ranged and patrolling enemies and two of the bosses
        // stay "Untagged".
        meleeEnemy = MakeEnemy<MeeleBehavior>("MeleeEnemy", "MeeleEnemy", 0.3f,
            (new Health(), 30), (new MovementSpeed(), 2), (new AttackDamage(), 10));
        rangedEnemy = MakeEnemy<RangedBehavior>("RangedEnemy", "Untagged", 0.3f,
            (new Health(), 20), (new MovementSpeed(), 2), (new AttackDamage(), 5));
        // The ranged and patrolling enemies share the enemyAttack prefab, and all three bosses
        // share bossAttack.
        rangedEnemy.attackSpawner = AddAttackSpawner<RangedEnemyAttackSpawner>(rangedEnemy, enemyAttack);
        dashingEnemy = MakeEnemy<DashingBehavior>("DashingEnemy", "DashingEnemy", 0.3f,
            (new Health(), 30), (new MovementSpeed(), 4), (new AttackDamage(), 10), (new Cooldown(), 2));
        patrollingEnemy = MakeEnemy<PatrolBehavior>("PatrollingEnemy", "Untagged", 0.3f,
            (new Health(), 40), (new MovementSpeed(), 2), (new AttackDamage(), 5));
        patrollingEnemy.attackSpawner = AddAttackSpawner<PatrolingEnemyAttackSpawner>(patrollingEnemy, enemyAttack);
        patrollingEnemy.pathToPatrolPrefab = patrollingPath;
        patrollingEnemy.pathCheckpointPrefab = checkpoint;

        // Bosses get a 0.8 collision circle against 0.3 for the ordinary enemies.
        rotationBoss = MakeEnemy<BossRotatingBehavior>("RotationBoss", "Untagged", 0.8f,
            (new Health(), 300), (new MovementSpeed(), 2), (new AttackDamage(), 10));
        rotationBoss.attackSpawner = AddAttackSpawner<BossEnemyAttackSpawner>(rotationBoss, bossAttack);
        rotationBoss.shadow = Shadow(rotationBoss.gameObject);
        rotationBoss.pathToPatrolPrefab = patrollingPath;
        rotationBoss.pathCheckpointPrefab = checkpoint;
        // The rotation boss holds a reference to the ranged enemy prefab.
        rotationBoss.rangedEnemyPrefab = rangedEnemy;
        aiNetBoss = MakeEnemy<BossAINetBehavior>("AINetBoss", "BossEnemy2", 0.8f,
            (new Health(), 400), (new MovementSpeed(), 2), (new AttackDamage(), 15));
        aiNetBoss.attackSpawner = AddAttackSpawner<BossAInetAttackSpawner>(aiNetBoss, bossAttack);
        adaptationBoss = MakeEnemy<BossAdaptationBehavior>("AdaptationBoss", "Untagged", 0.8f,
            (new Health(), 300), (new MovementSpeed(), 12), (new AttackDamage(), 10));
        adaptationBoss.attackSpawner = AddAttackSpawner<BossAdaptationAttackSpawner>(adaptationBoss, bossAttack);
        // This is the SpriteRenderer that AddBodyAndSprite put on the boss prefab.
        adaptationBoss.spriteRendererOfTheBoss = adaptationBoss.GetComponent<SpriteRenderer>();
        adaptationBoss.pathToPatrolPrefab = patrollingPath;
        adaptationBoss.pathCheckpointPrefab = checkpoint;
        // The waves reuse the enemy prefabs built above, and a prefab may appear more than once in
        // a set, as meleeEnemy does in the first wave.
        adaptationBoss.enemySetsTheBossWillSpawn = new List<EnemySet>
        {
            MakeEnemySet("AdaptationWave1", meleeEnemy, meleeEnemy),
            MakeEnemySet("AdaptationWave2", rangedEnemy, dashingEnemy),
            MakeEnemySet("AdaptationWave3", meleeEnemy, dashingEnemy, rangedEnemy)
        };
    }

    /// <summary>
    /// Stats are added before the behavior, so the same EntityStats goes into both the behavior and
    /// EnemyCollisionHandler; the method is not static because it reads droppables, which is null
    /// unless BuildItems has run.
    /// </summary>
    private T MakeEnemy<T>(string name, string tag, float radius, params (IStatType, int)[] stats) where T : BasicBehavior
    {
        var enemy = Engine.CreatePrefab(name);
        AddBodyAndSprite(enemy, tag, EnemyLayer);
        AddCircle(enemy, radius, false);
        var entityStats = AddStats(enemy, stats);
        var behavior = enemy.AddComponent<T>();
        Set(behavior, "entityStats", entityStats);
        behavior.droppableItems = droppables;
        var collisionHandler = enemy.AddComponent<EnemyCollisionHandler>();
        collisionHandler.behavior = behavior;
        collisionHandler.enemyStats = entityStats;
        return behavior;
    }

    /// <summary>
    /// The spawner goes on the enemy's own object, and its "attack" field is set to the shared
    /// attack prefab, not to a copy.
    /// </summary>
    private static T AddAttackSpawner<T>(BasicBehavior enemy, Attack attack) where T : AttackSpawner
    {
        var spawner = enemy.gameObject.AddComponent<T>();
        Set(spawner, "attack", attack);
        return spawner;
    }

    /// <summary>
    /// The enemies are copied into a new list, so the set does not hold the caller's params array.
    /// </summary>
    private static EnemySet MakeEnemySet(string name, params BasicBehavior[] enemies)
    {
        var enemySet = ScriptableObject.CreateInstance<EnemySet>();
        enemySet.name = name;
        enemySet.enemies = new List<BasicBehavior>(enemies);
        return enemySet;
    }

    /// <summary>
    /// One room prefab is built for every value of RoomTypes, and all of them share one blank
    /// sprite.
    /// </summary>
    private void BuildRooms()
    {
        // A blank 1050 x 600 picture at 80 pixels per unit: 13.125 x 7.5 units.
        var roomSprite = Sprite.Create(new Texture2D(1050, 600), new Rect(0, 0, 1050, 600), new Vector2(0.5f, 0.5f), 80);
        foreach (RoomTypes roomType in Enum.GetValues(typeof(RoomTypes)))
        {
            var room = Engine.CreatePrefab(roomType.ToString());
            room.AddComponent<SpriteRenderer>().sprite = roomSprite;
            float x = RoomWidth / 2, y = RoomHeight / 2;
            // Five points draw a closed loop: the fifth point repeats the first corner so that the
            // left wall is closed too; with the half-extents above the corners are (±6.5625,
            // ±3.75).
            room.AddComponent<EdgeCollider2D>().points = new[]
            {
                new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y), new Vector2(-x, -y)
            };
            // A trigger box of the same size sits beside the solid edge walls.
            AddBox(room, RoomWidth, RoomHeight, true);
            room.AddComponent<RoomObject>();
            if (roomType == RoomTypes.TutorialRoom)
            {
                AddTutorialObjects(room);
            }
            // For example, RoomTypes.TutorialRoom is registered as "Prefabs/Rooms/TutorialRoom".
            Engine.RegisterResource("Prefabs/Rooms/" + roomType, room);
        }
        // The spawner prefab covers the same area as a room with a trigger box.
        var spawner = Engine.CreatePrefab("Spawner");
        AddBox(spawner, RoomWidth, RoomHeight, true);
        spawner.AddComponent<Spawner>();
        Engine.RegisterResource("Prefabs/Rooms/Spawner", spawner);
        var door = Engine.CreatePrefab("Door");
        door.AddComponent<SpriteRenderer>();
        // Doors sit 0.39 (N/S) or 0.95 (E/W) inside the wall and turn with it; 0.5 deep keeps a door
        // clear of a player pressing against the wall from the next room.
        AddBox(door, 1f, 0.5f, true);
        door.AddComponent<NormalDoor>();
        Engine.RegisterResource("Prefabs/Rooms/Door", door);

        // Only the tutorial set has its setType changed; every other set keeps the EnemySet
        // default.
        var tutorialSet = MakeEnemySet("TutorialEnemies", meleeEnemy, rangedEnemy);
        tutorialSet.setType = SetType.TutorialRoomEnemies;
        // NormalRoom gets four enemy sets to choose from, and each boss room gets a set holding
        // only its boss.
        roomConfigurations = new List<RoomConfiguration>
        {
            MakeRoomConfiguration(RoomTypes.TutorialRoom, roomSprite, tutorialSet),
            MakeRoomConfiguration(RoomTypes.NormalRoom, roomSprite,
                MakeEnemySet("NormalEnemies1", meleeEnemy, meleeEnemy, rangedEnemy),
                MakeEnemySet("NormalEnemies2", dashingEnemy, rangedEnemy),
                MakeEnemySet("NormalEnemies3", patrollingEnemy, meleeEnemy),
                MakeEnemySet("NormalEnemies4", rangedEnemy, dashingEnemy, patrollingEnemy)),
            MakeRoomConfiguration(RoomTypes.RotationBossRoom, roomSprite, MakeEnemySet("RotationBossEnemies", rotationBoss)),
            MakeRoomConfiguration(RoomTypes.AINetBossRoom, roomSprite, MakeEnemySet("AINetBossEnemies", aiNetBoss)),
            MakeRoomConfiguration(RoomTypes.AdaptationBossRoom, roomSprite, MakeEnemySet("AdaptationBossEnemies", adaptationBoss))
        };
    }

    /// <summary>
    /// A laser pickup and a test terminal, so that a player can reach every weapon and handler.
    /// </summary>
    private void AddTutorialObjects(GameObject room)
    {
        // The pickup destroys its parent, so it sits on a holder inside the room.
        var laserItem = Engine.CreatePrefab("LaserAttackItem", room.transform);
        // (-4, 2) lies inside the room's half-extents of 6.5625 by 3.75.
        laserItem.transform.localPosition = new Vector3(-4f, 2f, 0f);
        // The laser pickup is given no stat bonuses, so its configuration is empty.
        var laserPickup = Pickup("LaserPickup", laserItem.transform);
        var item = laserPickup.AddComponent<ChangeAttackItem>();
        item.eventNotification = "Laser equipped";
        item.attackToEquip = laserAttack;
        Set(item, "entityStats", laserPickup.GetComponent<EntityStats>());
        Interaction(laserPickup, item.ChangeAttack);

        // The terminal is a pickup placed directly in the room, without a holder, mirroring the
        // laser pickup at (4, 2) and carrying AttackDamage 5 and MovementSpeed 1.
        var terminal = Pickup("TestTerminal", room.transform, (new AttackDamage(), 5), (new MovementSpeed(), 1));
        terminal.transform.localPosition = new Vector3(4f, 2f, 0f);
        var test = terminal.AddComponent<Interaction_Test>();
        // One interaction fires both Text and ChangeStats, in that order of registration.
        Interaction(terminal, test.Text, test.ChangeStats);
    }

    /// <summary>
    /// The asset name comes from the enum value, for example "NormalRoomConfiguration".
    /// </summary>
    private static RoomConfiguration MakeRoomConfiguration(RoomTypes roomType, Sprite roomSprite, params EnemySet[] enemySets)
    {
        var configuration = ScriptableObject.CreateInstance<RoomConfiguration>();
        configuration.name = roomType + "Configuration";
        configuration.roomType = roomType;
        configuration.roomSprite = roomSprite;
        configuration.enemySets = new List<EnemySet>(enemySets);
        return configuration;
    }
}
