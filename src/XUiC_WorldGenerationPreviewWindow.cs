/*
 * Drives a world-generation preview window: a seed typed by the user, or taken from the game name,
 * is hashed into an integer, and the rule set and biome generator are rebuilt for it. GenerateMap
 * then reads the size field and draws a square of cells around the origin. The terrain surface is
 * a grid component on a preview object. Paths, lots and caves are drawn as GL lines by renderers
 * attached to the render-texture camera, and lots also get clickable prefab-name labels. SetSeed
 * must run before GenerateMap, because the cell queries read RWGCore.Instance. Dragging pans or
 * rotates the preview object, scrolling changes the camera's field of view, and closing clears the
 * generator singletons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RWG2;
using RWG2.Enumerations;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.PathGenerators.ControlPoints;
using RWG2.Rules;
using RWG2.Rules.Actions;
using RWG2.Rules.Behavior;
using UnityEngine;
using Plane = UnityEngine.Plane;
public class XUiC_WorldGenerationPreviewWindow : XUiController
{
	/// <summary>
	/// Unity calls OnMouseOver and OnMouseExit only for objects with a collider, so these handlers
	/// fire through the trigger BoxCollider that CreateLotNetwork adds to each label.
	/// </summary>
	public class PrefabNameHandler : MonoBehaviour
	{
		private TextMesh textMesh;
		private void Awake()
		{
			textMesh = transform.GetComponent<TextMesh>();
		}
		private void OnMouseOver()
		{
			SetHover(true);
		}
		private void OnMouseExit()
		{
			SetHover(false);
		}
		/// <summary>
		/// Moves the label to layer 11 while the cursor is over it and to layer 0 when it leaves.
		/// The change happens only when Awake found a TextMesh on the object.
		/// </summary>
		private void SetHover(bool isOver)
		{
			if(textMesh != null)
			{
				if(isOver)
				{
					gameObject.layer = 11;
				}
				else
				{
					gameObject.layer = 0;
				}
			}
		}
	}
	private GameObject previewGameObject;
	private XUiV_Texture previewTexture;
	private XUiV_Label spinnerLabel;
	private XUiV_Label spinnerLabelSurface;
	private float orbitDistanceBeginMap;
	private Vector3 cameraPosBeginMap;
	private float orbitDistanceEndMap;
	private Vector3 cameraPosEndMap;
	private Quaternion cameraRotEndMap;
	private Vector3 worldPosBeginMap;
	private Quaternion worldRotBeginMap;
	
	private Camera mapCamera;
	private Material m_GLMaterial;
	private Mesh surfaceMesh;
	private Mesh surfaceMeshLower;
	private XUiController SlotGroupList;
	private XUiC_TextInput SeedInput;
	private XUiC_TextInput SizeInput;
	private XUiV_Button MenuButton;
	private XUiController btnGeneratePreview;
	/// <summary>
	/// This is the grid radius in cells, always clamped to 1..5 before use. A value of 3 covers x
	/// and y from -3 to 3, which is 7×7 = 49 cells.
	/// </summary>
	private int mapSize = 1;
	private Vector2i captureCellDelta = Vector2i.zero;
	/// <summary>
	/// Multiplies every world coordinate before it is drawn or placed, so 1000 world units become
	/// 100 preview units.
	/// </summary>
	private float previewScale = 0.1f;
	/// <summary>
	/// Maps a biome name to its cell count. Each entry is divided by totalBiomesCount to give the
	/// percentages shown in the SlotGroupList labels.
	/// </summary>
	public Dictionary<string, int> BiomeCounts = new Dictionary<string, int>();
	private int totalBiomesCount;
	private int m_iSeed;
	public RenderTextureSystem RenderTextureSystem = new RenderTextureSystem();

	public int Seed
	{
		get { return m_iSeed; }
		set { m_iSeed = value;}
	}

	public XUiC_WorldGenerationPreviewWindow()
	{
	}

	public override void Init()
	{
		base.Init();
		SeedInput = (XUiC_TextInput)this.GetChildById("seedInput");
		SeedInput.OnSubmitHandler += seedInput_OnSubmitHandler;
		SizeInput = (XUiC_TextInput)this.GetChildById("mapSizeInput");
		SizeInput.OnSubmitHandler += sizeInput_OnSubmitHandler;

		MenuButton = (XUiV_Button)this.parent.GetChildById("cmdClose").ViewComponent;
		MenuButton.Controller.OnPress += new XUiEvent_OnPressEventHandler(MenuButton_OnPress);
		this.spinnerLabel = (XUiV_Label)this.GetChildById("spinnerLabel").ViewComponent;
		this.spinnerLabelSurface = (XUiV_Label)this.GetChildById("spinnerLabelSurface").ViewComponent;
		XUiController generateButton = this.GetChildById("btnGeneratePreview");
		if (generateButton != null)
		{
			this.btnGeneratePreview = generateButton;
			this.btnGeneratePreview.OnPress += btnGeneratePreview_OnPress;
		}
		XUiController textureView = this.GetChildById("textureView");
		if (textureView != null)
		{
			this.previewTexture = (XUiV_Texture)textureView.ViewComponent;
		}

		if (this.previewGameObject == null)
		{
			this.previewGameObject = new GameObject("preview_TAG");
		}

		// The render-texture system is created only the first time. Later Init calls retarget the
		// existing camera rig at the preview object, with a depth offset of 20000 × 0.1 = 2000
		// instead of 1000.
		if (this.RenderTextureSystem.ParentGO == null)
		{
		  this.RenderTextureSystem.Create("RenderTextureSystem", previewGameObject, new Vector3(0, -32f, 10000f * previewScale), new Vector3(0, 0, 3), this.previewTexture.Size, false, 1f);
			// Tilts the preview root -90° about X.
			this.previewGameObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
		}
		else
		{
		  this.RenderTextureSystem.SetTarget(previewGameObject, new Vector3(0, -32f, 20000f * previewScale), true, 1f);
		}

		// Rendering stays off until a map is generated or the window reopens with existing
		// content, so the camera does not draw an empty scene.
		this.RenderTextureSystem.SetEnabled(false);

		this.SlotGroupList = this.GetChildById("SlotGroupList");
		// This material is later given to all three GL renderer types in GeneratePreview; every
		// line pass in OnPostRender binds it with SetPass(0).
		m_GLMaterial = (Material)Resources.Load("Materials/Lines Multi", typeof(Material));
		surfaceMesh = new Mesh();
		surfaceMeshLower= new Mesh();
	}

	// A new sge has ben typed or a hidden submit has been called
	private void sizeInput_OnSubmitHandler(XUiController _sender, string _text)
	{
		// The seed comes from a stable hash of the seed field's text, so the same text gives the
		// same seed every time.
		this.SetSeed(this.SeedInput.Text.GetStableHashCode());
		GenerateMap();
	}

	 // A new sge has ben typed or a hidden submit has been called
	 void seedInput_OnSubmitHandler(XUiController _sender, string _text)
	{
		this.SetSeed(this.SeedInput.Text.GetStableHashCode());
		GenerateMap();
	}

	private void MenuButton_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		GameManager.Instance.windowManager.Close("windowWorldGenerationpreview");
		GameManager.Instance.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
	}

	private void btnGeneratePreview_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		this.SetSeed(this.SeedInput.Text.GetStableHashCode());
		GenerateMap();
	}

	/// <summary>
	/// Children of the preview object exist only after CreateLotNetwork has built prefab labels. If
	/// they exist, an earlier preview is still in place, so the spinners are hidden and rendering
	/// resumes. Otherwise the spinners stay shown until a map is generated.
	/// </summary>
	public override void OnOpen()
	{
		base.OnOpen();
		if (this.previewGameObject != null && this.previewGameObject.transform.childCount > 0)
		{
			spinnerLabel.IsVisible = false;
			spinnerLabelSurface.IsVisible = false;
			this.RenderTextureSystem.SetEnabled(true);

		}
		else
		{
			spinnerLabel.IsVisible = true;
			spinnerLabelSurface.IsVisible = true;
		}
		// Resets the inputs to size 3 and the game's name as seed, then hashes that name. The
		// generator is rebuilt, but nothing is drawn until a submit or button press calls
		// GenerateMap.
		this.SizeInput.Text = "3";
		this.SeedInput.Text = GamePrefs.GetString(EnumGamePrefs.GameName);
		SetSeed(SeedInput.Text.GetStableHashCode());
	}

	/// <summary>
	/// Clears any previous core's cache and its singleton, then unloads and reloads the rules from
	/// the editor XML before building a biome generator for the new seed. This order keeps cells
	/// cached under an old seed from being read after the seed changes.
	/// </summary>
	public void SetSeed(int seed)
	{

		if (RWGCore.Instance != null)
		{
			RWGCore.Instance.ClearCache();
			RWGCore.Instance = null;
		}

		RulesFromXml.Cleanup();
		RulesFromXml.Load(new XmlFile("RWGEditor/_Editor_Files/RWGEditor"));
		RWGBiomeGenerator rwg = new RWGBiomeGenerator(seed, new RWGPrefabDecorator(null), true);

		Seed = seed;

	}

	public void GenerateMap()
	{

		spinnerLabel.IsVisible = false;
		spinnerLabelSurface.IsVisible = false;
		this.RenderTextureSystem.SetEnabled(true);
		this.previewTexture.Texture = this.RenderTextureSystem.RenderTex;

		// A failed parse leaves 0. The displayed text is clamped before GeneratePreview clamps
		// again, so "abc" shows and uses 1, and "9" shows and uses 5.
		int newMapSize = 0;
		int.TryParse(SizeInput.Text, out newMapSize);
		this.SizeInput.Text = Mathf.Clamp(newMapSize, 1, 5).ToString();
		GeneratePreview(newMapSize);

	}

	  public void GeneratePreview (int _worldSize)
  {
	  this.mapSize = Mathf.Clamp (_worldSize, 1, 5);

	  if (mapCamera == null)
	  {
		  mapCamera = this.RenderTextureSystem.CameraGO.GetComponent<Camera>();
	  }
	  // Without a camera none of the GL renderers can be attached, so the preview is left undrawn.
	  if (mapCamera == null)
	  {
		  return;
	  }
		
		mapCamera.farClipPlane = 20000f;

		// The renderers use static material fields, so these must be set before any OnPostRender
		// runs.
		GLPathRenderer.material = m_GLMaterial;
		GLCaveRenderer.material = m_GLMaterial;
		GLLotRenderer.material = m_GLMaterial;

		// The surface grid is built first, then paths, lots and caves; each step rebuilds its own
		// renderer's list from the current RWGCore cells.
		CreateCombinedMesh ();
	  CreatePathNetwork();
	  CreateLotNetwork ();
	  CreateCaveNetwork();

  }

  void CreateCombinedMesh ()
  {
    if(previewGameObject != null)
    {
      RWGSurfaceCreator surfaceCreator = previewGameObject.GetComponent<RWGSurfaceCreator> ();
      if (surfaceCreator == null)
      {
        surfaceCreator = previewGameObject.AddComponent<RWGSurfaceCreator> ();
      }
      if (surfaceCreator != null)
      {
        surfaceCreator.CreateGrid (mapSize);
      }
    }
    
    this.previewTexture.Texture = this.RenderTextureSystem.RenderTex;

    // Pairs the BiomeCounts keys, in enumeration order, with SlotGroupList children at the same
    // index. Keys beyond the number of children get no label, and non-label children are skipped
    // while the index still advances.
    if (this.SlotGroupList != null)
    {
      List<XUiController> itemControllers = this.SlotGroupList.Children;
      int count = 0;
      foreach (string key in BiomeCounts.Keys)
      {
        if (count < itemControllers.Count)
        {
          if (itemControllers[count].ViewComponent is XUiV_Label)
          {
            XUiV_Label xuivLabel = itemControllers[count].ViewComponent as XUiV_Label;
            // For example, 25 cells out of a 200 total gives 0.125, shown as "key:12.50%".
            float percent = (float)BiomeCounts[key] / (float)totalBiomesCount;
            xuivLabel.Text = string.Format ("{0}:{1}%", key, (percent * 100f).ToString ("F2"));
            // Scans every biome definition for one whose name equals the key and colors the label
            // with it. If no definition matches, the label keeps its previous color.
            foreach (byte bkey in RWGCore.Instance.BiomeDefinitions.Keys)
            {
              if (RWGCore.Instance.BiomeDefinitions[bkey].m_sBiomeName == key)
              {
                xuivLabel.Color = numberToColor (RWGCore.Instance.BiomeDefinitions[bkey].m_uiColor);
              }
            }

          }
        }
        count++;
      }
    }

  }

  void CreateCaveNetwork()
  {

	  // The renderer is attached to the camera object because OnPostRender is only invoked on
	  // components of a camera. GetComponent first means repeated previews reuse a single
	  // renderer.
	  GLCaveRenderer glRenderer = mapCamera.gameObject.GetComponent<GLCaveRenderer>();
	  if (glRenderer == null)
	  {
		  glRenderer = mapCamera.gameObject.AddComponent<GLCaveRenderer>();
	  }
	  if (glRenderer == null)
	  {
		  return;
	  }

	  // A new list replaces the old one, so caves from a previous preview are dropped rather than
	  // accumulated.
	  glRenderer.PathList = new List<RWG2.PathGenerators.CaveAbstract>();
	  
	  glRenderer.Scale = previewScale;
	  glRenderer.worldTransform = this.previewGameObject.transform;

	  for (int x = -mapSize; x <= mapSize; x++)
	  {
		  for (int y = -mapSize; y <= mapSize; y++)
		  {
			  GeneratePreview_CreateCave(glRenderer, x, y);
		  }
	  }
  }

  void CreatePathNetwork()
  {

	  GLPathRenderer glRenderer = mapCamera.gameObject.GetComponent<GLPathRenderer>();
	  if (glRenderer == null)
	  {
		  glRenderer = mapCamera.gameObject.AddComponent<GLPathRenderer>();
	  }
	  if (glRenderer == null)
	  {
		  return;
	  }

	  glRenderer.PathList = new List<RWG2.PathGenerators.PathAbstract>();
	  
	  glRenderer.Scale = previewScale;
	  glRenderer.worldTransform = this.previewGameObject.transform;

	  for (int x = -mapSize; x <= mapSize; x++)
	  {
		  for (int y = -mapSize; y <= mapSize; y++)
		  {
			  GeneratePreview_CreatePath(glRenderer, x, y);
		  }
	  }
  }

	void CreateLotNetwork()
	{

		GLLotRenderer glRenderer = mapCamera.gameObject.GetComponent<GLLotRenderer>();
		if (glRenderer == null)
		{
			glRenderer = mapCamera.gameObject.AddComponent<GLLotRenderer>();
		}
		if (glRenderer == null)
		{
			return;
		}

		glRenderer.Lots = new List<HubCell.Lot>();

		glRenderer.Scale = previewScale;
		glRenderer.worldTransform = this.previewGameObject.transform;

		// The child count is read once and index 0 is destroyed each time, because
		// DestroyImmediate detaches a child at once and shifts the remaining children down.
		int childCount = previewGameObject.transform.childCount;

		for (int c = 0; c < childCount; ++c)
		{
			UnityEngine.Object.DestroyImmediate(previewGameObject.transform.GetChild(0).gameObject);
		}

		for (int x = -mapSize; x <= mapSize; x++)
		{
			for (int y = -mapSize; y <= mapSize; y++)
			{
				GeneratePreview_CreateLot(glRenderer, x, y);
			}
		}

		// add textmesh
		for (int i = 0; i < glRenderer.Lots.Count; i++)
		{
			GameObject go = new GameObject(glRenderer.Lots[i].PrefabName);
			go.transform.parent = (previewGameObject.transform);
			// previewScale × 5 gives a label scale of 0.5, and the 90° X rotation lays the text
			// flat under the preview root's tilt.
			go.transform.localScale = new Vector3(previewScale * 5f, previewScale * 5f, previewScale * 5f);
			go.transform.localRotation = Quaternion.Euler(90f, 0, 0);
			// The height is measured from the terrain generator's base height, then scaled. For
			// example, a lot at 70 with base 60 sits at 1.0, and the label is lifted 0.25 above
			// it.
			float height = (glRenderer.Lots[i].Height - RWGRules.Instance.CurrentTerrainGenerator.BaseHeight) * previewScale;
			go.transform.localPosition = new Vector3(glRenderer.Lots[i].Area.center.x * previewScale, height + 0.25f, glRenderer.Lots[i].Area.center.y * previewScale);
			if (glRenderer.Lots[i].Area.width == 0 || glRenderer.Lots[i].Area.height == 0)
			{
				Debug.Log("Lot size is 0");
			}
			go.layer = 11;
			BoxCollider boxCollider = go.AddComponent<BoxCollider>();
			// The collider is sized in the label's local units, so after the 0.5 scale it covers
			// half the lot's width and height. It is a trigger so it only catches mouse hover.
			boxCollider.size = new Vector3(glRenderer.Lots[i].Area.width, glRenderer.Lots[i].Area.height, 0.01f);
			boxCollider.isTrigger = true;
			PrefabNameHandler pnh = go.AddComponent<PrefabNameHandler>();

			TextMesh textMesh = go.AddComponent<TextMesh>();
			textMesh.alignment = TextAlignment.Center;
			textMesh.fontSize = 60;
			textMesh.color = Color.white;
			textMesh.text = glRenderer.Lots[i].PrefabName;
		}
	}

	/// <summary>
	/// Collects hub path nodes from every cell in the grid into GLNodeRenderer, using the same
	/// reuse-or-add pattern as the other renderers.
	/// </summary>
	void CreateHatchNetwork()
	{

		GLNodeRenderer glRenderer = mapCamera.gameObject.GetComponent<GLNodeRenderer>();
		if (glRenderer == null)
		{
			glRenderer = mapCamera.gameObject.AddComponent<GLNodeRenderer>();
		}
		if (glRenderer == null)
		{
			return;
		}

		glRenderer.Scale = previewScale;
		glRenderer.worldTransform = this.previewGameObject.transform;
		glRenderer.PathNodes = new List<HubCell.HubPathNode>();

		for (int x = -mapSize; x <= mapSize; x++)
		{
			for (int y = -mapSize; y <= mapSize; y++)
			{
				GeneratePreview_CreatePathNodes(glRenderer, x, y);
			}
		}
	}

	void GeneratePreview_CreatePathNodes(GLNodeRenderer glRenderer, int x, int y)
	{
		HubCell cell = RWGCore.Instance.GetBiomeCellByGridPos(new Vector2i(x, y));
		// A cell whose node array is null contributes nothing.
		if (cell.HubPathNodeData.HubPathNodes != null)
		{
			for (int i = 0; i < cell.HubPathNodeData.HubPathNodes.Length; i++)
			{
				glRenderer.PathNodes.Add(cell.HubPathNodeData.HubPathNodes[i]);
			}
		}
	}

	void GeneratePreview_CreateCave(GLCaveRenderer glRenderer, int x, int y)
	{
		// Captures the seed at entry and stops adding once m_iSeed differs. This keeps the loop
		// from mixing results from two seeds if the seed changes while it runs.
		int seed = m_iSeed;
		HubCell cell = RWGCore.Instance.GetBiomeCellByGridPos(new Vector2i(x, y));
		for (int i = 0; i < cell.caves.Count; i++)
		{
			glRenderer.PathList.AddRange(cell.caves[i].GetCavePaths());
			if (m_iSeed != seed)
			{
				break;
			}
		}
	}

	void GeneratePreview_CreateLot(GLLotRenderer glRenderer, int x, int y)
	{
		int seed = m_iSeed;
		HubCell cell = RWGCore.Instance.GetBiomeCellByGridPos(new Vector2i(x, y));
		for (int i = 0; i < cell.lots.Count; i++)
		{
			glRenderer.Lots.Add(cell.lots[i]);
			if (m_iSeed != seed)
			{
				break;
			}
		}
	}

	void GeneratePreview_CreatePath(GLPathRenderer glRenderer, int x, int y)
	{
		int seed = m_iSeed;
		HubCell cell = RWGCore.Instance.GetBiomeCellByGridPos(new Vector2i(x, y));
		for (int i = 0; i < cell.Paths.Count; i++)
		{
			glRenderer.PathList.Add(cell.Paths[i]);
			if (m_iSeed != seed)
			{
				break;
			}
		}
	}
			
	/// <summary>
	/// Draws each cave path as magenta line segments between consecutive points. The points are
	/// full 3D values, scaled and then transformed by the preview root's matrix.
	/// </summary>
	public class GLCaveRenderer : MonoBehaviour
	{
		public static Material material;
		public List<CaveAbstract> PathList;
		public Color PathColor;
		public float Scale;
		public Transform worldTransform;
		void OnPostRender ()
		{
			if (PathList.Count == 0)
				return;

			// Multiplying by the preview root's local-to-world matrix makes the lines follow the
			// drag panning and rotation applied in OnDragged.
			GL.MultMatrix(worldTransform.localToWorldMatrix);

			for (int i = 0; i < PathList.Count; i++)
			{
				GL.Begin (GL.LINES);
		
				material.SetPass (0);
				GL.Color (Color.magenta);
				// Each consecutive point pair becomes one segment, so a path with n points draws
				// n-1 segments, and one with fewer than two points draws nothing.
				for (int j = 0; j < PathList[i].Points.Count - 1; j++)
				{
					GL.Vertex3 (PathList[i].Points[j].Point.x * Scale, PathList[i].Points[j].Point.y * Scale, PathList[i].Points[j].Point.z * Scale);
					GL.Vertex3 (PathList[i].Points[j + 1].Point.x * Scale, PathList[i].Points[j + 1].Point.y * Scale, PathList[i].Points[j + 1].Point.z * Scale);
				}


				GL.End ();

				
			}
		}
	}

	public class GLPathRenderer : MonoBehaviour
	{
		public static Material material;
		public List<PathAbstract> PathList;
		public Color PathColor;
		public float Scale;
		public Transform worldTransform;


		void OnPostRender ()
		{

			if (PathList.Count == 0)
				return;
			
			GL.MultMatrix(worldTransform.localToWorldMatrix);

			for (int i = 0; i < PathList.Count; i++)
			{
				GL.Begin (GL.LINES);
		
				material.SetPass (0);
				GL.Color (PathList[i] is PathFoot ? Color.yellow : Color.white);
				for (int j = 0; j < PathList[i].Points.Count - 1; j++)
				{
					// A path point is 2D: its x and y map to world X and Z, and its separate
					// Height value supplies world Y.
					GL.Vertex3 (PathList[i].Points[j].Point.x * Scale, PathList[i].Points[j].Height * Scale, PathList[i].Points[j].Point.y * Scale);
					GL.Vertex3 (PathList[i].Points[j + 1].Point.x * Scale, PathList[i].Points[j + 1].Height * Scale, PathList[i].Points[j + 1].Point.y * Scale);
				}


				GL.End ();

				
			}
		}

	}

	public class GLLotRenderer : MonoBehaviour
	{
		public static Material material;
		public List<HubCell.Lot> Lots;
		public Color PathColor;
		public float Scale;
		public Transform worldTransform;

		/// <summary>
		/// Draws each lot as a green rectangle outline of four segments at the lot's height
		/// relative to the terrain base height.
		/// </summary>
		void OnPostRender ()
		{
			if (Lots.Count == 0)

				return;
			
			GL.MultMatrix(worldTransform.localToWorldMatrix);

			for (int i = 0; i < Lots.Count; i++)
			{
				GL.Begin (GL.LINES);
			
				
				material.SetPass (0);

				Color lineColor = Color.green;
				
				GL.Color (lineColor);
				
				float offset = ((Lots[i].Height - RWGRules.Instance.CurrentTerrainGenerator.BaseHeight));
				GL.Vertex3 (Lots[i].Area.xMin * Scale, offset * Scale, Lots[i].Area.yMin * Scale);
				GL.Vertex3 (Lots[i].Area.xMin * Scale, offset * Scale, Lots[i].Area.yMax * Scale);
				
				GL.Vertex3 (Lots[i].Area.xMin * Scale, offset * Scale, Lots[i].Area.yMax * Scale);
				GL.Vertex3 (Lots[i].Area.xMax * Scale, offset * Scale, Lots[i].Area.yMax * Scale);

				GL.Vertex3 (Lots[i].Area.xMax * Scale, offset * Scale, Lots[i].Area.yMax * Scale);
				GL.Vertex3 (Lots[i].Area.xMax * Scale, offset * Scale, Lots[i].Area.yMin * Scale);

				GL.Vertex3 (Lots[i].Area.xMax * Scale, offset * Scale, Lots[i].Area.yMin * Scale);
				GL.Vertex3 (Lots[i].Area.xMin * Scale, offset * Scale, Lots[i].Area.yMin * Scale);
				
				GL.End ();
				
			}
		}
	}

	public class GLNodeRenderer : MonoBehaviour
	{
		public static Material material;
		public List<HubCell.HubPathNode> PathNodes;
		public Color PathColor;
		public float Scale;
		public Transform worldTransform;

		/// <summary>
		/// Nodes of type None, OutOfBounds or Lot are skipped. Each other node gets an X made of
		/// its area's two diagonals, colored by blocked type: white for Road, blue for Water, cyan
		/// for Hub, and green for any other type.
		/// </summary>
		void OnPostRender ()
		{
			if (PathNodes.Count == 0)
				return;
			GL.MultMatrix(worldTransform.localToWorldMatrix);
			for (int i = 0; i < PathNodes.Count; i++)
			{
				if (PathNodes[i].BlockedType == HubCell.BlockedType.None || PathNodes[i].BlockedType == HubCell.BlockedType.OutOfBounds  || PathNodes[i].BlockedType == HubCell.BlockedType.Lot)
				{
					continue;
				}

				GL.Begin (GL.LINES);


				material.SetPass (0);

				Color lineColor = Color.green;
				switch (PathNodes[i].BlockedType)
				{
					case HubCell.BlockedType.Road:
						lineColor = Color.white;
						break;
					case HubCell.BlockedType.OutOfBounds:
						lineColor = Color.red;
						break;
					case HubCell.BlockedType.Lot:
						lineColor = Color.red;
						break;
					case HubCell.BlockedType.Water:
						lineColor = Color.blue;
						break;
					case HubCell.BlockedType.Hub:
						lineColor = Color.cyan;
						break;
					
				}
				GL.Color(lineColor);
				
				GL.Vertex3 (PathNodes[i].Area.xMin * Scale, PathNodes[i].Height * Scale, PathNodes[i].Area.yMin * Scale);
				GL.Vertex3 (PathNodes[i].Area.xMax * Scale, PathNodes[i].Height * Scale, PathNodes[i].Area.yMax * Scale);
				
				GL.Vertex3 (PathNodes[i].Area.xMin * Scale, PathNodes[i].Height * Scale, PathNodes[i].Area.yMax * Scale);
				GL.Vertex3 (PathNodes[i].Area.xMax * Scale, PathNodes[i].Height * Scale, PathNodes[i].Area.yMin * Scale);

				GL.End ();
				
			}
		}

	}

  /// <summary>
  /// Reads bits 16–23 as red, 8–15 as green and 0–7 as blue, and always sets alpha to 255. For
  /// example, 0x00FF8000 gives (255, 128, 0, 255); the top byte does not affect the result.
  /// </summary>
  Color numberToColor (uint _num)
  {
    byte first = (byte)(_num >> 24);
    byte second = (byte)(_num >> 16);
    byte third = (byte)(_num >> 8);
    byte fourth = (byte)(_num >> 0);
    return new Color32 (second, third, fourth, 0xff);
  }

  public override void Update (float _dt)
  {
	base.Update(_dt);
  }


  protected override void OnPressed(OnPressEventArgs _e)
  {
    base.OnPressed(_e);
    // Any press on the window rebuilds the surface grid and refreshes the biome percentage labels.
    this.CreateCombinedMesh();
  }

  protected override void OnDragged(OnDragEventArgs _e)
  {
    base.OnDragged(_e);
    float mouseMoveDeltaX = _e.MousePositionDelta.x;
    float mouseMoveDeltaY = _e.MousePositionDelta.y;

    if (this.previewGameObject != null)
    {
      // A left-button drag adds the mouse delta to the root's local X and Y, because subtracting
      // the negated delta is the same as adding it.
      if (Input.GetMouseButton(0))
      {
        this.previewGameObject.transform.localPosition -= new Vector3(-mouseMoveDeltaX, -mouseMoveDeltaY, 0);
      }
      if (Input.GetMouseButton(1))
      {
        // A right-button drag rotates about the root's own position. Horizontal movement turns it
        // about Y and vertical movement tilts it about the left axis, both at 0.25° per unit of
        // mouse movement.
        this.previewGameObject.transform.RotateAround(this.previewGameObject.transform.position, new Vector3(0, 1), mouseMoveDeltaX * 0.25f);
        this.previewGameObject.transform.RotateAround(this.previewGameObject.transform.position, Vector3.left, -mouseMoveDeltaY * 0.25f);
      }

      // The pose after each drag is stored in these fields.
      this.worldPosBeginMap = this.previewGameObject.transform.localPosition;
      this.worldRotBeginMap = this.previewGameObject.transform.localRotation;
    }
  }   

  protected override void OnScrolled(OnScrollEventArgs _e)
  {
    base.OnScrolled(_e);

    Camera camera = this.mapCamera;
    if (camera == null)
    {
      return;
    }
    // Scrolling down widens the view by 0.5° and scrolling up narrows it. The result is clamped to
    // the range from 0.00001 to 90 degrees, so the field of view never reaches zero or goes past
    // 90.
    camera.fieldOfView += (_e.Delta < 0 ? 0.5f : -0.5f);
    mapCamera.fieldOfView = Mathf.Max(mapCamera.fieldOfView, 0.00001f);
    mapCamera.fieldOfView = Mathf.Min(mapCamera.fieldOfView, 90);
  }

  public override void OnClose()
  {
      base.OnClose();
		// Rendering stops and the rules and core singletons are released, so the next SetSeed
		// starts from no cached generator state.
		this.RenderTextureSystem.SetEnabled(false);

		RWGRules.Instance = null;
		if (RWGCore.Instance != null)
		{
			RWGCore.Instance.biomeProvider = null;
			RWGCore.Instance.ClearCache();
			RWGCore.Instance = null;
		}
  }
}
