using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// NGUI Scoreboard, used in-game and the Pause Menu.
/// </summary>
public class NGuiWdwDralemexBoard : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager guiWindowManager; // parent GUI controller
    private GameManager gm; // cached GameManager
	
    private UILabel roundCounter; // top middle
    private UILabel gameMode; // bottom (under player list)
    private DralemexListMono playerRows; // player list

    private int shownRoundTime = 0; // remaining round time last shown
    private List<EntityPlayer> sortedPlayers = new List<EntityPlayer>(); // players sorted by descending dralemex

    private CountdownTimer updateTimer = new CountdownTimer(0.1f, true); // wait interval before scoreboard updates

    private GUIStyle guiStyle = new GUIStyle();

    protected void Awake()
    {
        guiWindowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
        gm = (GameManager)FindObjectOfType(typeof(GameManager));
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.DralemexBoard);

        roundCounter = window.Find("RoundCounterBackGround/RoundCounter").GetComponent<UILabel>();
        gameMode = window.Find("GameMode").GetComponent<UILabel>();
        playerRows = window.Find("PlayerList").GetComponent<DralemexListMono>();

        gameMode.text = gm.gameStateManager.GetModeName();
    }

    protected void Update()
    {
        if (!gm.gameStateManager.IsGameStarted())
            return;

        // show the time remaining in this round
        if (GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.Game && GameStats.GetInt(EnumGameStats.TimeLimitThisRound) < shownRoundTime)
        {
            shownRoundTime = Utils.FastMax(GameStats.GetInt(EnumGameStats.TimeLimitThisRound), 0);
            if(shownRoundTime > 0)
                roundCounter.text = string.Format("{0}", shownRoundTime);
            else
                roundCounter.text = string.Format("{0}!!!", shownRoundTime);
        }

        if (!gm.gameStateManager.IsGameStarted() || GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.NotStarted)
            return;

        // refresh the scoreboard
        if(updateTimer.HasPassed())
        {
            updateTimer.ResetAndRestart();

            // sort the player list by descending dralemex
            sortedPlayers = gm.World.Players.dict.Values.OrderByDescending(a => a.Dralemex).ToList();

            // update the dralemex list
            playerRows.UpdatePlayerRows(sortedPlayers);
        }
    }

    protected void OnGUI ()
    {

    }

    protected void OnEnable ()
    {

    }

    protected void OnOpen()
    {
        roundCounter.text = string.Empty; // reset the round counter
        
        // play the start music, but only when the game is really is at the start
        if (!GameManager.IsDedicatedServer)
        {
            if (GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.Game)
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
        }

        // reset the counter to indicate the length of time to be counting down from
        shownRoundTime = int.MaxValue;
    }

    protected void OnClose()
    {
    }

    public void NGuiButtonOnClick(Transform _t)
    {
    }
}
