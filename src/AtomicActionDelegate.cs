/// <summary>
/// Delegate for an action that takes no arguments and returns nothing.
/// </summary>
public delegate void AtomicActionDelegate();
