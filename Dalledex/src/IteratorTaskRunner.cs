using System.Collections.Generic;

/// <summary>
/// Runs its tasks side by side, one step each per Update, and drops the ones that have finished.
/// </summary>
public class IteratorTaskRunner
{
    private List<IteratorTask> _tasks = new List<IteratorTask>();

    public bool IsFinished
    {
        get { return _tasks.Count <= 0; }
    }

    public void Append(IteratorTask task)
    {
        _tasks.Add(task);
    }

    /// <summary>
    /// Tasks appended while this runs take their first step on the next Update.
    /// </summary>
    public void Update()
    {
        List<IteratorTask> tasks = new List<IteratorTask>(_tasks);
        foreach (IteratorTask task in tasks)
        {
            if (!task.MoveNext())
            {
                _tasks.Remove(task);
            }
        }
    }
}
