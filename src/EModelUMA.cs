/*
 * Builds and maintains a UMA-generated body for a player entity. Awake caches the scene's UMA
 * generator and libraries and the owning player, and Init picks the archetype from the player
 * profile. Init then calls createModel, which builds the avatar through GenerateOneUMA and parents
 * it under the Model child. When UMA reports the character created, onCharacterCreated adds the
 * ragdoll, avatar controller and IK, then subscribes onCharacterUpdated, which reapplies view,
 * expressions, lighting and animation states after each later rebuild. Graphics changes, focus
 * regain, screen changes and the BuildUMA methods only set rebuildUMAFlag, and Update performs a
 * single rebuild on its next pass.
 */
using DLS.Package.PackageManager;
using System;
using UMA;
using UMA.CharacterSystem;
using UMA.PoseTools;
using UnityEngine;

public class EModelUMA : EModelPlayer
{
    public const int MAX_LAYERS = 4;  // From UMA

    private const string FemalePrefix = "female_";
    private const string MalePrefix = "male_";
    private const string UnisexPrefix = "unisex_";

    private const string MaleRaceName = "HumanMale";
    private const string FemaleRaceName = "HumanFemale";

    public SlotLibrary slotLibrary;
    public OverlayLibrary overlayLibrary;
    public RaceLibrary raceLibrary;

    public UMAGeneratorBase generator;

    public RuntimeAnimatorController animationController;
    public float atlasResolutionScale;
    public bool isMale;

    private Transform leftHandAnchor;
    private Transform rightHandAnchor;

    private EntityPlayer player;

    /// <summary>
    /// Set once the avatar is created. The first Update that finds the UMA data no longer dirty
    /// clears it, assigns equipment transforms and adds the IK controller, so that work happens
    /// once per build.
    /// </summary>
    private bool bAlreadyTPosed;

    /// <summary>
    /// Last seen screen width and fullscreen state, compared each Update by checkForScreenChange to
    /// detect display changes.
    /// </summary>
    private int displayWidth;
    private bool displayFullscreen;
    private UpdateLightOnPlayers updateLightOnPlayers;

    private Archetype archetype;

    /// <summary>
    /// Requests a rebuild of the UMA recipe. Update consumes and clears it, so several requests in
    /// one frame cause one rebuild.
    /// </summary>
    private bool rebuildUMAFlag;

    private UMADynamicAvatar _umaDynamicAvatar;
    public UMADynamicAvatar umaDynamicAvatar
    {
        get
        {
            return _umaDynamicAvatar;
        }
        private set
        {
            _umaDynamicAvatar = value;
        }
    }

    //Colors to change:
    private Color SkinColor_ = Color.clear;
    public Color SkinColor { get { return SkinColor_; } set { SkinColor_ = value; } }

    private Color HairColor_ = Color.clear;

    private Color EyeColor_ = Color.clear;

    /// <summary>
    /// Last focus state reported to OnApplicationFocus. Starting at true means only a focus gain
    /// that follows a focus loss requests a rebuild.
    /// </summary>
    private bool focusedYet_ = true;

    public void Awake()
    {
        // Awake must run before Init: Init reads player.playerProfile, and model generation uses
        // the generator and libraries found here.
        generator = FindObjectOfType<UMAGenerator>();
        slotLibrary = FindObjectOfType<SlotLibrary>();
        overlayLibrary = FindObjectOfType<OverlayLibrary>();
        raceLibrary = FindObjectOfType<RaceLibrary>();

        // Prefers the local-player component and falls back to the general player component.
        player = this.transform.GetComponent<EntityPlayerLocal>();
        if (player == null)
            player = this.transform.GetComponent<EntityPlayer>();

        displayWidth = UnityEngine.Screen.width;
        displayFullscreen = UnityEngine.Screen.fullScreen;

        generator.IsDedicatedServer = GameManager.IsDedicatedServer;
        // The handler sits on a static event, so OnDestroy removes it; otherwise the event would
        // keep this object referenced and call it after destruction.
        NGuiWdwOptionsGraphics.OnGraphicsChanged += OnGraphicsChanged;
    }

    void OnDestroy()
    {
        NGuiWdwOptionsGraphics.OnGraphicsChanged -= OnGraphicsChanged;
    }

