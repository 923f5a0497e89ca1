/*
 * Name and path pair for a prefab, serialised by Newtonsoft.Json through its private fields marked
 * JsonProperty.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]

public class PrefabData
{
    [JsonProperty]
    private string _prefabName;
    [JsonProperty]
    private string _prefabPath;

    public PrefabData(string name, string path)
    {
        _prefabName = name;
        _prefabPath = path;
    }

    public string GetPrefabName()
    {
        // string.Copy returns a new string instance and throws if the field is null.
        return string.Copy(_prefabName);
    }
    public string GetPrefabPath()
    {
        return string.Copy(_prefabPath);
    }
    
}
