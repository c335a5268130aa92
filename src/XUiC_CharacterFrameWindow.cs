/*
 * Keeps a character sheet panel in step with the local player. Init wires the figurine button and
 * the label views, and caches the UMA generator and libraries found in the scene. OnOpen raises
 * two flags and builds a render-texture stage, and Update acts on those flags once a world and a
 * player exist. The first flag fills the level, name and protection labels; the second asks the
 * player's UMA model to rebuild and subscribes to its update callback. That callback builds a
 * separate avatar from the player's recipe and puts it on the stage, and Update feeds the stage's
 * texture into the preview view each frame.
 */
using System;
using UMA;
using UnityEngine;

public partial class XUiC_CharacterFrameWindow : XUiController
{
    private XUiV_Label label_Level;

    private XUiV_Label label_Name;

    private XUiV_Label label_resist01;

    private XUiV_Label label_resist02;

    private XUiV_Label label_resist03;

    private XUiV_Label label_resist04;

    private XUiV_Label label_resist05;

    private XUiV_Label label_resist06;

    private XUiController btnFigurine;

    private XUiV_Texture previewTex;

    private EntityPlayer entityPlayer;

    private GameObject mPreviewInstance;

    private UMAPlayerPreviewBuilder previewBuilder;

    private UnityEngine.Camera cPC;

    /// <summary>
    /// Owns the off-screen stage and its render texture. OnOpen creates it only when it has no
    /// parent object, and OnClose cleans it up, so each opening builds a new stage.
    /// </summary>
    private RenderTextureSystem renderTextureSystem = new RenderTextureSystem();

    /// <summary>
    /// Set by OnOpen and cleared by MakePreview. While MakePreview returns early without clearing
    /// it, Update calls MakePreview again on each frame.
    /// </summary>
    private bool needsUpdate;

    /// <summary>
    /// Set by Init and OnOpen. Update fills the labels once and then clears it; while no player
    /// exists the flag stays set and the labels are tried again next frame.
    /// </summary>
    private bool needInitialModelCreation;

    /// <summary>
    /// Localized format string for the level label; the player's level is passed as its argument 0.
    /// </summary>
    private string playerInfoFmtStr;

    private Transform mTargetInstance;

    /// <summary>
    /// Read from the player's model in Update and replaced in the update callback; generatePreview
    /// copies its archetype values onto the preview.
    /// </summary>
    private UMAData playerUmaData;

    /// <summary>
    /// The preview figure built by generatePreview; Update and the callback keep it turned 180
    /// degrees about Y.
    /// </summary>
    private GameObject mAvatar;

    private Animator mAnimator;

    /// <summary>
    /// These scene objects are found by type in Init, and again in OnOpen when the generator is
    /// still null.
    /// </summary>
    public SlotLibrary slotLibrary;

    public OverlayLibrary overlayLibrary;

    public RaceLibrary raceLibrary;

    public UMAGeneratorBase generator;

    public UMAData umaData;

    public RuntimeAnimatorController animationController;

    public float atlasResolutionScale;

    /// <summary>
    /// Resolves child views by id and casts them straight to label or texture views, so each id
    /// must exist in the layout with a matching view kind.
    /// </summary>
    public override void Init()
    {
        base.Init();
        this.btnFigurine = base.GetChildById("btnFigurine");
        this.btnFigurine.OnPress += this.BtnFigurine_OnPress;
        this.btnFigurine.OnHover += this.BtnFigurine_OnHover;
        this.label_Level = (XUiV_Label)base.GetChildById("menuLevel").ViewComponent;
        this.label_Name = (XUiV_Label)base.GetChildById("menuName").ViewComponent;
        this.previewTex = (XUiV_Texture)base.GetChildById("previewTex").ViewComponent;
        this.label_resist01 = (XUiV_Label)base.GetChildById("menuResist01").ViewComponent;
        this.label_resist02 = (XUiV_Label)base.GetChildById("menuResist02").ViewComponent;
        this.label_resist03 = (XUiV_Label)base.GetChildById("menuResist03").ViewComponent;
        this.label_resist04 = (XUiV_Label)base.GetChildById("menuResist04").ViewComponent;
        this.label_resist05 = (XUiV_Label)base.GetChildById("menuResist05").ViewComponent;
        this.label_resist06 = (XUiV_Label)base.GetChildById("menuResist06").ViewComponent;

        
        this.needInitialModelCreation = true;
        this.generator = GameObject.FindObjectOfType<UMAGenerator>();
        this.slotLibrary = GameObject.FindObjectOfType<SlotLibrary>();
        this.overlayLibrary = GameObject.FindObjectOfType<OverlayLibrary>();
        this.raceLibrary = GameObject.FindObjectOfType<RaceLibrary>();
        XUiM_PlayerEquipment.HandleRefreshEquipment += HandleRefreshEquipment;
        this.playerInfoFmtStr = Localization.Get("playerInfoFmtStr", string.Empty);

    }

