/*
 * Builds a player profile's character as an avatar and renders it to an offscreen render texture
 * for preview. The constructor and every GeneratePreview call run Init, which finds the generator
 * and the slot, overlay and race libraries in the scene and creates the render texture system,
 * each only once. GeneratePreview then replaces the RotateTable hierarchy with a new avatar and
 * picks its archetype, race and animation controller. The build finishes later in
 * UmaData_OnCharacterCreated, which fixes a skin shader, places RotateTable in front of the render
 * camera and unsubscribes itself. Cleanup hands teardown to the render texture system.
 */
using UnityEngine;
using UMA;

public class ProfilePreviewUtility
{
    private const string femalePrefix = "female_";
    private const string malePrefix = "male_";
    private const string unisexPrefix = "unisex_";

    private SlotLibrary slotLibrary;
    private OverlayLibrary overlayLibrary;
    private RaceLibrary raceLibrary;
    /// <summary>
    /// Created once in Init, keyed on ParentGO being null; RenderTexture and RenderCamera are
    /// copied out of it at that point.
    /// </summary>
    public RenderTextureSystem RenderTextureSystem = new RenderTextureSystem();
    public GameObject RotateTable;
    public Camera RenderCamera;
    public Light Light;

    private UMAGeneratorBase generator;
    public UMAData umaData;
    private RuntimeAnimatorController previewAnimationController;
    private ProfileSDF previewProfile;
    public UMADynamicAvatar umaDynamicAvatar;

    public ArchetypePreviewIKController FootIK;
    public Transform TargetTransform;

    private GameObject uma;
    private Animator anim;

    private string profile;
    private Vector2i renderTextureSize;
    public RenderTexture RenderTexture;

    public bool ShowClothing = true;
    public Vector3 targetPosition;
    private Vector3 cameraPosition;

    /// <summary>
    /// Init runs here, so RenderTexture and RenderCamera are set before any preview is generated.
    /// </summary>
    public ProfilePreviewUtility(Vector2i _renderTextureSize)
    {
        renderTextureSize = _renderTextureSize;
        // Used only when a character finishes building, as the spot where RotateTable is placed in
        // the render texture system.
        targetPosition = new Vector3(0, -2.15f, 10);
        cameraPosition = new Vector3(0, -0.6f, 7.54f); // new for rotating position

        Init();
    }

    public void GeneratePreview(string _profileName)
    {
        // Only the empty string is skipped; a null name is not equal to string.Empty, so it goes
        // on to PlayerProfile.LoadProfile.
        if (_profileName != string.Empty)
        {
            profile = _profileName;
            Init();
            GenerateArchetypePreview();
        }
    }

    public void Cleanup()
    {
        RenderTextureSystem.Cleanup();
    }

    private void Init()
    {
        // The libraries are looked up only together with the generator, so once a generator is
        // found none of them is searched for again.
        if (generator == null)
        {
            generator = Object.FindObjectOfType<UMAGenerator>();
            slotLibrary = Object.FindObjectOfType<SlotLibrary>();
            overlayLibrary = Object.FindObjectOfType<OverlayLibrary>();
            raceLibrary = Object.FindObjectOfType<RaceLibrary>();
        }

        if (RenderTextureSystem.ParentGO == null)
        {
            RenderTextureSystem.Create("PlayerPreviewRTS", new GameObject(), new Vector3(0, -0.5f, 3), new Vector3(0, -0.2f, 7.5f), renderTextureSize, false);
            RenderTexture = RenderTextureSystem.RenderTex;
            RenderCamera = RenderTextureSystem.CameraGO.GetComponent<Camera>();
        }
    }

    /// <summary>
    /// Tries the name as given, then with the gender prefix, then with the unisex prefix, and
    /// returns string.Empty if none is a slot. Example: isMale true and "torso" checks "torso",
    /// then "male_torso", then "unisex_torso".
    /// </summary>
    protected string getMeshName(bool isMale, string name)
    {
        //user may have passed in full name with prefix
        if (slotLibrary.ContainsSlot(name))
        {
            return name;
        }

        string meshName = (isMale ? malePrefix : femalePrefix) + name;
        if (!slotLibrary.ContainsSlot(meshName))
        {
            meshName = unisexPrefix + name;
        }
        if (!slotLibrary.ContainsSlot(meshName))
        {
            meshName = string.Empty;
        }
        return meshName;
    }

    /// <summary>
    /// Same lookup order as getMeshName, against the overlay library; callers get string.Empty when
    /// nothing matches.
    /// </summary>
    protected string getOverlayName(bool isMale, string name)
    {
        //user may have passed in full name with prefix
        if (overlayLibrary.ContainsOverlay(name))
        {
            return name;
        }

        string overlayName = (isMale ? malePrefix : femalePrefix) + name;
        if (!overlayLibrary.ContainsOverlay(overlayName))
        {
            overlayName = unisexPrefix + name;
        }
        if (!overlayLibrary.ContainsOverlay(overlayName))
        {
            overlayName = string.Empty;
        }
        return overlayName;
    }

