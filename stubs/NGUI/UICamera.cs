// Stands in for the NGUI library: UICamera, which keeps the hovered and selected objects and hands UI events to objects by message.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;
	// -1 left, -2 right, -3 middle mouse button; 0 and up are touches.
	public static int currentTouchID = -1;

	private static GameObject mSelected;

	// Keyboard focus; setting it tells the old and new objects through OnSelect.
	public static GameObject selectedObject
	{
		get
		{
			return mSelected;
		}
		set
		{
			if (mSelected == value)
			{
				return;
			}
			GameObject old = mSelected;
			mSelected = value;
			Notify(old, "OnSelect", false);
			Notify(value, "OnSelect", true);
		}
	}

	protected void Awake()
	{
		list.Add(this);
		if (currentCamera == null)
		{
			currentCamera = base.GetComponent<Camera>();
		}
	}

	protected void OnDestroy()
	{
		list.Remove(this);
	}

	// Sends a UI event (OnClick, OnHover, OnPress, OnSubmit...) to an object as the library does.
	public static void Notify(GameObject _go, string _funcName, object _obj)
	{
		if (_go != null && NGUITools.GetActive(_go))
		{
			_go.SendMessage(_funcName, _obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Casts a ray through the screen point from every UI camera; the hit is kept in lastHit.
	public static bool Raycast(Vector3 _inPos)
	{
		foreach (UICamera uiCamera in list)
		{
			Camera cam = uiCamera.GetComponent<Camera>();
			if (cam == null || !uiCamera.enabled || !NGUITools.GetActive(uiCamera.gameObject))
			{
				continue;
			}
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(_inPos), out hit, cam.farClipPlane - cam.nearClipPlane))
			{
				lastHit = hit;
				return true;
			}
		}
		return false;
	}
}
