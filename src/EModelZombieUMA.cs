/*
 * Builds a UMA body for a zombie entity from the archetype named by its entity class, or from a
 * random archetype when that name is unknown. Init sets the archetype and calls createModel, which
 * generates the avatar and parents it under the Model child. When UMA reports creation,
 * onCharacterCreated adds the ragdoll and avatar controller and subscribes onCharacterUpdated.
 * onCharacterUpdated handles one update and then unsubscribes itself. Both callbacks ragdoll an
 * entity that died before its body was ready.
 */
using System;
using UMA;
using UMA.CharacterSystem;
using UnityEngine;

public class EModelZombieUMA : EModelStandard
{
    public const int MAX_LAYERS = 4;  // From UMA

    private const string MaleRaceName = "HumanMale";
    private const string FemaleRaceName = "HumanFemale";

    public SlotLibrary slotLibrary;
    public OverlayLibrary overlayLibrary;
    public RaceLibrary raceLibrary;

    public UMAGeneratorBase generator;
    public UMAData umaData;

    public RuntimeAnimatorController animationController;
    public float atlasResolutionScale;

    private Transform leftHandAnchor;
    private Transform rightHandAnchor;

    public UMAData UMA_Data;

    private bool bAlreadyTPosed;

    private int displayWidth;
    private bool displayFullscreen;

    private Archetype archetype;

    private bool focusedYet_ = true;
    private Color CSkinColor_ = Color.white;
    private Color CHairColor_ = Color.white;

    /// <summary>
    /// Awake must run before Init, since generation uses the generator and libraries found here.
    /// </summary>
    public void Awake()
    {
        generator = FindObjectOfType<UMAGenerator>();
        slotLibrary = FindObjectOfType<SlotLibrary>();
        overlayLibrary = FindObjectOfType<OverlayLibrary>();
        raceLibrary = FindObjectOfType<RaceLibrary>();

        this.displayWidth = UnityEngine.Screen.width;
        this.displayFullscreen = UnityEngine.Screen.fullScreen;

        generator.IsDedicatedServer = GameManager.IsDedicatedServer;
    }