    public override void Init(World _world, Entity _entity)
    {
        this.entity = _entity;

        this.ragdollChance = EntityClass.list[entity.entityClass].RagdollOnDeathChance;
        this.bHasRagdoll = EntityClass.list[entity.entityClass].HasRagdoll;
        this.modelTransformParent = base.transform.Find("Model");

        // When the profile names no known archetype, a default archetype is chosen by the
        // profile's sex so a model can still be built.
        archetype = Archetypes.Instance.GetArchetype(player.playerProfile.Archetype);
        if (archetype == null)
        {
            Log.Warning("EModelUMA Archetype not set for Player! Using: " + player.playerProfile.Archetype + " will work but better to fix it in playerdata!");
            archetype = Archetypes.Instance.GetArchetype("Maggie" + (player.playerProfile.IsMale ? "Male" : "Female"));
        }
        // archetype must be set before createModel, which reads its sex, DNA and colors through
        // the methods it calls.
        createModel(_world, EntityClass.list[entity.entityClass]);
        if (this.modelTransformParent != null)
        {
            // Local players get the first-person setup, remote ones the third-person setup.
            this.SwitchModelAndView(entity is EntityPlayerLocal, EntityClass.list[entity.entityClass].bIsMale);
        }
    }

    protected override void createModel(World _world, EntityClass _ec)
    {
        if (this.modelTransformParent == null)
        {
            return;
        }

        isMale = archetype.IsMale;

        _ec.mesh = null;
        // The generated avatar is reparented under Model with zeroed local position and rotation,
        // so it follows the entity transform.
        Transform childTransform = GenerateOneUMA(_ec);

        childTransform.parent = this.modelTransformParent;
        childTransform.name = "Remote_Player_UMA_" + (isMale ? "male" : "female");
        childTransform.localPosition = Vector3.zero;
        childTransform.localEulerAngles = Vector3.zero;
        childTransform.tag = "Player";
        childTransform.gameObject.SetActive(true);
        this.modelName = childTransform.name;
        // Marks the avatar as waiting for its first completed build, which Update watches for.
        this.bAlreadyTPosed = true;

        // The light helper is added to the UMA object, so the ForceUpdate calls in the character
        // callbacks refresh lighting on the skinned mesh.
        updateLightOnPlayers = childTransform.gameObject.AddComponent<UpdateLightOnPlayers>();
        updateLightOnPlayers.IsSkinnedMesh = true;
        updateLightOnPlayers.transform.parent = childTransform.transform;
        AnimationEventBridge aeb = childTransform.gameObject.AddComponent<AnimationEventBridge>();
        // Colors are resolved after generation and stored in the color fields.
        UpdateEntityUMA();
    }

    /// <summary>
    /// Creates a standalone UMA object and seeds its recipe with DNA and a race, then runs the
    /// archetype build and assigns the survivor animator controller. It subscribes
    /// onCharacterCreated before marking the data dirty and requesting the build. The generator
    /// must be a UMAGeneratorBuiltin, since the controller is read through that cast.
    /// </summary>
    protected Transform GenerateOneUMA(EntityClass _ec)
    {
        GameObject umaObject = new GameObject("UMA");
        umaDynamicAvatar = umaObject.AddComponent<UMADynamicAvatar>();
        umaDynamicAvatar.Initialize();
        umaDynamicAvatar.umaGenerator = generator;
        umaDynamicAvatar.umaData.umaGenerator = generator;

        isMale = archetype.IsMale;

        // Archetypes that cannot be customized always use their own DNA; customizable ones use the
        // DNA saved in the player's profile.
        if (!archetype.CanCustomize)
            umaDynamicAvatar.umaData.umaRecipe.AddDna(archetype.Dna);
        else
            umaDynamicAvatar.umaData.umaRecipe.AddDna(player.playerProfile.Dna);

        if (isMale)
            umaDynamicAvatar.umaData.umaRecipe.SetRace(raceLibrary.GetRace("HumanMale"));
        else
            umaDynamicAvatar.umaData.umaRecipe.SetRace(raceLibrary.GetRace("HumanFemale"));

        UpdateUMA();

        UMAGeneratorBuiltin umaBuiltin = this.generator as UMAGeneratorBuiltin;
        umaDynamicAvatar.animationController = umaBuiltin.suvivorController;

        // Subscribed before Dirty and UpdateNewRace, so the creation callback for this build is
        // not missed.
        umaDynamicAvatar.umaData.OnCharacterCreated += this.onCharacterCreated;

        umaDynamicAvatar.umaData.Dirty();
        umaDynamicAvatar.UpdateNewRace(true);

        return umaObject.transform;
    }