    /// <summary>
    /// Turns the staged figure while the pointer is over the button. The step is scaled by frame
    /// time: at 60 frames per second each frame passes about 10 × 0.0167 ≈ 0.17 to RotateTarget.
    /// </summary>
    private void BtnFigurine_OnHover(XUiController _sender, OnHoverEventArgs _e)
    {
        this.renderTextureSystem.RotateTarget(Time.deltaTime * 10f);
    }

    /// <summary>
    /// Acts only while a stack is being dragged. SetItemInEquipmentSlot returns a stack, and that stack
    /// replaces the dragged one only when it differs from it.
    /// </summary>
    private void BtnFigurine_OnPress(XUiController _sender, EventArgs _e)
    {
        if (XUiC_DragAndDropWindow.CurrentStack != ItemStack.Empty)
        {
            ItemStack itemStack2 = XUi.Instance.PlayerEquipment.SetItemInEquipmentSlot(XUiC_DragAndDropWindow.CurrentStack);
            if (XUiC_DragAndDropWindow.CurrentStack != itemStack2)
            {
                XUiC_DragAndDropWindow.CurrentStack = itemStack2;
            } 
        }
    }

    private void HandleRefreshEquipment()
    {
    }

    public override void Update(float _dt)
    {
        // Nothing runs, not even base.Update, until a game manager and a world exist.
        if (GameManager.Instance == null) return;


        if(GameManager.Instance.World == null) return;
        
        // Cached lazily; MakePreview and the protection labels read this field.
        if (entityPlayer == null) entityPlayer = XUiM_Player.GetPlayer();
        // Runs every frame, so objects placed under the stage's target later also move onto layer
        // 11.
        Utils.SetLayerRecursively(this.renderTextureSystem.TargetGO, 11);
        if (this.needInitialModelCreation)
        {
            // This local shadows the field. Returning here skips the rest of the frame, including
            // base.Update, and leaves the flag set.
            EntityPlayer entityPlayer = XUiM_Player.GetPlayer();
            if (entityPlayer == null)
            {
                return;
            }
            this.label_Level.Text = string.Format(this.playerInfoFmtStr, entityPlayer.GetLevel());
            this.label_Name.Text = entityPlayer.EntityName.ToUpper();
            this.needInitialModelCreation = false;
            // Passing null selects the player-wide branch, so the labels show the player's totals
            // rather than one item's.
            this.Update_TexturesResistDefenseStats(null);
        }
        if (this.needsUpdate)
        {
            // Reads the player's current UMA data just before the rebuild is requested.
            this.playerUmaData = this.entityPlayer.transform.GetComponentInChildren<UMAData>();

            MakePreview();
        }

        // Assigned every frame so the view shows the stage's current texture, including one
        // created after the window opened.
        this.previewTex.Texture = this.renderTextureSystem.RenderTex;
        
        // Null until the update callback has built the preview.
        if (this.mAvatar != null) 
        {
            this.mAvatar.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }

        base.Update(_dt);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Both flags are raised again on each opening, so the labels refresh and a new preview is
        // requested.
        this.needInitialModelCreation = true;
        this.needsUpdate = true;
        if (this.generator == null)
        {
            this.generator = GameObject.FindObjectOfType<UMAGenerator>();
            this.slotLibrary = GameObject.FindObjectOfType<SlotLibrary>();
            this.overlayLibrary = GameObject.FindObjectOfType<OverlayLibrary>();
            this.raceLibrary = GameObject.FindObjectOfType<RaceLibrary>();
        }
        // The stage is built only when none exists; the preview view's size is passed along with
        // the two placement vectors.
        if (this.renderTextureSystem.ParentGO == null)
        {
            this.renderTextureSystem.Create("CharacterFrame_Preview_Layer", new GameObject(), new Vector3(0, -0.5f, 3), new Vector3(0, -0.2f, 7.5f), this.previewTex.Size);
        }

    }

