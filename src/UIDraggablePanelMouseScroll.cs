using UnityEngine;

public class UIDraggablePanelMouseScroll : MonoBehaviour {

	public GameObject draggablePanel;

	void OnGUI()
	{
		if(UICamera.currentCamera != null)
		{
			if(draggablePanel != null && Event.current != null)
			{
				if(Event.current.type == EventType.ScrollWheel)
				{
					Bounds panelBounds = NGUIMath.CalculateRelativeWidgetBounds(UICamera.currentCamera.transform, draggablePanel.transform);
					panelBounds.center = panelBounds.center + new Vector3(80.0f, 0.0f, 0.0f);
					Vector3 sourcePoint = (Input.mousePosition - (new Vector3(Screen.width, Screen.height, 0)) / 2.0f);
					sourcePoint.z = panelBounds.center.z; // panelBounds is always calculated on same z position as the draggablePanel resides
					bool eventInside = panelBounds.Contains(sourcePoint);

					UIDraggablePanel cDraggablePanel = draggablePanel.GetComponent<UIDraggablePanel>();
					if(cDraggablePanel != null && cDraggablePanel.verticalScrollBar != null)
					{
						if(eventInside)
						{
							if(Event.current.delta.y != 0 && ((cDraggablePanel.verticalScrollBar.value != 0.0f && Event.current.delta.y < 0) || // not at the scrollbar minimum and scroll down
															  (cDraggablePanel.verticalScrollBar.value != 1.0f && Event.current.delta.y > 0)))  // not at the scrollbar maximum and scroll up
							{
								if(cDraggablePanel.verticalScrollBar.barSize != 1.0f) // only scroll when the panel is actually scrollable
								{
									draggablePanel.SendMessage("Scroll", -Event.current.delta.y, SendMessageOptions.DontRequireReceiver);	
								}
							}
						}
					}
				}
			}
		}
	}
}
