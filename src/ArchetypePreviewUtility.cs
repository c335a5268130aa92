/*
 * Renders an offscreen preview of a character archetype into a render texture. Initialize finds
 * the scene's UMA generator and its slot, overlay and race libraries, and creates the
 * render-texture camera once. Each GeneratePreview call, given a profile name or an archetype,
 * stores the archetype and runs BuildAvatar. BuildAvatar replaces any earlier avatar with a new
 * one under a fresh RotateTable, fills its recipe and starts generation. When the generator
 * reports the character is created, HandleCharacterCreated attaches expressions, changes one
 * material's shader and hands the RotateTable to the render-texture system. Cleanup releases the
 * render-texture system.
 */
using System;
using UMA;
using UMA.PoseTools;
using UnityEngine;

public class ArchetypePreviewUtility
{
    /// <summary>
    /// Owns the offscreen camera and texture; it is created on the first Initialize and released by
    /// Cleanup.
    /// </summary>
    public RenderTextureSystem RenderTextureSystem = new RenderTextureSystem();
    /// <summary>
    /// Passed to Archetypes.BuildUMA on each build, so set it before GeneratePreview for it to
    /// affect the next avatar.
    /// </summary>
    public bool ShowClothing = true;

    private const string FemalePrefix = "female_";
    private const string MalePrefix = "male_";
    private const string UnisexPrefix = "unisex_";
    private SlotLibrary slotLibrary;
    private OverlayLibrary overlayLibrary;
    private RaceLibrary raceLibrary;
    private UMAGeneratorBase umaGenerator;
    public UMAData umaData;
    public UMADynamicAvatar umaDynamicAvatar;
    private RuntimeAnimatorController animatorController;
    public ArchetypePreviewIKController FootIK;
    private ProfileSDF profileSdf;
    private GameObject avatarObject;
    private Animator animator;
    private string profileName;
    /// <summary>
    /// Size given to RenderTextureSystem.Create; it must be set before the first Initialize, which
    /// the constructor ensures.
    /// </summary>
    private Vector2i renderTextureSize;
    public RenderTexture RenderTexture;

    /// <summary>
    /// Position the RotateTable is placed at when it is handed to the render-texture system after
    /// creation.
    /// </summary>
    public Vector3 targetPosition;
    private Vector3 cameraOffset;
    public Camera RenderCamera;
    /// <summary>
    /// Set only once a character has been created, so it keeps its earlier value while a new build
    /// is pending.
    /// </summary>
    public Transform TargetTransform;
    /// <summary>
    /// Parent of the current avatar; each BuildAvatar destroys the previous one, so only one
    /// preview avatar exists at a time.
    /// </summary>
    public GameObject RotateTable;
    public Light Light;
    /// <summary>
    /// Archetype of the current or pending build, read by BuildAvatar and read again by
    /// SetupExpressions when the creation callback fires.
    /// </summary>
    private Archetype archetype;

    public ArchetypePreviewUtility(Vector2i _renderTextureSize)
    {
        // Stored first because Initialize passes it to RenderTextureSystem.Create.
        renderTextureSize = _renderTextureSize;
        targetPosition = new Vector3(0.0f, -2.15f, 10f);
        cameraOffset = new Vector3(0.0f, -0.6f, 7.54f);
        // Creates the render setup at once so RenderTexture and RenderCamera can be used before
        // any preview is generated.
        Initialize();
    }

    public void GeneratePreview(string _profileName)
    {
        // An empty name leaves the current preview untouched.
        if (_profileName == string.Empty)
            return;

        profileName = _profileName;
        var profile = PlayerProfile.LoadProfile(profileName);
        archetype = Archetypes.Instance.GetArchetype(profile.Archetype);
        if (archetype == null)
        {
            // When the profile's archetype id finds nothing, one of two fixed archetypes is chosen
            // by the profile's gender.
            archetype = Archetypes.Instance.GetArchetype(!profile.IsMale ? A.IT.CC(71386) : A.IT.CC(71369));
        }

        // Run again so a missing generator is looked up and a destroyed render setup is recreated
        // before building.
        Initialize();
        BuildAvatar();
    }

    /// <summary>
    /// Resolves a slot name by trying the name itself, then a gender-dependent prefix plus the
    /// name, then another prefix plus the name. It returns an empty string when the library has
    /// none of the three, so callers must test for empty.
    /// </summary>
    protected string getMeshName(bool isMale, string name)
    {
        if (slotLibrary.ContainsSlot(name))
        {
            return name;
        }

        var str = (!isMale ? A.IT.CC(71297) : A.IT.CC(71312)) + name;
        if (!slotLibrary.ContainsSlot(str))
        {
            str = A.IT.CC(73969) + name;
        }

        if (!slotLibrary.ContainsSlot(str))
        {
            str = string.Empty;
        }

        return str;
    }

