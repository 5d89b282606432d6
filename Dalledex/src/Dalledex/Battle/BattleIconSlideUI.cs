using UnityEngine;
using System.Collections.Generic;

using Dalledex.Engine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のアイコンスライド表示
	 * While the party acts (from the throw to the end of the turn) the party icons are replaced by
	 * this row, one icon per party slot: the thrown unit is shown selected, chains and each AI
	 * step play on it.
	 */
	public class BattleIconSlideUI : BattleUIBase
	{
		[SerializeField] List<GameObject> _slideIcon = new List<GameObject>();

		bool _isActive = false;

		public bool IsActive { get { return _isActive; } }
		// Indexed by party slot (UnitIndex).
		public List<GameObject> SlideIcon { get { return _slideIcon; } }

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		public void ApplyStartSlide( PLBtlUnit unit )
		{
			_isActive = true;
			foreach( GameObject go in _slideIcon )
			{
				go.SetActive( false );
			}
			foreach( PLBtlUnit party in _controller.PartyUnits )
			{
				BattlePartyIcon icon = IconAt_( party.UnitIndex );
				if( icon == null )
				{
					continue;
				}
				icon.gameObject.SetActive( true );
				icon.OwnerUnit = party;
				icon.SetSprite( GameHelper.GetMonsterIcon( party.MonsterData.MonsterModelId ) );
				icon.Trigger( party == unit ? "Select" : "Stay", 0.0f );
			}
			PlayTweenWithTagId( "SlideEnter", true );
		}

		public void ApplyChainEffect( int index )
		{
			BattlePartyIcon icon = IconAt_( index );
			if( icon != null )
			{
				icon.Trigger( "Chain", 0.0f );
			}
		}

		// One party unit finished its AI step.
		public void ApplyAISlide()
		{
			PlayTweenWithTagId( "SlideNext", true );
		}

		public void ApplyAIEnd()
		{
			if( _isActive )
			{
				PlayTweenWithTagId( "SlideLeave", true );
			}
			_isActive = false;
			foreach( GameObject go in _slideIcon )
			{
				go.SetActive( false );
			}
		}

		BattlePartyIcon IconAt_( int index )
		{
			if( index < 0 || index >= _slideIcon.Count || _slideIcon[index] == null )
			{
				return null;
			}
			return _slideIcon[index].GetComponent<BattlePartyIcon>();
		}
	}
}
