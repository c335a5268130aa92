// Stands in for Amplify Motion's effect base: a MonoBehaviour that keeps its settings and the cameras and objects registered with it; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class AmplifyMotionEffectBase : MonoBehaviour
{
	static readonly List<AmplifyMotionEffectBase> effects = new List<AmplifyMotionEffectBase>();
	static readonly HashSet<Component> cameraInstances = new HashSet<Component>();
	static readonly HashSet<Component> origins = new HashSet<Component>();

	public int QualityLevel;
	public LayerMask CullingMask = -1;
	public RenderTexture m_overlayRT;
	public float m_overlayZSpace;
	public Material m_fillMaterial;
	public Material m_skinnedFillMaterial;
	public readonly AmplifyMotion.WorkerThreadPool WorkerPool = new AmplifyMotion.WorkerThreadPool();
	readonly List<Camera> cameras = new List<Camera>();
	readonly Dictionary<GameObject, int> objectIds = new Dictionary<GameObject, int>();

	/// <summary>
	/// The first effect enabled and still enabled.
	/// </summary>
	public static AmplifyMotionEffectBase FirstInstance
	{
		get { return effects.Count > 0 ? effects[0] : null; }
	}

	/// <summary>
	/// The effect most recently enabled.
	/// </summary>
	public static AmplifyMotionEffectBase Instance
	{
		get { return effects.Count > 0 ? effects[effects.Count - 1] : null; }
	}

	public static AmplifyMotionEffectBase DefaultInstance
	{
		get { return FirstInstance; }
	}

	/// <summary>
	/// Registers a motion camera component (an AmplifyMotionCamera) with every effect.
	/// </summary>
	public static void AddInstance(Component _camera)
	{
		cameraInstances.Add(_camera);
		foreach (var effect in effects)
		{
			effect.AddCamera(_camera);
		}
	}

	public static void RemoveInstance(Component _camera)
	{
		cameraInstances.Remove(_camera);
	}

	/// <summary>
	/// Keeps a motion object (an AmplifyMotionObjectBase) that was disabled, so it is set up again.
	/// </summary>
	public static void AddOrigin(Component _obj)
	{
		origins.Add(_obj);
	}

	public void SetQualityLevel(int _level)
	{
		QualityLevel = _level;
	}

	public void RemoveCamera(Camera _camera)
	{
		cameras.Remove(_camera);
	}

	/// <summary>
	/// The id an object is drawn with in the velocity buffer: 1 to 254 in order of first request;
	/// 255 stays reserved for objects the camera does not see.
	/// </summary>
	public int FetchObjectId(GameObject _obj)
	{
		int id;
		if (!objectIds.TryGetValue(_obj, out id))
		{
			id = objectIds.Count % 254 + 1;
			objectIds.Add(_obj, id);
		}
		return id;
	}

	/// <summary>
	/// Motion blur is not drawn: the image is left as it is.
	/// </summary>
	public void PostProcess(RenderTexture _source, RenderTexture _destination)
	{
	}

	void AddCamera(Component _camera)
	{
		Camera cam = _camera.GetComponent<Camera>();
		if (cam != null && !cameras.Contains(cam))
		{
			cameras.Add(cam);
		}
	}

	protected virtual void OnEnable()
	{
		if (!effects.Contains(this))
		{
			effects.Add(this);
		}
		foreach (var c in cameraInstances)
		{
			AddCamera(c);
		}
	}

	protected virtual void OnDisable()
	{
		effects.Remove(this);
	}
}