    /// <summary>
    /// Same three-step lookup as getMeshName, run against the overlay library instead of the slot
    /// library.
    /// </summary>
    protected string getOverlayName(bool isMale, string name)
    {
        if (overlayLibrary.ContainsOverlay(name))
        {
            return name;
        }

        var str = (!isMale ? A.IT.CC(71297) : A.IT.CC(71312)) + name;
        if (!overlayLibrary.ContainsOverlay(str))
        {
            str = A.IT.CC(73969) + name;
        }

        if (!overlayLibrary.ContainsOverlay(str))
        {
            str = string.Empty;
        }

        return str;
    }

    public void GeneratePreview(Archetype _archetype)
    {
        // A null archetype leaves the current preview untouched.
        if (_archetype == null)
            return;

        archetype = _archetype;
        Initialize();
        BuildAvatar();
    }

    public void Cleanup()
    {
        RenderTextureSystem.Cleanup();
    }

    private void Initialize()
    {
        // The library lookups depend on the generator check, so they run again on every call while
        // no generator is found.
        if (umaGenerator == null)
        {
            umaGenerator = UnityEngine.Object.FindObjectOfType<UMAGenerator>();
            slotLibrary = UnityEngine.Object.FindObjectOfType<SlotLibrary>();
            overlayLibrary = UnityEngine.Object.FindObjectOfType<OverlayLibrary>();
            raceLibrary = UnityEngine.Object.FindObjectOfType<RaceLibrary>();
        }

        // Created once; a ParentGO that has been destroyed compares equal to null under Unity's
        // object rules, and that triggers recreation.
        if (RenderTextureSystem.ParentGO == null)
        {
            RenderTextureSystem.Create(A.IT.CC(219979), new GameObject(), new Vector3(0.0f, -0.2f - 0.3f, 3f), new Vector3(0.0f, -0.2f, 5f + 2.5f), renderTextureSize);
            RenderTexture = RenderTextureSystem.RenderTex;
            RenderCamera = RenderTextureSystem.CameraGO.GetComponent<Camera>();
            RenderCamera.renderingPath = RenderingPath.DeferredLighting;
        }
    }

    private void BuildAvatar()
    {
        // Destroying the table also destroys the previous avatar, which is parented under it.
        if (RotateTable != null)
        {
            UnityEngine.Object.Destroy(RotateTable);
        }

        RotateTable = new GameObject();
        avatarObject = new GameObject();
        // The avatar sits under the table, so the table can be placed and turned as a whole while
        // the avatar keeps a local offset.
        avatarObject.transform.parent = RotateTable.transform;
        umaDynamicAvatar = avatarObject.AddComponent<UMADynamicAvatar>();
        umaDynamicAvatar.Initialize();
        var umaData = umaDynamicAvatar.umaData;
        umaDynamicAvatar.umaGenerator = umaGenerator;
        umaData.umaGenerator = umaGenerator;

        // The recipe gets a fresh array of 32 slot entries before the archetype's slots are built.
        umaData.umaRecipe.slotDataList = new SlotData[32];

        umaDynamicAvatar.Initialize();
        umaDynamicAvatar.umaGenerator = umaGenerator;
        umaDynamicAvatar.umaData.umaGenerator = umaGenerator;
        var umaRecipe = umaDynamicAvatar.umaData.umaRecipe;
        var isMale = archetype.IsMale;
        umaRecipe.AddDna(archetype.Dna);
        // The bear type overrides gender when the race is chosen; otherwise IsMale picks one of
        // two races.
        if (archetype.Type == ArchetypeType.Bear)
        {
            umaRecipe.SetRace(raceLibrary.GetRace(A.IT.CC(175277)));
        }
        else if (isMale)
        {
            umaRecipe.SetRace(raceLibrary.GetRace(A.IT.CC(73950)));
        }
        else
        {
            umaRecipe.SetRace(raceLibrary.GetRace(A.IT.CC(73984)));
        }

        // Fills the recipe from the archetype, using the current profile name and ShowClothing,
        // before generation starts below.
        Archetypes.BuildUMA(archetype, umaDynamicAvatar.umaData, slotLibrary, overlayLibrary, null, ProfileSDF.CurrentProfileName(), ShowClothing, false);
        var umaGeneratorBuiltin = umaGenerator as UMAGeneratorBuiltin;
        // The animation controller follows the same bear-versus-other split as the race.
        if (archetype.Type == ArchetypeType.Bear)
        {
            umaDynamicAvatar.animationController = umaGeneratorBuiltin.bearPreviewController;
        }
        else
        {
            umaDynamicAvatar.animationController = umaGeneratorBuiltin.characterPreviewController;
        }

        // Subscribed before UpdateNewRace starts generation so the creation callback is not
        // missed; the handler unsubscribes itself.
        umaDynamicAvatar.umaData.OnCharacterCreated += HandleCharacterCreated;
        umaDynamicAvatar.UpdateNewRace(true);
    }

