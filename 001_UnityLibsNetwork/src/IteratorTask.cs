using System.Collections;

/// <summary>
/// A coroutine driven by hand: each Update runs it on to its next yield.
/// </summary>
public class IteratorTask {

	private readonly IEnumerator _routine;

	public IteratorTask(IEnumerator routine) {
		_routine = routine;
	}

	public bool IsFinished { get; private set; }

	public void Update() {
		if (!IsFinished && !_routine.MoveNext()) {
			IsFinished = true;
		}
	}
}
