/*
 * The logic behind one XUi view. Controllers form a tree that follows the layout: a window
 * group's controller holds its windows, each window its child views. Init, Update, OnOpen and
 * OnClose run through the whole tree, children first for Init. A controller also owns the
 * bindings of the views below it ({name} in an attribute) until a nearer controller overrides
 * GetBindingValue; RefreshBindings asks GetBindingValue for each field and writes the new text
 * into the attribute. Presses, hovers, scrolls and drags on the view raise the events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XUiController
{
	protected List<XUiController> children = new List<XUiController>();

	protected XUiController parent;

	protected XUiView viewComponent;

	protected XUiWindowGroup windowGroup;

	private bool isDirty;

	private readonly List<BindingItem> bindings = new List<BindingItem>();

	/// <summary>
	/// Layout attributes that neither the controller nor its view took.
	/// </summary>
	public Dictionary<string, string> CustomAttributes = new Dictionary<string, string>();

	private XUiEvent_OnPressEventHandler onPress;

	private XUiEvent_OnPressEventHandler onRightPress;

	private XUiEvent_OnHoverEventHandler onHover;

	private XUiEvent_OnScrollEventHandler onScroll;

	private XUiEvent_OnDragEventHandler onDrag;

	public event XUiEvent_OnVisibilityChanged OnVisiblity;

	/// <summary>
	/// Subscribing makes the view listen to that kind of UI event.
	/// </summary>
	public event XUiEvent_OnPressEventHandler OnPress
	{
		add
		{
			onPress += value;
			viewComponent.EventOnPress = true;
		}
		remove
		{
			onPress -= value;
		}
	}

	public event XUiEvent_OnPressEventHandler OnRightPress
	{
		add
		{
			onRightPress += value;
			viewComponent.EventOnPress = true;
		}
		remove
		{
			onRightPress -= value;
		}
	}

	public event XUiEvent_OnHoverEventHandler OnHover
	{
		add
		{
			onHover += value;
			viewComponent.EventOnHover = true;
		}
		remove
		{
			onHover -= value;
		}
	}

	public event XUiEvent_OnScrollEventHandler OnScroll
	{
		add
		{
			onScroll += value;
			viewComponent.EventOnScroll = true;
		}
		remove
		{
			onScroll -= value;
		}
	}

	public event XUiEvent_OnDragEventHandler OnDrag
	{
		add
		{
			onDrag += value;
			viewComponent.EventOnDrag = true;
		}
		remove
		{
			onDrag -= value;
		}
	}

	public List<XUiController> Children
	{
		get
		{
			return children;
		}
	}

	public XUiController Parent
	{
		get
		{
			return parent;
		}
		set
		{
			parent = value;
		}
	}

	public XUiView ViewComponent
	{
		get
		{
			return viewComponent;
		}
		set
		{
			viewComponent = value;
		}
	}

	public XUiWindowGroup WindowGroup
	{
		get
		{
			return windowGroup;
		}
		set
		{
			windowGroup = value;
		}
	}

	public bool IsDirty
	{
		get
		{
			return isDirty;
		}
		set
		{
			isDirty = value;
		}
	}

	public void AddChild(XUiController _child)
	{
		children.Add(_child);
	}

	public void AddBinding(BindingItem _binding)
	{
		bindings.Add(_binding);
	}

	/// <summary>
	/// A child whose Init fails (a window whose code looks for an id its layout cannot have) is
	/// logged, and its siblings still initialise.
	/// </summary>
	public virtual void Init()
	{
		for (int i = 0; i < children.Count; i++)
		{
			try
			{
				children[i].Init();
			}
			catch (Exception e)
			{
				Log.Error("[XUi] " + children[i].viewComponent.ID + " failed to initialise");
				Log.Exception(e);
			}
		}
	}

	public virtual void Update(float _dt)
	{
		if (viewComponent != null)
		{
			viewComponent.Update(_dt);
		}
		for (int i = 0; i < children.Count; i++)
		{
			children[i].Update(_dt);
		}
	}

	public virtual void OnOpen()
	{
		if (viewComponent != null)
		{
			viewComponent.OnOpen();
		}
		for (int i = 0; i < children.Count; i++)
		{
			children[i].OnOpen();
		}
	}

	public virtual void OnClose()
	{
		if (viewComponent != null)
		{
			viewComponent.OnClose();
		}
		for (int i = 0; i < children.Count; i++)
		{
			children[i].OnClose();
		}
	}

	public virtual void OnVisibilityChanged(bool _isVisible)
	{
		if (OnVisiblity != null)
		{
			OnVisiblity(this, new OnVisibilityEventArgs(_isVisible));
		}
	}

	/// <summary>
	/// A window group's controller answers true to have the backpack opened beside it.
	/// </summary>
	public virtual bool OpenBackpackOnOpen()
	{
		return false;
	}

	/// <summary>
	/// True keeps the controller's window group updating while it is closed.
	/// </summary>
	public virtual bool AlwaysUpdate()
	{
		return false;
	}

	/// <summary>
	/// The controller sees each layout attribute first; by default the view takes it.
	/// </summary>
	public virtual bool ParseAttribute(string _name, string _value, XUiController _parent)
	{
		return viewComponent.ParseAttribute(_name, _value, _parent);
	}

	/// <summary>
	/// Sets value for the binding's field and returns true when the controller knows the field.
	/// </summary>
	public virtual bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		return false;
	}

	/// <summary>
	/// Reads every binding this controller owns and writes the attributes whose text changed, or
	/// all of them when forced; a field the controller never answered for is left alone.
	/// </summary>
	public void RefreshBindings(bool _forceAll = false)
	{
		for (int i = 0; i < bindings.Count; i++)
		{
			BindingItem binding = bindings[i];
			string value = binding.Value;
			if (GetBindingValue(ref value, binding) && value != binding.Value)
			{
				binding.Value = value;
				binding.Changed = true;
			}
		}
		for (int i = 0; i < bindings.Count; i++)
		{
			if ((bindings[i].Changed || _forceAll) && bindings[i].Value != null)
			{
				bindings[i].Apply();
			}
		}
	}

	public void SetAllChildrenDirty()
	{
		IsDirty = true;
		for (int i = 0; i < children.Count; i++)
		{
			children[i].SetAllChildrenDirty();
		}
	}

	/// <summary>
	/// The first controller below this one (depth first) whose view has the id.
	/// </summary>
	public XUiController GetChildById(string _id)
	{
		for (int i = 0; i < children.Count; i++)
		{
			XUiController child = children[i];
			if (child.viewComponent != null && child.viewComponent.ID == _id)
			{
				return child;
			}
			XUiController found = child.GetChildById(_id);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public XUiController[] GetChildrenById(string _id, List<XUiController> _list = null)
	{
		if (_list == null)
		{
			_list = new List<XUiController>();
		}
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i].viewComponent != null && children[i].viewComponent.ID == _id)
			{
				_list.Add(children[i]);
			}
			children[i].GetChildrenById(_id, _list);
		}
		return _list.ToArray();
	}

	/// <summary>
	/// This controller if it is a T, else the first T below it (depth first).
	/// </summary>
	public T GetChildByType<T>() where T : XUiController
	{
		if (this is T)
		{
			return (T)this;
		}
		for (int i = 0; i < children.Count; i++)
		{
			T found = children[i].GetChildByType<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Every T below this controller in layout order.
	/// </summary>
	public T[] GetChildrenByType<T>(List<T> _list = null) where T : XUiController
	{
		if (_list == null)
		{
			_list = new List<T>();
		}
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i] is T)
			{
				_list.Add((T)children[i]);
			}
			children[i].GetChildrenByType(_list);
		}
		return _list.ToArray();
	}

	/// <summary>
	/// A press on the view: button -1 is the left mouse button, -2 the right one.
	/// </summary>
	public void Pressed(int _button)
	{
		if (viewComponent.SoundPlayOnClick)
		{
			Audio.Manager.PlayInsidePlayerHead("ui_click");
		}
		OnPressEventArgs e = new OnPressEventArgs(_button);
		if (_button == -2)
		{
			if (onRightPress != null)
			{
				onRightPress(this, e);
			}
			return;
		}
		OnPressed(e);
	}

	public void Hovered(bool _isOver)
	{
		OnHovered(new OnHoverEventArgs(_isOver));
	}

	public void Scrolled(float _delta)
	{
		OnScrolled(new OnScrollEventArgs(_delta));
	}

	public void Dragged(Vector2 _delta)
	{
		OnDragged(new OnDragEventArgs(_delta));
	}

	protected virtual void OnPressed(OnPressEventArgs _e)
	{
		if (onPress != null)
		{
			onPress(this, _e);
		}
	}

	protected virtual void OnHovered(OnHoverEventArgs _e)
	{
		if (onHover != null)
		{
			onHover(this, _e);
		}
	}

	protected virtual void OnScrolled(OnScrollEventArgs _e)
	{
		if (onScroll != null)
		{
			onScroll(this, _e);
		}
	}

	protected virtual void OnDragged(OnDragEventArgs _e)
	{
		if (onDrag != null)
		{
			onDrag(this, _e);
		}
	}
}
