using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiWdwVehicle : MonoBehaviour, INGuiButtonOnClick
{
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
        if (this.vehicle.entity == null || !this.vehicle.HasParts || this.vehicle.transform == null)
        {
            GameManager.Instance.windowManager.Close(GUIWindowVehicle.ID);
            return;
        }
        int num1 = 0;
        while (num1 < this.partStatusEntries.Count)
        {
            NGuiVehiclePartStatusEntry entry1 = this.partStatusEntries[num1];
            if (entry1.part.GetItemValue().MaxUseTimes != 0)
            {
                entry1.sprite.fillAmount = entry1.part.GetHealthPercentage();
                entry1.sprite.Update();
            }
            else
            {
                entry1.sprite.fillAmount = 0f;
            }
            num1 += 1;
        }
        this.sprCondition.fillAmount = this.vehicle.GetVehicleDurabilityPercentage();
        this.lblDurability.text = (this.vehicle.GetVehicleMaxDurability() - this.vehicle.GetVehicleCurrentDurability()).ToString() + "/" + this.vehicle.GetVehicleMaxDurability().ToString();
    }

    public void OnEnable()
    {
        this.Initialize();
        return;
    }

    public void Initialize()
    {
        this.vehicle = currentVehicleEntity.GetVehicle();
        this.partStatusEntries = new List<NGuiVehiclePartStatusEntry>();
        this.setupVehiclePreview();
        this.clearTransformChildren(this.PartStatusList.transform);
        bool flag1 = true;
        List<VehiclePart> list = this.vehicle.GetParts();
        int num1 = 0;
        int num2;
        float single2;
        while (num1 < list.Count)
        {
            num2 = 0;
            single2 = 0f;
            this.SetUpPartInteraction(this.SetUpPartInformation(list[num1], out num2, out single2));
            if ((list[num1].GetSlotType() != string.Empty) && (list[num1].IsRequired() && (list[num1].GetItemValue().type == 0)))
            {
                flag1 = false;
            }
            num1 += 1;
        }
        this.PartStatusList.repositionNow = true;
        int num3 = this.vehicle.GetVehicleQuality();
        this.sprCondition.fillAmount = this.vehicle.GetVehicleDurabilityPercentage();
        this.sprCondition.color = QualityInfo.GetQualityColor(num3);
        this.lblQuality.text = num3.ToString();
        this.lblDurability.text = (this.vehicle.GetVehicleMaxDurability() - this.vehicle.GetVehicleCurrentDurability()).ToString() + "/" + this.vehicle.GetVehicleMaxDurability().ToString();
        if (flag1)
        {
            this.lblHeader.text = string.Format(QualityInfo.GetQualityLevelName(num3, false), Localization.Get(this.vehicle.GetName(), string.Empty));
        }
        else
        {
            this.lblHeader.text = string.Format("{0} {1}", Localization.Get("lblBroken", string.Empty), Localization.Get(this.vehicle.GetName(), string.Empty));
        }
        float fuel = this.vehicle.GetFuelNrm();
        float single1 = Mathf.Lerp(93f, -93f, fuel);
        this.FuelGaugeNeedle.parent.localRotation = Quaternion.Euler(0f, 0f, single1);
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
        this.vehicleMeshRoot = UnityEngine.Object.Instantiate<Transform>(this.vehicle.GetRootTransform());
        this.vehicleMeshRoot.parent = this.VehiclePreview;
        Bounds bounds1 = new Bounds(Vector3.zero, Vector3.zero);
        SkinnedMeshRenderer[] rendererArray1 = this.vehicleMeshRoot.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer renderer1 in rendererArray1)
        {
            bounds1.Encapsulate(renderer1.sharedMesh.bounds);
        }
        this.vehicleMeshRoot.localScale = new Vector3(600f, 600f, 600f);
        this.vehicleMeshRoot.localPosition = Vector3.zero;
        this.vehicleMeshRoot.localRotation = Quaternion.LookRotation(Vector3.right);
        Utils.SetLayerRecursively(this.vehicleMeshRoot.gameObject, 12);
        List<string> list1 = this.vehicle.GetParticleTransformPaths();
        int num1 = 0;
        while (num1 < list1.Count)
        {
            this.vehicleMeshRoot.Find(list1[num1]).gameObject.SetActive(false);
            num1 += 1;
        }
        return;
    }

    protected NGuiVehiclePartStatusEntry SetUpPartInformation(VehiclePart _part, out int _quality, out float _healthPercent)
    {
        if ((_part == null) || (_part.GetSlotType() == string.Empty))
        {
            _quality = 0;
            _healthPercent = 0f;
            return null;
        }
        _quality = _part.GetItemValue().Quality;
        Transform transformRef1 = UnityEngine.Object.Instantiate<Transform>(this.PartStatusEntryPrefab);
        this.PartStatusList.AddChild(transformRef1);
        transformRef1.parent = this.PartStatusList.transform;
        transformRef1.localScale = Vector3.one;
        NGuiVehiclePartStatusEntry entry1 = transformRef1.GetComponent<NGuiVehiclePartStatusEntry>();
        string text1 = _part.GetTag();
        if (_part.GetItemValue().type != 0)
        {
            text1 = string.Format(QualityInfo.GetQualityLevelName(_part.GetItemValue().Quality, false), Localization.Get(ItemClass.list[_part.GetItemValue().type].GetItemName(), string.Empty));
        }
        entry1.lblPartName.text = text1;
        entry1.lblPartQuality.text = _quality.ToString();
        entry1.part = _part;
        if (_part.GetItemValue().MaxUseTimes != 0)
        {
            entry1.sprite.fillAmount = 1f - ((float) _part.GetItemValue().UseTimes) / ((float) _part.GetItemValue().MaxUseTimes);
            entry1.sprite.Update();
        }
        else
        {
            entry1.sprite.fillAmount = 0f;
        }
        _healthPercent = entry1.sprite.fillAmount;
        entry1.sprite.color = this.getHealthColor(_part.GetItemValue());
        transformRef1.gameObject.SetActive(true);
        this.partStatusEntries.Add(entry1);
        return entry1;
    }

    protected void SetUpPartInteraction(NGuiVehiclePartStatusEntry _statusEntry)
    {
        if ((_statusEntry == null) || (_statusEntry.part.GetMesh() == null))
        {
            return;
        }
        Transform transform1 = this.vehicleMeshRoot.Find(_statusEntry.part.GetProperty("bone"));
        if (transform1 != null)
        {
            NGuiVehiclePartHighlight component = transform1.gameObject.GetComponent<NGuiVehiclePartHighlight>();
            if (component == null)
            {
                component = transform1.gameObject.AddComponent<NGuiVehiclePartHighlight>();
            }
            _statusEntry.vehiclePartHighlight = component;
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == this.btnRepairKit)
        {
            EntityPlayerLocal local4 = GameManager.Instance.World.GetLocalPlayer();
            ItemValue value1 = ItemClass.GetItem("drinkJarBoiledWater");
            ItemClass class1 = ItemClass.GetForId(value1.type);
            if (class1 != null)
            {
                int num1 = local4.bag.GetItemCount(value1);
                int num2 = local4.inventory.GetItemCount(value1);
                int num3 = this.vehicle.GetRepairAmountNeeded();
                if (((num1 + num2) > 0) && (num3 > 0))
                {
                    this.vehicle.RepairParts(class1.RepairAmount.Value);
                    if (num2 > 0)
                    {
                        local4.inventory.DecItem(value1, 1);
                    }
                    else
                    {
                        local4.bag.DecItem(value1, 1);
                    }
                }
            }
        }
        else if ((_t == this.btnStorage) && this.vehicle.HasStorage())
        {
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
        this.vehicle.entity.isInteractionLocked = false;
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
        if (!this.vehicle.HasAnyParts())
        {
            this.vehicle.entity.Kill();
        }
    }

    protected void clearTransformChildren(Transform _transform)
    {
        if (_transform.childCount > 0)
        {
            int num1 = _transform.childCount;
            for (int num2 = 0; num2 < num1; num2++)
            {
                UnityEngine.Object.Destroy(_transform.GetChild(num2).gameObject);
            }
        }
    }

    protected Color getHealthColor(ItemValue _itemValue)
    {
        if ((_itemValue == null) || (_itemValue.type == 0))
        {
            return Color.black;
        }
        if (ItemClass.list[_itemValue.type].HasQuality)
        {
            int num1 = 0;
            if (_itemValue.Quality > 0)
            {
                num1 = _itemValue.Quality;
            }
            return QualityInfo.GetQualityColor(num1);
        }
        return Color.yellow;
    }
}
