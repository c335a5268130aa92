/*
 * The parts and driving state of one vehicle entity, built from its definition in vehicles.xml:
 * each <part tag=".." class=".."> becomes a VehiclePart kind (VPWheel, VPSteering, ...) with its
 * properties. Parts set the driving values through HandleVehicleAction and talk to each other
 * through EmitEvent. The battery charge is the Meta of the battery part's item (0..100), the fuel
 * is kept here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Vehicle
{
	public enum Action
	{
		SetBrakingPower,
		SetSteering,
		SetMaxSteeringAngle,
		SetTraction,
		SetDrag
	}

	public enum Event
	{
		SimulationUpdate
	}

	/// <summary>
	/// What the driver does this frame: steering from -1 (left) to 1 (right), and whether the
	/// wheels turn forward.
	/// </summary>
	public struct Input
	{
		public float steering;

		public bool bWheelSpinForward;
	}

	private const string cBatterySlot = "battery";

	/// <summary>
	/// Vehicle definitions by name: the vehicle's properties, with one class per part tag.
	/// </summary>
	public static Dictionary<string, DynamicProperties> PropertyMap = new Dictionary<string, DynamicProperties>();

	public EntityVehicle entity;

	public Transform transform;

	public Input SimulationInput;

	public float BrakingPower;

	public float Steering;

	public float MaxSteeringAngle;

	public float Traction;

	public float Drag = 1f;

	public int OwnerId = -1;

	public int PasswordHash;

	public float FuelLevel;

	public bool IsEngineOn;

	private string name;

	private List<VehiclePart> parts = new List<VehiclePart>();

	public Vehicle(string _vehicleName, EntityVehicle _entity)
	{
		this.name = _vehicleName;
		this.entity = _entity;
		this.transform = (_entity != null) ? _entity.transform : null;
		DynamicProperties props;
		if (!Vehicle.PropertyMap.TryGetValue(_vehicleName, out props))
		{
			throw new Exception("Vehicle '" + _vehicleName + "' is not defined");
		}
		foreach (KeyValuePair<string, DynamicProperties> pair in props.Classes)
		{
			Type type = Type.GetType("VP" + pair.Value.Values["class"]) ?? typeof(VehiclePart);
			VehiclePart part = (VehiclePart)Activator.CreateInstance(type);
			part.SetProperties(pair.Value);
			part.SetTag(pair.Key);
			part.SetParent(this);
			this.parts.Add(part);
		}
		foreach (VehiclePart part in this.parts)
		{
			string parentTag = part.GetParentPartTag();
			VehiclePart parent = this.findPart(parentTag);
			if (parent != null)
			{
				parent.AddChildPartTag(part.GetTag());
			}
		}
	}

	public static void Cleanup()
	{
		Vehicle.PropertyMap.Clear();
	}

	public string GetName()
	{
		return this.name;
	}

	public List<VehiclePart> GetParts()
	{
		return this.parts;
	}

	public bool HasParts
	{
		get { return this.parts.Count > 0; }
	}

	private VehiclePart findPart(string _tag)
	{
		return string.IsNullOrEmpty(_tag) ? null : this.parts.Find((VehiclePart _p) => _p.GetTag() == _tag);
	}

	private bool isSlotted(VehiclePart _part)
	{
		return _part.GetSlotType() != string.Empty;
	}

	/// <summary>
	/// Connects the parts to the model's transforms once the entity has its model.
	/// </summary>
	/// <summary>
	/// Where the rider's hands go: the handles of the steering part (null without one).
	/// </summary>
	public Transform GetLeftHandIK()
	{
		VPSteering steering = (VPSteering)this.parts.Find((VehiclePart _p) => _p is VPSteering);
		return (steering != null) ? steering.GetLeftHandIK() : null;
	}

	public Transform GetRightHandIK()
	{
		VPSteering steering = (VPSteering)this.parts.Find((VehiclePart _p) => _p is VPSteering);
		return (steering != null) ? steering.GetRightHandIK() : null;
	}

	public void InitPrefabConnections()
	{
		foreach (VehiclePart part in this.parts)
		{
			part.InitPrefabConnections();
		}
	}

	public void Update(float _dt)
	{
		foreach (VehiclePart part in this.parts)
		{
			part.Update(_dt);
		}
	}

	public ItemValue GetPartItemValueByTag(string _tag)
	{
		VehiclePart part = this.findPart(_tag);
		return (part != null) ? part.GetItemValue() : ItemValue.None;
	}

	public void SetPartInSlot(string _tag, ItemValue _itemValue)
	{
		VehiclePart part = this.findPart(_tag);
		if (part != null)
		{
			part.SetItemValue(_itemValue);
		}
	}

	/// <summary>
	/// Whether any slot holds a part item.
	/// </summary>
	public bool HasAnyParts()
	{
		return this.parts.Exists((VehiclePart _p) => this.isSlotted(_p) && !_p.GetItemValue().IsEmpty());
	}

	private VehiclePart battery()
	{
		return this.parts.Find((VehiclePart _p) => _p.GetSlotType() == cBatterySlot);
	}

	public bool HasBattery()
	{
		VehiclePart part = this.battery();
		return part != null && !part.IsBroken();
	}

	public bool HasSteering()
	{
		return this.parts.Exists((VehiclePart _p) => _p is VPSteering && !_p.IsBroken());
	}

	public bool HasStorage()
	{
		return this.parts.Exists((VehiclePart _p) => _p is VPStorage && !_p.IsBroken());
	}

	public float GetBatteryLevel()
	{
		VehiclePart part = this.battery();
		return (part != null && !part.GetItemValue().IsEmpty()) ? part.GetItemValue().Meta : 0f;
	}

	public float GetFuelLevel()
	{
		return this.FuelLevel;
	}

	/// <summary>
	/// The fuel as a fraction of the tank size its parts give.
	/// </summary>
	public float GetFuelNrm()
	{
		float tank = 0f;
		foreach (VehiclePart part in this.parts)
		{
			tank += AttributeBase.GetVal<AttributeVehicleTankSize>(part.GetItemValue(), 0f);
		}
		return (tank > 0f) ? Mathf.Clamp01(this.FuelLevel / tank) : 0f;
	}

	public int GetVehicleMaxDurability()
	{
		int total = 0;
		foreach (VehiclePart part in this.parts)
		{
			if (this.isSlotted(part))
			{
				total += part.GetItemValue().MaxUseTimes;
			}
		}
		return total;
	}

	/// <summary>
	/// The wear of all part items together.
	/// </summary>
	public int GetVehicleCurrentDurability()
	{
		int total = 0;
		foreach (VehiclePart part in this.parts)
		{
			if (this.isSlotted(part) && !part.GetItemValue().IsEmpty())
			{
				total += part.GetItemValue().UseTimes;
			}
		}
		return total;
	}

	public float GetVehicleDurabilityPercentage()
	{
		int max = this.GetVehicleMaxDurability();
		return (max > 0) ? 1f - (float)this.GetVehicleCurrentDurability() / max : 0f;
	}

	public int GetRepairAmountNeeded()
	{
		return this.GetVehicleCurrentDurability();
	}

	/// <summary>
	/// The average quality of the part items.
	/// </summary>
	public int GetVehicleQuality()
	{
		int total = 0, count = 0;
		foreach (VehiclePart part in this.parts)
		{
			if (this.isSlotted(part) && !part.GetItemValue().IsEmpty())
			{
				total += part.GetItemValue().Quality;
				count++;
			}
		}
		return (count > 0) ? total / count : 0;
	}

	/// <summary>
	/// Spends _amount of repair on the parts one after another.
	/// </summary>
	public void RepairParts(int _amount)
	{
		foreach (VehiclePart part in this.parts)
		{
			if (_amount <= 0)
			{
				break;
			}
			int before = part.GetItemValue().UseTimes;
			part.Repair(_amount);
			_amount -= before - part.GetItemValue().UseTimes;
		}
	}

	public Transform GetRootTransform()
	{
		return this.transform;
	}

	public List<string> GetParticleTransformPaths()
	{
		List<string> paths = new List<string>();
		foreach (VehiclePart part in this.parts)
		{
			string path = part.GetProperty("particle_transform");
			if (path != string.Empty)
			{
				paths.Add(path);
			}
		}
		return paths;
	}

	public void HandleVehicleAction(Action _action, float _value)
	{
		switch (_action)
		{
			case Action.SetBrakingPower:
				this.BrakingPower = _value;
				break;
			case Action.SetSteering:
				this.Steering = _value;
				break;
			case Action.SetMaxSteeringAngle:
				this.MaxSteeringAngle = _value;
				break;
			case Action.SetTraction:
				this.Traction = _value;
				break;
			case Action.SetDrag:
				this.Drag = _value;
				break;
		}
	}

	public void EmitEvent(Event _event)
	{
		foreach (VehiclePart part in this.parts)
		{
			VPSteering steering = part as VPSteering;
			if (steering != null)
			{
				steering.HandleEvent(_event);
			}
		}
	}

	public void EmitEvent(VPHeadlight.Event _event)
	{
		foreach (VehiclePart part in this.parts)
		{
			VPHeadlight headlight = part as VPHeadlight;
			if (headlight != null)
			{
				headlight.HandleEvent(_event);
			}
		}
	}

	/// <summary>
	/// The ignition starts or stops the engine; stopping it also puts the lights out.
	/// </summary>
	public void EmitEvent(VPIgnition.Event _event)
	{
		this.IsEngineOn = _event == VPIgnition.Event.On;
		if (!this.IsEngineOn)
		{
			this.EmitEvent(VPHeadlight.Event.Off);
		}
	}

	/// <summary>
	/// A part asks the battery for power (or charges it); the battery answers the part with
	/// PowerRemoved, PowerCharged or PowerDepleted.
	/// </summary>
	public void EmitEvent(VehiclePart _source, VehiclePart.Event _event, float _amount)
	{
		VehiclePart part = this.battery();
		VPBattery.Event answer = VPBattery.Event.PowerDepleted;
		if (part != null && !part.IsBroken() && !part.GetItemValue().IsEmpty())
		{
			ItemValue charge = part.GetItemValue();
			if (_event == VehiclePart.Event.ChargeBattery)
			{
				charge.Meta = Mathf.Min(100, charge.Meta + (int)_amount);
				answer = VPBattery.Event.PowerCharged;
			}
			else if (_event == VehiclePart.Event.DischargeBattery && charge.Meta >= _amount)
			{
				charge.Meta -= (int)_amount;
				answer = VPBattery.Event.PowerRemoved;
			}
		}
		if (_event == VehiclePart.Event.Broken)
		{
			return;
		}
		if (_source is VPHeadlight)
		{
			((VPHeadlight)_source).HandleEvent((VPHeadlight)_source, answer);
		}
		else if (_source is VPIgnition)
		{
			((VPIgnition)_source).HandleEvent((VPIgnition)_source, answer);
		}
	}

	public override string ToString()
	{
		return this.name;
	}
}
