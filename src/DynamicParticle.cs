/*
 * Base component that collects the effect components under its object once, in Awake. Each frame,
 * when Mode differs from the last applied mode, it hands every collected component to the matching
 * configureMode overload. The overloads do nothing here, so subclasses override the ones they
 * need. Components added after Awake are never seen.
 */
using UnityEngine;

public abstract class DynamicParticle : MonoBehaviour {

	#region members
	public enum ParticleMode {
		Undef,
		Off,
		Standby,
		Active,     // active state.
	}

	public ParticleMode Mode;
	/// <summary>
	/// Mode also starts as Undef, so nothing is applied until Mode is set to some other value.
	/// </summary>
	private ParticleMode _lastMode = ParticleMode.Undef;
	public float ThrusterForce;
	private ParticleEmitter[] m_emitters;
	private TrailRenderer[] m_trails;
	private Light[] m_lights;
	private AudioSource[] m_sounds;
	private ParticleSystem[] m_partsystems;
	#endregion members

	#region Unity callbacks
	protected DynamicParticle() {
	}

	protected virtual void Awake() {
		// Without the true flag these searches skip inactive children, but they include components
		// on this object itself.
		m_emitters = transform.GetComponentsInChildren<ParticleEmitter>();
		m_trails = transform.GetComponentsInChildren<TrailRenderer>();
		m_lights = transform.GetComponentsInChildren<Light>();
		m_sounds = transform.GetComponentsInChildren<AudioSource>();
		m_partsystems = transform.GetComponentsInChildren<ParticleSystem>();
	}

	protected virtual void Start() {

	}

	protected virtual void Update() {
		if (Mode != _lastMode) {
			for (int i = 0; i < m_emitters.Length; i++) {
				configureMode(Mode, m_emitters[i]);
			}

			for (int i = 0; i < m_trails.Length; i++) {
				configureMode(Mode, m_trails[i]);
			}
			for (int i = 0; i < m_lights.Length; i++) {
				configureMode(Mode, m_lights[i]);
			}
			for (int i = 0; i < m_sounds.Length; i++) {
				configureMode(Mode, m_sounds[i]);
			}
			for (int i = 0; i < m_partsystems.Length; i++) {
				configureMode(Mode, m_partsystems[i]);
			}
			// Recording the applied mode makes the overloads run once per change instead of every
			// frame.
			_lastMode = Mode;
		}
	}
	#endregion Unity callbacks

	#region Particle Mode

	protected virtual void configureMode(ParticleMode _emode, ParticleSystem _psystem) {
	}
	protected virtual void configureMode(ParticleMode _emode, ParticleEmitter _emitter) {
    }

	protected virtual void configureMode(ParticleMode _emode, TrailRenderer _trail) {

	}

	protected virtual void configureMode(ParticleMode _emode, Light _light) {

	}

	protected virtual void configureMode(ParticleMode _emode, AudioSource _audioSource) {

	}
	#endregion Particle Mode
}
