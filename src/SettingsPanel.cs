using UnityEngine;
using TMPro;

public class SettingsPanel : MonoBehaviour
{
    public TMP_InputField inputField;

    public void ValueChange()
    {
        // int.Parse throws on empty or non-numeric text, leaving the value unchanged.
        MainMenu.AmountOfAdditionalRooms = int.Parse(inputField.text);
        print(MainMenu.AmountOfAdditionalRooms);
    }

    public void EndEdit()
    {
        print("End Edit");
    }

    public void Select()
    {
        print("Select");
    }

    public void Deselect()
    {
        print("Deselect");
    }
}
