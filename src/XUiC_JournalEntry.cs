/// <summary>
/// Drives one slot in the journal list. It holds a journal entry and feeds the entry's title,
/// description, colors and sprite to the UI bindings, and it tracks hover and selection. The list
/// controller assigns Entry and sets Selected. Assigning Entry marks the slot dirty, so the next
/// Update refreshes its bindings. Hover state follows hover events and is also cleared in Update
/// when the pointer leaves without one. Colors and sprite names come from layout attributes through
/// ParseAttribute.
/// </summary>
public class XUiC_JournalEntry : XUiController
{
	public JournalEntry Entry
	{
		get
		{
			return this.entry;
		}
		set
		{
			this.entry = value;
			this.IsDirty = true;
		}
	}

	public static string TipKeyword
	{
		get
		{
			// The value is cached on first read; if localization returns an empty result, it is
			// fetched again on the next read.
			if (string.IsNullOrEmpty(XUiC_JournalEntry.tipKeyword))
			{
				XUiC_JournalEntry.tipKeyword = Localization.Get("questKeyword", Localization.QuestPrefix);
			}
			return XUiC_JournalEntry.tipKeyword;
		}
	}

	public XUiC_JournalWindowGroup JournalUIHandler
	{
		get
		{
			return this.journalUIHandler;
		}
		set
		{
			this.journalUIHandler = value;
		}
	}

	public bool Tracked
	{
		get
		{
			return this.tracked;
		}
		set
		{
			this.tracked = value;
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		// Without an entry, every text binding is empty and both color bindings fall back to the
		// fixed [FFFF00] value.
		bool hasEntry = this.entry != null;
		switch (binding.FieldName)
		{
		case "title":
			value = ((!hasEntry) ? string.Empty : this.entry.Title);
			return true;
		case "description":
			value = ((!hasEntry) ? string.Empty : this.entry.Description);
			return true;
		case "timestamp":
			value = string.Empty;
			if (hasEntry)
			{
				value = "Active";
			}
			return true;
		case "color":
			value = "[FFFF00]";
			if (hasEntry)
			{
				value = this.colorActive;
			}
			return true;
		case "indoormapcolor":
			value = "[FFFF00]";
			if (hasEntry)
			{
				value = this.colorActive;
			}
			return true;
		case "spritename":
			// A selected slot shows the hover sprite, as the entry has no sprite of its own for
			// selection.
			value = ((this.Selected || this.IsHovered) ? this.spriteNameHover : this.spriteNameNotSelected);
			return true;
		case "spritevisible":
			value = ((!this.Selected) ? "false" : "true");
			return true;
		}
		return false;
	}

	public override void Init()
	{
		base.Init();
		this.IsDirty = true;
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		base.OnHovered(_e);
		// An empty slot never counts as hovered, so it plays no sound and shows no hover sprite.
		if (this.Entry == null)
		{
			this.IsHovered = false;
			return;
		}
		// Bindings refresh and the sound plays only when the hover state changes, not on every
		// repeated event.
		if (this.IsHovered != _e.IsOver)
		{
			this.IsHovered = _e.IsOver;
			base.RefreshBindings(false);
			if (_e.IsOver)
			{
				Audio.Manager.PlayInsidePlayerHead("d_over");
			}
		}
	}

	public override void Update(float _dt)
	{
		// IsDirty is passed as the force flag and then cleared, so a dirty slot gets exactly one
		// full refresh.
		base.RefreshBindings(this.IsDirty);
		this.IsDirty = false;
		base.Update(_dt);
		// If the pointer moved off this slot without a leave event, a synthetic leave event clears
		// the hover state.
		if (this.IsHovered && UICamera.hoveredObject != this.ViewComponent.UiTransform.gameObject)
		{
			this.OnHovered(new OnHoverEventArgs(false));
		}
	}

	public void Refresh()
	{
		this.IsDirty = true;
	}

	public override bool ParseAttribute(string name, string value, XUiController _parent)
	{
		switch (name)
		{
		case "hover_color":
			this.colorActive = value;
			return true;
		case "selected_color":
			this.colorSelected = value;
			return true;
		case "spriteNameNotSelected":
			this.spriteNameNotSelected = value;
			return true;
		case "spriteNameHover":
			this.spriteNameHover = value;
			return true;
		}
		return base.ParseAttribute(name, value, _parent);
	}

	private string colorActive;

	private string colorSelected;

	private string spriteNameNotSelected;

	private string spriteNameHover;

	public bool Selected;

	public bool IsHovered;

	private JournalEntry entry;

	private XUiC_JournalWindowGroup journalUIHandler;

	private bool tracked;

	private static string tipKeyword = string.Empty;
}
