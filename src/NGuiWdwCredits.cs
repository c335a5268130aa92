/*
 * Drives the credits window: credits are loaded once in Awake, and the table then scrolls upward
 * every frame while the window is active. Closing the window resets the table to its start
 * position, and Back returns to the title menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NGuiWdwCredits : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager windowManager;

	private Transform btnBack;

	private Transform table;

	public GameObject CreditInfoHeader;

	public GameObject CreditInfoRow;

	private Dictionary<string, List<CreditsInfo>> _dicCreditsInfos;

	private List<string> _headers;

	protected struct CreditsInfo
	{
		public string Name;

		public string Contribution;

		public string CenterText;
	}

	public NGuiWdwCredits()
	{
	}

	protected void Awake()
	{
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Credits);
		this.btnBack = window.Find("ButtonBack");
		if (this.btnBack)
		{
			this.btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		this.table = window.Find("Table");
		
		this.LoadCredits();
	}

	/// <summary>
	/// The table moves up by a fixed 1.25 units per frame, so the speed depends on frame rate; at
	/// 60 fps that is 75 units per second.
	/// </summary>
	protected void Update()
	{
		this.table.localPosition += new Vector3(0f, 1.25f, 0f);
	}

	protected void OnOpen()
	{
	}

	protected void OnClose()
	{
		// Resetting to y = -171 makes the next viewing start from the same place.
		this.table.localPosition = new Vector3(0f, -171f, 0f);
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == this.btnBack)
		{
			this.windowManager.Close(EnumNGUIWindow.Credits.ToString());
			this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
		}
	}
}
