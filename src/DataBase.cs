/*
 * ScriptableObject asset that holds a list of prefabs assigned in the editor. Its query returns
 * the prefabs that carry a component of a given type or implement a given interface.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Type = System.Type;


[CreateAssetMenu(fileName = "DataBase", menuName = "Data Base")]
public class DataBase : ScriptableObject
{


    public string pathToJsonFile;

    public List<GameObject> prefabs; // Assign this in the Unity Editor

    public IList FilterDataBaseForType(Type type)
    {
        List<GameObject> filteredList = new List<GameObject>();

        foreach (GameObject prefab in prefabs)
        {
            Component[] components = prefab.GetComponents<Component>();
            foreach (Component component in components)
            {
                // The exact-type test matches concrete component classes. An interface type never
                // equals a runtime type, so interfaces are matched by the check below instead.
                if (component.GetType() == type)
                {
                    // A prefab is added once per matching component, so a prefab with two matching
                    // components appears twice in the result.
                    filteredList.Add(prefab);
                }
                if (ImplementsInterface(component, type))
                {
                    filteredList.Add(prefab);
                }
            }
        }

        return filteredList;
    }

   
    // Utility method to check if the component implements the specified interface
    private static bool ImplementsInterface(Component component, System.Type interfaceType)
    {
        System.Type[] interfaceTypes = component.GetType().GetInterfaces();
        foreach (System.Type interfaceImplemented in interfaceTypes)
        {
            if (interfaceImplemented == interfaceType)
            {
                return true;
            }
        }
        return false;
    }
}
