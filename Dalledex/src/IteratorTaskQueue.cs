using System.Collections.Generic;

/// <summary>
/// Tasks run one after another: the next starts when the one before has finished.
/// </summary>
public class IteratorTaskQueue : IteratorTask
{
    private List<IteratorTask> _tasks = new List<IteratorTask>();

    public IteratorTaskQueue(string name)
    {
    }

    public void Append(IteratorTask task)
    {
        _tasks.Add(task);
    }

    public override bool MoveNext()
    {
        while (_tasks.Count > 0)
        {
            if (_tasks[0].MoveNext())
            {
                return true;
            }
            _tasks.RemoveAt(0);
        }
        return false;
    }
}
