/*
 * Describes one particle effect that can be sent over the network, and resolves it to a prefab
 * loaded from Resources. LoadParticleEffects must run first. It indexes every "p_"-prefixed
 * Transform under prefabs/ParticleEffects by the hash of its name with the prefix removed. The
 * name-based constructors store that same hash in id, so GetDynamicParticleEffect and IsAvailable
 * match by id alone. Read and Write carry id, position, colour and sound name, so a receiver can
 * look the prefab up again from id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ParticleEffect
{
    /// <summary>
    /// Only prefab names starting with this are indexed, and it is stripped before hashing.
    /// </summary>
    private const string cPrefix = "p_";
    public ParticleType type;
    public Vector3 pos;
    public Quaternion rot;
    public Color color;
    public Transform parentTransform;
    public float lightValue;
    public int id;
    public string soundName;
    public string debugName;

    public ParticleEffect() { }

    /// <summary>
    /// Base of the constructor chain. The other overloads reach it through the colour overload and
    /// then overwrite fields, so these defaults survive only where no later constructor sets them.
    /// </summary>
    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue)
    {
        type = _type;
        pos = _pos;
        lightValue = _lightValue;

        color = Color.white;
        rot = Quaternion.identity;
        parentTransform = null;
        id = 0;
        soundName = null;
    }

    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue, Color _color, Transform _parentTransform)
        : this(_type, _pos, _lightValue, _color)
    {
        parentTransform = _parentTransform;
    }

    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue, Color _color, string _soundName, Transform _parentTransform)
        : this(_type, _pos, _lightValue, _color)
    {
        parentTransform = _parentTransform;
        soundName = _soundName;
    }

    public ParticleEffect(string _name, Vector3 _pos, Quaternion _rot, float _lightValue, Color _color)
        : this(_name, _pos, _rot, _lightValue, _color, null, null)
    {
    }

    public ParticleEffect(string _name, Vector3 _pos, Quaternion _rot, float _lightValue, Color _color, string _soundName, Transform _parentTransform)
        : this(_name, _pos, _lightValue, _color, _soundName, _parentTransform, false)
    {
        rot = _rot;
    }

    /// <summary>
    /// Example: "smoke" gives id "smoke".GetHashCode(), the same key LoadParticleEffects stored for
    /// a prefab named "p_smoke". A null name gives id 0.
    /// </summary>
    public ParticleEffect(string _name, Vector3 _pos, float _lightValue, Color _color, string _soundName, Transform _parentTransform, bool _bCreateColliders)
        : this(ParticleType.Dynamic, _pos, _lightValue, _color)
    {
        id = _name != null ? _name.GetHashCode() : 0;
        debugName = _name;
        soundName = _soundName;
        parentTransform = _parentTransform;
    }

    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue, Color _color)
        : this(_type, _pos, _lightValue)
    {
        color = _color;
    }

    private static Dictionary<int, Transform> particlePrefabs = new Dictionary<int, Transform>();
    public static void LoadParticleEffects()
    {
        // Clearing first lets a repeated call rebuild the index instead of reporting every prefab
        // as a duplicate.
        particlePrefabs.Clear();
        var loadAll = Resources.LoadAll("prefabs/ParticleEffects", typeof(Transform));
        foreach (var prefab in loadAll)
        {
            var prefabName = ((Transform)prefab).gameObject.name;
            if (prefabName.StartsWith(cPrefix))
            {
                prefabName = prefabName.Substring(cPrefix.Length);
                // On a duplicate name the first prefab loaded is kept and later ones are only
                // logged.
                if (particlePrefabs.ContainsKey(prefabName.GetHashCode()))
                    Log.Error(string.Format("ParticleEffect '{0}' twice in Resources folder!", prefabName));
                else
                    particlePrefabs.Add(prefabName.GetHashCode(), (Transform)prefab);
            }
        }
    }

    public static Transform GetDynamicParticleEffect(ParticleEffect _pe)
    {
        Transform particleObject;
        if (particlePrefabs.TryGetValue(_pe.id, out particleObject))
        {
            return particleObject;
        }
        // Returns null when the index has no entry, including when LoadParticleEffects has not
        // run.
        Log.Error(string.Format("ParticleEffect '{0}' not found in Resources folder!", _pe.debugName));
        return null;
    }

    public static bool IsAvailable(string _name)
    {
        return particlePrefabs.ContainsKey(_name.GetHashCode());
    }

    /// <summary>
    /// Fields are read in the order Write puts them, so both must change together. An empty string
    /// read back becomes null, the form Write uses for no sound.
    /// </summary>
    public void Read(BinaryReader _br)
    {
        this.id = _br.ReadInt32();
        this.pos = NetworkUtils.ReadVector3(_br);
        this.color = NetworkUtils.ReadColor32(_br);
        this.soundName = _br.ReadString();
        if (this.soundName == string.Empty)
            this.soundName = null;
    }

    public void Write(BinaryWriter _bw)
    {
        _bw.Write(this.id);
        NetworkUtils.Write(_bw, this.pos);
        NetworkUtils.WriteColor32(_bw, this.color);
        _bw.Write(this.soundName != null ? this.soundName : string.Empty);
    }
}
