/*
 * Builds a human NPC's body with UMA from an archetype and finishes setup over several frames.
 * Init resolves the archetype, picking a random one if the class names none that exists.
 * createModel then parents the avatar from GenerateOneUMA under "Model" with a male or female
 * race. When UMA reports creation, the ragdoll, avatar controller, expressions and stance are
 * applied, and a one-shot update handler is registered. Update waits for the pendingEquipmentSetup
 * flag set by createModel and for the UMA data to stop being dirty, then sets up equipment
 * transforms and IK.
 */
using Noct;
using UMA;
using UMA.PoseTools;
using UnityEngine;

public class EModelNpcUMA : EModelStandard
{
    private const string FEMALE_PREFIX = "female_";

    private const string MALE_PREFIX = "male_";

    private const string UNISEX_PREFIX = "unisex_";

    private const string MALE_RACE = "HumanMale";

    private const string FEMALE_RACE = "HumanFemale";

    private Color primaryColor = Color.clear;

    private Color secondaryColor = Color.clear;

    private Color tertiaryColor = Color.clear;

    public const int MAX_LAYERS = 4;

    public SlotLibrary slotLibrary;

    public OverlayLibrary overlayLibrary;

    public RaceLibrary raceLibrary;

    public UMAGeneratorBase generator;

    public UMAData umaData;

    public bool isMale;

    public RuntimeAnimatorController animationController;

    public float atlasResolutionScale;

    private Transform cachedRoot;

    private Transform cachedHead;

    public UMAData UMA_Data;

    private bool pendingEquipmentSetup;

    private int screenWidth;

    private bool isFullScreen;

    private bool isFirstBuild = true;

    private Archetype archetype;

