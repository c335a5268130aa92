/// <summary>
/// The movement a rider's controls ask for this tick: forward/back and strafe, each -1 to 1.
/// </summary>
public class MovementInput
{
	public float moveForward;

	public float moveStrafe;
}