    /// <summary>
    /// Colors come from the player's profile only when the archetype is customizable and the entity
    /// is a player; otherwise the archetype's own colors are used.
    /// </summary>
    private void UpdateEntityUMA()
    {
        PlayerProfile profile = null;
        if (archetype.CanCustomize && this.entity is EntityPlayer && (this.entity as EntityPlayer) != null)
        {
            profile = (this.entity as EntityPlayer).playerProfile;
        }

        if (profile != null)
        {
            HairColor_ = profile.HairColor;
            EyeColor_ = profile.EyeColor;
            SkinColor_ = profile.SkinColor;
        }
        else
        {
            HairColor_ = archetype.HairColor;
            EyeColor_ = archetype.EyeColor;
            SkinColor_ = archetype.SkinColor;
        }
    }

    /// <summary>
    /// Runs after each UMA rebuild once onCharacterCreated has subscribed it. It reapplies what a
    /// rebuild can reset: the animator link, model view, expressions, lighting, active state,
    /// crouch and vehicle states, and the local player's model layer.
    /// </summary>
    public void onCharacterUpdated(UMAData _umaData)
    {
        // In third person the rebuilt UMA animator is handed to the character body only when the
        // body has none, so an existing animator is kept.
        if (!IsFPV)
        {
            if (this.avatarController is AvatarCharacterController)
            {
                AvatarCharacterController avatarCharacterController = (AvatarCharacterController)this.avatarController;
                if (umaDynamicAvatar.umaData.animator != null)
                {
                    if (avatarCharacterController.CharacterBody.Animator == null)
                    {
                        avatarCharacterController.CharacterBody.Animator = umaDynamicAvatar.umaData.animator;
                    }
                }
            }
        }

        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(this.IsFPV, EntityClass.list[entity.entityClass].bIsMale);
        }

        ResetBody();
        if (updateLightOnPlayers != null)
        {
            updateLightOnPlayers.ForceUpdate();
        }

        Transform modelTransform = this.GetModelTransform();
        if (modelTransform != null)
        {
            // Keeps the rebuilt model's active state in line with the entity's visibility.
            modelTransform.gameObject.SetActive(this.visible);
        }

        ToggleStates();

