/*
 * Shows game messages as a scrolling console whose last line has a blinking cursor. Messages from
 * CommandPromptEvent are buffered in _commandPromptInputs and drained by
 * CycleThroughCommandPrompts, which spawns one prompt per message into the TimedQueue, so only the
 * newest five lines stay. Each message restarts an idle countdown: 4 seconds later the console
 * fills with empty lines, and 4 seconds after that it types a clear command and wipes the queue.
 * _creatingPrompts is a busy flag checked before a new drain starts, and StopAnimateWaitForInput
 * runs before other writes to the last line so the blink cannot overwrite them.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CommandPromptUI : MonoBehaviour
{
    public Transform consoleEventContent;
    public SpecificCommand_Details commandPromptPrefab;
    private bool _clearingConsole = false;
    private bool _creatingPrompts = false;
    
    private const float DisplayDuration = 4f;
    
    private List<string> _commandPromptInputs;
    private Coroutine _animateInput;
    private Coroutine _countdownToInactiveEventFeed;

    private TimedQueue _timedQueue;
    
    

    private void Start()
    {
        _timedQueue = GetComponent<TimedQueue>();
        _commandPromptInputs = new List<string>();
        // Seeds the queue with an empty line so lastElement is set before the cursor animation and
        // StopAnimateWaitForInput read it.
        _timedQueue.Enqueue(Instantiate(commandPromptPrefab, consoleEventContent));
        
        
        _animateInput = StartCoroutine(AnimateWaitForInput());
    }

    private void OnEnable()
    {
        CommandPromptEvent.OnGameEvent += HandleCommandPromptInput;
    }

    private void OnDisable()
    {
        CommandPromptEvent.OnGameEvent -= HandleCommandPromptInput;
    }

    private void HandleCommandPromptInput(string message)
    {
        // Skipped while clearing so the typed clear command is not reset and ClearConsole's busy
        // flag stays set; the message then waits in the list until ClearConsole starts a drain.
        if (!_clearingConsole)
        {
            StopAnimateWaitForInput();
        }
        _commandPromptInputs.Add(message);
        

        if (!_creatingPrompts)
        {
            StartCoroutine(CycleThroughCommandPrompts());
        }

        // Restarting the countdown makes the idle timer count from the latest message, e.g.
        // messages at 0s and 3s push the fill to 7s and the clear to 11s.
        if (_countdownToInactiveEventFeed != null)
        {
            StopCoroutine(_countdownToInactiveEventFeed);
        }
        _countdownToInactiveEventFeed = StartCoroutine(CountDownToInactiveEventFeed());
        
    }

    private IEnumerator CycleThroughCommandPrompts()
    {
        StopAnimateWaitForInput();
        _creatingPrompts = true;
        while (_creatingPrompts)
        {
            // Copy then clear so messages arriving during the yields below are kept for the next
            // pass instead of changing the list being iterated.
            List<string> tempList = new List<string>(_commandPromptInputs);
            _commandPromptInputs.Clear();
            
            foreach (string prompt in tempList)
            {
                SpecificCommand_Details spawnedPrompt = Instantiate(commandPromptPrefab, consoleEventContent);
                // Text is written before Enqueue because TimedQueue snapshots it as
                // lastElementPromptText, which the cursor animation restores.
                spawnedPrompt.WritePrompt(prompt);
                _timedQueue.Enqueue(spawnedPrompt);
                yield return new WaitForSeconds(0.1f);
            }

            // Loops again if more messages arrived while this pass was yielding.
            if (_commandPromptInputs.Count == 0)
            {
                _creatingPrompts = false;
            }
        }
        // After a short pause the cursor resumes blinking on whichever line is now last.
        yield return new WaitForSeconds(0.25f);
        StopAnimateWaitForInput();
        _animateInput = StartCoroutine(AnimateWaitForInput());
    }
    private IEnumerator FillConsoleWithEmptyPrompts()
    {
        StopAnimateWaitForInput();
        _creatingPrompts = true;
        while (_creatingPrompts)
        {
            // Enqueuing MaxSize empty lines pushes every earlier line out of the queue, destroying
            // it; the while body runs once.
            for (int i = 0; i < TimedQueue.MaxSize; i++)
            {
                _timedQueue.Enqueue(Instantiate(commandPromptPrefab, consoleEventContent));
                yield return new WaitForSeconds(0.1f);
            }
            _creatingPrompts = false;
        }
        // Hands back to the drain so buffered messages are shown and the cursor restarts.
        StartCoroutine(CycleThroughCommandPrompts());
    }

    private IEnumerator ClearConsole()
    {
        StopAnimateWaitForInput();
        // Both flags stay set until the end, so incoming messages are only buffered, not drawn.
        _clearingConsole = true;
        _creatingPrompts = true;
        _timedQueue.Enqueue(Instantiate(commandPromptPrefab, consoleEventContent));
        string clearConsolePrompt = "consTole -clear";
        
        // Types one character per 0.1s; at index 4 it shows and erases a typo instead of typing
        // that character, so the line reads cons, consi, cons, then ends as console -clear.
        for (int i = 0; i < clearConsolePrompt.Length; i++)
        {
            if (i == 4)
            {
                _timedQueue.lastElement.commandPromptEventText.text = "consi";
                yield return new WaitForSeconds(0.5f);
                _timedQueue.lastElement.commandPromptEventText.text = "cons";
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                _timedQueue.lastElement.commandPromptEventText.text += clearConsolePrompt[i];
                yield return new WaitForSeconds(0.1f);
            }
        }
        // Updates the snapshot so the cursor blinks after the typed command rather than reverting
        // it.
        _timedQueue.lastElementPromptText = _timedQueue.lastElement.commandPromptEventText.text;

        _animateInput = StartCoroutine(AnimateWaitForInput());
        yield return new WaitForSeconds(1f);
        StopCoroutine(_animateInput);
        
        // Destroys every line, including the typed command.
        _timedQueue.Clear();
        // An empty line is enqueued only when no messages are buffered; otherwise the drain
        // started below adds the next lines.
        if (_commandPromptInputs.Count == 0)
        {
            _timedQueue.Enqueue(Instantiate(commandPromptPrefab, consoleEventContent));
        }
        
        _creatingPrompts = false;
        _clearingConsole = false;
        StartCoroutine(CycleThroughCommandPrompts());
    }

    private IEnumerator CountDownToInactiveEventFeed()
    {
        // First idle stage: after 4 seconds without messages the console fills with empty lines.
        yield return new WaitForSeconds(DisplayDuration);
        StopAnimateWaitForInput();
        _timedQueue.lastElement.commandPromptEventText.text = _timedQueue.lastElementPromptText;
        StartCoroutine(FillConsoleWithEmptyPrompts());
        // Second stage, counted from the start of the fill, begins the clear 8 seconds after the
        // last message.
        yield return new WaitForSeconds(DisplayDuration);
        StopAnimateWaitForInput();
        _timedQueue.lastElement.commandPromptEventText.text = _timedQueue.lastElementPromptText;
        StartCoroutine(ClearConsole());
    }
    
    /// <summary>
    /// Blinks a trailing " |" on the last line every 0.25 seconds using the text captured at start;
    /// it loops until stopped by StopCoroutine.
    /// </summary>
    private IEnumerator AnimateWaitForInput()
    {
        _creatingPrompts = true;
        string textWithoutSlash = _timedQueue.lastElementPromptText;
        string textWithSlash = textWithoutSlash + " |";

        while (true)
        {
            _timedQueue.lastElement.commandPromptEventText.text = textWithSlash;
            yield return new WaitForSeconds(0.25f);
            _timedQueue.lastElement.commandPromptEventText.text = textWithoutSlash;
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Ends the blink, restores the last line's snapshot text and clears the busy flag; the null
    /// check lets it run when no animation exists.
    /// </summary>
    private void StopAnimateWaitForInput()
    {
        _creatingPrompts = false;
        _timedQueue.lastElement.commandPromptEventText.text = _timedQueue.lastElementPromptText;
        if (_animateInput != null)
        {
            StopCoroutine(_animateInput);
        }
        _animateInput = null;
    }
}
