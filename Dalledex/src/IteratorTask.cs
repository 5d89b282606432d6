using System.Collections;

/// <summary>
/// One coroutine step list run by an IteratorTaskRunner: each MoveNext runs it to its next yield.
/// </summary>
public class IteratorTask
{
    private IEnumerator _iterator;

    public IteratorTask(IEnumerator iterator)
    {
        _iterator = iterator;
    }

    protected IteratorTask()
    {
    }

    /// <summary>
    /// Runs one step; false once the task has finished.
    /// </summary>
    public virtual bool MoveNext()
    {
        return _iterator.MoveNext();
    }
}
