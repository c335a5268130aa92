/*
 * The base of the XUi views: one GameObject under its parent view (or, for a window, under an
 * overlay node), placed by its position and size. Attributes from the layout set its fields before
 * InitView builds the object; later changes mark it dirty and Update pushes them on the next
 * frame. NGUI's UI events on the object (click, hover, scroll, drag) go to the controller for the
 * kinds the view listens to; hovering a view that has a tooltip shows it in the tooltip window.
 */
using System;
using UnityEngine;

public class XUiView
{
	protected string id;

	protected XUiController controller;

	protected Transform uiTransform;

	protected Transform rootNode;

	protected Vector2i position;

	protected Vector2i size;

	protected UIWidget.Pivot pivot;

	protected int depth;

	protected bool isDirty;

	protected bool isVisible = true;

	public bool EventOnPress;

	public bool EventOnHover;

	public bool EventOnScroll;

	public bool EventOnDrag;

	public string ToolTip = string.Empty;

	public bool SoundPlayOnClick;

	public XUiView(string _id)
	{
		id = _id;
	}

	public string ID
	{
		get
		{
			return id;
		}
	}

	public XUiController Controller
	{
		get
		{
			return controller;
		}
		set
		{
			controller = value;
			controller.ViewComponent = this;
		}
	}

	public Transform UiTransform
	{
		get
		{
			return uiTransform;
		}
	}

	public Vector2i Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
			isDirty = true;
		}
	}

	public Vector2i Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
			isDirty = true;
		}
	}

	public int Depth
	{
		get
		{
			return depth;
		}
		set
		{
			depth = value;
			isDirty = true;
		}
	}

	/// <summary>
	/// Shows or hides the view's object at once and tells the controller when the state changes.
	/// </summary>
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			if (uiTransform != null)
			{
				uiTransform.gameObject.SetActive(value);
			}
			if (isVisible == value)
			{
				return;
			}
			isVisible = value;
			if (controller != null)
			{
				controller.OnVisibilityChanged(value);
			}
		}
	}

	/// <summary>
	/// Builds the view's object under the parent view's one and routes NGUI's UI events on it to
	/// the controller. A view without a parent view (a window) is hung from its root node by the
	/// first update.
	/// </summary>
	public virtual void InitView()
	{
		uiTransform = new GameObject(id).transform;
		if (controller.Parent != null && controller.Parent.ViewComponent != null)
		{
			setRootNode();
		}
		uiTransform.gameObject.SetActive(isVisible);
		UIEventListener listener = UIEventListener.Get(uiTransform.gameObject);
		listener.onClick = delegate
		{
			if (EventOnPress)
			{
				controller.Pressed(UICamera.currentTouchID);
			}
		};
		listener.onHover = delegate(GameObject _go, bool _isOver)
		{
			if (ToolTip != string.Empty && XUiC_ToolTip.Current != null)
			{
				XUiC_ToolTip.Current.ToolTip = _isOver ? Localization.Get(ToolTip) : string.Empty;
			}
			if (EventOnHover)
			{
				controller.Hovered(_isOver);
			}
		};
		listener.onScroll = delegate(GameObject _go, float _delta)
		{
			if (EventOnScroll)
			{
				controller.Scrolled(_delta);
			}
		};
		listener.onDrag = delegate(GameObject _go, Vector2 _delta)
		{
			if (EventOnDrag)
			{
				controller.Dragged(_delta);
			}
		};
		isDirty = true;
	}

	/// <summary>
	/// Puts the object under the root node, by default the parent view's object.
	/// </summary>
	protected virtual void setRootNode()
	{
		if (rootNode == null && controller.Parent != null && controller.Parent.ViewComponent != null)
		{
			rootNode = controller.Parent.ViewComponent.UiTransform;
		}
		if (rootNode != null)
		{
			uiTransform.parent = rootNode;
		}
		uiTransform.localScale = Vector3.one;
		uiTransform.localPosition = new Vector3(position.x, position.y, 0f);
	}

	public virtual void Update(float _dt)
	{
		if (isDirty)
		{
			UpdateData();
		}
	}

	/// <summary>
	/// Pushes the position and size to the object and its widget.
	/// </summary>
	public virtual void UpdateData()
	{
		if (uiTransform != null)
		{
			uiTransform.localPosition = new Vector3(position.x, position.y, uiTransform.localPosition.z);
			UIWidget widget = uiTransform.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.width = size.x;
				widget.height = size.y;
				widget.pivot = pivot;
				widget.depth = depth;
			}
		}
		isDirty = false;
	}

	public virtual void SetDefaults(XUiController _parent)
	{
		pivot = UIWidget.Pivot.TopLeft;
		isVisible = true;
	}

	/// <summary>
	/// Takes the layout attributes every view knows; false leaves the attribute to others.
	/// </summary>
	public virtual bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		switch (attribute)
		{
		case "pos":
			Position = ParseVector2i(value);
			return true;
		case "width":
			Size = new Vector2i(int.Parse(value), size.y);
			return true;
		case "height":
			Size = new Vector2i(size.x, int.Parse(value));
			return true;
		case "depth":
			Depth = int.Parse(value);
			return true;
		case "pivot":
			pivot = (UIWidget.Pivot)Enum.Parse(typeof(UIWidget.Pivot), value, true);
			isDirty = true;
			return true;
		case "visible":
			// While the layout is read, nothing is told; later (bindings) the change is shown.
			if (uiTransform == null)
			{
				isVisible = bool.Parse(value);
			}
			else
			{
				IsVisible = bool.Parse(value);
			}
			return true;
		case "tooltip":
			ToolTip = value;
			return true;
		case "sound_play_on_click":
			SoundPlayOnClick = bool.Parse(value);
			return true;
		case "on_press":
			EventOnPress = bool.Parse(value);
			return true;
		case "on_hover":
			EventOnHover = bool.Parse(value);
			return true;
		case "on_scroll":
			EventOnScroll = bool.Parse(value);
			return true;
		case "on_drag":
			EventOnDrag = bool.Parse(value);
			return true;
		default:
			return false;
		}
	}

	public virtual void OnOpen()
	{
	}

	public virtual void OnClose()
	{
	}

	/// <summary>
	/// "x,y" in XUi units, y growing upward.
	/// </summary>
	protected static Vector2i ParseVector2i(string _value)
	{
		string[] parts = _value.Split(',');
		return new Vector2i(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()));
	}

	/// <summary>
	/// Colours come as "r,g,b[,a]" (optionally in brackets) or as a hex code.
	/// </summary>
	protected static Color32 ParseColor(string _value)
	{
		string colorText = _value.Trim().TrimStart('[').TrimEnd(']');
		if (colorText.Contains(","))
		{
			return Utils.ParseColor32(colorText);
		}
		return Utils.HexToColor(colorText);
	}
}
