/*
 * Draws one row of the quest list: its title, its icon, colours for the quest state and for
 * selection or hover, whether it is tracked, and the horizontal distance to the quest position.
 * Setting Quest looks up its QuestClass and marks the row dirty. Update pushes bindings every
 * frame, forcing a full refresh only when dirty, and drops the hover state once NGUI reports
 * another object as hovered. Colour and sprite strings come from XML attributes through
 * ParseAttribute.
 */
using UnityEngine;

// QUEST LIST ENTRY

public class XUiC_QuestEntry : XUiController
{
	public bool Selected;

	public bool IsHovered;

	private QuestClass questClass;

	private Quest quest;

	private XUiC_QuestWindowGroup questUIHandler;

	private string completedColor;

	private string failedColor;

	private string progressColor;

	private string spriteFailed;

	private string colorNormalSelected;

	private string colorHoveredSelected;

	private bool tracked;

	public Quest Quest
	{
		get
		{
			return this.quest;
		}
		set
		{
			this.quest = value;
			this.questClass = ((this.quest == null) ? null : QuestClass.GetQuest(this.quest.ID));
			base.IsDirty = true;
		}
	}

	public XUiC_QuestWindowGroup QuestUIHandler
	{
		get
		{
			return this.questUIHandler;
		}
		set
		{
			this.questUIHandler = value;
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
		// hasQuest tells whether a quest is bound. Without one, every field falls back to an empty or
		// white value.
		bool hasQuest = this.quest != null;
		string fieldName = binding.FieldName;
		if (fieldName != null)
		{
			switch (fieldName)
			{
			case "title":
				value = ((!hasQuest) ? string.Empty : this.questClass.Name);
				return true;
			case "icon":
				// ICON
				value = string.Empty;
				if (hasQuest)
				{
					// Failed quests show the sprite set by result_sprite_for_failed_quest instead
					// of their class icon.
					value = ((this.quest.CurrentState != Quest.QuestState.Failed) ? this.questClass.Icon : this.spriteFailed);
				}
				return true;
			case "icon_color":
				value = "255,255,255,255";
				if (hasQuest)
				{
					// Any state not listed keeps the opaque white default.
					switch (this.quest.CurrentState)
					{
					case Quest.QuestState.InProgress:
						value = this.completedColor;
						break;
					case Quest.QuestState.Completed:
						value = this.progressColor;
						break;
					case Quest.QuestState.Failed:
						value = this.failedColor;
						break;
					}
				}
				return true;
			case "name_color":
				value = "255,255,255,255";
				if (hasQuest)
				{
					Quest.QuestState currentState = this.quest.CurrentState;
					// Only InProgress uses the completed_color value; every other state uses
					// progress_color.
					if (currentState != Quest.QuestState.InProgress)
					{
						value = this.progressColor;
					}
					else
					{
						value = this.completedColor;
					}
				}
				return true;
			case "background_color":
				// Selection wins over hover: a selected row is opaque white, otherwise hover picks
				// hovered_selected over normal_selected.
				value = ((!this.Selected) ? ((!this.IsHovered) ? this.colorNormalSelected : this.colorHoveredSelected) : "255,255,255,255");
				return true;
			case "background_sprite":
				value = ((!this.Selected) ? "ui_game_symbol_quest" : "ui_game_symbol_quest_daily");
				return true;
			case "tracked":
				value = ((!hasQuest) ? "false" : this.quest.Tracked.ToString());
				return true;
			case "locationdistance":
				if (hasQuest && this.quest.Active)
				{
					if (this.quest.HasPosition)
					{
						Vector3 position = this.quest.Position;
						Vector3 playerPosition = XUiM_Player.GetPlayer(-1).GetPosition();
						// Height is dropped, so the distance is measured on the ground plane only.
						position.y = 0f;
						playerPosition.y = 0f;
						float distance = (position - playerPosition).magnitude;
						// distanceMeters keeps the raw metres for the radius checks, because distance may be
						// rescaled to kilometres.
						float distanceMeters = distance;
						string arg = "m";
						// Example: 1500 m becomes "1.5 km", while 250 m stays "250.0 m".
						if (distance >= 1000f)
						{
							distance /= 1000f;
							arg = "km";
						}
						// Near the objective the number is hidden. The player's TreasureRadius
						// skill adjusts the initial radius, the result is clamped to 0–13, and
						// inside that radius only the unit is shown.
						if (distanceMeters < ObjectiveTreasureChest.TreasureRadiusInitial)
						{
							float treasureRadius = ObjectiveTreasureChest.TreasureRadiusInitial;
							XUiM_Player.GetPlayer(-1).Skills.ModifyValue(Skill.Effects.TreasureRadius, ref treasureRadius, null);
							treasureRadius = Mathf.Clamp(treasureRadius, 0f, 13f);
							if (distanceMeters < treasureRadius)
							{
								value = string.Format("{0}", arg);
							}
							else
							{
								value = string.Format("{0} {1}", new object[]
								{
									distance.ToString("0.0"),
									arg
								});
							}
						}
						else
						{
							value = string.Format("{0} {1}", new object[]
							{
								distance.ToString("0.0"),
								arg
							});
						}
					}
					else
					{
						value = string.Empty;
					}
				}
				else
				{
					value = string.Empty;
				}
				return true;
			}
		}
		return false;
	}

	public override void Init()
	{
		base.Init();
		base.IsDirty = true;
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		base.OnHovered(_e);
		// A row without a quest never counts as hovered.
		if (this.Quest == null)
		{
			this.IsHovered = false;
			return;
		}
		// Bindings refresh and the sound plays only when the hover state actually changes, and the
		// sound plays only on entering.
		if (this.IsHovered != _e.IsOver)
		{
			this.IsHovered = _e.IsOver;
			base.RefreshBindings(false);
			if (_e.IsOver)
			{
				Audio.Manager.PlayInsidePlayerHead("Misc/pop_over");
			}
		}
	}

	public override void Update(float _dt)
	{
		// Bindings refresh every frame, but all of them are forced only when the row is dirty; the
		// flag is then cleared.
		base.RefreshBindings(base.IsDirty);
		base.IsDirty = false;
		base.Update(_dt);
		// Ends the hover state once NGUI's hovered object is no longer this row's game object.
		if (this.IsHovered && UICamera.hoveredObject != this.viewComponent.UiTransform.gameObject)
		{
			this.OnHovered(new OnHoverEventArgs(false));
		}
	}

	public void Refresh()
	{
		base.IsDirty = true;
	}

	public override bool ParseAttribute(string name, string value, XUiController _parent)
	{
		string attributeName = name;
		if (attributeName != null)
		{
			switch (attributeName)
			{
			case "completed_color":
				this.completedColor = value;
				return true;
			case "progress_color":
				this.progressColor = value;
				return true;
			case "failed_color":
				this.failedColor = value;
				return true;
			case "normal_selected":
				this.colorNormalSelected = value;
				return true;
			case "hovered_selected":
				this.colorHoveredSelected = value;
				return true;
			case "result_sprite_for_failed_quest":
				this.spriteFailed = value;
				return true;
			}
		}
		// Attributes not listed here fall through to the base parser.
		return base.ParseAttribute(name, value, _parent);
	}
}