    public override void OnClose()
    {
        base.OnClose();
        // The stage is cleaned up and this window stops listening to the player's model updates.
        this.renderTextureSystem.Cleanup();
        EModelUMA emodelUma = this.entityPlayer != null ? this.entityPlayer.emodel as EModelUMA : null;
        if (emodelUma != null)
        {
            emodelUma.RemoveOnCharacterUpdatedListener(this);
        }
    }

    /// <summary>
    /// Proceeds only when the model's type is exactly EModelUMA, so a subclass fails the
    /// comparison. In every other case needsUpdate stays set and Update retries. Marking the UMA
    /// data dirty with all three flags asks for a full rebuild, and the listener is added first so
    /// the update that follows can reach this window.
    /// </summary>
    public void MakePreview()
    {
        if (entityPlayer == null) return;
        if(entityPlayer.emodel == null) return;
        if (entityPlayer.emodel.GetType().Equals(typeof(EModelUMA)))
        {
            // A target instance that is already set ends the request without a rebuild.
            if (mTargetInstance != null)
            {
                needsUpdate = false;
                return;
            }
            
            EModelUMA umaModel = entityPlayer.emodel as EModelUMA;
            umaModel.AddOnCharacterUpdatedListener(this);
            umaModel.umaDynamicAvatar.umaData.Dirty(true, true, true);
            needsUpdate = false;
        }
    }

    /// <summary>
    /// Stores the new data and builds a preview only while the stage exists. It then unsubscribes
    /// itself from obj, so one rebuild gives one preview, and a later preview needs MakePreview to
    /// register again.
    /// </summary>
    public void umaData_OnCharacterUpdated(UMAData obj)
    {
        playerUmaData = obj;

        if (this.renderTextureSystem.ParentGO != null)
        {
            generatePreview(obj);
            // mAvatar was just created by generatePreview, so the turn, the position reset and the
            // stage placement all apply to the new figure.
            this.mAvatar.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            this.mAvatar.transform.localPosition = Vector3.zero;
            this.renderTextureSystem.SetTargetNoCopy(this.mAvatar, new Vector3(0.05f, -2.63f, 10f), true, 1f);
        }
        
        obj.OnCharacterUpdated -= new Action<UMAData>(umaData_OnCharacterUpdated);
    }
    /// <summary>
    /// Builds a new avatar object with a dynamic UMA avatar bound to the cached generator. Its
    /// recipe is the player's mirrored recipe with matching overlays merged, and its archetype
    /// values come from playerUmaData, which the callback has just set to obj.
    /// </summary>
    private void generatePreview(UMAData obj)
    {
        this.mAvatar = new GameObject();
        UMADynamicAvatar umadynamicAvatar = this.mAvatar.AddComponent<UMADynamicAvatar>();
        umadynamicAvatar.Initialize();
        umadynamicAvatar.umaGenerator = generator;

        umadynamicAvatar.umaData.umaGenerator = generator;

        umadynamicAvatar.umaData.umaRecipe = obj.umaRecipe.Mirror();
        umadynamicAvatar.umaData.umaRecipe.MergeMatchingOverlays();
        umadynamicAvatar.umaData.ArchetypeIsPlayer = this.playerUmaData.ArchetypeIsPlayer;
        umadynamicAvatar.umaData.ArchetypeName = this.playerUmaData.ArchetypeName;

        UMAGeneratorBuiltin uMAGeneratorBuiltin = generator as UMAGeneratorBuiltin;

        // The built-in generator's preview controller drives the figure's animation.
        umadynamicAvatar.animationController = uMAGeneratorBuiltin.characterPreviewController;

        // Subscribed before UpdateNewRace starts the build, so the creation event is heard
        // whenever the build finishes.
        umadynamicAvatar.umaData.OnCharacterCreated += generatePreviewAvatar;
        
        umadynamicAvatar.UpdateNewRace();

    }
    /// <summary>
    /// Runs once the preview character exists. It takes the figure's animator and, when the first
    /// skinned mesh has at least three materials, switches the third one to a named glow shader in
    /// both the instance and the shared arrays. The length checks guard index 2; for example, a
    /// mesh with two materials is left as it is. The handler then unsubscribes, so later rebuilds
    /// of this avatar don't repeat the change.
    /// </summary>
    private void generatePreviewAvatar(UMAData obj)
    {

        mAnimator = mAvatar.GetComponentInChildren<Animator>();

        SkinnedMeshRenderer componentInChildren = mAvatar.GetComponentInChildren<SkinnedMeshRenderer>();
        if (componentInChildren != null)
        {
            if (componentInChildren.materials != null)
            {
                if (componentInChildren.materials.Length > 2 && componentInChildren.materials[2] != null)
                {
                    componentInChildren.materials[2].shader = Shader.Find("Melribex/GlowOverlayRimLit");
                }
            }
            if (componentInChildren.sharedMaterials != null)
            {
                if (componentInChildren.sharedMaterials.Length > 2 && componentInChildren.sharedMaterials[2] != null)
                {
                    componentInChildren.sharedMaterials[2].shader = Shader.Find("Melribex/GlowOverlayRimLit");
                }
            }
        }

        obj.OnCharacterCreated -= generatePreviewAvatar;
    }

