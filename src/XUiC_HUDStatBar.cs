/*
 * Drives one HUD bar for a player or vehicle stat, or for the ammo of the focused toolbelt item.
 * The "type" attribute picks the stat, and SetStatValues then fixes the group, icon and text for
 * it. Each Update finds the player and any vehicle they ride, and sets the bar's visibility. For
 * the ammo type it reloads the weapon data and ammo count only when the bar is marked dirty. For
 * all other types it moves the sprite fill toward the live value and refreshes bindings when the
 * value changes. GetBindingValue turns the same readings into the strings the view binds to.
 */
using System;
using UnityEngine;
/*
 * XUiController class for our Stat bars.
 */
public class XUiC_HUDStatBar : XUiController{
    /// <summary>
    /// Smoothed fill fraction, shared by RefreshFill and the "player%" binding, so each call of
    /// either moves it one more step toward the target.
    /// </summary>
    private float fill_current;
    /// <summary>
    /// label_state1 is served through "itemicon" for non-ammo bars, label_icon through
    /// "itemstate1", and label_tooltip through "itemtooltip"; SetStatValues assigns them.
    /// </summary>
    private String label_state1 = string.Empty, label_tooltip, label_icon = string.Empty;
    private bool buff_enabled;
    private HUDStatGroups m_StatGroup;
    private HUDStatTypes m_StatType;
    private XUiV_Sprite barSprite;
    private XUiV_Label label;
    // Values for our barrel controller.
    private float percentage;
    /// <summary>
    /// Rounds of the current magazine item carried in inventory and bag together, shown after the
    /// slash in "player_max" for the ammo bar.
    /// </summary>
    private int itemCount;
    /// <summary>
    /// Magazine item of the focused gun; it starts as a clone of ItemValue.None so RefreshAmmoCount
    /// can read its type before any gun is found.
    /// </summary>
    private ItemValue weaponItem;
    /// <summary>
    /// Attack action of the focused gun, or null when the focused item is no gun with a magazine;
    /// fill, percent and "enable1" all test it.
    /// </summary>
    private ItemActionAttack gunAction;
    private ItemClass weaponItemClass;
    private string weaponMagType = "";
    /// <summary>
    /// Starts at -1 so the first Update of an ammo bar never matches the focused index, marking the
    /// bar dirty and loading the weapon once.
    /// </summary>
    private int iActiveItemIdx = -1;
    
    // Last update
    private float fLastUpdate;
    private EntityPlayer _player;
    private EntityVehicle _vehicle;
    public HUDStatGroups StatGroup
    {
        get
        {
            return m_StatGroup;
        }
        set
        {
            m_StatGroup = value;
        }
    }
    public HUDStatTypes StatType
    {
        get
        {
            return m_StatType;
        }
        set
        {
            // Setting the type also sets the group, labels and icon at once, so the type alone
            // configures the bar.
            m_StatType = value;
            this.SetStatValues();
        }
    }
    public EntityPlayer LocalPlayer
    {
        get
        {
            return this._player;
        }
        internal set
        {
            this._player = value;
        }
    }
    public EntityVehicle Vehicle { 
        get
        {
            return this._vehicle;
        } 
        internal set
        {
            this._vehicle = value;
        } 
    }

