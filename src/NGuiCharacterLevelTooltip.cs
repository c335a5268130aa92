/*
 * Shows a localized character-level popup while the pointer hovers this widget, and hides it on
 * hover exit or when the widget is disabled mid-hover.
 */
using UnityEngine;

public class NGuiCharacterLevelTooltip : MonoBehaviour
{
	/// <summary>
	/// Tracks hover state so OnDisable only hides the shared popup if this widget opened it.
	/// </summary>
	private bool isOver;
	protected void OnDisable ()
	{
		if(isOver) {
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}
	protected void OnHover (bool _isOver)
	{
		isOver = _isOver;

		if(_isOver) {
			EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
			// The content format gets two values: ExpToNextLevel, and ExpToNextLevel plus
			// GetExpForNextLevel.
			NGuiWdwInfoPopup.Instance.Show(Localization.Get("xuiCharLevelTooltip", string.Empty), string.Format(Localization.Get("xuiCharLevelTooltipContent", string.Empty), localPlayer.ExpToNextLevel, localPlayer.ExpToNextLevel+localPlayer.GetExpForNextLevel()));
		} else {
			NGuiWdwInfoPopup.Instance.Hide();
		}
	}
}
