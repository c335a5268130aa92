/*
 * Drops the dragged item into the world when OnPress reports false, which NGUI sends on release.
 */
using UnityEngine;

public class NGuiDropDraggedItemInWorld : MonoBehaviour
{
	protected void OnPress(bool _bReleased)
	{
		if (!_bReleased && NGuiDragAndDropItemRoot.item != null)
		{
			NGuiDragAndDropItemRoot.item.DropInWorld();
		}
	}
}
