using System.Collections.Generic;

/// <summary>
/// Drives the tasks and queues appended to it side by side: each Update takes every pending one
/// a step further, in the order appended, and drops those that have finished.
/// </summary>
public class IteratorTaskRunner {

	private readonly List<IteratorTask> _tasks = new List<IteratorTask>();

	public bool IsFinished {
		get { return _tasks.Count == 0; }
	}

	public void Append(IteratorTask task) {
		_tasks.Add(task);
	}

	public void Append(IteratorTaskQueue queue) {
		_tasks.Add(new IteratorTask(queue.run()));
	}

	public void Update() {
		// Tasks appended while this runs (by a finishing task's callback) wait for the next Update.
		int count = _tasks.Count;
		for (int i = 0; i < count; i++) {
			_tasks[i].Update();
		}
		_tasks.RemoveAll(task => task.IsFinished);
	}
}