    /// <summary>
    /// The equipment step runs on the first frame where the UMA data is no longer dirty. The flag
    /// is cleared first, so the step is not repeated.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (this.pendingEquipmentSetup)
        {
            if (!this.umaData.dirty)
            {
                this.pendingEquipmentSetup = false;
                (base.transform.GetComponent<Entity>() as EntityAlive).AssignEquipmentTransforms();
                AddIKController();
            }
        }
    }

    /// <summary>
    /// Finds the scene's UMA generator and libraries. The generator must exist, since its
    /// IsDedicatedServer flag is set at once.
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
    }


    public override void Init(World _world, Entity _entity)
    {
        this.entity = _entity;
        this.ragdollChance = EntityClass.list[this.entity.entityClass].RagdollOnDeathChance;
        this.bHasRagdoll = EntityClass.list[this.entity.entityClass].HasRagdoll;

        string name = EntityClass.list[this.entity.entityClass].ArchetypeName;
        this.archetype = Archetypes.Instance.GetArchetype(name);
        // With no matching archetype a random one is taken. Random.Range with ints excludes the
        // upper bound, so with five names the index runs from 0 to 4.
        if (this.archetype == null)
        {
            this.archetype = Archetypes.Instance.GetArchetype(Archetypes.Instance.GetArchetypeNames()[UnityEngine.Random.Range(0, Archetypes.Instance.GetArchetypeNames().Length)]);
        }
        // createModel needs this parent. Both it and the view switch are skipped when no "Model"
        // child exists.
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
        // The entity class's mesh reference is cleared, and the UMA avatar is attached as the body
        // instead.
        _ec.mesh = null;

        Transform modelTransform = GenerateOneUMA(_ec);

        modelTransform.parent = this.modelTransformParent;
        // The name follows the archetype's sex, for example "Human_female_Default" for a female
        // archetype, and is copied into modelName below.
        modelTransform.name = "Human_" + (archetype.IsMale ? "male" : "female") + "_Default";
        modelTransform.localPosition = Vector3.zero;
        modelTransform.localEulerAngles = Vector3.zero;
        modelTransform.gameObject.SetActive(true);
        modelTransform.tag = "Zombie";

        modelName = modelTransform.name;
        // Tells Update to set up equipment and IK once the UMA build is no longer dirty.
        pendingEquipmentSetup = true;

        AnimationEventBridge eventBridge =(modelTransform.gameObject.AddComponent<AnimationEventBridge>());
    }

    /// <summary>
    /// Creates the avatar GameObject and recipe. The race is HumanMale or HumanFemale by archetype
    /// sex, and it is set after the DNA and before BuildUMA adds slots and overlays.
    /// </summary>
    protected Transform GenerateOneUMA(EntityClass _ec)
    {
        GameObject umaObject = new GameObject("EntityUMA");
        UMADynamicAvatar udm = umaObject.AddComponent(typeof(UMADynamicAvatar)) as UMADynamicAvatar;
        udm.Initialize();

        this.umaData = udm.umaData;
        udm.umaGenerator = this.generator;
        this.umaData.umaGenerator = this.generator;

        UMAData.UMARecipe umarecipe = udm.umaData.umaRecipe;

        umarecipe.AddDna(archetype.Dna);

        if (archetype.IsMale)
        {
            umarecipe.SetRace(this.raceLibrary.GetRace("HumanMale"));
        }
        else
        {
            umarecipe.SetRace(this.raceLibrary.GetRace("HumanFemale"));
        }


        this.BuildUMA();

        // The generator must be a UMAGeneratorBuiltin, because its survivor animator controller is
        // read directly.
        var gener = this.generator as UMAGeneratorBuiltin;

        udm.animationController = gener.suvivorController;
        // Registered before UpdateNewRace, so the creation callback is in place when the generator
        // finishes.
        this.umaData.OnCharacterCreated += this.onCharacterCreated;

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
    /// Runs once, on the first rebuild after creation. It re-applies the view, rebuilds
    /// expressions, unsubscribes itself and applies the archetype stance again.
    /// </summary>
    public void onCharacterUpdated(UMAData _umaData)
    {

        if (this.modelTransformParent != null)
        {
            SwitchModelAndView(false, archetype.IsMale);
        }

        SetupMecanimExpressions();
        umaData.OnCharacterUpdated -= this.onCharacterUpdated;

        AssignStance();
    }


    /// <summary>
    /// Passes the archetype's current stance to the entity's avatar controller, which
    /// onCharacterCreated creates before any call here.
    /// </summary>
    void AssignStance()
    {
        entity.emodel.avatarController.SetArchetypeStance(archetype.CurrentStance);
    }
    /// <summary>
    /// Swaps any existing expression player on the animator for a new one set from the archetype's
    /// blink, saccade and pose values.
    /// </summary>
    private void SetupMecanimExpressions()
    {
        if (umaData.animator == null)
        {
            return;
        }

        Transform t = umaData.animator.transform;
        UMAExpressionPlayer expressionPlayer = t.GetComponent<UMAExpressionPlayer>();
        if (expressionPlayer != null)
        {
            expressionPlayer.Reset();
        }
        // A destroyed component compares equal to null in Unity, so after this a new player is
        // added whether or not one was found.
        DestroyImmediate(expressionPlayer);
        if (expressionPlayer == null)
        {
            expressionPlayer = t.gameObject.AddComponent<UMAExpressionPlayer>();
        }
        expressionPlayer.overrideMecanimNeck = false;
        expressionPlayer.overrideMecanimHead = false;
        expressionPlayer.overrideMecanimJaw = false;
        expressionPlayer.overrideMecanimEyes = true;
        expressionPlayer.enableBlinking = archetype.ExpressionData.BlinkingEnabled;
        expressionPlayer.minBlinkDelay = archetype.ExpressionData.BlinkMinDelay;
        expressionPlayer.maxBlinkDelay = archetype.ExpressionData.BlinkMaxDelay;
        expressionPlayer.enableSaccades = archetype.ExpressionData.SaccadesEnabled;
        float[] ExpressionValues = expressionPlayer.Values;
        for (int i = 0; i < UMA.PoseTools.ExpressionPlayer.PoseNames.Length; i++)
        {
            string posename = UMA.PoseTools.ExpressionPlayer.PoseNames[i];
            {
                // A pose is filled only if the archetype defines it and the current value is zero,
                // so nonzero values survive.
                if (archetype.ExpressionData.ExpressionValues.ContainsKey(posename) && ExpressionValues[i] == 0.0F)
                {
                    ExpressionValues[i] = archetype.ExpressionData.ExpressionValues[posename];
                }
            }
        }
        expressionPlayer.Values = ExpressionValues;


        // rebuild the binding array since we may have a different number of expressions/resolve
        umaData.animator.Rebind();

        // Drive using Mecanim
        if (expressionPlayer != null)
        {
            if (archetype.IsMale)
            {
                // The condition reduces to the male set being non-null. When the set is non-null,
                // the fourth alternative makes the left side true. When it is null, the right side
                // fails, and the player's set stays as it was.
                if ((((expressionPlayer.expressionSet == null) || (expressionPlayer == null) || (expressionPlayer.expressionSet == null) || (((UMAGeneratorBuiltin)generator).MaleExpressionSet != null)) && ((UMAGeneratorBuiltin)generator).MaleExpressionSet != null))
                {
                    expressionPlayer.expressionSet = ((UMAGeneratorBuiltin)generator).MaleExpressionSet;
                }
            }
            else
            {
                // The same reduction applies here: the female set is assigned only when it is
                // non-null.
                if ((((expressionPlayer.expressionSet == null) || (expressionPlayer == null) || (expressionPlayer.expressionSet == null) || (((UMAGeneratorBuiltin)generator).FemaleExpressionSet != null)) && ((UMAGeneratorBuiltin)generator).FemaleExpressionSet != null))
                {
                    expressionPlayer.expressionSet = ((UMAGeneratorBuiltin)generator).FemaleExpressionSet;
                }
            }
        }
    }

    /// <summary>
    /// UMA calls this when the avatar is built. The ragdoll, avatar controller, expressions and
    /// stance are applied in that order, with the stance last because it goes through the
    /// controller.
    /// </summary>
    public void onCharacterCreated(UMAData _umaData)
    {
        this.FixBoneTransforms(_umaData.umaRoot.transform);
        // On a dedicated server a dummy controller is added and every child Animator is disabled.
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
        (entity as EntityAlive).inventory.ForceHoldingItemUpdate();

        SetupMecanimExpressions();
        // Subscribed here so that the next rebuild runs onCharacterUpdated once.
        umaData.OnCharacterUpdated += this.onCharacterUpdated;
        AssignStance();
        // Keeps the skinned renderer updating its animation and bounds while it is off camera.
        umaData.myRenderer.updateWhenOffscreen = true;
    }

    /// <summary>
    /// Tags the "Dummy" bone under the UMA root, which must exist. If the ragdoll asset loads from
    /// Resources, its components are added to that bone and the asset is unloaded.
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
}