    public override void Init(World _world, Entity _entity)
    {
        this.entity = _entity;

        this.ragdollChance = EntityClass.list[entity.entityClass].RagdollOnDeathChance;
        this.bHasRagdoll = EntityClass.list[entity.entityClass].HasRagdoll;

        string archetypename = EntityClass.list[entity.entityClass].ArchetypeName;
        archetype = Archetypes.Instance.GetArchetype(archetypename);
        if (archetype == null)
        {
            // Random.Range with integer bounds excludes the maximum, so with five archetype names
            // the index runs from 0 to 4.
            archetype = Archetypes.Instance.GetArchetype(Archetypes.Instance.GetArchetypeNames()[UnityEngine.Random.Range(0, Archetypes.Instance.GetArchetypeNames().Length)]);
        }

        // Zombies are always shown in third person.
        IsFPV = false;
        this.modelTransformParent = base.transform.Find("Model");
        createModel(_world, EntityClass.list[entity.entityClass]);
        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(false, archetype.IsMale);
        }
    }

    protected override void createModel(World _world, EntityClass _ec)
    {
        if (this.modelTransformParent == null)
        {
            return;
        }

        _ec.mesh = null;
        // The avatar is parented under Model with zeroed local position and rotation, and
        // bAlreadyTPosed marks it as freshly built.
        Transform childTransform = GenerateOneUMA(_ec);

        bool isMale = archetype.IsMale;
        childTransform.parent = this.modelTransformParent;
        childTransform.name = "Remote_Zombie_UMA_" + (isMale ? "male" : "female");
        childTransform.localPosition = Vector3.zero;
        childTransform.localEulerAngles = Vector3.zero;
        childTransform.gameObject.SetActive(true);
        childTransform.tag = "Player";
        this.modelName = childTransform.name;
        this.bAlreadyTPosed = true;

        AnimationEventBridge aeb = childTransform.gameObject.AddComponent<AnimationEventBridge>();
    }

    /// <summary>
    /// Creates the UMA object and keeps its UMA data in umaData for the other methods. It seeds the
    /// recipe with the archetype's DNA and race, builds it and assigns the zombie animator
    /// controller. It subscribes onCharacterCreated before requesting the build with UpdateNewRace.
    /// The generator must be a UMAGeneratorBuiltin.
    /// </summary>
    protected Transform GenerateOneUMA(EntityClass _ec)
    {
        GameObject umaObject = new GameObject("UMA");
        UMADynamicAvatar umaDynamicAvatar = umaObject.AddComponent<UMADynamicAvatar>();
        umaDynamicAvatar.Initialize();
        this.umaData = umaDynamicAvatar.umaData;
        umaDynamicAvatar.umaGenerator = this.generator;
        umaData.umaGenerator = this.generator;

        UMAData.UMARecipe umaRecipe = umaDynamicAvatar.umaData.umaRecipe;
        umaRecipe.AddDna(archetype.Dna);

        if (archetype.IsMale)
            umaRecipe.SetRace(raceLibrary.GetRace("HumanMale"));
        else
            umaRecipe.SetRace(raceLibrary.GetRace("HumanFemale"));

        BuildUMA();

        UMAGeneratorBuiltin umaBuiltin = this.generator as UMAGeneratorBuiltin;
        umaDynamicAvatar.animationController = umaBuiltin.zombieController;

        umaData.OnCharacterCreated += this.onCharacterCreated;

        umaDynamicAvatar.UpdateNewRace(true);

        return umaObject.transform;
    }
    /// <summary>
    /// Rebuilds the recipe from the archetype. Needs umaData set by GenerateOneUMA and does nothing
    /// while archetype is null.
    /// </summary>
    public void BuildUMA()
    {
        if(archetype != null)
            Archetypes.BuildUMA(archetype, umaData, slotLibrary, overlayLibrary, entity, string.Empty);
    }

    /// <summary>
    /// Runs once per subscription, since it removes itself at the end; onCharacterCreated
    /// subscribes it.
    /// </summary>
    public void onCharacterUpdated(UMAData _umaData)
    {
        // Example: the entity died while its body was being built, so base.didRagdoll is false and
        // IsDead is true. After the view switch the ragdoll is started with a new DamageResponse.
        bool didRagdoll = base.didRagdoll || entity.IsDead();
        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(false, archetype.IsMale);
        }

        if (didRagdoll && !base.didRagdoll)
        {
            DoRagdoll(DamageResponse.New(true));
        }

        umaData.OnCharacterUpdated -= this.onCharacterUpdated;
    }

    /// <summary>
    /// Handles UMA's first completed build. It adds ragdoll components, creates the avatar
    /// controller, switches to the third-person view and ragdolls an entity that is already dead.
    /// It then refreshes the held item and subscribes onCharacterUpdated.
    /// </summary>
    public void onCharacterCreated(UMAData _umaData)
    {
        SetupRagdoll(_umaData.umaRoot.transform);
        this.createAvatarController(EntityClass.list[entity.entityClass]);
        bool didRagdoll = base.didRagdoll || entity.IsDead();
        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(false, archetype.IsMale);
        }

        if(didRagdoll && !base.didRagdoll)
        {
            DoRagdoll(DamageResponse.New(true));
        }

        (this.entity as EntityAlive).inventory.ForceHoldingItemUpdate();

        // updateWhenOffscreen keeps the skinned mesh's bounds updated while it is not visible.
        umaData.myRenderer.updateWhenOffscreen = true;
        umaData.OnCharacterUpdated += this.onCharacterUpdated;
    }

    /// <summary>
    /// Tags the pelvis bone and adds the PlayerRagdoll asset's components to it, unloading the
    /// asset afterwards. Nothing is added if the asset fails to load.
    /// </summary>
    private void SetupRagdoll(Transform _umaRoot)
    {
        Transform entityTransform = this.entity.transform;
        Transform pelvis = Extensions.FindInChilds(_umaRoot, "Bip001Pelvis");
        pelvis.tag = "P_Penetratable";
        RagdollAsset ragdollAsset = UnityEngine.Resources.Load<RagdollAsset>("Prefabs/PlayerRagdoll");
        if (ragdollAsset != null)
        {
            ragdollAsset.AddRagdollComponents(pelvis);
            UnityEngine.Resources.UnloadAsset(ragdollAsset);
        }
    }

    /// <summary>
    /// Replaces the expression player on the animator's object and applies the archetype's
    /// blinking, saccade and expression values, keeping nonzero pose values. Does nothing without
    /// an animator or while slot 0 is empty.
    /// </summary>
    private void ResetBody()
    {
        if (umaData.animator != null)
        {
            SlotData slot = umaData.GetSlot(0);
            if (slot == null)
            {
                return;
            }
            UMA.PoseTools.UMAExpressionPlayer expressionPlayer = umaData.animator.gameObject.GetComponent<UMA.PoseTools.UMAExpressionPlayer>();

            if (expressionPlayer != null)
            {
                expressionPlayer.Reset();
                // A destroyed component compares equal to null through Unity's overloaded
                // equality. The check below therefore adds a new player both when one was
                // destroyed and when none was present.
                UnityEngine.Object.DestroyImmediate(expressionPlayer);
            }

            if (expressionPlayer == null)
            {
                expressionPlayer = umaData.animator.gameObject.AddComponent<UMA.PoseTools.UMAExpressionPlayer>();
            }

            expressionPlayer.overrideMecanimNeck = true;
            expressionPlayer.overrideMecanimHead = true;
            expressionPlayer.overrideMecanimJaw = true;
            expressionPlayer.overrideMecanimEyes = true;

            expressionPlayer.enableBlinking = archetype.ExpressionData.BlinkingEnabled;
            expressionPlayer.minBlinkDelay = archetype.ExpressionData.BlinkMinDelay;
            expressionPlayer.maxBlinkDelay = archetype.ExpressionData.BlinkMaxDelay;
            expressionPlayer.enableSaccades = archetype.ExpressionData.SaccadesEnabled;

            var expValues = expressionPlayer.Values;
            for (int poseId = 0; poseId < UMA.PoseTools.ExpressionPlayer.PoseNames.Length; poseId++)
            {
                string poseName = UMA.PoseTools.ExpressionPlayer.PoseNames[poseId];
                if (archetype.ExpressionData.ExpressionValues.ContainsKey(poseName) && expValues[poseId] == 0)
                {
                    expValues[poseId] = archetype.ExpressionData.ExpressionValues[poseName];
                }
            }

            expressionPlayer.Values = expValues;

            // The expression set follows the archetype's sex; the current set stays when the
            // generator has none for it.
            if (expressionPlayer != null)
            {
                if (archetype.IsMale)
                {
                    if (((UMAGeneratorBuiltin)generator).MaleExpressionSet != null)
                    {
                        expressionPlayer.expressionSet = ((UMAGeneratorBuiltin)generator).MaleExpressionSet;
                    }
                }
                else
                {
                    if (((UMAGeneratorBuiltin)generator).FemaleExpressionSet != null)
                    {
                        expressionPlayer.expressionSet = ((UMAGeneratorBuiltin)generator).FemaleExpressionSet;
                    }
                }
            }
        }
    }
}
