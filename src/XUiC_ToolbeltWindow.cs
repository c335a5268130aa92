/// <summary>
/// Shows the quick-access bar each frame only while the cached player is alive and not riding a
/// vehicle; Update needs OnOpen to have fetched that player first.
/// </summary>
public class XUiC_ToolbeltWindow : XUiController {

	private EntityPlayer player;

	public XUiC_ToolbeltWindow() {}

	public override void Update(float _dt) {
		base.Update(_dt);
		XUiView xuiView = this.ViewComponent;
		bool isVisible;
		if (player.AttachedToEntity == null || !(player.AttachedToEntity is EntityVehicle)) {
            isVisible = !player.IsDead();
        }
		else {
            isVisible = false;
        }
		xuiView.IsVisible = isVisible;
	}

	public override void OnOpen() {
		base.OnOpen();
		if (this.player == null) {
			this.player = XUiM_Player.GetPlayer(-1);
		}
	}
}
