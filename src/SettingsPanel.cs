/*
 * Callbacks for a numeric input field: ValueChange stores the parsed value in
 * MainMenu.AmountOfAdditionalRooms; the other handlers only log.
 */
using UnityEngine;
using TMPro;

public class SettingsPanel : MonoBehaviour
{
    public TMP_InputField inputField;

    public void ValueChange()
    {
        // Empty or non-numeric text leaves the value unchanged.
        if (int.TryParse(inputField.text, out var amountOfAdditionalRooms))
        {
            MainMenu.AmountOfAdditionalRooms = amountOfAdditionalRooms;
        }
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
