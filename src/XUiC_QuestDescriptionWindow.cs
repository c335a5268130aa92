// DESCRIPTION WINDOW

public class XUiC_QuestDescriptionWindow : XUiController
{
	private XUiC_QuestEntry questEntry;

	private QuestClass questClass;

	private string emptyString;

	private Quest currentQuest;

	/// <summary>
	/// Setting a quest also looks up its QuestClass by ID and refreshes all bindings, so the panel
	/// redraws at once.
	/// </summary>
	public Quest CurrentQuest
	{
		get
		{
			return this.currentQuest;
		}
		set
		{
			this.currentQuest = value;
			this.questClass = ((this.currentQuest == null) ? null : QuestClass.GetQuest(this.currentQuest.ID));
			base.RefreshBindings(true);
		}
	}

	public override void Init()
	{
		base.Init();
		// This localized text is what type_text shows when no quest is selected.
		this.emptyString = Localization.Get("xuiNone", string.Empty);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		base.RefreshBindings(false);
	}

	/// <summary>
	/// Text fields are empty while no quest is set. type_text joins category and subtitle, so
	/// Category "Main" and SubTitle "Fetch" give "Main - Fetch". IsQuestNull gives "True" or
	/// "False", and unknown fields return false.
	/// </summary>
	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		if (fieldName != null)
		{
			switch (fieldName)
			{
			case "description":
				value = ((this.currentQuest == null) ? string.Empty : this.questClass.Description);
				return true;
			case "category":
				value = ((this.currentQuest == null) ? string.Empty : this.questClass.Category);
				return true;
			case "subtitle":
				value = ((this.currentQuest == null) ? string.Empty : this.questClass.SubTitle);
				return true;
			case "type_text":
				value = ((this.currentQuest == null) ? this.emptyString : string.Format("{0} - {1}", this.questClass.Category, this.questClass.SubTitle));
				return true;
			case "IsQuestNull":
				value = (this.currentQuest == null).ToString();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The entry is kept, and a null entry clears the panel.
	/// </summary>
	public void SetQuest(XUiC_QuestEntry questEntry)
	{
		this.questEntry = questEntry;
		if (this.questEntry != null)
		{
			this.CurrentQuest = this.questEntry.Quest;
		}
		else
		{
			this.CurrentQuest = null;
		}
	}
}
