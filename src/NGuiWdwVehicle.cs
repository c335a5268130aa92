/*
 * Drives the vehicle inspection window for the vehicle in currentVehicleEntity. Each enable
 * rebuilds the window: it clones the vehicle model into a preview, creates a status row for each
 * slotted part, attaches highlights to part bones, and fills the header, quality, durability and
 * fuel gauge. Update refreshes the part and durability bars every frame and closes the window once
 * the vehicle is gone. The buttons repair the vehicle or open its storage. OnClose syncs vehicle
 * data over the network and kills a vehicle that has no parts left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiWdwVehicle : MonoBehaviour, INGuiButtonOnClick
{
    /// <summary>
    /// Static hand-off to this window; Initialize reads it on every enable, so it must hold the
    /// vehicle to show before the window becomes active.
    /// </summary>
    public static EntityVehicle currentVehicleEntity;
    public Transform VehiclePreview;
    public Transform VehicleTransform;
    public Transform FuelGaugeNeedle;
    public UIGrid PartStatusList;
    public Transform PartStatusEntryPrefab;
    private Vehicle vehicle;
    private Transform vehicleMeshRoot;
    public UISprite sprCondition;
    public UILabel lblHeader;
    public UILabel lblSpeed;
    public UILabel lblNoise;
    public UILabel lblProtection;
    public UILabel lblStorage;
    public UILabel lblLockType;
    public UILabel lblFuelType;
    public UILabel lblPassengers;
    public UILabel lblQuality;
    public UILabel lblDurability;
    public Transform btnRepairKit;
    public Transform btnStorage;
    /// <summary>
    /// Rows for slotted parts only, in part order; Update walks them to refresh the health bars.
    /// </summary>
    private List<NGuiVehiclePartStatusEntry> partStatusEntries;

    public NGuiWdwVehicle()
    {
    }

    public void Awake()
    {
        if (this.btnRepairKit != null)
        {
            this.btnRepairKit.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        if (this.btnStorage != null)
        {
            this.btnStorage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        return;
    }

    public void Update()
    {
        // The vehicle can lose its entity, parts or transform while the window is open; closing
        // here keeps the refresh below from touching missing data.
        if (this.vehicle.entity == null || !this.vehicle.HasParts || this.vehicle.transform == null)
        {
            GameManager.Instance.windowManager.Close(GUIWindowVehicle.ID);
            return;
        }
        int i = 0;
        while (i < this.partStatusEntries.Count)
        {
            NGuiVehiclePartStatusEntry entry = this.partStatusEntries[i];
            // Parts whose item has no use limit (MaxUseTimes 0) show an empty bar instead of a
            // health value.
            if (entry.part.GetItemValue().MaxUseTimes != 0)
            {
                entry.sprite.fillAmount = entry.part.GetHealthPercentage();
                entry.sprite.Update();
            }
            else
            {
                entry.sprite.fillAmount = 0f;
            }
            i += 1;
        }
        this.sprCondition.fillAmount = this.vehicle.GetVehicleDurabilityPercentage();
        // Shows max minus current durability over max; for example, max 500 and current 100 gives
        // "400/500". Initialize sets the same text.
        this.lblDurability.text = (this.vehicle.GetVehicleMaxDurability() - this.vehicle.GetVehicleCurrentDurability()).ToString() + "/" + this.vehicle.GetVehicleMaxDurability().ToString();
    }

    public void OnEnable()
    {
        this.Initialize();
        return;
    }

    public void Initialize()
    {
        // A fresh entry list together with clearTransformChildren below means re-enabling rebuilds
        // the rows rather than duplicating them.
        this.vehicle = currentVehicleEntity.GetVehicle();
        this.partStatusEntries = new List<NGuiVehiclePartStatusEntry>();
        this.setupVehiclePreview();
        this.clearTransformChildren(this.PartStatusList.transform);
        // Stays true unless a slotted, required part holds an empty item (type 0), which switches
        // the header to the broken form.
        bool allRequiredPartsFitted = true;
        List<VehiclePart> parts = this.vehicle.GetParts();
        int i = 0;
        int partQuality;
        float partHealthPercent;
        while (i < parts.Count)
        {
            partQuality = 0;
            partHealthPercent = 0f;
            // SetUpPartInformation returns null for slotless parts and SetUpPartInteraction
            // ignores null, so those parts get neither a row nor a highlight.
            this.SetUpPartInteraction(this.SetUpPartInformation(parts[i], out partQuality, out partHealthPercent));
            if ((parts[i].GetSlotType() != string.Empty) && (parts[i].IsRequired() && (parts[i].GetItemValue().type == 0)))
            {
                allRequiredPartsFitted = false;
            }
            i += 1;
        }
        // Tells the NGUI grid to lay out the rows just added.
        this.PartStatusList.repositionNow = true;
        int quality = this.vehicle.GetVehicleQuality();
        this.sprCondition.fillAmount = this.vehicle.GetVehicleDurabilityPercentage();
        this.sprCondition.color = QualityInfo.GetQualityColor(quality);
        this.lblQuality.text = quality.ToString();
        this.lblDurability.text = (this.vehicle.GetVehicleMaxDurability() - this.vehicle.GetVehicleCurrentDurability()).ToString() + "/" + this.vehicle.GetVehicleMaxDurability().ToString();
        if (allRequiredPartsFitted)
        {
            // The quality level name is itself a format string, and the localized vehicle name is
            // inserted into it.
            this.lblHeader.text = string.Format(QualityInfo.GetQualityLevelName(quality, false), Localization.Get(this.vehicle.GetName(), string.Empty));
        }
        else
        {
            this.lblHeader.text = string.Format("{0} {1}", Localization.Get("lblBroken", string.Empty), Localization.Get(this.vehicle.GetName(), string.Empty));
        }
        float fuel = this.vehicle.GetFuelNrm();
        // Maps normalized fuel to the needle angle: 0 gives 93 degrees, 0.5 gives 0 and 1 gives
        // -93, so the needle sweeps across as the tank fills. The rotation is applied to the
        // needle's parent.
        float needleAngle = Mathf.Lerp(93f, -93f, fuel);
        this.FuelGaugeNeedle.parent.localRotation = Quaternion.Euler(0f, 0f, needleAngle);
        // These labels get fixed values here, not values read from the vehicle.
        this.lblSpeed.text = "0";
        this.lblNoise.text = "0";
        this.lblProtection.text = "0";
        this.lblStorage.text = "0";
        this.lblLockType.text = "0";
        this.lblFuelType.text = Localization.Get("XuiDiesel", string.Empty);
        this.lblPassengers.text = "0";
        return;
    }

    protected void setupVehiclePreview()
    {
        this.clearTransformChildren(this.VehiclePreview);
        // Any earlier clone is destroyed first. The new clone of the vehicle's root transform is
        // what SetUpPartInteraction later searches for part bones.
        this.vehicleMeshRoot = UnityEngine.Object.Instantiate<Transform>(this.vehicle.GetRootTransform());
        this.vehicleMeshRoot.parent = this.VehiclePreview;
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        SkinnedMeshRenderer[] renderers = this.vehicleMeshRoot.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer meshRenderer in renderers)
        {
            bounds.Encapsulate(meshRenderer.sharedMesh.bounds);
        }
        // The clone is scaled 600 times, centred, turned to face along the x axis, and then moved,
        // with all its children, to layer 12.
        this.vehicleMeshRoot.localScale = new Vector3(600f, 600f, 600f);
        this.vehicleMeshRoot.localPosition = Vector3.zero;
        this.vehicleMeshRoot.localRotation = Quaternion.LookRotation(Vector3.right);
        Utils.SetLayerRecursively(this.vehicleMeshRoot.gameObject, 12);
        List<string> particlePaths = this.vehicle.GetParticleTransformPaths();
        int i = 0;
        while (i < particlePaths.Count)
        {
            // Particle objects at the vehicle's listed paths are switched off in the clone, so the
            // preview shows no particle effects.
            this.vehicleMeshRoot.Find(particlePaths[i]).gameObject.SetActive(false);
            i += 1;
        }
        return;
    }

    /// <summary>
    /// Creates a row for a slotted part and returns it, or returns null with both outputs zeroed
    /// for a null or slotless part.
    /// </summary>
    protected NGuiVehiclePartStatusEntry SetUpPartInformation(VehiclePart _part, out int _quality, out float _healthPercent)
    {
        if ((_part == null) || (_part.GetSlotType() == string.Empty))
        {
            _quality = 0;
            _healthPercent = 0f;
            return null;
        }
        _quality = _part.GetItemValue().Quality;
        Transform entryTransform = UnityEngine.Object.Instantiate<Transform>(this.PartStatusEntryPrefab);
        this.PartStatusList.AddChild(entryTransform);
        entryTransform.parent = this.PartStatusList.transform;
        entryTransform.localScale = Vector3.one;
        NGuiVehiclePartStatusEntry entry = entryTransform.GetComponent<NGuiVehiclePartStatusEntry>();
        // An empty slot keeps the part's tag as its name; a fitted item shows its quality level
        // name formatted with the item's localized name.
        string partName = _part.GetTag();
        if (_part.GetItemValue().type != 0)
        {
            partName = string.Format(QualityInfo.GetQualityLevelName(_part.GetItemValue().Quality, false), Localization.Get(ItemClass.list[_part.GetItemValue().type].GetItemName(), string.Empty));
        }
        entry.lblPartName.text = partName;
        entry.lblPartQuality.text = _quality.ToString();
        entry.part = _part;
        if (_part.GetItemValue().MaxUseTimes != 0)
        {
            // Health fill is the unused fraction of the item's uses; for example, UseTimes 25 of
            // MaxUseTimes 100 gives 0.75. Update later overwrites it from GetHealthPercentage.
            entry.sprite.fillAmount = 1f - ((float) _part.GetItemValue().UseTimes) / ((float) _part.GetItemValue().MaxUseTimes);
            entry.sprite.Update();
        }
        else
        {
            entry.sprite.fillAmount = 0f;
        }
        _healthPercent = entry.sprite.fillAmount;
        entry.sprite.color = this.getHealthColor(_part.GetItemValue());
        entryTransform.gameObject.SetActive(true);
        // Adding the row to this list is what lets Update refresh it.
        this.partStatusEntries.Add(entry);
        return entry;
    }

    protected void SetUpPartInteraction(NGuiVehiclePartStatusEntry _statusEntry)
    {
        if ((_statusEntry == null) || (_statusEntry.part.GetMesh() == null))
        {
            return;
        }
        // Only parts with a mesh are handled. The part's "bone" property names a transform in the
        // preview clone, and an existing highlight there is reused instead of adding a second one.
        Transform boneTransform = this.vehicleMeshRoot.Find(_statusEntry.part.GetProperty("bone"));
        if (boneTransform != null)
        {
            NGuiVehiclePartHighlight highlight = boneTransform.gameObject.GetComponent<NGuiVehiclePartHighlight>();
            if (highlight == null)
            {
                highlight = boneTransform.gameObject.AddComponent<NGuiVehiclePartHighlight>();
            }
            _statusEntry.vehiclePartHighlight = highlight;
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == this.btnRepairKit)
        {
            EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
            ItemValue repairItem = ItemClass.GetItem("drinkJarBoiledWater");
            ItemClass repairItemClass = ItemClass.GetForId(repairItem.type);
            if (repairItemClass != null)
            {
                // The item is counted across bag and belt. Repair happens only when at least one
                // exists and the vehicle still needs repair; then one item is taken from the belt
                // if it has any, otherwise from the bag.
                int bagCount = localPlayer.bag.GetItemCount(repairItem);
                int beltCount = localPlayer.inventory.GetItemCount(repairItem);
                int repairNeeded = this.vehicle.GetRepairAmountNeeded();
                if (((bagCount + beltCount) > 0) && (repairNeeded > 0))
                {
                    this.vehicle.RepairParts(repairItemClass.RepairAmount.Value);
                    if (beltCount > 0)
                    {
                        localPlayer.inventory.DecItem(repairItem, 1);
                    }
                    else
                    {
                        localPlayer.bag.DecItem(repairItem, 1);
                    }
                }
            }
        }
        else if ((_t == this.btnStorage) && this.vehicle.HasStorage())
        {
            // Storage only works if the vehicle has it: all windows close first, then TELockServer
            // is called with the vehicle's position, its entity id and the local player id.
            GameManager.Instance.windowManager.CloseAllOpenWindows(null);
            GameManager.Instance.TELockServer(0, new Vector3i(this.vehicle.entity.position), this.vehicle.entity.entityId, GameManager.Instance.World.GetLocalPlayerId());
        }
    }

    public Vehicle GetVehicle()
    {
        return this.vehicle;
    }

    public void OnClose()
    {
        // Releases the vehicle's interaction lock when the window closes.
        this.vehicle.entity.isInteractionLocked = false;
        // A client sends part and state data to the server. The server sends part data with a
        // filter that excludes the local player's entity id, and sends state data with an empty
        // filter list.
        if (!Steam.Network.IsServer)
        {
            SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageVehiclePartDataSync(this.vehicle.entity, GameManager.Instance.World.GetLocalPlayerId()), false);
            SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageVehicleStateDataSync(this.vehicle.entity, GameManager.Instance.World.GetLocalPlayerId()), false);
        }
        else
        {
            SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(new NetPackageVehiclePartDataSync(this.vehicle.entity, GameManager.Instance.World.GetLocalPlayerId()), new IPackageDestinationFilter[] { new PackageDestinationAllButEntityID(GameManager.Instance.World.GetLocalPlayerId()) });
            SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(new NetPackageVehicleStateDataSync(this.vehicle.entity, GameManager.Instance.World.GetLocalPlayerId()), new IPackageDestinationFilter[0]);
        }
        // The entity is killed only after the sync above, so the final part data goes out first.
        if (!this.vehicle.HasAnyParts())
        {
            this.vehicle.entity.Kill();
        }
    }

    protected void clearTransformChildren(Transform _transform)
    {
        if (_transform.childCount > 0)
        {
            // The count is read once and children are destroyed by index; this works because
            // Object.Destroy waits until the end of the frame, so the children stay in place
            // during the loop.
            int childCount = _transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                UnityEngine.Object.Destroy(_transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Row colour is black for a missing or empty item, the quality colour for items with quality
    /// (quality 0 or below uses 0), and yellow for items without quality.
    /// </summary>
    protected Color getHealthColor(ItemValue _itemValue)
    {
        if ((_itemValue == null) || (_itemValue.type == 0))
        {
            return Color.black;
        }
        if (ItemClass.list[_itemValue.type].HasQuality)
        {
            int quality = 0;
            if (_itemValue.Quality > 0)
            {
                quality = _itemValue.Quality;
            }
            return QualityInfo.GetQualityColor(quality);
        }
        return Color.yellow;
    }
}
