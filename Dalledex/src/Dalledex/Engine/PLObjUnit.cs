using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// A battle unit built from named nodes (Offset, Collision, Shape, Image, WeakPoint...) and driven
	/// by sequences. The unit's own top-level children that carry a PLSeqCtrl are its sequence
	/// templates; a requested sequence is a copy of the template with that name, or an empty sequence
	/// when the unit has none. One sequence is current; passive sequences (contact effects, hits taken)
	/// run beside it. Physics contacts since the last tick are kept as contact points and collision
	/// flags, which the next physics step clears once a tick has read them.
	/// </summary>
	public class PLObjUnit: PLObject
	{
		#region Node / sequence names
		public static readonly string SkillEnter    = "Enter";
		public static readonly string SkillIdle     = "Idle";
		public static readonly string OffsetNode    = "Offset";
		public static readonly string CollisionNode = "Collision";
		
		private const string ShapeNode     = "Shape";
		private const string ImageNode     = "Image";
		private const string WeakPointNode = "WeakPoint";
		#endregion
		
		
		#region Types
		/// <summary>
		/// Contacts by what was touched (field, enemy, party) and where it lies from the unit.
		/// </summary>
		[Flags]
		public enum CollisionFlags : uint
		{
			None          = 0x0000,
			FieldBelow    = 0x0001,
			FieldAbove    = 0x0002,
			FieldSide     = 0x0004,
			AltitudeBelow = 0x0008,
			EnemyBelow    = 0x0100,
			EnemyAbove    = 0x0200,
			EnemySide     = 0x0400,
			PartyBelow    = 0x1000,
			PartyAbove    = 0x2000,
			PartySide     = 0x4000,
		}
		
		/// <summary>
		/// The assets a unit's commands reach by alias.
		/// </summary>
		[Serializable]
		public class AliasTable
		{
			[SerializeField]
			private List<PLObjAliasPair> _list = new List<PLObjAliasPair>();
			
			public List<PLObjAliasPair> GetList() { return this._list; }
			
			/// <summary>
			/// Built on each call; of pairs with the same alias the last one wins.
			/// </summary>
			public Dictionary<string, UnityEngine.Object> GetTable()
			{
				var table = new Dictionary<string, UnityEngine.Object>();
				foreach(var pair in this._list)
				{
					if(null != pair && null != pair.Alias)
					{
						table[pair.Alias] = pair.Object;
					}
				}
				return table;
			}
		}
		#endregion
		
		
		#region Data
		[SerializeField]
		protected float _scale = 1.0f;
		
		[SerializeField]
		protected bool _isFlipped = false;
		
		[SerializeField]
		protected bool _isStandalone = false;
		
		[SerializeField]
		private PLObject.UnitTypes _unitType = PLObject.UnitTypes.Monster;
		
		[SerializeField]
		protected PLObject.UnitGroups _unitGroup = PLObject.UnitGroups.Party;
		
		[SerializeField]
		private List<string> _assets = new List<string>();
		
		[SerializeField]
		private AliasTable _aliases = new AliasTable();
		
		protected bool _isActive = false;
		protected PLObjUnit _spawner;
		protected PLSeqCtrl _currentSeq;
		protected PLSeqCtrl _requestSeq;
		protected List<PLSeqCtrl> _passiveSeqs = new List<PLSeqCtrl>();
		protected List<ContactPoint2D> _contacts = new List<ContactPoint2D>();
		protected bool _collisionClear = false;
		
		private uint _collisionFlags = 0;
		private List<Collider2D> _triggers = new List<Collider2D>();
		private Dictionary<string, GameObject> _templates = new Dictionary<string, GameObject>();
		#endregion
		
		
		#region Life cycle
		protected virtual void Awake()
		{
			this.CollectTemplates_();
			this.Initialize();
		}
		
		
		protected virtual void Start()
		{
		}
		
		
		protected virtual void Update()
		{
		}
		
		
		/// <summary>
		/// Runs before the physics step, so flags read by the last tick are dropped before new
		/// contacts come in.
		/// </summary>
		protected virtual void FixedUpdate()
		{
			if(this._collisionClear)
			{
				this._collisionFlags = 0;
				this._collisionClear = false;
			}
		}
		
		
		/// <summary>
		/// Starts the unit with no sequence and nothing touched; a copy of a unit gets fresh lists of
		/// its own here.
		/// </summary>
		protected virtual void Initialize()
		{
			this._spawner = this;
			this._currentSeq = null;
			this._requestSeq = null;
			this._passiveSeqs = new List<PLSeqCtrl>();
			this._contacts = new List<ContactPoint2D>();
			this._triggers = new List<Collider2D>();
			this._collisionFlags = 0;
			this._collisionClear = false;
		}
		
		
		public virtual void Tick(float dt)
		{
			this._collisionClear = true;
			
			if(null != this._requestSeq)
			{
				if(false == this.AttachSequence(this._requestSeq))
				{
					Destroy(this._requestSeq.gameObject);
				}
				this._requestSeq = null;
			}
			
			this.UpdatePassiveSequences(dt);
			
			if(null != this._currentSeq)
			{
				this._currentSeq.Tick(dt);
			}
			
			this._contacts.Clear();
			this.TriggerClear();
		}
		
		
		public virtual void Kill()
		{
			if(null != this._requestSeq)
			{
				Destroy(this._requestSeq.gameObject);
				this._requestSeq = null;
			}
			this.DetachSequence();
			this.RemoveAllPassiveSequence();
			Destroy(this.gameObject);
		}
		#endregion
		
		
		#region Sequence
		/// <summary>
		/// Makes the sequence current. A running sequence other than idle is replaced only when
		/// overwrite is set; otherwise the attach fails and the caller keeps the sequence.
		/// </summary>
		public virtual bool AttachSequence(PLSeqCtrl sequence, bool overwrite = false)
		{
			if(null == sequence)
			{
				return false;
			}
			
			var current = this._currentSeq;
			if(null != current && current != sequence && false == current.IsDead && current.Name != SkillIdle && false == overwrite)
			{
				return false;
			}
			
			if(current != sequence)
			{
				this.DetachSequence();
			}
			this._currentSeq = sequence;
			return true;
		}
		
		
		public void DetachSequence()
		{
			if(null != this._currentSeq)
			{
				Destroy(this._currentSeq.gameObject);
				this._currentSeq = null;
			}
		}
		
		
		/// <summary>
		/// Copies the template of that name (or makes an empty sequence) under the unit's root, at
		/// the root's position, ready to run for this unit.
		/// </summary>
		public PLSeqCtrl InstantiateSequence(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			
			GameObject template = null;
			GameObject go = this._templates.TryGetValue(name, out template) ? Instantiate(template) as GameObject : new GameObject();
			go.name = name;
			go.transform.parent = this.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			var seq = go.GetComponent<PLSeqCtrl>();
			if(null == seq)
			{
				seq = go.AddComponent<PLSeqCtrl>();
			}
			go.SetActive(true);
			seq.Setup(this);
			return seq;
		}
		
		
		/// <summary>
		/// The request is attached on the next tick; a newer request replaces one still waiting.
		/// </summary>
		public PLSeqCtrl ApplyRequestSequence(string name)
		{
			if(null != this._requestSeq)
			{
				Destroy(this._requestSeq.gameObject);
			}
			this._requestSeq = this.InstantiateSequence(name);
			return this._requestSeq;
		}
		
		
		public PLSeqCtrl ApplyAttachSequence(string name, bool overwrite = false)
		{
			var seq = this.InstantiateSequence(name);
			if(null == seq)
			{
				return null;
			}
			if(false == this.AttachSequence(seq, overwrite))
			{
				Destroy(seq.gameObject);
				return null;
			}
			return seq;
		}
		
		
		/// <summary>
		/// Runs the sequence beside the current one, placed at the contact point, so several contacts
		/// each get their own.
		/// </summary>
		public PLSeqCtrl AttachContactSequence(Vector2 point, string name)
		{
			var seq = this.InstantiateSequence(name);
			if(null == seq)
			{
				return null;
			}
			var p = seq.transform.position;
			p.x = point.x;
			p.y = point.y;
			seq.transform.position = p;
			this._passiveSeqs.Add(seq);
			return seq;
		}
		
		
		/// <summary>
		/// Takes a sequence made elsewhere (a hit) as one of this unit's passive sequences.
		/// </summary>
		public void AttachPassiveSequence(PLSeqCtrl sequence)
		{
			sequence.Setup(this);
			this._passiveSeqs.Add(sequence);
		}
		
		
		/// <summary>
		/// Ticks every passive sequence and removes those that ended or were destroyed.
		/// </summary>
		public void UpdatePassiveSequences(float dt)
		{
			foreach(var seq in this._passiveSeqs.ToArray())
			{
				if(null != seq)
				{
					seq.Tick(dt);
				}
			}
			
			this._passiveSeqs.RemoveAll(seq =>
			{
				if(null == seq)
				{
					return true;
				}
				if(false == seq.IsDead)
				{
					return false;
				}
				Destroy(seq.gameObject);
				return true;
			});
		}
		
		
		public void RemoveAllPassiveSequence()
		{
			foreach(var seq in this._passiveSeqs)
			{
				if(null != seq)
				{
					Destroy(seq.gameObject);
				}
			}
			this._passiveSeqs.Clear();
		}
		
		
		/// <summary>
		/// The sequences placed in the unit itself are its templates; those inside another sequence
		/// belong to it. Templates are put to sleep so their colliders stay out of the field.
		/// </summary>
		private void CollectTemplates_()
		{
			this._templates = new Dictionary<string, GameObject>();
			foreach(var seq in this.GetComponentsInChildren<PLSeqCtrl>(true))
			{
				if(PLSeqCtrl.Upstream(seq.transform.parent) != null || Upstream_(seq.transform) != this)
				{
					continue;
				}
				if(false == this._templates.ContainsKey(seq.name))
				{
					this._templates.Add(seq.name, seq.gameObject);
				}
				seq.gameObject.SetActive(false);
			}
		}
		#endregion
		
		
		#region Physics
		public void SetGravityScale(float value)
		{
			var body = this.rigidbody2D;
			if(null != body)
			{
				body.gravityScale = value;
			}
		}
		
		
		public void SetLinerDrag(float value)
		{
			var body = this.rigidbody2D;
			if(null != body)
			{
				body.drag = value;
			}
		}
		
		
		public void MulVelocity(float ratio)
		{
			var body = this.rigidbody2D;
			if(null != body)
			{
				body.velocity *= ratio;
			}
		}
		
		
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			var body = this.rigidbody2D;
			if(null != body)
			{
				body.AddForce(force, mode);
			}
		}
		
		
		public bool CollisionCheckCurrent(uint mask)
		{
			return 0 != (this._collisionFlags & mask);
		}
		
		
		public void CollisionOrCurrent(CollisionFlags flags)
		{
			this._collisionFlags |= (uint)flags;
		}
		
		
		/// <summary>
		/// Clears the flags now, or else at the next physics step.
		/// </summary>
		public void CollisionClear(bool immediate)
		{
			if(immediate)
			{
				this._collisionFlags = 0;
				this._collisionClear = false;
			}
			else
			{
				this._collisionClear = true;
			}
		}
		
		
		public void TriggerClear()
		{
			this._triggers.Clear();
		}
		
		
		private void OnCollisionEnter2D(Collision2D collision)
		{
			this.Collide_(collision);
		}
		
		
		private void OnCollisionStay2D(Collision2D collision)
		{
			this.Collide_(collision);
		}
		
		
		/// <summary>
		/// Keeps each contact point and flags it by the layer of what was touched and by the contact
		/// normal, which points from that surface to this unit (y above 0.5: it lies below).
		/// </summary>
		private void Collide_(Collision2D collision)
		{
			int layer = collision.collider.gameObject.layer;
			uint below = 0;
			
			if(layer == GameHelper.FieldLayer)
			{
				below = (uint)CollisionFlags.FieldBelow;
			}
			else if(layer == GameHelper.EnemyLayer)
			{
				below = (uint)CollisionFlags.EnemyBelow;
			}
			else if(layer == GameHelper.PartyLayer)
			{
				below = (uint)CollisionFlags.PartyBelow;
			}
			
			foreach(var contact in collision.contacts)
			{
				this._contacts.Add(contact);
				
				if(0 == below)
				{
					continue;
				}
				if(contact.normal.y > 0.5f)
				{
					this._collisionFlags |= below;
				}
				else if(contact.normal.y < -0.5f)
				{
					this._collisionFlags |= below << 1;
				}
				else
				{
					this._collisionFlags |= below << 2;
				}
			}
		}
		
		
		private void OnTriggerEnter2D(Collider2D other)
		{
			this.Trigger_(other);
		}
		
		
		private void OnTriggerStay2D(Collider2D other)
		{
			this.Trigger_(other);
		}
		
		
		private void Trigger_(Collider2D other)
		{
			if(false == this._triggers.Contains(other))
			{
				this._triggers.Add(other);
			}
		}
		#endregion
		
		
		#region Nodes
		/// <summary>
		/// The first node of that name in the unit, nearer levels first; sequences and units placed
		/// inside it are not searched. Failing that, the transform's own lookup of a child.
		/// </summary>
		public GameObject FindObject(string name)
		{
			var t = this.FindNode_(this.transform, name);
			if(null == t && false == string.IsNullOrEmpty(name))
			{
				t = this.transform.Find(name);
			}
			return null != t ? t.gameObject : null;
		}
		
		
		/// <summary>
		/// The node an effect is attached to; an empty name means none.
		/// </summary>
		public GameObject AttachedObject(string name)
		{
			return string.IsNullOrEmpty(name) ? null : this.FindObject(name);
		}
		
		
		private Transform FindNode_(Transform parent, string name)
		{
			for(int i = 0; i < parent.childCount; ++i)
			{
				var child = parent.GetChild(i);
				if(child.name == name && false == this.IsForeign_(child))
				{
					return child;
				}
			}
			for(int i = 0; i < parent.childCount; ++i)
			{
				var child = parent.GetChild(i);
				if(this.IsForeign_(child))
				{
					continue;
				}
				var t = this.FindNode_(child, name);
				if(null != t)
				{
					return t;
				}
			}
			return null;
		}
		
		
		private bool IsForeign_(Transform t)
		{
			return null != ComponentOf_<PLSeqCtrl>(t) || null != ComponentOf_<PLObjUnit>(t);
		}
		
		
		/// <summary>
		/// The unit a node belongs to: the nearest PLObjUnit from the node up.
		/// </summary>
		internal static PLObjUnit Upstream_(Transform t)
		{
			for(; null != t; t = t.parent)
			{
				var unit = ComponentOf_<PLObjUnit>(t);
				if(null != unit)
				{
					return unit;
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// The node's component of that type, or null; found among the components the node lists,
		/// so looking never adds one.
		/// </summary>
		internal static T ComponentOf_<T>(Transform t) where T: Component
		{
			var found = t.GetComponents<T>();
			return found.Length > 0 ? found[0] : null;
		}
		#endregion
		
		
		#region Property
		public PLObject.UnitTypes UnitType { get { return this._unitType; } set { this._unitType = value; } }
		public virtual PLObject.UnitGroups UnitGroup { get { return this._unitGroup; } set { this._unitGroup = value; } }
		public virtual bool IsActive { get { return this._isActive; } set { this._isActive = value; } }
		public float Scale { get { return this._scale; } set { this._scale = value; } }
		public virtual float LossyScale { get { return this._scale; } }
		public bool IsFlipped { get { return this._isFlipped; } set { this._isFlipped = value; } }
		public bool IsStandalone { get { return this._isStandalone; } set { this._isStandalone = value; } }
		public PLObjUnit Spawner { get { return this._spawner; } set { this._spawner = value; } }
		
		public bool IsMonster { get { return PLObject.UnitTypes.Monster == this._unitType; } }
		public bool IsBall { get { return PLObject.UnitTypes.Ball == this._unitType; } }
		public bool IsSpawn { get { return PLObject.UnitTypes.Spawn == this._unitType; } }
		public bool IsPartyUnit { get { return PLObject.UnitGroups.Party == this.UnitGroup; } }
		public bool IsEnemyUnit { get { return PLObject.UnitGroups.Enemy == this.UnitGroup; } }
		/// <summary>
		/// Side objects that are not the ball.
		/// </summary>
		public bool IsStrayUnit { get { return PLObject.UnitGroups.Stuff == this.UnitGroup && false == this.IsBall; } }
		public bool IsPartyMonster { get { return this.IsMonster && this.IsPartyUnit; } }
		public bool IsEnemyMonster { get { return this.IsMonster && this.IsEnemyUnit; } }
		/// <summary>
		/// Standing on the field, or held at its flying height.
		/// </summary>
		public bool IsLanding { get { return this.CollisionCheckCurrent((uint)(CollisionFlags.FieldBelow | CollisionFlags.AltitudeBelow)); } }
		
		public string CurrentSeq { get { return null != this._currentSeq ? this._currentSeq.Name : string.Empty; } }
		public List<ContactPoint2D> Contacts { get { return this._contacts; } }
		public List<string> Assets { get { return this._assets; } }
		public AliasTable Aliases { get { return this._aliases; } }
		
		public GameObject OffsetObject { get { return this.FindObject(OffsetNode); } }
		public GameObject CollisionObject { get { return this.FindObject(CollisionNode); } }
		public GameObject ShapeObject { get { return this.FindObject(ShapeNode); } }
		public GameObject ImageObject { get { return this.FindObject(ImageNode); } }
		public GameObject WeakPointObject { get { return this.FindObject(WeakPointNode); } }
		#endregion
	}
}
