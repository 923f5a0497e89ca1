/*
 * Checks two data helpers without starting a game: DataBase.FilterDataBaseForType over hand-made
 * prefabs, and PrefabData's JSON round trip through Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void FilterFindsExactTypesAndInterfacesOncePerMatchingComponent()
    {
        var shotgun = Engine.CreatePrefab("Shotgun");
        shotgun.AddComponent<ShotgunAttack1>();
        shotgun.AddComponent<ShotgunAttack2>();
        var rocket = Engine.CreatePrefab("Rocket");
        rocket.AddComponent<RocketAttack>();
        var melee = Engine.CreatePrefab("Melee");
        melee.AddComponent<MeeleBehavior>();
        var dataBase = ScriptableObject.CreateInstance<DataBase>();
        dataBase.prefabs = new List<GameObject> { shotgun, rocket, melee };

        // Matching is per component: an exact class or an implemented interface lists the prefab
        // once for each matching component, so the two-component shotgun appears twice for
        // IShotgun and IEntity.
        Assert.Equal(new[] { rocket }, dataBase.FilterDataBaseForType(typeof(RocketAttack)));
        Assert.Equal(new[] { shotgun, shotgun }, dataBase.FilterDataBaseForType(typeof(IShotgun)));
        Assert.Equal(new[] { shotgun, shotgun, rocket, melee }, dataBase.FilterDataBaseForType(typeof(IEntity)));
        Assert.Equal(new[] { melee }, dataBase.FilterDataBaseForType(typeof(IEnemy)));
        // The Attack base class of RocketAttack gives nothing, so a type is not matched through
        // inheritance; neither is an interface that no component here implements.
        Assert.Empty(dataBase.FilterDataBaseForType(typeof(Attack)));
        Assert.Empty(dataBase.FilterDataBaseForType(typeof(IWavy)));
    }

    [Fact]
    public void PrefabDataRoundTripsThroughJson()
    {
        var saved = new List<PrefabData> { new PrefabData("MeleeEnemy", "Prefabs/Enemies/MeleeEnemy"), new PrefabData("Boss", "Prefabs/Boss") };

        var json = JsonConvert.SerializeObject(saved);
        var loaded = JsonConvert.DeserializeObject<List<PrefabData>>(json);

        // The private field name _prefabPath is the JSON key.
        Assert.Contains("\"_prefabPath\":\"Prefabs/Enemies/MeleeEnemy\"", json);
        Assert.Equal(2, loaded.Count);
        Assert.Equal("MeleeEnemy", loaded[0].GetPrefabName());
        Assert.Equal("Prefabs/Enemies/MeleeEnemy", loaded[0].GetPrefabPath());
        Assert.Equal("Boss", loaded[1].GetPrefabName());
        Assert.Equal("Prefabs/Boss", loaded[1].GetPrefabPath());
    }
}
