using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tasks that run one after another: the next starts when the one before it has finished.
/// </summary>
public class IteratorTaskQueue {

	private readonly Queue<IteratorTask> _tasks = new Queue<IteratorTask>();

	private readonly string _name;

	public IteratorTaskQueue(string name) {
		_name = name;
	}

	public void Append(IteratorTask task) {
		_tasks.Enqueue(task);
	}

	internal IEnumerator run() {
		while (_tasks.Count > 0) {
			IteratorTask task = _tasks.Peek();
			task.Update();
			if (task.IsFinished) {
				_tasks.Dequeue();
			} else {
				yield return null;
			}
		}
	}
}