        if (entity as EntityPlayerLocal != null)
        {
            (entity as EntityPlayerLocal).SetModelLayer(24);
        }
    }

    /// <summary>
    /// Applies visibility to the base model, to the avatar controller when one exists, and to the
    /// model transform's active state.
    /// </summary>
    public override void SetVisible(bool _bVisible)
    {
        base.SetVisible(_bVisible);
        if(avatarController != null)
        {
            avatarController.SetVisible(_bVisible);
        }
        Transform modelTransform = this.GetModelTransform();
        if (modelTransform != null)
        {
            modelTransform.gameObject.SetActive(this.visible);
        }
    }

    /// <summary>
    /// Handles UMA's first completed build. It adds ragdoll components to the skeleton and creates
    /// the avatar controller, or on a dedicated server a dummy controller with all child animators
    /// disabled. It then syncs view, held item, expressions and lighting, adds IK, and finally
    /// subscribes onCharacterUpdated so later rebuilds are handled.
    /// </summary>
    public void onCharacterCreated(UMA.UMAData _umaData)
    {
        SetupRagdoll(_umaData.umaRoot.transform);
        if (!GameManager.IsDedicatedServer)
        {
            this.createAvatarController(EntityClass.list[entity.entityClass]);
        }
        else
        {
            this.avatarController = base.transform.gameObject.AddComponent<AvatarControllerDummy>();
            Animator[] componentsInChildren = base.transform.GetComponentsInChildren<Animator>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                componentsInChildren[i].enabled = false;
            }
        }

        if (this.modelTransformParent != null)
        {
            this.SwitchModelAndView(this.IsFPV, EntityClass.list[entity.entityClass].bIsMale);
        }

        (this.entity as EntityAlive).inventory.ForceHoldingItemUpdate();
        ResetBody();
        if (updateLightOnPlayers != null)
        {
            updateLightOnPlayers.ForceUpdate();
        }

        // Here only remote entities have the model's active state synced to visibility.
        if (entity.isEntityRemote)
        {
            Transform modelTransform = this.GetModelTransform();
            if (modelTransform != null)
            {
                modelTransform.gameObject.SetActive(this.visible);
            }
        }

        IKController ik = this.AddIKController();
        ToggleStates();
        // Subscribed last, so update handling starts only after the avatar controller exists;
        // ToggleStates and onCharacterUpdated both use it.
        umaDynamicAvatar.umaData.OnCharacterUpdated += this.onCharacterUpdated;
    }

    /// <summary>
    /// Only flags a rebuild; Update performs it on its next pass.
    /// </summary>
    void OnGraphicsChanged()
    {
        rebuildUMAFlag = true;
    }

    /// <summary>
    /// Mirrors the entity's crouch and minibike states into the avatar controller after a build,
    /// and the entity must be an EntityAlive. While riding a minibike, the hands are pinned to the
    /// vehicle's left and right IK targets.
    /// </summary>
    private void ToggleStates()
    {
        EntityAlive entityAlive = (EntityAlive)this.entity;
        bool bCrouch = entityAlive.IsCrouching;
        bool bMinibike = entityAlive.AttachedToEntity is EntityMinibike;
        this.avatarController.SetCrouching(bCrouch);
        entityAlive.SetMinibikeAnimation("IdleCrouched", bMinibike);
        if (bMinibike)
        {
            EntityMinibike entityMinibike = entityAlive.AttachedToEntity as EntityMinibike;
            if (entityMinibike != null)
            {
                entityAlive.SetHandIKTargets(entityMinibike.GetVehicle().GetLeftHandIK(), entityMinibike.GetVehicle().GetRightHandIK());
            }
        }
    }

    /// <summary>
    /// Both handlers are removed before being re-added. Removing an absent handler does nothing, so
    /// repeated calls never subscribe twice. The listener's handler runs before this model's own,
    /// since multicast delegates run in subscription order.
    /// </summary>
    public void AddOnCharacterUpdatedListener(NGuiWdwCharacter _listener)
    {
        this.umaDynamicAvatar.umaData.OnCharacterUpdated -= _listener.umaData_OnCharacterUpdated;
        this.umaDynamicAvatar.umaData.OnCharacterUpdated -= this.onCharacterUpdated;
        this.umaDynamicAvatar.umaData.OnCharacterUpdated += _listener.umaData_OnCharacterUpdated;
        this.umaDynamicAvatar.umaData.OnCharacterUpdated += this.onCharacterUpdated;
    }

    public void AddOnCharacterUpdatedListener(XUiC_CharacterFrameWindow _listener)
    {
        // Same ordering as the other overload: the window's handler first, then this model's.
        RemoveOnCharacterUpdatedListener(_listener);
        this.umaDynamicAvatar.umaData.OnCharacterUpdated += _listener.umaData_OnCharacterUpdated;
        this.umaDynamicAvatar.umaData.OnCharacterUpdated += this.onCharacterUpdated;
    }

    /// <summary>
    /// This also removes onCharacterUpdated, so the model stops handling rebuilds until a listener
    /// is added again.
    /// </summary>
    public void RemoveOnCharacterUpdatedListener(XUiC_CharacterFrameWindow _listener)
    {
        this.umaDynamicAvatar.umaData.OnCharacterUpdated -= _listener.umaData_OnCharacterUpdated;
        this.umaDynamicAvatar.umaData.OnCharacterUpdated -= this.onCharacterUpdated;
    }

    /// <summary>
    /// Each frame this finishes the one-time post-build setup and forces regeneration while the
    /// renderer or its mesh is missing. It then performs a pending rebuild and checks the display.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (this.bAlreadyTPosed)
        {
            // dirty stays true while the generator is still building; the first clean frame runs
            // the setup once.
            if (!this.umaDynamicAvatar.umaData.dirty)
            {
                this.bAlreadyTPosed = false;
                (base.transform.GetComponent<Entity>() as EntityAlive).AssignEquipmentTransforms();
                IKController ik = this.AddIKController();
            }
        }
        // With no renderer or no mesh there is no usable body. The data is queued on the generator
        // and its dirty queue is processed at once, repeating each frame until a mesh exists.
        if (this.umaDynamicAvatar.umaData.myRenderer == null || this.umaDynamicAvatar.umaData.myRenderer.sharedMesh == null)
        {
            UMAGeneratorBuiltin generator = this.generator as UMAGeneratorBuiltin;
            generator.addDirtyUMA(this.umaDynamicAvatar.umaData);
            generator.OnDirtyUpdate();
        }

        // The flag is cleared after the rebuild, so requests made in the same frame collapse into
        // one UpdateUMA call.
        if (rebuildUMAFlag)
        {
            UpdateUMA();
            rebuildUMAFlag = false;
        }

        checkForScreenChange();
    }

    // Used to detect alt-tabbing and other out-of-focus states like Steam overlay.
    public void OnApplicationFocus(bool focus)
    {
        // Example: losing focus sets focusedYet_ to false. The next focus gain, outside dedicated
        // server and no-graphics mode, sets the rebuild flag. A gain while already focused does
        // nothing.
        if (!focusedYet_)
        {
            if (focus && !GameManager.IsDedicatedServer && !GamePrefs.GetBool(EnumGamePrefs.NoGraphicsMode))
            {
                rebuildUMAFlag = true;
            }
        }
        focusedYet_ = focus;
    }
    /// <summary>
    /// Skipped on dedicated servers and in no-graphics mode.
    /// </summary>
    protected void checkForScreenChange()
    {
        if (GameManager.IsDedicatedServer || GamePrefs.GetBool(EnumGamePrefs.NoGraphicsMode))
            return;
        
        // Width is checked first. If width and fullscreen change in the same frame, say 1920 to
        // 1280 while leaving fullscreen, this frame records the width. The next frame records
        // fullscreen and sets the flag again.
        if (this.displayWidth != UnityEngine.Screen.width)
        {
            this.displayWidth = UnityEngine.Screen.width;
            rebuildUMAFlag = true;
        }
        else if(this.displayFullscreen != UnityEngine.Screen.fullScreen)
        {
            this.displayFullscreen = UnityEngine.Screen.fullScreen;
            rebuildUMAFlag = true;
        }
    }

    /// <summary>
    /// Copies the configured atlas resolution scale onto the UMA data.
    /// </summary>
    protected void SetUMAData()
    {
        this.umaDynamicAvatar.umaData.atlasResolutionScale = this.atlasResolutionScale;
    }

    /// <summary>
    /// BuildUMA and BuildUMANextFrame only request a rebuild, which runs in the next Update.
    /// </summary>
    public void BuildUMA()
    {
        rebuildUMAFlag = true;
    }
    /// <summary>
    /// Rebuilds the recipe from the archetype into the avatar's UMA data; nothing happens while
    /// archetype is null.
    /// </summary>
    private void UpdateUMA()
    {
        if(archetype != null)
            Archetypes.BuildUMA(archetype, umaDynamicAvatar.umaData, slotLibrary, overlayLibrary, entity, string.Empty);
    }
    public void BuildUMANextFrame()
    {
        rebuildUMAFlag = true;
    }
    /// <summary>
    /// Looks up the bone named by the damage source anywhere under the UMA skeleton root. Returns
    /// null when the damage source or its hit transform name is null.
    /// </summary>
    public override Transform GetHitTransform(DamageSource _damageSource)
    {
        if (umaDynamicAvatar.umaData.umaRoot.transform != null && _damageSource != null)
        {
            if (_damageSource.getHitTransformName() != null)
            {
                return Extensions.FindInChilds(umaDynamicAvatar.umaData.umaRoot.transform, _damageSource.getHitTransformName());
            }
        }
        return null;
    }

    /// <summary>
    /// Tags the pelvis bone and attaches the ragdoll components from the PlayerRagdoll asset to it,
    /// unloading the asset after use. Nothing is attached if the asset fails to load.
    /// </summary>
    private void SetupRagdoll(Transform _umaRoot)
    {
        Transform entityTransform = this.entity.transform;
        Transform pelvis = Extensions.FindInChilds(_umaRoot, "Bip001Pelvis");
        pelvis.tag = "P_Penetratable";
        RagdollAsset ragdollAsset = Resources.Load<RagdollAsset>("Prefabs/PlayerRagdoll");
        if (ragdollAsset != null)
        {
            ragdollAsset.AddRagdollComponents(pelvis);
            Resources.UnloadAsset(ragdollAsset);
        }
    }
    /// <summary>
    /// After the base restore, every ragdoll component under the skeleton is destroyed and rebuilt
    /// from the ragdoll asset. The physics body then rebinds to the fresh colliders.
    /// </summary>
    protected override void restoreTPose(PhysicsBodyInstance physicsBody)
    {
        base.restoreTPose(physicsBody);

        Transform rootTransform = umaDynamicAvatar.umaData.umaRoot.transform;
        Collider[] componentsInChildren = rootTransform.GetComponentsInChildren<Collider>();
        Rigidbody[] componentsInChildren2 = rootTransform.GetComponentsInChildren<Rigidbody>();
        CharacterJoint[] componentsInChildren3 = rootTransform.GetComponentsInChildren<CharacterJoint>();
        RagdollWhenHit[] componentsInChildren4 = rootTransform.GetComponentsInChildren<RagdollWhenHit>();

        // DestroyImmediate removes the components at once, so the rebuilt set does not overlap the
        // old one when BindColliders runs.
        foreach (RagdollWhenHit c in componentsInChildren4)
        {
            UnityEngine.Object.DestroyImmediate(c);
        }

        foreach (Collider a in componentsInChildren)
        {
            UnityEngine.Object.DestroyImmediate(a);
        }
        // Joints go before rigidbodies because a CharacterJoint requires a Rigidbody on its
        // object, and Unity will not remove a component that another one requires.
        foreach (CharacterJoint a2 in componentsInChildren3)
        {
            UnityEngine.Object.DestroyImmediate(a2);
        }
        foreach (Rigidbody a3 in componentsInChildren2)
        {
            UnityEngine.Object.DestroyImmediate(a3);
        }

        Transform pelvis = Extensions.FindInChilds(rootTransform, "Bip001Pelvis");
        RagdollAsset ragdollAsset = Resources.Load<RagdollAsset>("Prefabs/PlayerRagdoll");
        if (ragdollAsset != null)
        {
            ragdollAsset.AddRagdollComponents(pelvis);
            Resources.UnloadAsset(ragdollAsset);
        }
        physicsBody.BindColliders();

    }

    /// <summary>
    /// Rebuilds the facial expression player on the animator's object after a build, applies the
    /// archetype's blinking, saccade and expression settings, then rebinds the animator. Does
    /// nothing without an animator or while slot 0 is empty.
    /// </summary>
    private void ResetBody()
    {
        if (umaDynamicAvatar.umaData.animator != null)
        {
            SlotData slot = umaDynamicAvatar.umaData.GetSlot(0);
            if (slot == null)
            {
                return;
            }

            UMAExpressionPlayer expressionPlayer = umaDynamicAvatar.umaData.animator.gameObject.GetComponent<UMA.PoseTools.UMAExpressionPlayer>();
            if(expressionPlayer != null)
            { 
                expressionPlayer.Reset();
            }
            // After DestroyImmediate, Unity's overloaded equality makes the reference compare
            // equal to null, so a new expression player is always added below.
            UnityEngine.Object.DestroyImmediate(expressionPlayer);

            if (expressionPlayer == null)
            {
                expressionPlayer = umaDynamicAvatar.umaData.animator.gameObject.AddComponent<UMA.PoseTools.UMAExpressionPlayer>();
            }
            expressionPlayer.overrideMecanimNeck = true;
            expressionPlayer.overrideMecanimHead = true;
            expressionPlayer.overrideMecanimJaw = true;
            expressionPlayer.overrideMecanimEyes = true;

            expressionPlayer.enableBlinking = archetype.ExpressionData.BlinkingEnabled;
            expressionPlayer.minBlinkDelay = archetype.ExpressionData.BlinkMinDelay;
            expressionPlayer.maxBlinkDelay = archetype.ExpressionData.BlinkMaxDelay;
            expressionPlayer.enableSaccades = archetype.ExpressionData.SaccadesEnabled;

            // Only poses whose value is still zero take the archetype value. With an archetype
            // value of 0.3 for a pose, a value of 0 becomes 0.3 while 0.5 stays 0.5. Poses the
            // archetype does not list are left unchanged.
            var expValues = expressionPlayer.Values;
            for (int poseId = 0; poseId < ExpressionPlayer.PoseNames.Length; poseId++)
            {
                string poseName = ExpressionPlayer.PoseNames[poseId];
                if (archetype.ExpressionData.ExpressionValues.ContainsKey(poseName) && expValues[poseId] == 0)
                {
                    expValues[poseId] = archetype.ExpressionData.ExpressionValues[poseName];
                }
            }

            expressionPlayer.Values = expValues;

            // Rebind refreshes the animator's bindings after the component change.
            umaDynamicAvatar.umaData.animator.Rebind();

            // The expression set follows the archetype's sex; if the generator has no set for it,
            // the current set is kept.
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