    private void HandleCharacterCreated(UMAData createdData)
    {
        // The animator belongs to the generated avatar, so it can only be looked up after
        // creation.
        animator = avatarObject.GetComponentInChildren<Animator>();

        SetupExpressions();
        var componentInChildren = avatarObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (componentInChildren != null)
        {
            // The third material gets its shader replaced only when the renderer has at least
            // three materials and that entry is non-null. This is done for both the materials and
            // the sharedMaterials arrays.
            if (componentInChildren.materials != null && componentInChildren.materials.Length > 2)
            {
                if (componentInChildren.materials[2] != null)
                {
                    componentInChildren.materials[2].shader = Shader.Find(A.IT.CC(220012));
                }
            }

            if (componentInChildren.sharedMaterials != null && componentInChildren.sharedMaterials.Length > 2)
            {
                if (componentInChildren.sharedMaterials[2] != null)
                {
                    componentInChildren.sharedMaterials[2].shader = Shader.Find(A.IT.CC(220012));
                }
            }
        }

        // Turns the avatar half a turn about the vertical axis and centres it on the table before
        // the table is positioned.
        avatarObject.transform.Rotate(Vector3.up, 180f);
        avatarObject.transform.localPosition = Vector3.zero;
        // The RotateTable, not the avatar itself, is handed over as the target at targetPosition.
        RenderTextureSystem.SetTargetNoCopy(RotateTable, targetPosition, true);
        TargetTransform = avatarObject.transform;
        Utils.SetLayerRecursively(RenderTextureSystem.TargetGO, 11);
        // Unsubscribing stops later generation events on the same data from running this handler
        // again.
        createdData.OnCharacterCreated -= HandleCharacterCreated;
    }
    /// <summary>
    /// Adds an expression player to the animator's object, configured from
    /// archetype.ExpressionData. It then rebinds the animator and picks the expression set that
    /// matches the archetype's gender.
    /// </summary>
    private void SetupExpressions()
    {
        UMAExpressionPlayer expressionPlayer = null;
        if (animator != null)
        {
            expressionPlayer = animator.gameObject.AddComponent<UMAExpressionPlayer>();
            expressionPlayer.overrideMecanimNeck = true;
            expressionPlayer.overrideMecanimHead = true;
            expressionPlayer.overrideMecanimJaw = true;
            expressionPlayer.overrideMecanimEyes = true;
            expressionPlayer.enableBlinking = archetype.ExpressionData.BlinkingEnabled;
            expressionPlayer.minBlinkDelay = archetype.ExpressionData.BlinkMinDelay;
            expressionPlayer.maxBlinkDelay = archetype.ExpressionData.BlinkMaxDelay;
            expressionPlayer.enableSaccades = archetype.ExpressionData.SaccadesEnabled;
            var values = expressionPlayer.Values;
            // Copies values by pose name into the player's array, which is index-aligned with
            // ExpressionPlayer.PoseNames; poses with no entry keep their existing values. For
            // example, if PoseNames[4] is a key mapped to 0.3, values[4] becomes 0.3.
            for (var index = 0; index < ExpressionPlayer.PoseNames.Length; ++index)
            {
                var key = ExpressionPlayer.PoseNames[index];
                if (archetype.ExpressionData.ExpressionValues.ContainsKey(key))
                {
                    values[index] = archetype.ExpressionData.ExpressionValues[key];
                }
            }

            // Written back through the setter so the player receives the updated array.
            expressionPlayer.Values = values;
        }

        animator.Rebind();
        if (expressionPlayer != null)
        {
            var builtinGenerator = (UMAGeneratorBuiltin) umaGenerator;
            if (archetype.IsMale)
            {
                // A null expression set on the generator leaves the player's own set in place.
                if (builtinGenerator.MaleExpressionSet != null)
                {
                    expressionPlayer.expressionSet = builtinGenerator.MaleExpressionSet;
                }
            }
            else if (builtinGenerator.FemaleExpressionSet != null)
            {
                expressionPlayer.expressionSet = builtinGenerator.FemaleExpressionSet;
            }
        }
    }
}
