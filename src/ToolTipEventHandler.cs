/// <summary>
/// Tooltip event callback that receives one untyped object argument.
/// </summary>
public delegate void ToolTipEventHandler(object obj);
