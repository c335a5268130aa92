/*
 * Stack of InControl action sets where only the topmost set is enabled: pushing disables the
 * current top, popping re-enables the one beneath, and Reset pops everything, leaving every set
 * disabled.
 */
using System;
using System.Collections.Generic;
using InControl;

public class LocalPlayerInput
{
    List<PlayerActionSet> inputs = new List<PlayerActionSet>();

    public LocalPlayerInput()
    {
    }

    public bool Empty
    {
        get
        {
            return inputs.Count <= 0;
        }
    }

    /// <summary>
    /// Indexes the last element, so it throws on an empty stack; check Empty first.
    /// </summary>
    public PlayerActionSet Top
    {
        get
        {
            return inputs[inputs.Count - 1];
        }
    }

    public void Push(PlayerActionSet playerAction)
    {
        if (!Empty)
        {
            Top.Enabled = false;
        }
        inputs.Add(playerAction);
        Top.Enabled = true;
    }

    public void Pop()
    {
        if (Empty)
        {
            Log.Warning("Tried to pop from empty input stack");
            return;
        }
        int index = inputs.Count - 1;
        Top.Enabled = false;
        inputs.RemoveAt(index);
        if (!Empty)
        {
            Top.Enabled = true;
        }
    }

    public void Reset()
    {
        while (!Empty)
        {
            Pop();
        }
    }
}
