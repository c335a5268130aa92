/*
 * Drives the 3D archetype preview shown in a UI texture. Init creates an ArchetypePreviewUtility
 * sized to the texture and keeps its scene hidden until OnOpen. Drag pans or orbits the camera and
 * light, and scroll zooms. Each of these stores the resulting camera and light transforms in the
 * initial* fields, and UpdateSelectedArchetype reapplies them after regenerating the model. Update
 * keeps the camera's orthographic size at initialOrthographicSize while that is nonzero. OnClose
 * sets it to 0, which stops that.
 */
using System.IO;
using System.Linq;
using UMA;
using UnityEngine;

public class XUiC_ArchetypePreviewWindow : XUiController
{
	private XUiV_Texture renderTexture;

	private XUiController confirmButton;

	public ArchetypePreviewUtility archetypePreview;

	private XUiC_ArchetypesWindowGroup windowGroupController;

	private bool needReload;

	private string playerProfile;

	/// <summary>
	/// Set once in Init from the utility's camera.
	/// </summary>
	private float orthoSize;

	private UnityEngine.Vector3 initialPosition;

	/// <summary>
	/// Zero means that no size is being enforced. Nonzero values stay within 0.1 to 1.
	/// </summary>
	private float initialOrthographicSize;

	private UnityEngine.Vector3 initialPositionRelative;

	private Quaternion initialRotation;

	private UnityEngine.Vector3 initialPositionRelativeLight;

	private Quaternion initialRotationLight;

	public override void Init()
	{
		base.Init();
		renderTexture = (XUiV_Texture)GetChildById("playerRenderTexture").ViewComponent;
		renderTexture.UpdateData();
		confirmButton = GetChildById("buttonConfirmBottom");
		if (confirmButton != null)
		{
			// The "buttonConfirmBottom" button here toggles clothing on the preview.
			confirmButton.OnPress += buttonToggleEquipment_OnPress;
		}
		XUiController childById = GetChildById("buttonSetPlayer");
		if (childById != null)
		{
			childById.OnPress += buttonSetPlayer_OnPress;
		}
		windowGroupController = windowGroup.Controller as XUiC_ArchetypesWindowGroup;
		archetypePreview = new ArchetypePreviewUtility(renderTexture.Size);
		renderTexture.Texture = archetypePreview.RenderTexture;
		orthoSize = archetypePreview.RenderCamera.orthographicSize;
		// The render scene stays inactive until OnOpen switches it on.
		archetypePreview.RenderTextureSystem.ParentGO.SetActive(value: false);
	}

