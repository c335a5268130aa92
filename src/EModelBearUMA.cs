/*
 * Builds a bear entity's body at runtime with UMA and hooks it into the entity model. Awake finds
 * the scene's generator and libraries. Init resolves an archetype and calls createModel, which
 * parents the avatar from GenerateOneUMA under the "Model" child. The avatar's recipe gets the
 * archetype's DNA, the bear race, and slots and overlays from Archetypes.BuildUMA. When UMA
 * reports the character created, the ragdoll and avatar controller are set up and a one-shot
 * update handler is registered. The archetype field is read at every step, so it must be set
 * before createModel runs.
 */
using Noct;
using UMA;
using UMA.PoseTools;
using UnityEngine;

public class EModelBearUMA : EModelStandard
{
    public const int MAX_LAYERS = 4;

    private const string MODEL_NAME_PREFIX = "Bear";

    private Color secondaryColor = Color.clear;

    private Color tertiaryColor = Color.clear;

    public SlotLibrary slotLibrary;

    public OverlayLibrary overlayLibrary;

    public RaceLibrary raceLibrary;

    public UMAGeneratorBase generator;

    public UMAData umaData;

    public RuntimeAnimatorController animationController;

    public float atlasResolutionScale;

    private Transform cachedRoot;

    private Transform cachedHead;

    public UMAData UMA_Data;

    private int screenWidth;

    private bool isDirty;

    private bool isFullScreen;

    private bool isFirstBuild = true;

    private Archetype archetype;

    /// <summary>
    /// Looks up the scene-wide UMA objects once. The generator must exist, because its
    /// IsDedicatedServer flag is set right away and GenerateOneUMA relies on it later.
    /// </summary>
    public void Awake()
    {
        this.generator = FindObjectOfType<UMAGenerator>();
        this.slotLibrary = FindObjectOfType<SlotLibrary>();
        this.overlayLibrary = FindObjectOfType<OverlayLibrary>();
        this.raceLibrary = FindObjectOfType<UMA.RaceLibrary>();
        this.screenWidth = Screen.width;
        this.isFullScreen = Screen.fullScreen;
        this.generator.IsDedicatedServer = GameManager.IsDedicatedServer;

        // Default name that createModel gives the generated model transform.
        this.modelName = "Bear_Default";

    }

