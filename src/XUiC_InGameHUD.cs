/*
 * XUiController class for our in-game HUD
 * Extended from XUiController for conveniance.
 */
public class XUiC_InGameHUD : XUiController
{
    // Instances of our UiController setups.
    private XUiController[] statBars;
    // Init
    public override void Init(){ 
        base.Init();
        statBars = GetChildrenByType<XUiC_HUDStatBar>();
        this.IsDirty = true;
    }
    public override void Update(float _dt)
    {
        base.Update(_dt);
        
        // Get the local player.
        if(this.IsDirty)
        {
            EntityPlayer _player = XUiM_Player.GetPlayer();
            this.IsDirty = true;
        }
    }
}