	private void buttonSetPlayer_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		ReloadData();
	}

	public void ReloadData()
	{
		WorldStaticData.Cleanup("archetype_preview_window");
		ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes"), Archetype.ArchetypeBundle.None);
		// Optional bundle files are loaded only when their .xml exists. The base "archetypes" file
		// is always loaded.
		if (File.Exists(Utils.GetGameDir("archetypes") + "archetypes_preorder.xml"))
		{
			ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_preorder"), Archetype.ArchetypeBundle.Preorder);
		}
		if (File.Exists(Utils.GetGameDir("archetypes") + "archetypes_dlc1.xml"))
		{
			ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_dlc1"), Archetype.ArchetypeBundle.DLC1);
		}
		if (File.Exists(Utils.GetGameDir("archetypes") + "archetypes_dlc2.xml"))
		{
			ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_dlc2"), Archetype.ArchetypeBundle.DLC2);
		}
		if (File.Exists(Utils.GetGameDir("archetypes") + "archetypes_dlc3.xml"))
		{
			ArchetypesFromXml.Load(new XmlFile(Utils.GetGameDir("archetypes"), "archetypes_dlc3"), Archetype.ArchetypeBundle.DLC3);
		}
		// This re-fetches the selection by name so it matches the reloaded data. SelectedArchetype
		// must be non-null here, because its Name is read.
		XUiC_ArchetypesWindowGroup.SelectedArchetype = Archetypes.Instance.GetArchetype(XUiC_ArchetypesWindowGroup.SelectedArchetype.Name).Clone();
		windowGroup.Controller.SetAllChildrenDirty();
		if (windowGroupController != null)
		{
			initialPositionRelative = archetypePreview.RenderCamera.transform.localPosition;
			initialRotation = archetypePreview.RenderCamera.transform.localRotation;
			initialPositionRelativeLight = archetypePreview.RenderTextureSystem.LightGO.transform.localPosition;
			initialRotationLight = archetypePreview.RenderTextureSystem.LightGO.transform.localRotation;
			initialOrthographicSize = archetypePreview.RenderCamera.orthographicSize;
			// Keeps the size within 0.1 to 1. For example, 1.4 becomes 1 and 0.05 becomes 0.1.
			initialOrthographicSize = Mathf.Max(initialOrthographicSize, 0.1f);
			initialOrthographicSize = Mathf.Min(initialOrthographicSize, 1f);
			// The current camera and light transforms are stored first, so the regenerated preview
			// keeps the current view.
			windowGroupController.RegeneratePreview();
		}
	}

	private void buttonToggleEquipment_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		if (archetypePreview != null)
		{
			archetypePreview.ShowClothing = !archetypePreview.ShowClothing;
			archetypePreview.GeneratePreview(XUiC_ArchetypesWindowGroup.SelectedArchetype);
		}
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		string profileName = ProfileSDF.CurrentProfileName();
		// The preview is rebuilt whenever the active profile name differs from the last one used.
		// The texture is reassigned in case the utility replaced it.
		if (profileName != playerProfile)
		{
			archetypePreview.GeneratePreview(profileName);
			renderTexture.Texture = archetypePreview.RenderTexture;
			playerProfile = profileName;
		}
		// While a size is stored, this pins the camera to it every frame.
		if (initialOrthographicSize != 0f && archetypePreview.RenderCamera.orthographicSize != initialOrthographicSize)
		{
			archetypePreview.RenderCamera.orthographicSize = initialOrthographicSize;
		}
	}

	protected override void OnDragged(OnDragEventArgs _e)
	{
		base.OnDragged(_e);
		float x = _e.MousePositionDelta.x;
		float y = _e.MousePositionDelta.y;
		// Drag does nothing until the preview has a RotateTable.
		if (!(archetypePreview.RotateTable != null))
		{
			return;
		}
		if (UnityEngine.Input.GetMouseButton(0))
		{
			// Left-button drag pans the camera by 0.001 units per UI unit of movement, so a
			// 50-unit drag moves it 0.05.
			archetypePreview.RenderCamera.transform.localPosition -= new UnityEngine.Vector3(x * 0.001f, y * 0.001f, 0f);
		}
		if (UnityEngine.Input.GetMouseButton(1))
		{
			// Right-button drag orbits the camera and light together about the world up axis
			// through targetPosition, by x degrees. Because they move together, the lighting stays
			// fixed relative to the view.
			archetypePreview.RenderCamera.transform.RotateAround(archetypePreview.targetPosition, UnityEngine.Vector3.up, x);
			archetypePreview.RenderTextureSystem.LightGO.transform.RotateAround(archetypePreview.targetPosition, UnityEngine.Vector3.up, x);
		}
		// The new view is stored so that UpdateSelectedArchetype restores it after a regeneration.
		initialPositionRelative = archetypePreview.RenderCamera.transform.localPosition;
		initialRotation = archetypePreview.RenderCamera.transform.localRotation;
		initialPositionRelativeLight = archetypePreview.RenderTextureSystem.LightGO.transform.localPosition;
		initialRotationLight = archetypePreview.RenderTextureSystem.LightGO.transform.localRotation;
	}

	private void button_face_OnPress()
	{
		// Aims the camera at the model's "Eye" child with a tight 0.3 size, then stores the
		// transforms.
		Transform eye = archetypePreview.TargetTransform.FindInChilds("Eye");
		archetypePreview.RenderCamera.transform.LookAt(eye);
		archetypePreview.RenderCamera.orthographicSize = 0.3f;
		initialPositionRelative = archetypePreview.RenderCamera.transform.localPosition;
		initialRotation = archetypePreview.RenderCamera.transform.localRotation;
		initialPositionRelativeLight = archetypePreview.RenderTextureSystem.LightGO.transform.localPosition;
		initialRotationLight = archetypePreview.RenderTextureSystem.LightGO.transform.localRotation;
	}

	private void button_entire_OnPress()
	{
		// Aims the camera at the "Body" child with the widest allowed size, 1, then stores the
		// transforms.
		Transform body = archetypePreview.TargetTransform.FindInChilds("Body");
		archetypePreview.RenderCamera.transform.LookAt(body);
		archetypePreview.RenderCamera.orthographicSize = 1f;
		initialPositionRelative = archetypePreview.RenderCamera.transform.localPosition;
		initialRotation = archetypePreview.RenderCamera.transform.localRotation;
		initialPositionRelativeLight = archetypePreview.RenderTextureSystem.LightGO.transform.localPosition;
		initialRotationLight = archetypePreview.RenderTextureSystem.LightGO.transform.localRotation;
	}

	protected override void OnScrolled(OnScrollEventArgs _e)
	{
		base.OnScrolled(_e);
		Camera renderCamera = archetypePreview.RenderCamera;
		float orthographicSize = renderCamera.orthographicSize;
		// A negative delta widens the view by 0.05, and any other delta, including 0, narrows it
		// by 0.05.
		float sizeStep = ((!(_e.Delta < 0f)) ? (-0.05f) : 0.05f);
		renderCamera.orthographicSize = orthographicSize + sizeStep;
		// The result is clamped to 0.1 to 1. For example, 0.98 widened by 0.05 becomes 1.
		archetypePreview.RenderCamera.orthographicSize = Mathf.Max(archetypePreview.RenderCamera.orthographicSize, 0.1f);
		archetypePreview.RenderCamera.orthographicSize = Mathf.Min(archetypePreview.RenderCamera.orthographicSize, 1f);
		// The size is stored so that Update keeps enforcing the zoom.
		initialOrthographicSize = archetypePreview.RenderCamera.orthographicSize;
	}

	public void UpdateDna(int index, float value)
	{
		// Writes one humanoid DNA value by index. It then marks the shape dirty and calls Dirty so
		// the avatar is rebuilt with the new value.
		UMADnaHumanoid dna = archetypePreview.umaDynamicAvatar.umaData.GetDna<UMADnaHumanoid>();
		dna.SetValue(index, value);
		archetypePreview.umaDynamicAvatar.umaData.isShapeDirty = true;
		archetypePreview.umaDynamicAvatar.umaData.Dirty();
	}

	public void UpdateSelectedArchetype()
	{
		XUiC_ArchetypesWindowGroup xUiC_ArchetypesWindowGroup = windowGroup.Controller as XUiC_ArchetypesWindowGroup;
		if (xUiC_ArchetypesWindowGroup != null)
		{
			// The model is regenerated first, and then the stored size and transforms are
			// reapplied so the user's view survives the switch.
			archetypePreview.GeneratePreview(XUiC_ArchetypesWindowGroup.SelectedArchetype);
			archetypePreview.RenderCamera.orthographicSize = initialOrthographicSize;
			archetypePreview.RenderCamera.transform.localPosition = initialPositionRelative;
			archetypePreview.RenderCamera.transform.localRotation = initialRotation;
			archetypePreview.RenderTextureSystem.LightGO.transform.localPosition = initialPositionRelativeLight;
			archetypePreview.RenderTextureSystem.LightGO.transform.localRotation = initialRotationLight;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// The profile name is recorded here so that Update does not generate the preview a second
		// time on the first frame.
		playerProfile = ProfileSDF.CurrentProfileName();
		archetypePreview.GeneratePreview(playerProfile);
		renderTexture.Texture = archetypePreview.RenderTexture;
		archetypePreview.RenderTextureSystem.ParentGO.SetActive(value: true);
	}

	public override void OnClose()
	{
		base.OnClose();
		archetypePreview.Cleanup();
		archetypePreview.RenderTextureSystem.ParentGO.SetActive(value: false);
		// Resetting the size to 0 turns off the per-frame size pinning in Update until a size is
		// stored again.
		initialOrthographicSize = 0f;
	}

	public override bool AlwaysUpdate()
	{
		return windowGroup.isShowing;
	}
}
