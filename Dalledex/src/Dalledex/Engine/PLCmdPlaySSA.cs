/*
 * Plays a SpriteStudio animation prefab, found by alias on the owning unit, once when the command
 * first ticks while running. The prefab is looked up the first time only and kept, unless Prefab
 * was assigned beforehand. The instance comes from OneShotSSA.Factory and repeats PlayTimes times.
 * It is either parented to an attach node with a local transform, or placed once in world space
 * from the node's transform, with mirroring when that node's lossy scale is negative in x.
 */
using UnityEngine;

namespace Dalledex.Engine
{
	public class PLCmdPlaySSA: PLCmdBase
	{
		#region Data
		/// <summary>
		/// Cached across wake-ups. A missing alias logs an error on each attempt because the cache
		/// stays null.
		/// </summary>
		private GameObject _prefab;
		
		[SerializeField]
		private string _aliasName = string.Empty;

		/// <summary>
		/// The default attach node is the unit's offset node.
		/// </summary>
		[SerializeField]
		private string _attachNode = PLObjUnit.OffsetNode;
		
		[SerializeField]
		private bool _asChild = true;
		
		[SerializeField]
		private Vector3 _p = Vector3.zero;
		
		[SerializeField]
		private Vector3 _r = Vector3.zero;
		
		[SerializeField]
		private Vector3 _s = Vector3.one;
		
		[SerializeField]
		private int _playTimes = 1;
		#endregion
		
		
		#region Life cycle
		protected override void Awake()
		{
			base.Awake();
		}
		
		
		protected override void Start()
		{
		}
		
		
		protected override void Update()
		{
		}
		
		
		public override bool Tick(float dt)
		{
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(true == this.IsRunning && false == this.IsWakeUp)
			{
				this.IsWakeUp = true;
				
				PLObjUnit unit = this.OwnerUnit;
				
				if(null == this._prefab)
				{
					var table = unit.Aliases.GetTable();
					
					if(true == table.ContainsKey(this._aliasName))
					{
						this._prefab = table[this._aliasName] as GameObject;
					}
					else
					{
						GameHelper.Error(this._aliasName + "(SpriteStudioAnimation) not found.", unit.gameObject);
					}
				}
				
				if(null == this._prefab)
				{
					return true;
				}
				
				GameObject attach = unit.AttachedObject(this._attachNode);
	
				if(null == attach)
				{
					// An empty node name falls back silently. Any other missing name is logged,
					// prefixed with the monster model id when the owner is a battle unit.
					if(string.Empty != this._attachNode)
					{
						string msg = this._attachNode + "(GameObject) not found.";
						var monster = unit as PLBtlUnit;
						
						if(null != monster)
						{
							msg = monster.MonsterData.MonsterModelId + "." + msg;
						}
						
						GameHelper.Error(msg, unit.gameObject);
					}
					
					attach = unit.gameObject;
				}
				
				var ssa = OneShotSSA.Factory(this._prefab);
				ssa.PlayTimes = this._playTimes;
				
				if(true == this._asChild)
				{
					var t = ssa.transform;
					
					t.parent = attach.transform;
					t.localPosition = this._p;
					t.localEulerAngles = this._r;
					t.localScale = this._s;
				}
				else
				{
					var t = attach.transform;
					var p = this._p * unit.LossyScale;
					var r = this._r;
					var s = t.lossyScale;
					
					if(s.x < 0.0f)
					{
						p.x *= -1.0f;
						r.z *= -1.0f;
					}

					s.x *= this._s.x;
					s.y *= this._s.y;
					s.z *= this._s.z;

					ssa.transform.position = p + t.position;
					ssa.transform.eulerAngles = r + t.eulerAngles;
					ssa.transform.localScale = s;
				}
			}
			
			return true;
		}
		#endregion
		
		
		#region Property
		public string AliasName { get { return this._aliasName; } set { this._aliasName = value; } }
		public Vector3 P { get { return this._p; } set { this._p = value; } }
		public Vector3 R { get { return this._r; } set { this._r = value; } }
		public Vector3 S { get { return this._s; } set { this._s = value; } }
		public int PlayTimes { get { return this._playTimes; } set { this._playTimes = value; } }
		
		public override string CommandName { get { return "effect"; } }
		public override string Desciption { get { return "spawn SpriteStudio effect command."; } }
		
		public GameObject Prefab { get { return this._prefab; } set { this._prefab = value; } }
		#endregion
	}
}