    private void GenerateArchetypePreview(bool isNew = true)
    {
        // Destroying the old table means only the latest preview avatar stays in the scene.
        if (RotateTable != null)
        {
            GameObject.Destroy(RotateTable);
        }

        RotateTable = new GameObject();

        uma = new GameObject();
        uma.transform.parent = RotateTable.transform;
        umaDynamicAvatar = uma.AddComponent<UMADynamicAvatar>();
        umaDynamicAvatar.Initialize();

        UMAData umaDat = umaDynamicAvatar.umaData;
        umaDynamicAvatar.umaGenerator = generator;
        umaDat.umaGenerator = generator;
        umaDat.umaRecipe.slotDataList = new SlotData[32];

        umaDynamicAvatar.Initialize();
        umaDynamicAvatar.umaGenerator = generator;
        umaDynamicAvatar.umaData.umaGenerator = generator;

        UMAData.UMARecipe umarecipe = umaDynamicAvatar.umaData.umaRecipe;

        PlayerProfile playerProfile = PlayerProfile.LoadProfile(this.profile);

        // If the profile's archetype is not found, the profile's IsMale flag picks a fallback;
        // from here on the gender comes from the archetype, not the profile.
        Archetype archetype = Archetypes.Instance.GetArchetype(playerProfile.Archetype);
        if (archetype == null)
        {
            archetype = Archetypes.Instance.GetArchetype(playerProfile.IsMale ? "UnisexNaked" : "FNaked");
        }

        bool isMale = archetype.IsMale;
        umarecipe.AddDna(archetype.Dna);

        // The Bear type takes priority over gender when choosing the race.
        if (archetype.Type == ArchetypeType.Bear)
        {
            umarecipe.SetRace(raceLibrary.GetRace("BearAvatar"));
        }
        else if (isMale)
        {
            umarecipe.SetRace(raceLibrary.GetRace("mMeshHead"));
        }
        else
        {
            umarecipe.SetRace(raceLibrary.GetRace("fMeshHead"));
        }

        Archetypes.BuildUMA(archetype, umaDynamicAvatar.umaData, slotLibrary, overlayLibrary, null,
            ProfileSDF.CurrentProfileName(), ShowClothing);

        // The cast gives null when the generator is not a UMAGeneratorBuiltin, and reading a
        // controller from it then throws a NullReferenceException.
        UMAGeneratorBuiltin generatorBuiltIn = generator as UMAGeneratorBuiltin;
        if (archetype.Type == ArchetypeType.Bear)
        {
            umaDynamicAvatar.animationController = generatorBuiltIn.bearPreviewController;
        }
        else
        {
            umaDynamicAvatar.animationController = generatorBuiltIn.characterPreviewController;
        }

        // Subscribed before UpdateNewRace so the creation event is not missed; the handler removes
        // itself.
        umaDynamicAvatar.umaData.OnCharacterCreated += UmaData_OnCharacterCreated;
        umaDynamicAvatar.UpdateNewRace(true);
    }

    private void UmaData_OnCharacterCreated(UMAData umaData)
    {
        anim = uma.GetComponentInChildren<Animator>();
        SkinnedMeshRenderer smr = uma.GetComponentInChildren<SkinnedMeshRenderer>();
        if (smr != null)
        {
            // Only the third material gets the skin shader; with fewer than three materials no
            // shader is changed. Unity's materials property works on per-renderer instances, while
            // sharedMaterials changes the shared assets.
            if (smr.materials != null)
            {
                if (smr.materials.Length > 2)
                {
                    if (smr.materials[2] != null)
                    {
                        smr.materials[2].shader = Shader.Find("FPS Game/Boy/Skin-Shader");
                    }
                }
            }
            if (smr.sharedMaterials != null)
            {
                if (smr.sharedMaterials.Length > 2)
                {
                    if (smr.sharedMaterials[2] != null)
                    {
                        smr.sharedMaterials[2].shader = Shader.Find("FPS Game/Boy/Skin-Shader");
                    }
                }
            }
        }
        uma.transform.Rotate(Vector3.up, 180.0f); // to account for UMA 2.3, 2.4 chracter spawning facing forward using UMA 2.11

        uma.transform.localPosition = Vector3.zero;	// to account for UMA 2.4->2.11 character spawning moving to 0 Y which throws off the character
        // RotateTable, not the avatar, is handed over, so it acts as the pivot; TargetTransform
        // exposes the avatar itself.
        RenderTextureSystem.SetTargetNoCopy(RotateTable, targetPosition);
        TargetTransform = uma.transform;

        // Applies layer 11 to TargetGO and everything under it.
        Utils.SetLayerRecursively(RenderTextureSystem.TargetGO, 11);

        // Uses the parameter, which hides the field of the same name, so the handler is removed
        // from the UMAData that raised the event and runs once per build.
        umaData.OnCharacterCreated -= UmaData_OnCharacterCreated;
    }
}
