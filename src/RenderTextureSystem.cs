/*
 * A small stage that renders one object into a texture: a parent object holding a camera that
 * draws into RenderTex, an optional light and the target placed in front of the camera. SetTarget
 * stages a copy of an object, SetTargetNoCopy the object itself.
 */
using UnityEngine;

public class RenderTextureSystem
{
	public GameObject ParentGO;

	public GameObject CameraGO;

	public GameObject LightGO;

	public GameObject TargetGO;

	public RenderTexture RenderTex;

	public void Create(string _name, GameObject _target, Vector3 _targetPos, Vector3 _lightPos, Vector2i _size, bool _bCreateLight = true, float _scale = 1f)
	{
		ParentGO = new GameObject(_name);
		RenderTex = new RenderTexture(_size.x, _size.y, 24);
		CameraGO = new GameObject("Camera");
		CameraGO.transform.parent = ParentGO.transform;
		CameraGO.AddComponent<Camera>().targetTexture = RenderTex;
		if (_bCreateLight)
		{
			LightGO = new GameObject("Light");
			LightGO.transform.parent = ParentGO.transform;
			LightGO.transform.localPosition = _lightPos;
			LightGO.AddComponent<Light>();
		}
		SetTargetNoCopy(_target, _targetPos, false, _scale);
	}

	public void SetTarget(GameObject _target, Vector3 _targetPos, bool _bDestroyOld = false, float _scale = 1f)
	{
		SetTargetNoCopy(Object.Instantiate(_target), _targetPos, _bDestroyOld, _scale);
	}

	public void SetTargetNoCopy(GameObject _target, Vector3 _targetPos, bool _bDestroyOld = false, float _scale = 1f)
	{
		if (_bDestroyOld && TargetGO != null && TargetGO != _target)
		{
			Object.Destroy(TargetGO);
		}
		TargetGO = _target;
		TargetGO.transform.parent = ParentGO.transform;
		TargetGO.transform.localPosition = _targetPos;
		TargetGO.transform.localScale = Vector3.one * _scale;
	}

	public void SetEnabled(bool _enabled)
	{
		CameraGO.GetComponent<Camera>().enabled = _enabled;
	}

	public void RotateTarget(float _angle)
	{
		if (TargetGO != null)
		{
			TargetGO.transform.Rotate(Vector3.up, _angle);
		}
	}

	public void Cleanup()
	{
		if (ParentGO != null)
		{
			Object.Destroy(ParentGO);
		}
		ParentGO = null;
		CameraGO = null;
		LightGO = null;
		TargetGO = null;
		RenderTex = null;
	}
}
