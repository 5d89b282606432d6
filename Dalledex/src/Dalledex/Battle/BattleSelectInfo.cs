/*
 * Shows a monster info panel and cursor over the selected party icon. The owner sets
 * SelectIconUnit and then Enable; a true Enable reparents this object under the icon's navel
 * object. StateWait pushes StateEnter while enabled. Enter plays the enter tweens and swaps to
 * StateMain. Main swaps to StateLeave when the selection changes or display is disabled. Leave
 * pulls back to StateWait, which enters again at once if still enabled, so switching icons replays
 * leave then enter.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalledex.Engine;

namespace Dalledex.Battle
{
	/** 
	 * 戦闘中のSELECT情報表示クラス
	 */
	public class BattleSelectInfo : BattleUIBase
	{
		[SerializeField] GameObject selectCursor;
		[SerializeField] GameObject monsterInfo;
		[SerializeField] BattleLifeGauge hpGauge;
		[SerializeField] SpriteRenderer tapSkillIcon;
		[SerializeField] List<Sprite> tapSprite = new List<Sprite>();

		int nowSelectIcon = -1;
		bool enableFlg = false;

		PLBtlUnit selectIconUnit;
		public PLBtlUnit SelectIconUnit { get{ return selectIconUnit; } set{ selectIconUnit = value; } }

		public bool Enable
		{
			set 
			{ 
				if( value )
				{
					// Enabling needs SelectIconUnit to be set, because its icon is read here.
					BattlePartyIcon icon = selectIconUnit.IconObject.GetComponent<BattlePartyIcon>();

					//位置情報設定
					this.transform.parent = icon.NavelObject.transform;
					this.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
				}
				enableFlg = value;
			}
		}

		protected override void Start()
		{
			base.Start();
			this.monsterInfo.SetActive( false );
			this.selectCursor.SetActive( false );
			this.hpGauge.IsIconUI = true;
			State.Push( StateWait );
		}

		protected override void Update()
		{
			base.Update();
		}

		//待機
		StateStack.Result StateWait()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if (this.selectIconUnit == null)
				return result;

			if( enableFlg )
				State.Push( StateEnter );
			else
			{
				this.monsterInfo.SetActive( false );
				this.selectCursor.SetActive( false );
			}

			return result;
		}

		StateStack.Result StateEnter()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if( State.Begin )
			{
				BattlePartyIcon icon = selectIconUnit.IconObject.GetComponent<BattlePartyIcon>();

				this.monsterInfo.SetActive( true );
				this.selectCursor.SetActive( true );
				//位置情報設定
				this.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );

				//タップスキルの画像を設定、
				int tabSkillId = 1;
				if( selectIconUnit.MonsterData.TapSkillId != null )
				{
					// A non-numeric id makes int.Parse throw; ids outside 1..tapSprite.Count fall
					// back to 1, e.g. "5" with three sprites shows the first sprite.
					tabSkillId =int.Parse( selectIconUnit.MonsterData.TapSkillId );	
				}

				if( tabSkillId < 1 || tabSkillId > this.tapSprite.Count )
				{
					tabSkillId = 1;// HPのテクスチャを表示する。
				}
				this.tapSkillIcon.sprite = this.tapSprite[ tabSkillId - 1 ];

				this.hpGauge.OwnerUnit = this.selectIconUnit;
				this.hpGauge.IsReset = true;
				// StateMain compares against this recorded PopId to detect a new selection.
				this.nowSelectIcon = selectIconUnit.PopId;//位置セット
				
				PlayTweenWithTagId( "InfoEnter", true ); 
				PlayTweenWithTagId( "CursorEnter", true ); 
			}

			if( TweenEndFlg == true )
			{
				State.Swap( StateMain );
			}


			return result;
		}

		StateStack.Result StateMain()
		{
			StateStack.Result result = StateStack.Result.Yield;

			// 別のアイコンが選択されたか，非表示になった
			if( selectIconUnit.PopId != this.nowSelectIcon || this.enableFlg == false )
			{
				State.Swap( StateLeave );
			}

			return result;
		}

		StateStack.Result StateLeave()
		{
			StateStack.Result result = StateStack.Result.Yield;
			
			if( State.Begin )
			{
				PlayTweenWithTagId( "InfoLeave", true ); 
				PlayTweenWithTagId( "CursorLeave", true ); 
			}

			if( TweenEndFlg == true )
			{
				State.Pull();
			}

			return result;
		}

		public void SlideHide()
		{
			// Moves the panel 100 units down without changing state or the enable flag.
			this.transform.localPosition = new Vector3( 0.0f, -100.0f, -1.0f );
		}
	}
}