    /// <summary>
    /// With a non-empty equipment stack the labels show that item's values. With null or an empty
    /// stack they show the player's totals. Each label is written only when its view is set.
    /// </summary>
    internal void Update_TexturesResistDefenseStats(XUiC_EquipmentStack _stack)
    {
        if (_stack != null && !_stack.ItemStack.IsEmpty())
        {
            ItemValue itemValue = _stack.ItemValue;
            if (this.label_resist01 != null)
            {
                this.label_resist01.Text = XUiM_PlayerDefense.GetConcussive(itemValue);
            }
            if (this.label_resist02 != null)
            {
                this.label_resist02.Text = XUiM_PlayerDefense.GetPuncture(itemValue);
            }
            if (this.label_resist03 != null)
            {
                this.label_resist03.Text = XUiM_PlayerDefense.GetRadiation(itemValue);
            }
            if (this.label_resist04 != null)
            {
                this.label_resist04.Text = XUiM_PlayerDefense.GetWaterproof(itemValue);
            }
            if (this.label_resist05 != null)
            {
                this.label_resist05.Text = XUiM_PlayerDefense.GetInsulation(itemValue);
            }
            if (this.label_resist06 != null)
            {
                this.label_resist06.Text = XUiM_PlayerDefense.GetFireproof(itemValue);
            }
            if (this.label_weight != null)
            {
                this.label_weight.Text = XUiM_PlayerDefense.GetWeight(itemValue);
            }
        }
        else
        {
            if (this.entityPlayer == null)
            {
                // Makes sure the player-wide getters receive the player even when this runs before
                // Update has cached it.
                this.entityPlayer = XUiM_Player.GetPlayer();
            }
            if (this.label_resist01 != null)
            {
                this.label_resist01.Text = XUiM_PlayerDefense.GetConcussive(this.entityPlayer);
            }
            if (this.label_resist02 != null)
            {
                this.label_resist02.Text = XUiM_PlayerDefense.GetPuncture(this.entityPlayer);
            }
            if (this.label_resist03 != null)
            {
                this.label_resist03.Text = XUiM_PlayerDefense.GetRadiation(this.entityPlayer);
            }
            if (this.label_resist04 != null)
            {
                this.label_resist04.Text = XUiM_PlayerDefense.GetWaterproof(this.entityPlayer);
            }
            if (this.label_resist05 != null)
            {
                this.label_resist05.Text = XUiM_PlayerDefense.GetInsulation(this.entityPlayer);
            }
            if (this.label_resist06 != null)
            {
                this.label_resist06.Text = XUiM_PlayerDefense.GetFireproof(this.entityPlayer);
            }
            if (this.label_weight != null)
            {
                this.label_weight.Text = XUiM_PlayerDefense.GetWeight(this.entityPlayer);
            }
        }
    }
    private XUiV_Label label_weight;
}
