/// <summary>
/// Quest event callback that passes the name of the window that was opened.
/// </summary>
public delegate void QuestEvent_WindowOpened(string windowName);
