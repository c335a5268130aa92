/*
 * Shows one player's scoreboard line in seven labels found by child name. SetData caches a hash of
 * all its inputs and rewrites the labels only when that hash changes, but it always updates the
 * ping and always activates the row.
 */
using UnityEngine;

public class DralemexRowMono : MonoBehaviour
{
	UILabel _rank;
	UILabel _playerName;
	UILabel _deaths;
	UILabel _pk;
	UILabel _zk;
	UILabel _dralemex;
	UILabel _ping;

	/// <summary>
	/// Hash of the last data written, used to skip unchanged updates.
	/// </summary>
	int hash;

	Transform myTransform;

	protected void Awake()
	{
		myTransform = this.transform;
		_rank = myTransform.FindChild("LblRank").GetComponent<UILabel>();
		_playerName = myTransform.FindChild("LblName").GetComponent<UILabel>();
		_pk = myTransform.FindChild("LblPK").GetComponent<UILabel>();
		_zk = myTransform.FindChild("LblZK").GetComponent<UILabel>();
		_deaths = myTransform.FindChild("LblDeaths").GetComponent<UILabel>();
		_dralemex = myTransform.FindChild("LblDralemex").GetComponent<UILabel>();
		_ping = myTransform.FindChild("LblPing").GetComponent<UILabel>();		
	}

	public void SetTextColor(Color color)
	{
		_rank.color = color;
		_playerName.color = color;
		_pk.color = color;
		_zk.color = color;
		_deaths.color = color;
		_dralemex.color = color;
		_ping.color = color;
	}

	public void SetData(string name, string deaths, string pk, string zk, string dralemex, string ping, int index)
	{		
		// The hash covers ping too, so a ping change also refreshes the other labels.
		int hashCode = (name + deaths + pk + zk + dralemex + ping + index).GetHashCode();
		_ping.text = ping;
		if (hash != hashCode)
		{
			// Rank is the zero-based list index plus one.
			_rank.text = string.Format("{0}", index + 1);
			_deaths.text = deaths;
			_pk.text = pk;
			_zk.text = zk;
			_dralemex.text = dralemex;	
		
			int width = _playerName.width - 30;
			string fname = name;
			bool dotted = false;
			
			// Names longer than 10 characters are cut to 10 and followed by "...", so a
			// 14-character name shows its first 10 characters plus dots.
			if (fname.Length > 10)
			{
				dotted = true;
				fname = fname.Substring(0, 10);
			}
			_playerName.text = fname + (dotted ? "..." : "");
			
			hash = (name + deaths + pk + zk + dralemex + ping + index).GetHashCode();
		}
		gameObject.SetActive(true);
	}
}
