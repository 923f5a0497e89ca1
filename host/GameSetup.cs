// Plays the part of the engine's project settings and asset files: layers, stat configurations and the scene list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Registers the prefabs and the MainMenu and Game scenes with the engine stand-in; the tests call
/// Register after Engine.Reset.
/// </summary>
public static class GameSetup
{
    public const int PlayerLayer = 6;
    public const int PlayerAttackLayer = 7;
    public const int EnemyLayer = 8;
    public const int EnemyAttackLayer = 9;

    /// <summary>
    /// The prefabs of the last Register call.
    /// </summary>
    public static Prefabs Prefabs { get; private set; }

    public static void Register()
    {
        // A side's own projectiles and abilities pass through it, and projectiles pass through each other.
        Physics2D.IgnoreLayerCollision(PlayerLayer, PlayerAttackLayer);
        Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyAttackLayer);
        Physics2D.IgnoreLayerCollision(PlayerAttackLayer, PlayerAttackLayer);
        Physics2D.IgnoreLayerCollision(EnemyAttackLayer, EnemyAttackLayer);
        Physics2D.IgnoreLayerCollision(PlayerAttackLayer, EnemyAttackLayer);
        var prefabs = Prefabs.Build();
        Prefabs = prefabs;
        Engine.RegisterScene("MainMenu", Scenes.BuildMainMenu);
        Engine.RegisterScene("Game", () => Scenes.BuildGame(prefabs));
    }

    /// <summary>
    /// Sets a serialized field, public or private, as the inspector would.
    /// </summary>
    public static void Set(object target, string fieldName, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, fieldName);
    }

    public static EntityConfiguration Config(string name, params (IStatType type, int value)[] stats)
    {
        var configuration = ScriptableObject.CreateInstance<EntityConfiguration>();
        configuration.name = name;
        configuration.baseStats = stats.Select(stat => new Stat(stat.type, stat.value, stat.type.GetType().Name)).ToList();
        return configuration;
    }

    /// <summary>
    /// Adds an EntityStats whose configuration holds the given stats.
    /// </summary>
    public static EntityStats AddStats(GameObject target, params (IStatType type, int value)[] stats)
    {
        var entityStats = target.AddComponent<EntityStats>();
        Set(entityStats, "configuration", Config(target.name, stats));
        return entityStats;
    }

    public static BoxCollider2D AddBox(GameObject target, float width, float height, bool isTrigger)
    {
        var box = target.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    public static CircleCollider2D AddCircle(GameObject target, float radius, bool isTrigger)
    {
        var circle = target.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = isTrigger;
        return circle;
    }

    /// <summary>
    /// The parts every moving thing has: a body and a placeholder sprite.
    /// </summary>
    public static void AddBodyAndSprite(GameObject target, string tag, int layer)
    {
        target.tag = tag;
        target.layer = layer;
        target.AddComponent<Rigidbody2D>();
        target.AddComponent<SpriteRenderer>();
    }
}
