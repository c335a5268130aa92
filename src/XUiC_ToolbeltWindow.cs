/// <summary>
/// Shows the quick-access bar each frame only while the cached player is alive and not riding a
/// vehicle; Update needs OnOpen to have fetched that player first.
/// </summary>
public class XUiC_ToolbeltWindow : XUiController {

	private EntityPlayer PPC;

	public XUiC_ToolbeltWindow() {}

	public override void Update(float _dt) {
		base.Update(_dt);
		XUiView xuiView = this.ViewComponent;
		bool isVisible;
		if (PPC.AttachedToEntity == null || !(PPC.AttachedToEntity is EntityVehicle)) {
            isVisible = !PPC.IsDead();
        }
		else {
            isVisible = false;
        }
		xuiView.IsVisible = isVisible;
	}

	public override void OnOpen() {
		base.OnOpen();
		if (this.PPC == null) {
			this.PPC = XUiM_Player.GetPlayer(-1);
		}
	}
}
