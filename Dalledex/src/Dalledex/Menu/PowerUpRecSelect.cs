/*
 * Fills the free material slots automatically when the recommend button's click animation ends.
 * For each slot up to five it scans every owned monster and skips these: the leader itself,
 * monsters with SkillUpCount, locked ones, rarity 3 or higher unless of Material type, ones
 * PowerUpUseMonster rejects, ones that fail the experience or coin test, and ones already
 * selected. It keeps the best of the rest. Picks are added to SelectMonsters with update flags
 * raised, and if none were added a warning is shown.
 */
using UnityEngine;
using System.Collections.Generic;		// リスト型で使う
using Dalledex.Model;

namespace Dalledex.Menu
{
	// モンスター強化合成画面のおすすめ合成ボタン処理
	public class PowerUpRecSelect : MonoBehaviour
	{
		[SerializeField] string _seName;

		
		MonsterBoxData 	_monsterData;				// モンスターボックス共通データ
		bool 			_btnOn;						// ボタン押下処理処理フラグ
		int				_materialNum	= 5;		// 素材の最大数
			
		// 初期化
		void Start()
		{
			// モンスターボックス共通データ
			_monsterData	= GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}



		// おすすめ合成ボタン
		public void OnRecommned()
		{
			// 処理中なら何もしない
			if(_btnOn == true)
			{
				return;
			}

			// ボタン演出
			TweenScale	tweenScale			= _monsterData.SetBtnClickAnime( gameObject );
			tweenScale.ResetToBeginning();				// リセット
			tweenScale.Play();							// 再生
			// Add appends to onFinished; OnRecommnedEnd returns early once _btnOn has been
			// cleared.
			EventDelegate.Add( tweenScale.onFinished, OnRecommnedEnd );		// イベント追加
			// 効果音再生
			_monsterData.SePlay( _seName );
			// 処理中ON
			_btnOn				= true;
		}
		// 実処理
		void OnRecommnedEnd()
		{
			if( _btnOn != true )
			{
				return;
			}
			// Cleared before the work, so the early return below for a full list still leaves the
			// button usable.
			_btnOn				= false;
			
			// すでに素材を選択している場合はパネルを閉じるだけにして終了
			if( _monsterData.SelectMonsters.Count >= _materialNum )
			{
				_monsterData.SetMaskDisp( false );			// マスク表示OFF
				return;
			}
			
			bool		stockFlag	= false;
			// The leader's NextExperience, or 0 when no illustrated entry shares its LibraryIndex.
			long		masterExp		= GetMonsterMasterExp( _monsterData.SelectMonster );			// 選択モンスターのMAXエクスペリエンス
			// 属性一致して経験値が高いから先に取る
			long		exp			= _monsterData.GetExpNum;			// 既算出のエクスペリエンス
			// One pick per free slot; exp grows with each pick, so later candidates are tested
			// against the running total.
			for( int i = _monsterData.SelectMonsters.Count; i < _materialNum; ++i )
			{
				GameHelper.Log("Count " + i);															// おまじない 一番最後に配置したらデバッグログが飛ぶ症状アリ(Unity 4.2.1)
				int		choiceCnt		= 0;
				bool	roopFlag		= false;
				Monster samMonster		= null;
				// 選択モンスターがマックスレベルなら処理しない
				if( _monsterData.SelectMonster.Level < _monsterData.SelectMonster.MaxLevel )
				{
				
					foreach( Monster	monster in Director.GameData.Monsters )
					{
						if( monster.Id == _monsterData.SelectMonster.Id )
						{
							++ choiceCnt;
							continue;
						}
						if( monster.SkillUpCount > 0 )
						{
							++ choiceCnt;
							continue;
						}
						if( monster.Locked == true )						// 鍵マーク対応
						{
							++ choiceCnt;
							continue;
						}
						if( monster.Rarity >= 3 && monster.Type != gv.MonsterType.Material )
						{
							++ choiceCnt;
							continue;
						}
						if( ! _monsterData.PowerUpUseMonster(monster.Id ) )
						{
							++ choiceCnt;
							continue;
						}
						
						// エクスペリアンスが選択モンスターの付与されるエクスペリアンスを超えている場合処理しない
						if( masterExp > exp + monster.MaterialExperience )
						{
							++ choiceCnt;
							continue;
						}
						// エクスペリアンスでのコストの切り上げ
						if( UniqueComponent<gv>.Instance.My.Coin < (long)System.Math.Ceiling((exp+monster.MaterialExperience)/2.0) )
						{
							++ choiceCnt;
							continue;
						}
						
						// リストにモンスターが選択されていないか
						foreach( Monster	roopMonster in _monsterData.SelectMonsters )
						{
							if( monster.Id == roopMonster.Id )
							{
								roopFlag	= true;
								break;										// 一致していたらループを抜ける
							}
						}
						if( roopFlag )
						{
							++ choiceCnt;
							roopFlag		= false;
							continue;
						}
						// 一番最初に保存するモンスター
						if( samMonster == null )
						{
							samMonster	= monster;
							++ choiceCnt;
							continue;
						}
						// エクスペリエンスの比較判定
						if( monster.Element == _monsterData.SelectMonster.Element )
						{
							// Ranking: a matching-element candidate beats a non-matching best, or
							// a matching best with lower MaterialExperience per Level (400 at
							// level 4 gives 100 and loses to 300 at level 2, which gives 150). A
							// non-matching candidate wins only over a non-matching best with a
							// lower ratio.
							if( ( ( samMonster.MaterialExperience / samMonster.Level ) <
								  ( monster.MaterialExperience / monster.Level ) ) ||
								samMonster.Element != _monsterData.SelectMonster.Element )
							{
								samMonster		= monster;
							}
						}else if( samMonster.Element != _monsterData.SelectMonster.Element &&
								  ( samMonster.MaterialExperience / samMonster.Level ) <
							      ( monster.MaterialExperience / monster.Level ) )
						{
							samMonster		= monster;
						}
						++ choiceCnt;
					}
				}
				
				// IDを一時保存し、リストに追加する処理
				if( samMonster != null )
				{
					// 選択モンスターのインスタンス情報取得
					_monsterData.SelectMonsters.Add( samMonster );
					
					// エクスペリアンスの加算値を先程保存した値から加算
					exp				+= samMonster.MaterialExperience;
					
					// 表示更新
					_monsterData.MonsterMatUpdateFlag	= true;
					_monsterData.PowerUpMatSelUpdateFlag	= true;
					_monsterData.EnterBtnUpdateFlag = true;
					
					// おすすめを選択したときの判定用フラグ
					stockFlag						= true;
				}
			}
			
			// 素材が一つも見つからなかったたら警告を出す
			if( !stockFlag )
			{
				// Shown when no slot was filled, which includes every case where the leader is
				// already at MaxLevel.
				SceneMonsterBox sceneMonsterBox = GameObject.Find( "MonsterBox" ).GetComponent<SceneMonsterBox>();
				// 適応素材が存在していない
				sceneMonsterBox.WarningDisp( true, "WarningRecommend" );
			}
			
			_monsterData.SetMaskDisp( false );			// マスク表示OFF
		}

		// 図鑑に登録されていれば次のレベルまでのエクスペリエンスを返す
		long GetMonsterMasterExp( Dalledex.Model.Monster monster ){
			// Returns the passed monster's own NextExperience, not the illustrated entry's; the
			// illustrated list only decides between that value and 0.
			foreach( Monster tmpMonster in _monsterData.IllustratedMonsters ){
				if( tmpMonster.LibraryIndex == monster.LibraryIndex ){
					return  monster.NextExperience;
				}
			}
			return	0;
		}
	}
}