    public override void Init(){
        base.Init();
        // Marked dirty so the first Update pushes every binding, not only the changed ones.
        this.IsDirty = true;
        XUiController barChild = this.GetChildById("statBar");
        if (barChild != null){
            this.barSprite = ((XUiV_Sprite)barChild.ViewComponent);
        }
        XUiController labelChild = this.GetChildById("barText");
        if (labelChild != null){
            this.label = (XUiV_Label)labelChild.ViewComponent;
        }
        // Gives weaponItem a value before any weapon is read, because RefreshAmmoCount reads its
        // type.
        weaponItem = ItemValue.None.Clone();
    }
    public override void Update(float _dt){
        base.Update(_dt);
        
        // Load Player
        if (LocalPlayer == null)
        {
            // Get Player.
            if(XUi.IsGameRunning())
                LocalPlayer = XUiM_Player.GetPlayer();
        }
        
        // Toggle visibility
        // Player
        if(this.StatGroup == HUDStatGroups.Player)
        {
            // Only a dead player hides the bar. The ammo bar is never forced visible here, so its
            // visibility is left to other code.
            if(LocalPlayer != null){
                if (!LocalPlayer.IsAlive())
                    this.ViewComponent.IsVisible = false;
                else if (LocalPlayer.IsAlive() && this.StatType != HUDStatTypes.ActiveItem)
                    this.ViewComponent.IsVisible = true;
            }
        }
        // Vehicle
        if(this.StatGroup == HUDStatGroups.Vehicle)
        {
            if(LocalPlayer != null){
                // Takes the vehicle only when the player is attached to an EntityVehicle, and
                // drops it once the player is attached to nothing. Both changes mark the bar dirty
                // so its bindings go blank or refill.
                if(this.Vehicle == null)
                    if(LocalPlayer.AttachedToEntity != null)
                        if(LocalPlayer.AttachedToEntity is EntityVehicle){
                            this.Vehicle = (EntityVehicle)LocalPlayer.AttachedToEntity;
                            this.IsDirty = true;
                        }
                if(this.Vehicle != null){
                    if(LocalPlayer.AttachedToEntity == null){
                        this.Vehicle = null;
                        this.IsDirty = true;
                    }
                }
            }
        }
        
        // Changes over time
        if (this.StatType == HUDStatTypes.ActiveItem){
            // Switching toolbelt slots marks the bar dirty; inventory events from OnOpen do the
            // same when the stack contents change.
            if(iActiveItemIdx != XUi.Instance.PlayerInventory.Toolbelt.GetFocusedItemIdx()){
                iActiveItemIdx = XUi.Instance.PlayerInventory.Toolbelt.GetFocusedItemIdx();
                this.IsDirty = true;
            }
            if(this.IsDirty){
                // The weapon must be read first, because RefreshAmmoCount counts the magazine item
                // that RefreshActiveWeapon picks.
                RefreshActiveWeapon();
                RefreshAmmoCount();
                this.RefreshBindings(true);
                this.IsDirty = false;
            }
        }
        else if (this.StatType != HUDStatTypes.ActiveItem){
            // The fill is moved on every frame, even when no binding needs a refresh, so the bar
            // keeps gliding toward its target.
            this.RefreshFill();
            if (this.HasChanged() || this.IsDirty){
                // A dirty bar passes true to RefreshBindings, and a plain change passes false.
                if (this.IsDirty){
                    this.RefreshBindings(true);
                    this.IsDirty = false;
                }
                else
                    this.RefreshBindings(false);
            }
        }
    }
    /// <summary>
    /// Returns true only when the reading differs from the one seen on the previous call, and
    /// stores the new reading each time, so a second call in the same frame returns false. Player
    /// health and stamina are compared as fractions of their maxima, while the vehicle stats are
    /// compared as raw values. The ammo type always reports false, because Update tracks it through
    /// IsDirty instead.
    /// </summary>
    public bool HasChanged(){
        bool result = false;
        if (LocalPlayer == null)
            return false;
        switch(this.StatType){
            case HUDStatTypes.ActiveItem:
                return false;
            case HUDStatTypes.Health:
                float percent = (float)LocalPlayer.Health / (float)LocalPlayer.GetMaxHealth();
                result = (fLastUpdate != percent);
                fLastUpdate = percent;
                break;
            case HUDStatTypes.Stamina:
                float staminaPercent = (float)LocalPlayer.Stamina / (float)LocalPlayer.GetMaxStamina();
                result = (fLastUpdate != staminaPercent);
                fLastUpdate = staminaPercent;
                break;
            case HUDStatTypes.Water:
                result = (fLastUpdate != LocalPlayer.drinkStat.GetLifeLevelFraction());
                fLastUpdate = LocalPlayer.drinkStat.GetLifeLevelFraction();
                break;
            case HUDStatTypes.Food:
                result = (fLastUpdate != LocalPlayer.foodStat.GetLifeLevelFraction());
                fLastUpdate = LocalPlayer.foodStat.GetLifeLevelFraction();
                break;
            case HUDStatTypes.VehicleHealth:
                // With no vehicle, fLastUpdate is left alone, so the first reading after boarding
                // is compared against the last player-era value.
                if(this.Vehicle == null)
                    return false;
                result = (fLastUpdate != this.Vehicle.GetVehicle().GetVehicleCurrentDurability());
                fLastUpdate = this.Vehicle.GetVehicle().GetVehicleCurrentDurability();
                break;
            case HUDStatTypes.VehicleFuel:
                if(this.Vehicle == null)
                    return false;
                result = (fLastUpdate != this.Vehicle.GetVehicle().GetFuelLevel());
                fLastUpdate = this.Vehicle.GetVehicle().GetFuelLevel();
                break;
            case HUDStatTypes.VehicleBattery:
                if(this.Vehicle == null)
                    return false;
                result = (fLastUpdate != this.Vehicle.GetVehicle().GetBatteryLevel());
                fLastUpdate = this.Vehicle.GetVehicle().GetBatteryLevel();
                break;
        }
        return result;
    }
    /// <summary>
    /// Sets the sprite fill from the smoothed value, then moves that value toward the live target.
    /// The sprite therefore shows the value from before this frame's step, scaled by 1.01 and held
    /// at zero or above. With a 0.016 s frame, lerpStep is 0.048: a fill_current of 0.5 chasing a
    /// target of 1.0 becomes 0.524, while the sprite gets 0.505. Mathf.Lerp clamps its step to 1,
    /// so a frame of 1/3 s or longer jumps straight to the target.
    /// </summary>
    public void RefreshFill()
    {
        // Nothing is drawn without a sprite or a player, or for a vehicle bar while no vehicle is
        // attached.
        if(this.barSprite == null || (  this.LocalPlayer == null || (this.StatGroup == HUDStatGroups.Vehicle && this.Vehicle == null)  ))
            return;
        float lerpStep = Time.deltaTime * 3f;
        float targetFill = 0f;
        switch(this.StatType){
            case HUDStatTypes.Health:
                targetFill = (float)LocalPlayer.Health / (float)LocalPlayer.GetMaxHealth();
                break;
            case HUDStatTypes.Stamina:
                targetFill = (float)LocalPlayer.Stamina / (float)LocalPlayer.GetMaxStamina();
                break;
            case HUDStatTypes.Water:
                targetFill = LocalPlayer.drinkStat.GetLifeLevelFraction();
                break;
            case HUDStatTypes.Food:
                targetFill = LocalPlayer.foodStat.GetLifeLevelFraction();
                break;
            case HUDStatTypes.ActiveItem:
                targetFill = (float)LocalPlayer.inventory.holdingItemItemValue.Meta / (float)this.gunAction.BulletsPerMagazine;
                break;
            case HUDStatTypes.VehicleHealth:
                targetFill = this.Vehicle.GetVehicle().GetVehicleDurabilityPercentage();
                break;
            case HUDStatTypes.VehicleFuel:
                targetFill = this.Vehicle.GetVehicle().GetFuelNrm();
                break;
            case HUDStatTypes.VehicleBattery:
                targetFill = this.Vehicle.GetVehicle().GetBatteryLevel();
                break;
        }  
        
        float fill = Math.Max(this.fill_current, 0f) * 1.01f;
        this.fill_current = Mathf.Lerp(this.fill_current, targetFill, lerpStep);
        this.barSprite.Fill = fill;
    }
    public override bool GetBindingValue(ref string value, BindingItem binding){
        // Get current, max and fill percent.
        string bindingName = binding.FieldName;
        switch(bindingName){
            // Current value as text: loaded rounds for the ammo bar, raw numbers for health,
            // stamina and vehicle stats, and water or food as a percent with one decimal, for
            // example 0.756 gives "75.6".
            case "player":
                // Blank text while there is no player, or for a vehicle bar with no vehicle.
                if(this.LocalPlayer == null || (this.StatGroup == HUDStatGroups.Vehicle && this.Vehicle == null)){
                    value = "";
                    return true;
                }
                if (this.StatType == HUDStatTypes.ActiveItem){
                    value = LocalPlayer.inventory.holdingItemItemValue.Meta.ToString();
                }
                else{
                    switch(this.StatType){
                        case HUDStatTypes.Health:
                            value = LocalPlayer.Health.ToString();
                            break;
                        case HUDStatTypes.Stamina:
                            value = LocalPlayer.Stamina.ToString();
                            break;
                        case HUDStatTypes.Water:
                            value = string.Format("{0:F1}", (LocalPlayer.drinkStat.GetLifeLevelFraction()*100f));
                            break;
                        case HUDStatTypes.Food:
                            value = string.Format("{0:F1}", (LocalPlayer.foodStat.GetLifeLevelFraction()*100f));
                            break;
                        case HUDStatTypes.VehicleHealth:
                            value = this.Vehicle.GetVehicle().GetVehicleCurrentDurability().ToString();
                            break;
                        case HUDStatTypes.VehicleFuel:
                            value = this.Vehicle.GetVehicle().GetFuelLevel().ToString();
                            break;
                        case HUDStatTypes.VehicleBattery:
                            value = this.Vehicle.GetVehicle().GetBatteryLevel().ToString();
                            break;
                    }
                }
                return true;
            // Current and maximum, or a percent for the fraction-based stats. For the ammo bar it
            // shows the loaded rounds of the focused slot over the rounds carried, for example 12
            // loaded and 60 carried give "12/60".
            case "player_max":
                if(this.LocalPlayer == null || (this.StatGroup == HUDStatGroups.Vehicle && this.Vehicle == null)){
                    value = "";
                    return true;
                }
                if (this.StatType == HUDStatTypes.ActiveItem){
                    value = string.Format("{0}/{1}", LocalPlayer.inventory.GetItem(iActiveItemIdx).itemValue.Meta, itemCount);
                }
                else{
                    switch(this.StatType){
                        case HUDStatTypes.Health:
                            value = string.Format("{0}/{1}", LocalPlayer.Health, LocalPlayer.GetMaxHealth());
                            break;
                        case HUDStatTypes.Stamina:
                            value = string.Format("{0}/{1}", LocalPlayer.Stamina, LocalPlayer.GetMaxStamina());
                            break;
                        case HUDStatTypes.Water:
                            value = string.Format("{0:F1}%", (LocalPlayer.drinkStat.GetLifeLevelFraction()*100f));
                            break;
                        case HUDStatTypes.Food:
                            value = string.Format("{0:F1}%", (LocalPlayer.foodStat.GetLifeLevelFraction()*100f));
                            break;
                        case HUDStatTypes.VehicleHealth:
                            value = string.Format("{0:F1}%", (this.Vehicle.GetVehicle().GetVehicleDurabilityPercentage() * 100f));
                            break;
                        case HUDStatTypes.VehicleFuel:
                            value = string.Format("{0:F1}%", (this.Vehicle.GetVehicle().GetFuelNrm() * 100f));
                            break;
                        case HUDStatTypes.VehicleBattery:
                            value = string.Format("{0:F1}%", (this.Vehicle.GetVehicle().GetBatteryLevel() * 100f));
                            break;
                    }
                }
                return true;
            // Yields the smoothed fill as text and advances fill_current exactly as RefreshFill
            // does. A refresh of this binding in the same frame as RefreshFill therefore moves the
            // value two steps.
            case "player%":
                if (this.LocalPlayer == null || (this.StatGroup == HUDStatGroups.Vehicle && this.Vehicle == null)){
                    value = "0";
                    return true;
                }
                
                float lerpStep = Time.deltaTime * 3f;
                float targetFill = 0f;
                switch(this.StatType){
                    case HUDStatTypes.Health:
                        targetFill = (float)LocalPlayer.Health / (float)LocalPlayer.GetMaxHealth();
                        break;
                    case HUDStatTypes.Stamina:
                        targetFill = (float)LocalPlayer.Stamina / (float)LocalPlayer.GetMaxStamina();
                        break;
                    case HUDStatTypes.Water:
                        targetFill = LocalPlayer.drinkStat.GetLifeLevelFraction();
                        break;
                    case HUDStatTypes.Food:
                        targetFill = LocalPlayer.foodStat.GetLifeLevelFraction();
                        break;
                    case HUDStatTypes.ActiveItem:
                        // Without a magazine gun the ammo target stays 0, so the bar drains.
                        if (this.gunAction != null)
                            targetFill = (float)LocalPlayer.inventory.holdingItemItemValue.Meta / (float)this.gunAction.BulletsPerMagazine;
                        break;
                    case HUDStatTypes.VehicleHealth:
                        targetFill = this.Vehicle.GetVehicle().GetVehicleDurabilityPercentage();
                        break;
                    case HUDStatTypes.VehicleFuel:
                        targetFill = this.Vehicle.GetVehicle().GetFuelNrm();
                        break;
                    case HUDStatTypes.VehicleBattery:
                        targetFill = this.Vehicle.GetVehicle().GetBatteryLevel();
                        break;
                }     
                float fill = Math.Max(this.fill_current, 0f) * 1.01f;
                value = fill.ToString();
                this.fill_current = Mathf.Lerp(this.fill_current, targetFill, lerpStep);
                return true;
            // The ammo bar shows the magazine item's icon, blank when no gun is focused; other
            // bars return their label_state1 text.
            case "itemicon":
                if(this.StatType == HUDStatTypes.ActiveItem)
                    value = weaponItemClass == null ? "" : weaponItemClass.GetIconName();
                else
                    value = label_state1;
                return true;
            case "itemtooltip":
                value = label_tooltip;
                return true;
            case "itemcolor":
                // Sent as "r,g,b,a" bytes, so the default white becomes "255,255,255,255"; the
                // ammo bar uses the magazine item's tint.
                Color32 color = Color.white;
                if (this.StatType == HUDStatTypes.ActiveItem){
                    color = weaponItemClass == null ? Color.white : weaponItemClass.GetIconTint();
                }
                value = string.Format("{0},{1},{2},{3}", new object[]
                {
                    color.r,
                    color.g,
                    color.b,
                    color.a
                });
                return true;
            case "itemstate1":
                value = label_icon;
                return true;
            // "true" whenever the player is dead. A vehicle bar is "True" while a vehicle is
            // attached, written through bool.ToString. An ammo bar is "true" when the focused item
            // has no magazine. Living player stat bars stay "false".
            case "enable1":
                if(LocalPlayer == null){
                    value = "false";
                    return true;
                }
                value = "false";
                if(LocalPlayer.IsDead()){
                    value = "true";
                    return true;
                }
                if(this.StatGroup == HUDStatGroups.Vehicle)
                    value = (this.Vehicle != null).ToString();
                else{
                    if (this.StatType == HUDStatTypes.ActiveItem){
                        if(this.gunAction != null && this.gunAction.BulletsPerMagazine > 0)
                            value = "false";
                        else
                            value = "true";
                    }
                }
                return true;
        }
        return false;
    }
    /// <summary>
    /// Base attributes are tried first. "type" is matched case-insensitively against the
    /// HUDStatTypes names, and an unknown name makes Enum.Parse throw.
    /// </summary>
    public override bool ParseAttribute(string name, string value, XUiController _parent){
        bool handled = base.ParseAttribute(name, value, _parent);
        if (!handled){
            string attributeName = name;
            if (attributeName != null && attributeName == "type"){
                this.StatType = (HUDStatTypes)Enum.Parse(typeof(HUDStatTypes), value, true);
                return true;
            }
            return false;
        }
        return handled;
    }
    /// <summary>
    /// Called from the StatType setter. It picks the icon name, text and group for each type, and
    /// StatGroup depends on it alone.
    /// </summary>
    public void SetStatValues(){
        switch(this.StatType){
            case HUDStatTypes.Health:
                label_icon = "ui_game_symbol_heart";
                label_state1 = "Health";
                this.StatGroup = HUDStatGroups.Player;
                break;
            case HUDStatTypes.Stamina:
                label_icon = "ui_game_symbol_run";
                label_state1 = "Stamina";
                this.StatGroup = HUDStatGroups.Player;
                break;
            case HUDStatTypes.Water:
                label_icon = "ui_game_symbol_run";
                label_state1 = "Water";
                this.StatGroup = HUDStatGroups.Player;
                break;
            case HUDStatTypes.Food:
                label_icon = "ui_game_symbol_heart";
                label_state1 = "Food";
                this.StatGroup = HUDStatGroups.Player;
                break;
            case HUDStatTypes.ActiveItem:
                label_icon = "ui_game_symbol_agro";
                label_state1 = "Clip Empty";
                this.StatGroup = HUDStatGroups.Player;
                label_tooltip = "";
                break;  
            case HUDStatTypes.VehicleHealth:
                label_icon = "ui_game_symbol_heart";
                label_state1 = "Destroyed";
                this.StatGroup = HUDStatGroups.Vehicle;
                break;
            case HUDStatTypes.VehicleFuel:
                label_icon = "ui_game_symbol_run";
                label_state1 = "Empty";
                this.StatGroup = HUDStatGroups.Vehicle;
                break;
            case HUDStatTypes.VehicleBattery:
                label_icon = "ui_game_symbol_agro";
                label_state1 = "Clip Empty";
                this.StatGroup = HUDStatGroups.Vehicle;
                break;
        }
    }
    /// <summary>
    /// Clears the weapon state, then rebuilds it from the focused slot. Only a gun whose first
    /// action is an attack with a nonzero magazine size sets gunAction and the magazine item,
    /// picked by the slot's selected ammo index. It also shifts the collected-item list up by 46.
    /// Any other item zeroes itemCount and resets that offset to 0.
    /// </summary>
    private void RefreshActiveWeapon(){
        weaponItemClass = null;
        gunAction = null;
        weaponItem = ItemValue.None.Clone();
        if(this.LocalPlayer != null){
            if (this.LocalPlayer.inventory.GetItemInSlot(iActiveItemIdx) != null){
                ItemClass itemClass = ItemClass.GetForId(LocalPlayer.inventory.GetItem(iActiveItemIdx).itemValue.type);
                if (itemClass != null){
                    ItemActionAttack itemActionAttack = (ItemActionAttack)((!itemClass.IsGun()) ? null : itemClass.Actions[0]);
                    if (itemActionAttack == null || itemActionAttack.BulletsPerMagazine == 0){
                        itemCount = 0;
                        XUi.Instance.CollectedItemList.SetYOffset(0);
                    }
                    else{
                        weaponMagType = itemActionAttack.MagazineItemNames[LocalPlayer.inventory.GetItem(iActiveItemIdx).itemValue.SelectedAmmoTypeIndex];
                        gunAction = itemActionAttack;
                        weaponItem = ItemClass.GetItem(weaponMagType);
                        weaponItemClass = ItemClass.GetItemClass(weaponMagType);
                        XUi.Instance.CollectedItemList.SetYOffset(46);
                    }
                }
                else{
                    itemCount = 0;
                    XUi.Instance.CollectedItemList.SetYOffset(0);
                }
            }
        }
    }
    /// <summary>
    /// Only ammo bars listen to inventory changes; any bar is marked dirty and fully rebound when
    /// opened.
    /// </summary>
    public override void OnOpen(){ 
        base.OnOpen();
        if (this.StatType == HUDStatTypes.ActiveItem){
            XUi.Instance.PlayerInventory.OnBackpackItemsChanged += this.OnBackpackItemsChanged;
            XUi.Instance.PlayerInventory.OnToolbeltItemsChanged += this.OnToolbeltItemsChanged;
        }
        this.IsDirty = true;
        this.RefreshBindings(true);
    }
    public override void OnClose()
    {
        base.OnClose();
        // Both handlers are removed for every bar type; removing a handler that was never added
        // leaves a C# event unchanged.
        XUi.Instance.PlayerInventory.OnBackpackItemsChanged -= this.OnBackpackItemsChanged;
        XUi.Instance.PlayerInventory.OnToolbeltItemsChanged -= this.OnToolbeltItemsChanged;
    }

    private void OnToolbeltItemsChanged()
    {
        this.IsDirty = true;
    }

    private void OnBackpackItemsChanged()
    {
        this.IsDirty = true;
    }

    /// <summary>
    /// Adds the matching magazine items in inventory and bag into itemCount. With a type of 0 it
    /// returns early, leaving the count that RefreshActiveWeapon set.
    /// </summary>
    private void RefreshAmmoCount()
    {
        if (this.weaponItem.type == 0)
            return;
        this.itemCount = this.LocalPlayer.inventory.GetItemCount(this.weaponItem, false, -1, false);
        this.itemCount += this.LocalPlayer.bag.GetItemCount(this.weaponItem, false, false);
        this.IsDirty = true;
    }
}
