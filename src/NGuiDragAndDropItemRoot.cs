/*
 * Holds the one inventory item being dragged and moves it with the mouse every frame. Awake
 * publishes this object's transform and the UIRoot on UIRootTransform as statics, so other scripts
 * reach root, item and uiRoot without a reference. Update turns the cursor from screen pixels into
 * UI units through a cached pixel ratio.
 */
using UnityEngine;

public class NGuiDragAndDropItemRoot : MonoBehaviour
{
	public Transform UIRootTransform;

	public static Transform root;

	public static NGuiDragAndDropItem item;

	public static UIRoot uiRoot;

	private static float lastPixelAdjustmentFactor;

	private static int lastScreenHeight;

	public static float GetPixelRatioFactor(UIRoot _uiRoot)
	{
		// The ratio is reread only on first use, when the cached value is zero, or when the screen
		// height has changed.
		if (NGuiDragAndDropItemRoot.lastPixelAdjustmentFactor == 0f || Screen.height != NGuiDragAndDropItemRoot.lastScreenHeight)
		{
			NGuiDragAndDropItemRoot.lastPixelAdjustmentFactor = _uiRoot.pixelSizeAdjustment;
			NGuiDragAndDropItemRoot.lastScreenHeight = Screen.height;
		}
		return NGuiDragAndDropItemRoot.lastPixelAdjustmentFactor;
	}

	protected void Awake()
	{
		NGuiDragAndDropItemRoot.root = base.transform;
		NGuiDragAndDropItemRoot.uiRoot = this.UIRootTransform.GetComponent<UIRoot>();
	}

	protected void Update()
	{
		if (NGuiDragAndDropItemRoot.item != null)
		{
			// The cursor is measured from the screen centre, shifted 30 pixels down and then
			// scaled. For example, a mouse at (960,600) on a 1920x1080 screen with a factor of 1
			// gives (0,30,-3).
			NGuiDragAndDropItemRoot.item.transform.localPosition = new Vector3((Input.mousePosition.x - (float)(Screen.width / 2)) * NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot), (Input.mousePosition.y - (float)(Screen.height / 2) - 30f) * NGuiDragAndDropItemRoot.GetPixelRatioFactor(NGuiDragAndDropItemRoot.uiRoot), -3f);
		}
	}
}
