// Stands in for UMA's UMAExpressionPlayer: an expression player's settings (which bones it drives, blinking, eye darts, expression set), kept as given; nothing is animated.
namespace UMA.PoseTools
{
	public class UMAExpressionPlayer : ExpressionPlayer
	{
		public UMAExpressionSet expressionSet;
		public bool overrideMecanimNeck;
		public bool overrideMecanimHead;
		public bool overrideMecanimJaw;
		public bool overrideMecanimEyes;
		public bool enableBlinking;
		public float minBlinkDelay = 3f;
		public float maxBlinkDelay = 15f;
		public bool enableSaccades;
	}
}
