/*
 * The words of buff action strings (e.g. "damage(5,1t)", "buff(bleeding)", "attachprefab(fx,
 * context,3,flipx)") and the parse error messages.
 */
public static class MultiBuffConst
{
	/// <summary>
	/// kill stands alone, with no argument list and so no parenthesis.
	/// </summary>
	public const string kCmdKill = "kill";
	/// <summary>
	/// The other commands each include their opening parenthesis. kEndParen is the closing one
	/// whose absence the missing-paren messages report.
	/// </summary>
	public const string kCmdDamage = "damage(";
	public const string kCmdImmunity = "immunity(";
	public const string kCmdDebuff = "debuff(";
	public const string kCmdBuff = "buff(";
	public const string kCmdSetStatValue = "setstat(";
	public const string kCmdResetStat = "resetstat(";
	public const string kCmdAttachPrefab = "attachprefab(";
	/// <summary>
	/// inc, min, max and setvar work on a named variable. The kMissingVarName and value-missing
	/// messages below ask for that variable and, for min, max and setvar, a value after it.
	/// </summary>
	public const string kCmdIncrement = "inc(";
	public const string kCmdMin = "min(";
	public const string kCmdMax = "max(";
	public const string kCmdSetVar = "setvar(";
	public const string kCmdAddTip = "addtip(";
	public const string kEndParen = ")";

	// attachprefab: "context" attaches at the bone that was hit, "." at the entity's root.
	public const string kSymbolContext = "context";
	public const string kSymbolRoot = ".";
	/// <summary>
	/// flipx and flipy are optional trailing arguments of attachprefab, as in the header's example.
	/// </summary>
	public const string kFlipX = "flipx";
	public const string kFlipY = "flipy";

	/// <summary>
	/// The first three messages end in a colon and space or in a space, so the unknown word or name
	/// can be appended straight after them.
	/// </summary>
	public const string kUnrecognizedAction = "Unrecognized buff action: ";
	public const string kErrorNoClassName = "No buff class named ";
	public const string kParseErrorCategoryName = "Unknown buff category ";
	public const string kMissingStatWithVal = "Expected a stat and a value.";
	public const string kMissingDamage = "damage() needs an amount.";
	public const string kMissingDamageParen = "damage( is missing its ).";
	public const string kMissingImmunityParen = "immunity( is missing its ).";
	public const string kMissingPrefabParen = "attachprefab( is missing its ).";
	public const string kMissingIncVarParen = "inc( is missing its ).";
	public const string kMissingMinParen = "min( or max( is missing its ).";
	public const string kMissingSetVarParen = "setvar( is missing its ).";
	public const string kMissingAddTipParen = "addtip( is missing its ).";
	public const string kMissingVarName = "Expected a variable name.";
	public const string kErrPrefabArgMissing = "attachprefab() needs a prefab and a transform.";
	/// <summary>
	/// The header's example attachprefab(fx,context,3,flipx) already uses four of these five.
	/// </summary>
	public const string kErrTooManyArgumentsPrefab = "attachprefab() takes at most five arguments.";
	public const string kErrValueMissingOnMin = "min() and max() need a variable and a value.";
	public const string kErrValueMissingOnSetVar = "setvar() needs a variable and a value.";
}
