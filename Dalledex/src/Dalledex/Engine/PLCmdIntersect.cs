using System.Collections.Generic;
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.Engine
{
	/// <summary>
	/// The hit box of a sequence. While it runs, each unit of the side it strikes whose collision
	/// bounds meet its area is struck once per run: every hit sequence placed below this command is
	/// copied onto that unit and runs there, its parameter commands dealing the blow of the owner's
	/// spawner, scaled by Ratio (percent) and weak when the area holds the unit's shown weak point.
	/// The area is this object's collider, else the owner's collision node, else a one-unit square
	/// here. A ball's chain touches its own party instead and readies their chain.
	/// </summary>
	public class PLCmdIntersect: PLCmdBase
	{
		[SerializeField]
		private float _ratio = 100.0f;
		
		private List<PLObjUnit> _hits = new List<PLObjUnit>();
		
		
		public override bool Tick(float dt)
		{
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(false == this.IsRunning)
			{
				return true;
			}
			this.IsWakeUp = true;
			
			var owner = this.OwnerUnit;
			bool chain = owner.IsBall && PLObject.DamageTypes.Chain == this.Sequence.DamageType;
			int layer = chain ? GameHelper.PartyLayer : BattleUtils.GetRelativeEnemyLayer(owner);
			Bounds area = this.Area_();
			
			foreach(PLBtlUnit unit in FindObjectsOfType(typeof(PLBtlUnit)))
			{
				if(unit == owner || false == unit.Exists || unit.gameObject.layer != layer || this._hits.Contains(unit))
				{
					continue;
				}
				if(false == Overlaps_(area, unit.CollisionBounds))
				{
					continue;
				}
				
				this._hits.Add(unit);
				if(chain)
				{
					if(unit.IsPartyMonster)
					{
						unit.KeyChain = true;
					}
				}
				else
				{
					this.Strike_(unit, area);
				}
			}
			
			return true;
		}
		
		
		public override void Rewind(int frame, float rest = 0.0f)
		{
			base.Rewind(frame, rest);
			
			this._hits.Clear();
		}
		
		
		private void Strike_(PLBtlUnit unit, Bounds area)
		{
			bool weak = IsWeak_(unit, area);
			var spawner = this.OwnerUnit.Spawner as PLBtlUnit;
			
			for(int i = 0; i < this.transform.childCount; ++i)
			{
				var template = PLObjUnit.ComponentOf_<PLSeqCtrl>(this.transform.GetChild(i));
				if(null == template)
				{
					continue;
				}
				
				var go = Instantiate(template.gameObject) as GameObject;
				go.name = template.name;
				go.transform.parent = unit.transform;
				go.transform.localPosition = Vector3.zero;
				go.SetActive(true);
				
				var seq = go.GetComponent<PLSeqCtrl>();
				unit.AttachPassiveSequence(seq);
				seq.DamageType = this.Sequence.DamageType;
				
				foreach(var param in go.GetComponentsInChildren<PLCmdParam>(true))
				{
					param.Spawner = spawner;
					param.PopObject = unit.gameObject;
					param.PopPosition = unit.CollisionBounds.center - unit.transform.position;
					param.IsWeakHit = weak;
					param.Ratio *= this._ratio * 0.01f;
				}
			}
		}
		
		
		private Bounds Area_()
		{
			var col = this.GetComponent<Collider2D>();
			if(null != col)
			{
				return col.bounds;
			}
			
			var node = this.OwnerUnit.CollisionObject;
			col = null != node ? node.GetComponent<Collider2D>() : null;
			if(null != col)
			{
				return col.bounds;
			}
			
			return new Bounds(this.transform.position, Vector3.one);
		}
		
		
		private static bool IsWeak_(PLBtlUnit unit, Bounds area)
		{
			var weak = unit.WeakPointObject;
			if(null == weak || false == weak.activeInHierarchy)
			{
				return false;
			}
			
			for(int i = 0; i < weak.transform.childCount; ++i)
			{
				var point = weak.transform.GetChild(i);
				if(point.gameObject.activeInHierarchy && Overlaps_(area, new Bounds(point.position, Vector3.zero)))
				{
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Overlap on the field's plane; depth is ignored.
		/// </summary>
		private static bool Overlaps_(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}
		
		
		#region Property
		public float Ratio { get { return this._ratio; } set { this._ratio = value; } }
		#endregion
	}
}
