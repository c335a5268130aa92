/*
 * Shows the local player's statistics and their captions through named UI bindings. OnOpen fetches
 * the player and marks the window dirty. Update then refreshes every binding at most once per
 * quarter second while the window is visible. Each refresh asks GetBindingValue for each field
 * name, and a shared static table maps that name to one case of a switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUiC_PlayerStatsWindow : XUiController
{
    /// <summary>
    /// Assigned only in OnOpen, so until the window first opens every statistic binding yields an
    /// empty string.
    /// </summary>
    private EntityPlayer player;
    /// <summary>
    /// Holds the earliest Time.time at which the next refresh may run, not the time of the last
    /// one.
    /// </summary>
    private float nextBindingsUpdateTime;
    /// <summary>
    /// Static, so one table built by the first lookup serves every instance of this window; it maps
    /// 26 field names to switch cases 0 to 25.
    /// </summary>
    private static Dictionary<string, int> bindingIndices;

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Sets value and returns true only for a field name found in the table; a null or unknown name
    /// returns false and leaves value as the caller passed it.
    /// </summary>
    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        string fieldName = binding.FieldName;
        if (fieldName != null) {
            // Built only on the first call with a non-null field name, then reused, so later calls
            // pay only a dictionary lookup.
            if (bindingIndices == null) {
                bindingIndices = new Dictionary<string, int>(26) {
                    { A.IT.CC(236019), 0 },
                    { A.IT.CC(236048), 1 },
                    { A.IT.CC(236807), 2 },
                    { A.IT.CC(236832), 3 },
                    { A.IT.CC(236867), 4 },
                    { A.IT.CC(236888), 5 },
                    { A.IT.CC(236919), 6 },
                    { A.IT.CC(236948), 7 },
                    { A.IT.CC(236985), 8 },
                    { A.IT.CC(237032), 9 },
                    { A.IT.CC(237055), 10 },
                    { A.IT.CC(237088), 11 },
                    { A.IT.CC(237119), 12 },
                    { A.IT.CC(237154), 13 },
                    { A.IT.CC(237199), 14 },
                    { A.IT.CC(237228), 15 },
                    { A.IT.CC(237267), 16 },
                    { A.IT.CC(237298), 17 },
                    { A.IT.CC(237339), 18 },
                    { A.IT.CC(237362), 19 },
                    { A.IT.CC(237395), 20 },
                    { A.IT.CC(237426), 21 },
                    { A.IT.CC(237455), 22 },
                    { A.IT.CC(237494), 23 },
                    { A.IT.CC(237531), 24 },
                    { A.IT.CC(237566), 25 }
                };
            }
            int index;
            // A name missing from the table skips the switch and reaches the final return false.
            if (bindingIndices.TryGetValue(fieldName, out index)) {
                switch (index) {
                case 0:
                    // Statistic cases check player first; before OnOpen has run they give an empty
                    // string rather than calling XUiM_Player with null.
                    value = (player != null) ? XUiM_Player.GetCoreTemp(player).ToString() : string.Empty;
                    return true;
                case 1:
                    // Caption cases never read player, so they are filled even before the window
                    // has opened.
                    value = Localization.Get(A.IT.CC(236207), string.Empty);
                    return true;
                case 2:
                    value = (player != null) ? XUiM_Player.GetDeaths(player).ToString() : string.Empty;
                    return true;
                case 3:
                    value = Localization.Get(A.IT.CC(237611), string.Empty);
                    return true;
                case 4:
                    // Food and water are the only statistics formatted with a format string, and
                    // both pass the same one, A.IT.CC(82387).
                    value = ((!(player != null)) ? string.Empty : XUiM_Player.GetFood(player).ToString(A.IT.CC(82387)));
                    return true;
                case 5:
                    value = Localization.Get(A.IT.CC(237630), string.Empty);
                    return true;
                case 6:
                    value = (player != null) ? XUiM_Player.GetFoodPercent(player).ToString() : string.Empty;
                    return true;
                case 7:
                    value = (player != null) ? XUiM_Player.GetItemsCrafted(player).ToString() : string.Empty;
                    return true;
                case 8:
                    value = Localization.Get(A.IT.CC(237645), string.Empty);
                    return true;
                case 9:
                    value = (player != null) ? XUiM_Player.GetLevel(player).ToString() : string.Empty;
                    return true;
                case 10:
                    value = Localization.Get(A.IT.CC(237676), string.Empty);
                    return true;
                case 11:
                    value = (player != null) ? XUiM_Player.GetLevelPercent(player).ToString() : string.Empty;
                    return true;
                case 12:
                    value = (player != null) ? XUiM_Player.GetLongestLife(player).ToString() : string.Empty;
                    return true;
                case 13:
                    value = Localization.Get(A.IT.CC(237693), string.Empty);
                    return true;
                case 14:
                    value = (player != null) ? XUiM_Player.GetPlayerKills(player).ToString() : string.Empty;
                    return true;
                case 15:
                    value = Localization.Get(A.IT.CC(237722), string.Empty);
                    return true;
                case 16:
                    value = (player != null) ? XUiM_Player.GetKMTraveled(player).ToString() : string.Empty;
                    return true;
                case 17:
                    value = Localization.Get(A.IT.CC(237751), string.Empty);
                    return true;
                case 18:
                    value = ((!(player != null)) ? string.Empty : XUiM_Player.GetWater(player).ToString(A.IT.CC(82387)));
                    return true;
                case 19:
                    value = Localization.Get(A.IT.CC(237780), string.Empty);
                    return true;
                case 20:
                    value = (player != null) ? XUiM_Player.GetWaterPercent(player).ToString() : string.Empty;
                    return true;
                case 21:
                    value = (player != null) ? XUiM_Player.GetWellness(player).ToString() : string.Empty;
                    return true;
                case 22:
                    value = Localization.Get(A.IT.CC(237797), string.Empty);
                    return true;
                case 23:
                    value = (player != null) ? XUiM_Player.GetWellnessPercent(player).ToString() : string.Empty;
                    return true;
                case 24:
                    value = (player != null) ? XUiM_Player.GetZombieKills(player).ToString() : string.Empty;
                    return true;
                case 25:
                    value = Localization.Get(A.IT.CC(237820), string.Empty);
                    return true;
                }
            }
        }
        // Reached for a null field name and for any name not in the table.
        return false;
    }

    public override void Update(float _dt)
    {
        // Example: at Time.time 10.0 with a stored 9.9 the refresh runs and the next is due at
        // 10.25, so frames at 10.1 and 10.2 skip it. While hidden, the stored time stays put, so
        // the first visible frame refreshes at once.
        if (ViewComponent.IsVisible && Time.time > nextBindingsUpdateTime) {
            nextBindingsUpdateTime = Time.time + 0.25f;
            // IsDirty is true only on the first refresh after OnOpen; it is cleared straight
            // after, so later refreshes pass false.
            this.RefreshBindings(this.IsDirty);
            if (this.IsDirty)
                this.IsDirty = false;
        }
        // Runs on every frame, whether or not the refresh was throttled or the window is hidden.
        base.Update(_dt);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Setting the flag after base.OnOpen makes the next visible Update pass true to
        // RefreshBindings; player is fetched in this same call, so that first refresh already sees
        // it.
        this.IsDirty = true;
        this.player = XUiM_Player.GetPlayer(-1);
    }
}
