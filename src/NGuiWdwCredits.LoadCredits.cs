/*
 * Parses the Credits text resource into ordered header groups, then copies a template per header
 * and row into the table through addToTable. Both collections are rebuilt on each call, so a
 * missing resource leaves them empty and adds no rows.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class NGuiWdwCredits
{
	// Fills the scrolling table from the Credits text: "[Header]" starts a group, "Name;Contribution"
	// is a row, any other line is a centred row. Each header and row is a copy of its template.
	private void LoadCredits()
	{
		_dicCreditsInfos = new Dictionary<string, List<CreditsInfo>>();
		_headers = new List<string>();
		TextAsset credits = Resources.Load("Credits") as TextAsset;
		if (credits == null)
		{
			return;
		}
		List<CreditsInfo> group = null;
		foreach (string raw in credits.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				// Strips the brackets: "[Music]" gives "Music". A repeated header replaces its
				// dictionary group but is added to _headers again, so its last group is shown once
				// per occurrence.
				string header = line.Substring(1, line.Length - 2);
				group = new List<CreditsInfo>();
				_headers.Add(header);
				_dicCreditsInfos[header] = group;
				continue;
			}
			// Lines above the first header have no group and are dropped.
			if (group == null)
			{
				continue;
			}
			CreditsInfo info = default(CreditsInfo);
			// Only the first ';' splits, so "A;B;C" gives Name "A" and Contribution "B;C".
			int sep = line.IndexOf(';');
			if (sep >= 0)
			{
				info.Name = line.Substring(0, sep).Trim();
				info.Contribution = line.Substring(sep + 1).Trim();
			}
			else
			{
				info.CenterText = line;
			}
			group.Add(info);
		}
		foreach (string header in _headers)
		{
			addToTable(CreditInfoHeader).GetComponent<UILabel>().text = header;
			foreach (CreditsInfo info in _dicCreditsInfos[header])
			{
				Transform row = addToTable(CreditInfoRow).transform;
				row.Find("Name").GetComponent<UILabel>().text = info.Name ?? string.Empty;
				row.Find("Contribution").GetComponent<UILabel>().text = info.Contribution ?? string.Empty;
				row.Find("CenterText").GetComponent<UILabel>().text = info.CenterText ?? string.Empty;
			}
		}
		table.GetComponent<UITable>().Reposition();
	}

	private GameObject addToTable(GameObject _template)
	{
		// Setting transform.parent keeps the world transform, so local scale is reset to one
		// before the copy is activated and returned for its labels to be set.
		GameObject go = Instantiate(_template);
		go.transform.parent = table;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		return go;
	}
}
