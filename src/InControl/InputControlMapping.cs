// Stands in for InControl's InputControlMapping (kept in src/ beside InputControlSource): which source of a device feeds which control, and over which ranges.
namespace InControl
{
	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
		public InputRange SourceRange = InputRange.MinusOneToOne;
		public InputRange TargetRange = InputRange.MinusOneToOne;
	}
}
