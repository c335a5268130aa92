/*
 * Runs the character window. Awake caches the labels and sprites from the assigned transforms,
 * fills them from the local player and registers this component as click and hover handler for the
 * buttons. It also builds an icon for each displayable buff and subscribes to buff and world
 * changes. OnEnable refreshes the stats and bars and reopens the protection sub-window. While the
 * panel is visible, Update removes icons of expired buffs, adds icons for new ones and rebuilds
 * the 2D preview once the UMA avatar is clean. The dress and undress buttons move items between
 * the favorite equipment, the bag, the toolbar inventory and the equipment grids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiWdwCharacter : MonoBehaviour, IEntityBuffsChanged, INGuiButtonOnClick, INGuiButtonOnHover
{  
	#region Public_Vars
	//Top
	public Transform	lblPlayerName;
	public Transform	lblLivesLostValue;
	public Transform	lblPlayerKillsValue;
	public Transform	lblZombieKillsValue;
	public Transform	lblTotalDralemexValue;
	public Transform	lblLevelValue;
	public Transform	sprLevelPercentage;
	public Transform	lblWellnessValue;
	public Transform	sprWellnessPercentage;
	public Transform	lblKnownRecipes;
	public Transform	Preview2D;
	public Transform	Preview3D;
	
	// Left
	public NGuiInvGridEquipment[] EquipmentSlots;

	// Right
	public UILabel[] uiLblHeadValues;
	public UILabel[] uiLblEyesValues;
	public UILabel[] uiLblFaceValues;
	public UILabel[] uiLblChestValues;
	public UILabel[] uiLblHandsValues;
	public UILabel[] uiLblLegsValues;
	public UILabel[] uiLblFeetValues;
	public UILabel[] uiLblOverallValues;
	public UIGrid buffGrid;

	// Bottom
	public Transform btnUndress;
	public Transform btnFavorite;
	public Transform btnDress;
	public Transform btnProtection;
	public Transform btnClothing;
	public Transform wdwProtection;
	public Transform wdwClothing;
    #endregion

	#region Local_Vars
	protected UILabel uiPlayerName;
	protected UILabel uiLivesLost;
	protected UILabel uiPlayerKills;
	protected UILabel uiZombieKills;
	protected UILabel uiTotalDralemex;
	protected UILabel uiRecipecnt;
	protected UILabel uiLevel;
	protected UISprite uiProgressBar;
	protected UILabel uiWellness;
	protected UISprite uiWellnessBar;
	protected UIPanel m_Panel;

	protected GUIWindowManager guiManager;
	protected GameManager GameManager;

	protected EntityPlayer entity;
	/// <summary>
	/// Buffs that already have an icon, holding the same buffs as buffIcons; the add paths check it
	/// with Contains so no buff gets a second icon.
	/// </summary>
	protected List<Buff> buffs;
	protected List<NguiBuffIcon> buffIcons;

	//2D Preview
	public Transform UMACameraSet;
	/// <summary>
	/// Starts true so the first visible Update with a clean UMA avatar builds the preview.
	/// UpdatePreview and a regained application focus set it again, and MakePreview clears it.
	/// </summary>
	protected bool bRequireUpdatePreview = true;
	protected Transform model2D;
	/// <summary>
	/// Last application focus state, kept so OnApplicationFocus can tell a regained focus from a
	/// repeated one.
	/// </summary>
	protected bool windowHasFocus = true;
	#endregion

    #region MonoBehaviours
	protected void Awake()
	{
		guiManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
		GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		Transform _t = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character);
		if(lblPlayerName != null)
		{
			uiPlayerName = lblPlayerName.GetComponent<UILabel>();
			uiPlayerName.text = GameManager.World.GetLocalPlayer().EntityName.ToUpper();
		}

		if(lblLivesLostValue != null)
		{
			uiLivesLost = lblLivesLostValue.GetComponent<UILabel>();
			uiLivesLost.text = GameManager.World.GetLocalPlayer().Died.ToString();
		}

		if(lblPlayerKillsValue != null)
		{
			uiPlayerKills = lblPlayerKillsValue.GetComponent<UILabel>();
			uiPlayerKills.text = GameManager.World.GetLocalPlayer().KilledPlayers.ToString();
		}
		if(lblZombieKillsValue != null)
		{
			uiZombieKills = lblZombieKillsValue.GetComponent<UILabel>();
			uiZombieKills.text = GameManager.World.GetLocalPlayer().KilledZombies.ToString();
		}
		if(lblTotalDralemexValue != null)
		{
			uiTotalDralemex = lblTotalDralemexValue.GetComponent<UILabel>();
			uiTotalDralemex.text = GameManager.World.GetLocalPlayer().Dralemex.ToString();
		}

		if(lblKnownRecipes != null)
		{
			uiRecipecnt = lblKnownRecipes.GetComponent<UILabel>();
			uiRecipecnt.text = GetKnownRecipeCount().ToString();
		}

		#region setup buttons
		// Every assigned button must carry an NGuiButtonOnClickHandler. Only the protection and
		// clothing tabs also get the hover delegate, so only they light their "Active" child on
		// hover.
		if(btnUndress)
		{
			NGuiButtonOnClickHandler btn = btnUndress.GetComponent<NGuiButtonOnClickHandler>();
			btn.OnClickDelegate = this;
		}
		if(btnDress)
		{
			NGuiButtonOnClickHandler btn = btnDress.GetComponent<NGuiButtonOnClickHandler>();
			btn.OnClickDelegate = this;
		}
		if(btnFavorite)
		{
			NGuiButtonOnClickHandler btn = btnFavorite.GetComponent<NGuiButtonOnClickHandler>();
			btn.OnClickDelegate = this;
		}
		if(btnProtection)
		{
			NGuiButtonOnClickHandler btn = btnProtection.GetComponent<NGuiButtonOnClickHandler>();
			btn.OnClickDelegate = this;
			btn.OnHoverDelegate = this;
		}
		if(btnClothing)
		{
			NGuiButtonOnClickHandler btn = btnClothing.GetComponent<NGuiButtonOnClickHandler>();
			btn.OnClickDelegate = this;
			btn.OnHoverDelegate = this;
		}
		#endregion


		if(lblLevelValue != null)
		{
			uiLevel = lblLevelValue.GetComponent<UILabel>();
		}
		if(sprLevelPercentage != null)
		{
			uiProgressBar = sprLevelPercentage.GetComponent<UISprite>();
		}
		if(lblWellnessValue != null)
		{
			uiWellness = lblWellnessValue.GetComponent<UILabel>();
		}
		if(sprWellnessPercentage != null)
		{
			uiWellnessBar = sprWellnessPercentage.GetComponent<UISprite>();
		}


		// Show the correct preview character
		if(Preview2D != null)
		{
			Transform t;
			// For non-UMA models, the icon child is named after the part of the model-texture
			// preference after the last "/". For example, "Models/PlayerA" gives "PlayerA". With
			// no slash, LastIndexOf returns -1 and Substring(0) keeps the whole string. UMA models
			// always show the male icon.
			if(!GameManager.World.GetLocalPlayer().emodel.GetType().Equals(typeof(EModelUMA)))
			{
				String IconName = GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModelTexture);
				IconName = IconName.Substring(IconName.LastIndexOf("/")+1);
				t = Preview2D.FindChild(IconName);
			}
			else
			{
				t = Preview2D.FindChild(Constants.cMaleIcon);
			}
			if(t != null)
			{
				t.gameObject.SetActive(true);
			}

		}


		// Registers this window so the player's stats call EntityBuffAdded and EntityBuffRemoved.
		if(GameManager.World.GetLocalPlayer() != null)
			GameManager.World.GetLocalPlayer().Stats.AddBuffChangedDelegate(this);

		buffIcons = new List<NguiBuffIcon>();
		buffs = new List<Buff>();
		if(buffGrid!=null)
		{
			List<Buff> currentBuffs = GameManager.World.GetLocalPlayer().Stats.Buffs;
			for(int i=0;i<currentBuffs.Count;i++)
			{
				//Use only NOT overriden buffs and buffs with description and icons
				if(currentBuffs[i].IsOverriden || currentBuffs[i].Icon == null || currentBuffs[i].Description == null) continue;

				//Add to Grid
				Transform newIconTransform = Instantiate(buffGrid.transform.GetChild(0));
				NguiBuffIcon buffIcon = newIconTransform.GetComponent<NguiBuffIcon>();
				buffIcon.buff = currentBuffs[i];

				UISprite uiIcon = newIconTransform.GetComponent<UISprite>();
				uiIcon.spriteName = currentBuffs[i].Icon;

				buffIcons.Add(buffIcon);
				buffs.Add(currentBuffs[i]);

				// Setting Transform.parent keeps the world transform, so local position and scale
				// are reset after parenting. The 32-unit collider gives each icon its hover hit
				// area.
				newIconTransform.parent = buffGrid.transform;
				newIconTransform.transform.localPosition = Vector3.zero;
				newIconTransform.transform.localScale = Vector3.one;
				newIconTransform.GetComponent<BoxCollider>().size = Vector3.one*32;
				newIconTransform.gameObject.SetActive(true);
			}
			// Reposition lays the grid out again after the icons were added.
			buffGrid.Reposition();
		}

		hideAllSubWindows();
		showSubWindow(wdwProtection, btnProtection);

		for (int i = 0; i < EquipmentSlots.Length; i++)
		{
			// Each equipment grid gets a reference back to this window.
			EquipmentSlots[i].SetParentWindow(this);
		}

		// Subscribes to world changes; OnDestroy removes the handler.
		GameManager.Instance.OnWorldChanged += OnWorldChanged;

		m_Panel = GetComponent<UIPanel>();
    }

	public void NGuiButtonOnHover(Transform _t, bool _isOver) {
		HighlightButton(_t, _isOver);
	}

	protected void HighlightButton(Transform _t, bool _isOver) {
		// Expects every tab button to have a child named "Active".
		_t.FindChild("Active").gameObject.SetActive(_isOver);
	}

	protected void OnEnable()
	{
		// The player is fetched again here because OnDisable clears entity.
		if(entity != GameManager.World.GetLocalPlayer()) {
			entity = GameManager.World.GetLocalPlayer();
		}

		// These labels are used without null checks, so all of them must have been found in Awake.
		uiLivesLost.text = entity.Died.ToString();
		uiPlayerKills.text = entity.KilledPlayers.ToString();
		uiZombieKills.text = entity.KilledZombies.ToString();
		uiTotalDralemex.text = entity.Dralemex.ToString();
		uiRecipecnt.text = GetKnownRecipeCount().ToString();

		uiLevel.text = entity.GetLevel().ToString();
		uiProgressBar.fillAmount = entity.GetLevelProgressPercentage();
		uiWellness.text = entity.Stats.Wellness.Value.ToString()+"/"+entity.Stats.Wellness.Max.ToString();
		// The bar fill is Wellness.Value divided by Wellness.Max.
		uiWellnessBar.fillAmount = entity.Stats.Wellness.Value / entity.Stats.Wellness.Max;

		hideAllSubWindows();
		showSubWindow(wdwProtection, btnProtection);

	}

	protected void OnDisable()
	{
		// With entity null, MakePreview returns early while the window is disabled.
		entity = null;
	}

	protected void OnDestroy()
	{
		if (GameManager.Instance != null)
			GameManager.Instance.OnWorldChanged -= OnWorldChanged;
	}

	protected void Update()
	{
		// A panel alpha of 0 counts as hidden, and all per-frame work is skipped.
		if(m_Panel.alpha == 0f)
			return;

		// Remove expired Buff-Icons
		List<NguiBuffIcon> IconsToRemove = new List<NguiBuffIcon>();
		for(int i=0;i<buffIcons.Count;i++)
		{
			if(buffIcons[i].buff.Expired)
			{
				IconsToRemove.Add(buffIcons[i]);
			}
		}
		for(int i=0;i<IconsToRemove.Count;i++)
		{
			Destroy(IconsToRemove[i].gameObject);
			bool exit = buffIcons.Remove(IconsToRemove[i]);
			exit = buffs.Remove(IconsToRemove[i].buff);
		}

		// Add new BuffIcons
		if(buffGrid!=null)
		{
			List<Buff> currentBuffs = GameManager.World.GetLocalPlayer().Stats.Buffs;
			for(int i=0;i<currentBuffs.Count;i++)
			{
				//Use only NOT overriden buffs, buffs with Icons, buffs with a description and which were not yet added
				if(currentBuffs[i].IsOverriden || currentBuffs[i].Icon == null || currentBuffs[i].Description == null) continue;
				// Skips buffs that Awake or EntityBuffAdded already turned into icons.
				if(buffs.Contains(currentBuffs[i])) continue;

				//Add new icon
				Transform newIconTransform = Instantiate(buffGrid.transform.GetChild(0));
				NguiBuffIcon buffIcon = newIconTransform.GetComponent<NguiBuffIcon>();
				UISprite uiIcon = newIconTransform.GetComponent<UISprite>();
				uiIcon.spriteName = currentBuffs[i].Icon;
				buffIcon.buff = currentBuffs[i];

				buffIcons.Add(buffIcon);

				newIconTransform.parent = buffGrid.transform;
				newIconTransform.transform.localPosition = Vector3.zero;
				newIconTransform.transform.localScale = Vector3.one;
				newIconTransform.GetComponent<BoxCollider>().size = Vector3.one*32;
				newIconTransform.gameObject.SetActive(true);

				buffs.Add(currentBuffs[i]);
			}
			buffGrid.Reposition();
		}

		// The preview is built only for UMA models, and only once mesh, shape and texture are all
		// no longer dirty.
		if(entity.emodel.GetType().Equals(typeof(EModelUMA)))
		{
			EModelUMA emodel = entity.emodel as EModelUMA;

			if(bRequireUpdatePreview && !emodel.umaDynamicAvatar.umaData.isMeshDirty && !emodel.umaDynamicAvatar.umaData.isShapeDirty)
			{
				if(!emodel.umaDynamicAvatar.umaData.isTextureDirty)
				{
					MakePreview();
				}
			}
		}
	}

	#endregion

    #region Public
	protected int GetKnownRecipeCount()
	{
		// The size of the crafting manager's already-crafted list is shown as the known recipe
		// count.
		return CraftingManager.AlreadyCraftedList.Count;
	}

	/// <summary>
	/// For each armor type i and body slot j (0 to 7), this sums the protection of the four layers
	/// by looking up the grid with id k*8+j. For example, chest j=3 on layer 2 gives id 19, which
	/// GetInvGridFromSlotID matches as Slot 3, Layer 2. Slot j=7 resolves to the overall labels,
	/// which are then overwritten by the total after the loop.
	/// </summary>
	protected void CalcDisplayProtectionValues()
	{
		// For ArmorTypes 0-9
		for(int i=0; i<(int)EnumArmorTypes.Count; i++)
		{
			float totalProtection = 0f;
			for(int j=0; j< 8; j++)
			{
				int slotArmorProtection = 0;
				for(int k=0; k<4;k++)
				{
					NGuiInvGridEquipment invGrid = GetInvGridFromSlotID(k*8+j);
					if(invGrid != null)
					{
						slotArmorProtection += invGrid.GetPercentProtectionValue((EnumArmorTypes)i);
					}
				}

				UILabel[] labelList = GetLabelListFromSlotID(j);
				// An armor type beyond a slot's label array, or a null label, is neither shown nor
				// added to the total.
				if(i < labelList.Length)
				{
					UILabel uiLblArmorValue = labelList[i];
					if(uiLblArmorValue != null)
					{
						labelList[i].text = slotArmorProtection.ToString();
						totalProtection += slotArmorProtection;
					}
				}
			}
			if(i < uiLblOverallValues.Length)
			{
				// The total is divided by 10 and truncated by the int cast. For example, 85 shows
				// as 8.
				uiLblOverallValues[i].text = ((int)(totalProtection/10f)).ToString();
			}
		}
	}
	#endregion

	#region Buffs
	public void EntityBuffAdded(Buff _buff)
	{
		// Uses the same filter as Awake plus a duplicate check. It has no null check on buffGrid,
		// so the grid must be assigned.
		if(_buff.IsOverriden || _buff.Icon == null || _buff.Description == null || buffs.Contains(_buff)) 
			return;

		Transform newIconTransform = Instantiate(buffGrid.transform.GetChild(0));
		NguiBuffIcon buffIcon = newIconTransform.GetComponent<NguiBuffIcon>();
		UISprite uiIcon = newIconTransform.GetComponent<UISprite>();

		uiIcon.spriteName = _buff.Icon;
		buffIcon.buff = _buff;

		buffIcons.Add(buffIcon);

		newIconTransform.parent = buffGrid.transform;
		newIconTransform.transform.localPosition = Vector3.zero;
		newIconTransform.transform.localScale = Vector3.one;
		newIconTransform.GetComponent<BoxCollider>().size = Vector3.one*32;
		newIconTransform.gameObject.SetActive(true);

		buffs.Add(_buff);

		buffGrid.Reposition();
	}

    public void EntityBuffRemoved(Buff _buff)
	{
		// The icon is found by buff reference. A buff without an icon is ignored.
		NguiBuffIcon buff = buffIcons.Find(a => a.buff == _buff);
		if(buff != null)
		{
			Destroy(buff.gameObject);
			bool exit = buffIcons.Remove(buff);
			exit = buffs.Remove(buff.buff);
			buffGrid.Reposition();
		}
    }
	#endregion

	#region Protection
	protected UILabel[] GetLabelListFromSlotID(int _id)
	{
		// Ids 0 to 6 map to the body parts. Any other id, including 7 or a negative value, returns
		// the overall labels.
		if(_id==0) 			return uiLblHeadValues;
		else if(_id==1) 	return uiLblEyesValues;
		else if(_id==2) 	return uiLblFaceValues;
		else if(_id==3) 	return uiLblChestValues;
		else if(_id==4) 	return uiLblHandsValues;
		else if(_id==5) 	return uiLblLegsValues;
		else if(_id==6) 	return uiLblFeetValues;
		return uiLblOverallValues;
	}
	
	protected NGuiInvGridEquipment GetInvGridFromSlotID(int _id)
	{
		for(int i=0; i<EquipmentSlots.Length; i++)
		{
			// An id decodes as slot = id % 8 and layer = id / 8. The first grid that matches both
			// is returned, or null if none does.
			if(_id % 8 == (int)EquipmentSlots[i].Slot && _id / 8 == (int)EquipmentSlots[i].Layer)
				return EquipmentSlots[i];
		}
		return null;
	}
	#endregion

	#region 2D_Character_Preview_Methods
	public void OnApplicationFocus( bool focus )
	{
		// Only a change from unfocused to focused asks for a new preview.
		if(!windowHasFocus)
		{
			if(focus)
			{
				bRequireUpdatePreview = true;
			}
		}
		windowHasFocus = focus;
	}

	/// <summary>
	/// If a baked model already exists, it is rebuilt right away from the current UMA data.
	/// Otherwise this window registers as listener and all three dirty flags are set, so the avatar
	/// regenerates and the update handler then bakes the preview. Either way the flag is cleared so
	/// Update does not repeat the request.
	/// </summary>
	public void MakePreview()
	{
		if(entity == null) return;
		if(entity.emodel == null) return;

		if(entity.emodel.GetType().Equals(typeof(EModelUMA)))
		{
			if(model2D != null)
			{
				umaData_OnCharacterUpdated((entity.emodel as EModelUMA).umaDynamicAvatar.umaData);
				bRequireUpdatePreview = false;
			}
			else
			{
				(entity.emodel as EModelUMA).AddOnCharacterUpdatedListener(this);
				(entity.emodel as EModelUMA).umaDynamicAvatar.umaData.Dirty(true, true, true);
				bRequireUpdatePreview = false;
			}
		}
	}

	public void umaData_OnCharacterUpdated(UMA.UMAData obj)
	{
		// If the spawn container already has a child, the previous model2D is destroyed at once,
		// so only one baked preview stays under it.
		Transform UMAContainer = UMACameraSet.FindChild("UMASpawn");
		if(UMAContainer.childCount > 0)
		{
			DestroyImmediate(model2D.gameObject);
		}

		Mesh mesh = new Mesh();
		// BakeMesh copies the skinned renderer's current pose into a static mesh for the preview
		// object.
		obj.myRenderer.BakeMesh(mesh);

		GameObject mesh_go = new GameObject("MeshGO");
		MeshFilter m_filter = (MeshFilter)mesh_go.AddComponent(typeof(MeshFilter));
		MeshRenderer m_renderer = (MeshRenderer)mesh_go.AddComponent(typeof(MeshRenderer));
		m_filter.mesh = mesh;
		m_renderer.materials = obj.myRenderer.materials;
		m_renderer.material = obj.myRenderer.material;
		m_renderer.castShadows = (obj.myRenderer.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.On);
		m_renderer.receiveShadows = obj.myRenderer.receiveShadows;
		// Puts the new object and all its children on one layer.
		SetLayerRecursively( mesh_go, 19 );

		model2D = mesh_go.transform;
		model2D.parent = UMAContainer;
		model2D.localPosition = Vector3.zero;
		model2D.localEulerAngles = new Vector3(-90f, 0f, 0f);

		// The handler detaches itself from OnCharacterUpdated, so each request bakes a single
		// time.
		obj.OnCharacterUpdated-= umaData_OnCharacterUpdated;
	}

	public void UpdatePreview()
	{
		bRequireUpdatePreview = true;
	}

	protected void SetLayerRecursively(GameObject go, int layerNumber) 
	{
		// The true argument includes inactive children, and the result also contains the root
		// transform.
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) 
		{
			trans.gameObject.layer = layerNumber;
		}
	}

	#endregion 

	#region NGUI
	public void NGuiButtonOnClick(Transform _t) {
		// Dress undresses first, so the current gear goes back to the bag before the favorites are
		// looked up. Favorite stores a clone of the current equipment. The two tab buttons switch
		// sub-windows and tint the chosen tab with its hover color.
		if(_t == btnUndress) {
			undress();
			UpdatePreview();
		} else if(_t == btnDress) {
			undress();
			dress();
			UpdatePreview();
		} else if(_t == btnFavorite) {
			EntityPlayerLocal localPlayer = GameManager.World.GetLocalPlayer();
			localPlayer.favoriteEquipment = localPlayer.equipment.CloneForSerialize();
		} else if(_t == btnProtection) {
			hideAllSubWindows();
			showSubWindow(wdwProtection, btnProtection);		
			btnProtection.GetComponent<UISprite>().color = btnProtection.GetComponent<UIButton>().hover;
			btnClothing.GetComponent<UISprite>().color = Color.white;
		} else if(_t == btnClothing) {
			hideAllSubWindows();
			showSubWindow(wdwClothing, btnClothing);	
			btnClothing.GetComponent<UISprite>().color = btnClothing.GetComponent<UIButton>().hover;
			btnProtection.GetComponent<UISprite>().color = Color.white;
		}
	}

	/// <summary>
	/// Returns true at the first non-empty favorite slot, and false if all slots are empty.
	/// </summary>
	protected bool hasEquipmentInFavorites() {
		EntityPlayerLocal localPlayer = GameManager.World.GetLocalPlayer();
		int favoriteSlotCount = localPlayer.favoriteEquipment.GetSlotCount();
		bool hasEquipment = false;
		for (int i = 0; i < favoriteSlotCount; i++)
		{
			if(!localPlayer.favoriteEquipment.GetSlotItem(i).IsEmpty()) {
				hasEquipment = true;
				break;
			}			
		}
		return hasEquipment;
	}

	/// <summary>
	/// Does nothing without favorites. For each favorite slot and each grid, it looks for an item
	/// of the favorite's type whose UI slot name matches the grid, ignoring case. The bag is
	/// searched first, then the first eight toolbar slots. A found stack goes into the grid and the
	/// equipment slot, and its source is emptied. Bag changes are made on a local array that is
	/// written back with SetSlots before the grids refresh.
	/// </summary>
	protected void dress() {

		EntityPlayerLocal localPlayer = GameManager.World.GetLocalPlayer();
		int favoriteSlotCount = localPlayer.favoriteEquipment.GetSlotCount();
		ItemStack[] bag = localPlayer.bag.GetSlots();
		bool hasEquipment = hasEquipmentInFavorites();

		if(!hasEquipment) return;

		// Step 1: put equipment from favorite into the grids
		for (int i = 0; i < favoriteSlotCount; i++) {
			for(int j = 0; j < EquipmentSlots.Length; j++) {

				// look in the bag first
				bool found = false;
				for(int k = 0; k < bag.Length; k++) {
					if(bag[k].itemValue.type == localPlayer.favoriteEquipment.GetSlotItem(i).type) {
						if(EquipmentSlots[j].UISlotName.ToLower() == NGuiInvGridEquipment.GetUISlot(bag[k].itemValue.type).ToLower()) {
							EquipmentSlots[j].SetItemInSlot(0, bag[k]);
							EquipmentSlots[j].OnItemAdded(0, bag[k]);
							bool succ = localPlayer.equipment.SetSlotItem(i, bag[k].itemValue, true);
							// Emptying the bag entry stops the same stack from being placed into
							// another grid.
							bag[k] = new ItemStack(ItemValue.None, 0);
							found = true;
							break;
						}
					}
				}
				// if it wasnt found in the bag, search the inventory
				if(!found) {
					for(int k = 0; k < 8; k++) {
						if(localPlayer.inventory.GetItem(k).itemValue.type == localPlayer.favoriteEquipment.GetSlotItem(i).type) {
							if(EquipmentSlots[j].UISlotName.ToLower() == NGuiInvGridEquipment.GetUISlot(localPlayer.inventory.GetItem(k).itemValue.type).ToLower()) {
								EquipmentSlots[j].SetItemInSlot(0, localPlayer.inventory.GetItem(k));
								EquipmentSlots[j].OnItemAdded(0, localPlayer.inventory.GetItem(k));
								bool succ = localPlayer.equipment.SetSlotItem(i, localPlayer.inventory.GetItem(k).itemValue, true);
								localPlayer.inventory.SetItem(k, ItemStack.Empty.Clone());
								break;
							}
						}
					}
				}
			}
		}

		// Step 2: update state and visuals of windows
		localPlayer.bag.SetSlots(bag);

		for(int j = 0; j < EquipmentSlots.Length; j++) {
			EquipmentSlots[j].UpdateContent();
		}

	}

	protected void undress() {
		// Each grid moves its item into the bag, reports the removal and clears its stack.
		for(int j = 0; j < EquipmentSlots.Length; j++) {
			EquipmentSlots[j].PutCurrentEquipmentInBag();
			EquipmentSlots[j].OnItemRemoved(0);
			EquipmentSlots[j].ClearItemStack();
		}
	}

	/// <summary>
	/// Sub-windows are hidden by panel alpha 0 rather than by deactivating them, and both tab
	/// highlights are turned off.
	/// </summary>
	protected void hideAllSubWindows() {

		btnProtection.FindChild("Active").gameObject.SetActive(false);
		wdwProtection.GetComponent<UIPanel>().alpha = 0f;

		btnClothing.FindChild("Active").gameObject.SetActive(false);
		wdwClothing.GetComponent<UIPanel>().alpha = 0f;

	}

	protected void showSubWindow(Transform _wdwToShow, Transform _btnToHighlight) {
		_btnToHighlight.FindChild("Active").gameObject.SetActive(true);
		_wdwToShow.GetComponent<UIPanel>().alpha = 1f;
	}

	#endregion

	#region callbacks
	private void OnWorldChanged(World world)
	{
		// A null world means the world was unloaded. The grid's child list is cleared and the icon
		// objects are destroyed.
		if(world == null)
		{
			if(buffGrid != null)
				buffGrid.GetChildList().Clear();
			if(buffIcons != null)
			{
				foreach(NguiBuffIcon buffIcon in buffIcons)
				{
					Destroy(buffIcon.gameObject);
				}
				buffIcons.Clear();
			}
		}
	}
	#endregion
}