    public override void Init(World _world, Entity _entity)
    {
        this.entity = _entity;
        this.ragdollChance = EntityClass.list[this.entity.entityClass].RagdollOnDeathChance;
        this.bHasRagdoll = EntityClass.list[this.entity.entityClass].HasRagdoll;

        // The archetype must be resolved before createModel, because GenerateOneUMA reads its DNA
        // and the callbacks read IsMale.
        string name = EntityClass.list[this.entity.entityClass].ArchetypeName;
        this.archetype = Archetypes.Instance.GetArchetype(name);
        // An unknown archetype name falls back to one fixed named archetype, so the later
        // archetype reads have a value.
        if (this.archetype == null)
        {
            this.archetype = Archetypes.Instance.GetArchetype("Male Extra Tall 1 white (trader)");
        }
        // createModel does nothing when no "Model" child exists, and the view switch below is
        // skipped in the same case.
        this.modelTransformParent = base.transform.Find("Model");
        this.createModel(_world, EntityClass.list[this.entity.entityClass]);

        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(false, this.archetype.IsMale);
        }


    }

    protected override void createModel(World _world, EntityClass _ec)
    {
        if (this.modelTransformParent == null)
        {
            return;
        }
        // The entity class's mesh reference is cleared, and the UMA avatar built next is attached
        // as the body instead.
        _ec.mesh = null;

        Transform modelTransform = GenerateOneUMA(_ec);

        modelTransform.parent = this.modelTransformParent;
        modelTransform.name = modelName;
        modelTransform.localPosition = Vector3.zero;
        modelTransform.localEulerAngles = Vector3.zero;
        modelTransform.gameObject.SetActive(true);
        modelTransform.tag = "Zombie";
        modelTransform.gameObject.AddComponent<AnimationEventBridge>();

    }

    /// <summary>
    /// Creates a new GameObject with a UMADynamicAvatar and fills its recipe. umaData is stored on
    /// this model so that BuildUMA and the callbacks reach the same data.
    /// </summary>
    protected Transform GenerateOneUMA(EntityClass _ec)
    {
        GameObject umaObject = new GameObject("EntityUMA");
        UMADynamicAvatar udm = umaObject.AddComponent(typeof(UMADynamicAvatar)) as UMADynamicAvatar;
        udm.Initialize();

        this.umaData = udm.umaData;
        // Both the avatar and its data point at the shared generator found in Awake.
        udm.umaGenerator = this.generator;
        this.umaData.umaGenerator = this.generator;

        UMAData.UMARecipe umarecipe = udm.umaData.umaRecipe;

        // DNA and race go into the recipe before BuildUMA adds slots and overlays to it.
        umarecipe.AddDna(archetype.Dna);

        umarecipe.SetRace(this.raceLibrary.GetRace("BearRace"));



        this.BuildUMA();

        // The generator is expected to be a UMAGeneratorBuiltin, since its bear animator
        // controller is read directly.
        var gener = this.generator as UMAGeneratorBuiltin;
        
        udm.animationController = gener.bearController;
        // The creation handler is registered before Dirty and UpdateNewRace queue the build, so it
        // is in place when the generator finishes.
        this.umaData.OnCharacterCreated += this.onCharacterCreated;
        this.umaData.Dirty();

        udm.UpdateNewRace(true);
        return umaObject.transform;
    }

    /// <summary>
    /// Hands slot and overlay setup to Archetypes.BuildUMA, passing this model's archetype, UMA
    /// data, libraries and entity.
    /// </summary>
    public void BuildUMA()
    {
        Archetypes.BuildUMA(archetype, umaData, this.slotLibrary, this.overlayLibrary, entity);

    }

    /// <summary>
    /// Runs once. It re-applies the model view and then removes itself from OnCharacterUpdated,
    /// which onCharacterCreated subscribed it to.
    /// </summary>
    public void onCharacterUpdated(UMAData _umaData)
    {

        if (this.modelTransformParent != null)
        {
            SwitchModelAndView(false, archetype.IsMale);
        }

        umaData.OnCharacterUpdated -= this.onCharacterUpdated;


    }

    /// <summary>
    /// UMA calls this once the avatar is built, so the skeleton exists and ragdoll parts and the
    /// avatar controller can be attached.
    /// </summary>
    public void onCharacterCreated(UMAData _umaData)
    {
        this.FixBoneTransforms(_umaData.umaRoot.transform);
        // On a dedicated server a dummy avatar controller is added and every child Animator is
        // disabled, so no animation runs there.
        if (!GameManager.IsDedicatedServer)
        {
            this.createAvatarController(EntityClass.list[this.entity.entityClass]);
        }
        else
        {
            this.avatarController = base.transform.gameObject.AddComponent<AvatarControllerDummy>();
            foreach (Animator animator in base.transform.GetComponentsInChildren<Animator>())
            {
                animator.enabled = false;
            }
        }

        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(false, archetype.IsMale);
        }

        ((entity as EntityAlive)).inventory.ForceHoldingItemUpdate();

        // Subscribing only after creation means the first rebuild that follows re-applies the
        // model view once.
        umaData.OnCharacterUpdated += this.onCharacterUpdated;
    }

    /// <summary>
    /// Tags the skeleton's "Dummy" bone. If the ragdoll asset loads from Resources, its ragdoll
    /// components are added there and the asset is unloaded again. The bone must exist under the
    /// UMA root.
    /// </summary>
    private void FixBoneTransforms(Transform _transformRoot)
    {
        Transform t = this.entity.transform;
        Transform ragdollRoot = _transformRoot.FindInChilds("Dummy");
        ragdollRoot.tag = "E_BP_SelfAndRagdoll";
        RagdollAsset ragdollAsset = Resources.Load<RagdollAsset>("Zombies/ragdollUMA");
        if (ragdollAsset != null)
        {
            ragdollAsset.AddRagdollComponents(ragdollRoot);
            Resources.UnloadAsset(ragdollAsset);
        }
    }

    /// <summary>
    /// Replaces any expression player on the animator's object with a fresh one configured from the
    /// archetype's expression data.
    /// </summary>
    private void SetupMecanimExpressions()
    {
        if (umaData.animator == null)
        {
            return;
        }
        GameObject animatorObject = umaData.animator.gameObject;
        UMAExpressionPlayer expressionPlayer = animatorObject.GetComponent<UMAExpressionPlayer>();
        if (expressionPlayer != null)
        {
            expressionPlayer.Reset();
        }
        // A found player is reset and then destroyed. A destroyed component compares equal to null
        // in Unity, so the check below adds a new one in that case too.
        DestroyImmediate(expressionPlayer);
        if (expressionPlayer == null)
        {
            expressionPlayer = animatorObject.AddComponent<UMAExpressionPlayer>();
        }
        expressionPlayer.overrideMecanimNeck = false;
        expressionPlayer.overrideMecanimHead = false;
        expressionPlayer.overrideMecanimJaw = false;
        expressionPlayer.overrideMecanimEyes = true;
        expressionPlayer.enableBlinking = archetype.ExpressionData.BlinkingEnabled;
        expressionPlayer.minBlinkDelay = archetype.ExpressionData.BlinkMinDelay;
        expressionPlayer.maxBlinkDelay = archetype.ExpressionData.BlinkMaxDelay;
        expressionPlayer.enableSaccades = archetype.ExpressionData.SaccadesEnabled;
        float[] values = expressionPlayer.Values;
        for (int i = 0; i < ExpressionPlayer.PoseNames.Length; i++)
        {
            string poseName = ExpressionPlayer.PoseNames[i];
            // Only poses that the archetype defines and whose current value is still zero are
            // filled. For example, a defined pose of 0.4 over a zero slot becomes 0.4, while a
            // nonzero slot is kept.
            if (archetype.ExpressionData.ExpressionValues.ContainsKey(poseName) && values[i] == 0f)
            {
                values[i] = archetype.ExpressionData.ExpressionValues[poseName];
            }
        }
        expressionPlayer.Values = values;

        // Rebind makes the animator pick up the bindings of the replaced expression player.
        umaData.animator.Rebind();

        if (expressionPlayer != null)
        {
            UMAGeneratorBuiltin builtinGenerator = (UMAGeneratorBuiltin)generator;
            // The expression set follows the archetype's sex. A null set on the generator leaves
            // the player's set unchanged.
            if (archetype.IsMale)
            {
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
