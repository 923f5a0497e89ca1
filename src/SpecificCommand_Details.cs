/*
 * One console line; the prompt UI spawns it and sets its text.
 */
using TMPro;
using UnityEngine;

public class SpecificCommand_Details : MonoBehaviour
{
    public TextMeshProUGUI commandPromptEventText;
    
    public void WritePrompt(string prompt)
    {
        commandPromptEventText.text = prompt;
    }
}
