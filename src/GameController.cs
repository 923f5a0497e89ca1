/*
 * Singleton that drives a run. On the first Update it builds the room layout and spawns the map.
 * It then watches the player's visited-room count to start a score countdown and to flag the final
 * room. It also adds kill rewards to the on-screen score.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;

public class GameController : MonoBehaviour
{
    public bool finalRoom;
    public bool circleAttackWasDropped;
    public bool rocketAttackWasDropped;
    public bool shotgunAttackWasDropped;

    public bool bombAbilityWasDropped;
    public bool rageAbilityWasDropped;
    public bool fireAbilityWasDropped;
    public static GameController GameControllerInstance { get; private set; }
    public TextMeshProUGUI highScoreValue;

    public LayoutController layoutController;
    public RoomsController roomsController;
    private bool _scoreActive;
    private bool _created;
    private Coroutine _score;

    private List<Vector2> _relativeRoomCoordinates;

    private void Awake()
    {
        // Keeps the first instance; any later copy destroys its own GameObject.
        if (GameControllerInstance == null)
        {
            GameControllerInstance = this;
        }
        else if (GameControllerInstance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        IncreaseScoreEvent.OnEnemyKill += IncreaseScore;
    }

    private void OnDestroy()
    {
        IncreaseScoreEvent.OnEnemyKill -= IncreaseScore;
    }

    private void Update()
    {
        // Built in Update rather than Start so that LayoutController.Start and
        // RoomsController.Start have already created their lists. RoomsController holds the same
        // list object that the layout fills here.
        if (!_created)
        {
            layoutController.CreateRelativeLayout();
            _relativeRoomCoordinates = layoutController.GetRelativeRoomLayoutList();
            roomsController.InitializeMap();
            _created = true;
        }

        // At a count of 2 the countdown starts, and _scoreActive stops a second coroutine from
        // being started.
        if (PlayerMainController.PlayerMainControllerInstance.entityStats.GetSpecificModifiedStat(new VisitedRooms()).GetModifiedStatValue() == 2
            && !_scoreActive)
        {
            _score = StartCoroutine(CountDownScore());
            _scoreActive = true;
        }
        
        // Example: with 4 additional rooms the layout has 5 rooms, so finalRoom turns true once
        // the count reaches 5.
        if (PlayerMainController.PlayerMainControllerInstance.entityStats.GetSpecificModifiedStat(new VisitedRooms()).GetModifiedStatValue() ==
            layoutController.amountOfAdditionalRooms + 1)
        {
            finalRoom = true;
        }
    }

    private IEnumerator CountDownScore()
    {
        while (true)
        {
            // The score lives only in the label text, which is parsed and rewritten each second,
            // losing one point each time.
            highScoreValue.text = (int.Parse(highScoreValue.text) - 1) + "";
            yield return new WaitForSeconds(1);
        }
    }

    private void IncreaseScore(int increase)
    {
        highScoreValue.text = (int.Parse(highScoreValue.text) + increase) + "";
    }
}
