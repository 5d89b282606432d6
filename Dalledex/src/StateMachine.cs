/*
 * Runs a stack of state procedures, one step per Update call. StateStack keeps a list of reusable
 * Value slots and an index of how many are in use; the top slot's procedure is ticked repeatedly
 * while it returns Continue. A bottom dummy entry, pushed at construction and again after Clear,
 * keeps the stack from ever going below one entry. Push, Pull and Swap reset and reuse slots, and
 * each Value's id counter lets Tick tell whether its slot was reused during the call. The Phase,
 * Count, Timer, Label and Extra properties on the stack read and write the current top entry.
 */
using System;
using System.Collections.Generic;

public class StateMachine
{
}

public class StateStack
{
	/// <summary>
	/// One stack slot: the procedure plus scratch state that the procedure reads through the
	/// stack's properties.
	/// </summary>
	public class Value
	{
		private Func<StateStack.Result> _proc;

		private bool _begin = true;

		private int _phase;

		private int _count;

		private float _timer;

		private string _label = string.Empty;

		private object _extra;

		private int _id;

		public Func<StateStack.Result> Proc
		{
			get
			{
				return this._proc;
			}
			set
			{
				this._proc = value;
			}
		}

		public bool Begin
		{
			get
			{
				return this._begin;
			}
			set
			{
				this._begin = value;
			}
		}

		public int Phase
		{
			get
			{
				return this._phase;
			}
			set
			{
				this._phase = value;
			}
		}

		public int Count
		{
			get
			{
				return this._count;
			}
			set
			{
				this._count = value;
			}
		}

		public float Timer
		{
			get
			{
				return this._timer;
			}
			set
			{
				this._timer = value;
			}
		}

		public string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				this._label = value;
			}
		}

		public object Extra
		{
			get
			{
				return this._extra;
			}
			set
			{
				this._extra = value;
			}
		}

		public int Id
		{
			get
			{
				return this._id;
			}
		}

		/// <summary>
		/// With no procedure it returns Exit. The id is saved before the call; if the procedure
		/// swapped in a new state on this same slot, Recycle changes the id and Begin stays true
		/// for the new state's first tick.
		/// </summary>
		public StateStack.Result Tick()
		{
			StateStack.Result result = StateStack.Result.Exit;
			if (this._proc != null)
			{
				int id = this._id;
				result = this._proc();
				if (id == this._id)
				{
					this._begin = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Called on every Push, so the id changes each time a slot is reused.
		/// </summary>
		public void Recycle()
		{
			this._id++;
		}

		public static StateStack.Value Factory(Func<StateStack.Result> proc = null)
		{
			return new StateStack.Value
			{
				Proc = proc
			};
		}
	}

	/// <summary>
	/// Update keeps ticking only on Continue; Yield and Exit both end the current Update, and Exit
	/// pops nothing by itself.
	/// </summary>
	public enum Result
	{
		Exit = -1,
		Yield,
		Continue
	}

	private const int LoopThreshold = 1000;

	private int _index;

	private List<StateStack.Value> _values = new List<StateStack.Value>();

	private StateStack.Value _top;

	public bool Begin
	{
		get
		{
			return this._top.Begin;
		}
	}

	public int Phase
	{
		get
		{
			return this._top.Phase;
		}
		set
		{
			this._top.Phase = value;
		}
	}

	public int Count
	{
		get
		{
			return this._top.Count;
		}
		set
		{
			this._top.Count = value;
		}
	}

	public float Timer
	{
		get
		{
			return this._top.Timer;
		}
		set
		{
			this._top.Timer = value;
		}
	}

	public string Label
	{
		get
		{
			return this._top.Label;
		}
		set
		{
			this._top.Label = value;
		}
	}

	public object Extra
	{
		get
		{
			return this._top.Extra;
		}
		set
		{
			this._top.Extra = value;
		}
	}

	public StateStack()
	{
		// The bottom entry always returns Exit, so an Update on an otherwise empty stack does
		// nothing.
		this.Push(new Func<StateStack.Result>(StateStack.DummyProc_), 0, 0, 0f, null);
	}

	public bool IsEmpty()
	{
		// An index of 1 means only the dummy entry remains.
		return this._index <= 1;
	}

	public void Clear()
	{
		// Procedures are cleared but slots stay in the list, so the following Push reuses slot 0
		// for the dummy.
		this._index = 0;
		foreach (StateStack.Value current in this._values)
		{
			current.Proc = null;
		}
		this.Push(new Func<StateStack.Result>(StateStack.DummyProc_), 0, 0, 0f, null);
	}

	public void Push(Func<StateStack.Result> proc, int phase = 0, int count = 0, float timer = 0f, object extra = null)
	{
		// A new slot is added only when every existing slot is in use; otherwise the slot at
		// _index is reused.
		if (this._index >= this._values.Count)
		{
			this._values.Add(StateStack.Value.Factory(proc));
		}
		this._index++;
		// SetTop_ runs before the fields are reset, so the checks on the index apply before the
		// slot is written.
		this.SetTop_();
		this._top.Proc = proc;
		this._top.Begin = true;
		this._top.Phase = phase;
		this._top.Count = count;
		this._top.Timer = timer;
		this._top.Extra = extra;
		this._top.Label = string.Empty;
		// Bumping the id lets a running Tick on this reused slot see that it was replaced.
		this._top.Recycle();
	}

	public void Pull()
	{
		this._index--;
		this.SetTop_();
	}

	/// <summary>
	/// Replaces the top state in the same slot, so the stack depth stays the same.
	/// </summary>
	public void Swap(Func<StateStack.Result> proc, int phase = 0, int count = 0, float timer = 0f, object extra = null)
	{
		this.Pull();
		this.Push(proc, phase, count, timer, extra);
	}

	public void Update()
	{
		// Each pass re-reads _top, so a procedure that pushes a state and returns Continue lets
		// the new state run in the same Update; after 1000 Continue results in a row it throws.
		for (int i = 0; i < 1000; i++)
		{
			StateStack.Result result = this._top.Tick();
			if (result != StateStack.Result.Continue)
			{
				return;
			}
		}
		throw new Exception("StateStack: Process was interrupted.");
	}

	private void SetTop_()
	{
		// The index must stay between 1 and 99, so the stack holds at most 99 entries, counting
		// the dummy.
		if (this._index < 1)
		{
			throw new Exception("StateStack: Stack is empty.");
		}
		if (this._index > 99)
		{
			throw new Exception("StateStack: Too many state.");
		}
		this._top = this._values[this._index - 1];
	}

	private static StateStack.Result DummyProc_()
	{
		return StateStack.Result.Exit;
	}
}
