/*
 * Models one removable vehicle part whose settings come from a string property table and whose
 * wear is the UseTimes count of its item value, running from 0 up to MaxUseTimes. SetProperties
 * must run before any lookup, and SetParent before any transform or parent-part query, because
 * those find children of the vehicle's transform by names read from the table. HandleDamage raises
 * UseTimes and Repair lowers it, both clamped to the item's range. IsBroken and
 * GetHealthPercentage read that same counter, and a part with no slot type takes its broken state
 * from its parent part's item instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VehiclePart {
    public enum Event { Broken, DischargeBattery, ChargeBattery }

    protected DynamicProperties properties;
    protected Vehicle vehicle;
    protected string tag;
    protected ItemValue itemValue = ItemValue.None;
    protected bool isModelActive;

    /// <summary>
    /// Fraction of non-critical damage that is ignored; it stays 0 when the property is missing or
    /// does not parse.
    /// </summary>
    protected float percDmgReduction;
    protected List<string> childParts = new List<string>();

    public VehiclePart() {}

    public virtual void InitPrefabConnections() {}

    public virtual void Update(float _dt) {}

    public void SetProperties(DynamicProperties _properties) {
        if(_properties == null) Log.Out("DynamicProperties are null.");
        properties = _properties;
        // An empty or unparsable value leaves the reduction at its previous value.
        if(GetProperty("damage_reduction_perc") != string.Empty) {
            float result = 0.0f;
            if((Utils.TryParseFloat(GetProperty("damage_reduction_perc"), out result))) {
                percDmgReduction = result;
            }
        }
    }
    public DynamicProperties GetProperties() {
        return properties;
    }
    public string GetLocalizationKey() {
        return GetProperty("localization_key");
    }
    public string GetSlotType() {
        return GetProperty("slot_type");
    }

    public bool IsModelActive() {
        return isModelActive;
    }

    /// <summary>
    /// The flag records the result rather than the request, so it stays false whenever no mesh is
    /// found.
    /// </summary>
    public void SetActive(bool _isActive) {
        Transform meshTransform = GetMesh();
        if(meshTransform != null) {
            meshTransform.gameObject.SetActive(_isActive);
            isModelActive = _isActive;
        } else {
            isModelActive = false;
        }
    }

    /// <summary>
    /// Only slotted parts holding a real item with some wear are repaired. For example, UseTimes 30
    /// of 100 repaired by 50 clamps to 0.
    /// </summary>
    public void Repair(int _amount) {
        if(GetSlotType() != string.Empty && itemValue.type != 0) {
            if(itemValue.UseTimes > 0) {
                itemValue.UseTimes = Mathf.Clamp(itemValue.UseTimes - _amount, 0, itemValue.MaxUseTimes);
            }
        }
    }
    
    public void SetParent(Vehicle _parent) {
        vehicle = _parent;
    }
    public void SetTag(string _tag) {
        tag = _tag;
    }
    public Transform GetTransform() {
        string transformPropName = GetProperty("transform");
        if(vehicle.transform != null && transformPropName != string.Empty) {
            return vehicle.transform.Find(transformPropName);
        }
        return null;
    }
    public Transform GetParticleTransform() {
        string transformPropName = GetProperty("particle_transform");
        if(vehicle.transform != null && transformPropName != string.Empty) {
            return vehicle.transform.Find(transformPropName);
        }
        return null;
    }
    /// <summary>
    /// When the property is empty, this falls back to the vehicle's own transform. A name that Find
    /// cannot match still returns null.
    /// </summary>
    public Transform GetTransform(string _property) {
        string transformPropName = GetProperty(_property);
        if(vehicle.transform != null && transformPropName != string.Empty) {
            return vehicle.transform.Find(transformPropName);
        }
        if(vehicle.transform != null) {
            return vehicle.transform;
        }
        return null;
    }
    public Transform GetMesh() {
        string meshPropName = GetProperty("mesh");
        if(vehicle.transform != null && meshPropName != string.Empty) {
            return vehicle.transform.Find(meshPropName);
        }
        return null;
    }
    public string GetParentPartTag() {
        return GetProperty("parent_part_tag");
    }
    public void AddChildPartTag(string _tag) {
        childParts.Add(_tag);
    }

    /// <summary>
    /// A missing table or null key is logged, and a missing key is not. All three return empty,
    /// which callers treat as "not set".
    /// </summary>
    public string GetProperty(string _key) {
        if(properties == null) {
            Log.Out("DynamicProperties are null.");
            return string.Empty;
        }
        if(_key == null) {
            Log.Out("Key is null.");
            return string.Empty;
        }
        if(!properties.Values.ContainsKey(_key))
            return string.Empty;

        return properties.Values[_key];
    }

    public ItemValue GetItemValue() {
        return itemValue;
    }
    public virtual void SetItemValue(ItemValue _itemValue) {
        itemValue = _itemValue.Clone();
    }
    public string GetTag() {
        return tag;
    }

    public virtual bool IsBroken() {
        // part is an item
        if(GetSlotType() != string.Empty) {
            if(itemValue.IsEmpty()) return true;
            // A MaxUseTimes of 0 means the item never wears out.
            if(itemValue.MaxUseTimes == 0)
                return false;
            return(itemValue.UseTimes >= itemValue.MaxUseTimes);
        }
        // part is not an item
        // only check if parent part is broken
        if(GetParentPartTag() != string.Empty) {
            // A part with no item of its own counts as broken when its parent part's item is empty
            // or fully used.
            if(vehicle.GetPartItemValueByTag(GetParentPartTag()).IsEmpty()) return true;
            ItemValue parentPart = vehicle.GetPartItemValueByTag(GetParentPartTag());
            if(parentPart.MaxUseTimes == 0)
                return false;
            return(parentPart.UseTimes >= parentPart.MaxUseTimes);
        }
		return false;
    }
    public float GetHealthPercentage() {
        if(itemValue.type == 0) {
            return 0.0f;
        }
        // A MaxUseTimes of 0 means the item never wears out.
        if(itemValue.MaxUseTimes == 0) {
            return 1.0f;
        }
        // For example, UseTimes 25 of MaxUseTimes 100 gives 0.75.
        return 1.0f - ((float)itemValue.UseTimes / (float)itemValue.MaxUseTimes);
    }
    public bool IsRequired() {
        string op = GetProperty("required");
        // Any text other than a true or false value makes Boolean.Parse throw here.
        return op != string.Empty && Boolean.Parse(op);
    }

    public virtual void HandleDamage(int _damage, bool _critical) {
        if(GetSlotType() != string.Empty) {
            if(!itemValue.IsEmpty()) {
                float damage = _damage;

                if(!_critical) {
                    damage *= 1.0f - percDmgReduction;
                }
                // For example, 40 damage with a reduction of 0.25 becomes 30. The int cast drops
                // any fraction before clamping to MaxUseTimes.
                itemValue.UseTimes = Mathf.Clamp(itemValue.UseTimes + (int) damage, 0, itemValue.MaxUseTimes);
            }
        }
    }

    /// <summary>
    /// Forwards the event to the parent vehicle, so SetParent must already have run.
    /// </summary>
    protected void fireGlobalEvent(Vehicle.Event _event) {
        vehicle.EmitEvent(_event);
    }
}
