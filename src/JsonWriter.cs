/*
 * Component that holds a list of DataBase assets set in the inspector.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


public class JsonWriter : MonoBehaviour
{
    public List<DataBase> dataBases;
  
}
