/*
 * Keeps a grid of reusable dralemex rows in step with a player list. Rows are child objects, created
 * one at a time when the list outgrows them. Each row is filled and activated through
 * DralemexRowMono.SetData, and surplus rows are deactivated rather than destroyed. The grid is
 * repositioned every LateUpdate so hidden rows drop out of the layout.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class DralemexListMono : MonoBehaviour 
{
	public GameObject PlayerDralemexRow;

	UIGrid grid;
	Transform myTransform;

	protected void Awake()
	{
		myTransform = this.transform;
		grid = GetComponent<UIGrid>();
	}

	public void UpdatePlayerRows(List<EntityPlayer> playerList)
	{
		int playerListCount = playerList.Count;
		int myTransformChildCount = myTransform.childCount;

		//Update all of the rows we need, creating new rows as they run out
		for (int id = 0; id < playerListCount; id++)
		{
			// When the index reaches the current child count, a single new row is added and the
			// count is refreshed, so three players and one existing row create two rows.
			if (id == myTransformChildCount)
			{
				CreateRows(1);
				myTransformChildCount = myTransform.childCount;
			}

			EntityPlayer player = playerList[id];
			DralemexRowMono script = myTransform.GetChild(id).GetComponent<DralemexRowMono>();
			
			script.SetData(player.EntityName, player.Died.ToString(), player.KilledPlayers.ToString(), player.KilledZombies.ToString(), player.Dralemex.ToString(), player.pingToServer.ToString(), id);
			// The local player's row, matched by name, is tinted pale yellow.
			if (player.EntityName == GamePrefs.GetString(EnumGamePrefs.PlayerName))
			{				
				script.SetTextColor(new Color(1,1,.6f, 1));
			}
			else
			{
				script.SetTextColor(Color.white);
			}
		}


		//Disable all remaining rows, these should be reused
		if (myTransformChildCount > playerListCount)
		{
			for (int i = playerListCount; i < myTransformChildCount; i++)
			{
				myTransform.GetChild(i).gameObject.SetActive(false);				
			}
		}
	}
	
	protected void CreateRows(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject row = (GameObject)Instantiate(PlayerDralemexRow);			
			Transform rowTransform = row.transform;
			rowTransform.parent = myTransform;
			
			rowTransform.localScale = Vector3.one;
			// New rows start inactive; SetData activates them once they have data.
			row.SetActive(false);
		}

	}

	protected void LateUpdate()
	{
		grid.Reposition();
	}
	
	public void ClearRows()
	{
        for (int i = 0; i < myTransform.childCount; i++)
		{
			myTransform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
