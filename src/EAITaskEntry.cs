/// <summary>
/// Pairs a task with its priority and slot index; TaskBit gives the slot's single bit, index 3
/// giving 8.
/// </summary>
public class EAITaskEntry
{
    public EAITaskEntry(int _prio, EAIBase _action, int _index)
    {
        this.priority = _prio;
        this.action = _action;
        this.index = _index;
    }

    public int TaskBit
    {
        get
        {
            return 1 << this.index;
        }
    }

    public EAIBase action;

    public int priority;

    public int index;
}
