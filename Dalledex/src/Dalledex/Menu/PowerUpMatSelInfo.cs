/*
 * Builds the power-up material info panel. At start it clones the panel prefab under this object
 * and raises MonsterBoxData.PowerUpMatUpdateFlag. Each Update that finds the flag set clears it
 * and refills the panel from the shared data: level, max level, coin cost, experience gain, gauge
 * percentages, experience to next level and the next-level preview. When the player's Coin is
 * below NeedCoinNum, a timer driven by Director.DeltaTime alternates colour tweens on the coin
 * label until a later refresh finds enough coin.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class PowerUpMatSelInfo : MonoBehaviour
	{
		MonsterBoxData _monsterData;				// モンスターボックス共通データ
		
		/// <summary>
		/// Set on each refresh when the player's Coin is below NeedCoinNum; tweens start only while
		/// it is true.
		/// </summary>
		bool		_costOverFlag;				// エクスペリエンスを付与費用が超えているか
		GameObject	_costOverObj;				// コスト用オブジェクト
		float		_delayTime;					// コスト用効果ディレイタイマー
		/// <summary>
		/// Used both as the gap between colour flips and, minus 0.01, as each tween's duration, so
		/// one tween ends just before the next one starts.
		/// </summary>
		float		_switchTime = 0.4f;			// コスト効果切り替え時間
		/// <summary>
		/// Chooses the direction of the next colour tween and flips after every timer expiry; it
		/// starts false, so the first blink runs from white to light red.
		/// </summary>
		bool		_delayFlag;
		
		[SerializeField] GameObject		_powerUpMatSelPanelObj;		// 情報パネル
		GameObject		_powerUpMatSelPanelCloneObj;	// 複製情報パネル
		
		/// <summary>
		/// Per-character left shift: a caption is moved left by this amount times the digit count
		/// of the number it precedes.
		/// </summary>
		int				_fontXOfs		= 14;		// ピクセルオフセット位置
		Vector3			_lvFontPosOfs	= new Vector3( -14.0f, 0.0f, 0.0f );
		
		// IPad固有設定
		float			_ipadOfsY		= -76.0f;	// IPad時にオフセットするYの位置(デフォルトの値+)
		float			_ipadOfsY2		= -12.0f;
		
		// 初期化
		void Start()
		{
			// オブジェクト検索
			_monsterData =  GameObject.Find( "MonsterBoxData" ).GetComponent<MonsterBoxData>();
			// 背景作成
			_powerUpMatSelPanelCloneObj = NGUITools.AddChild( gameObject, _powerUpMatSelPanelObj );
			_powerUpMatSelPanelCloneObj.name = _powerUpMatSelPanelObj.name;
			// 初回更新
			_monsterData.PowerUpMatUpdateFlag = true;
		}
		
		// 更新
		void Update()
		{
			// 情報パネルの表示更新
			if( _monsterData.PowerUpMatUpdateFlag )
			{
				// Cleared before the rebuild, so one request gives one rebuild; another script
				// setting it again triggers the next one.
				_monsterData.PowerUpMatUpdateFlag = false;
				// レベルフォント設定
				var			lvTmp		= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvNowFont" ).gameObject;
				UILabel		nowLabel	= lvTmp.GetComponent<UILabel>();
				nowLabel.text			= _monsterData.SelectMonster.Level.ToString();
				int			length		= nowLabel.text.Length;
				var			lvFontTmp	= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvFont" ).gameObject;
				{
					Vector3		nowVec	= lvTmp.transform.localPosition;
					Vector3		lvVec	= lvFontTmp.transform.localPosition;
					// Shifts by _fontXOfs per digit: level 25 has length 2, so the InfoLvFont
					// caption is placed 28 units left of the number's x.
					nowVec.x			-= System.Convert.ToInt32( _fontXOfs * length );
					lvVec.x				= nowVec.x;		// 間隔調整
					lvFontTmp.transform.localPosition = lvVec;
				}
				{
					lvTmp							= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv" ).gameObject;
					if( length == 1 ){
						// A single-digit level moves the whole InfoLv group to (-14, 0, 0); two or
						// more digits keep it at the origin.
						lvTmp.transform.localPosition	= _lvFontPosOfs;		// レベル1桁表示時は座標を変える
					}else{
						lvTmp.transform.localPosition	= Vector3.zero;
					}
				}
				
				// マックスレベル
				nowLabel								= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvMaxFont" ).gameObject.GetComponent<UILabel>();
				nowLabel.text							= "/" + _monsterData.SelectMonster.MaxLevel.ToString();
				// コスト
				nowLabel								= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoCoinFont" ).gameObject.GetComponent<UILabel>();
				nowLabel.text							= _monsterData.NeedCoinNum.ToString();
				
				// エクスペリアンス
				nowLabel								= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoExpFont" ).gameObject.GetComponent<UILabel>();
				nowLabel.text							= _monsterData.GetExpNum.ToString();
				
				// コスト超過チェック
				_costOverFlag	= false;
				_delayTime		= 0.0f;
				_costOverObj	= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoCoinFont" ).gameObject;
				// Blinking applies only when player data exists and its Coin is below the cost,
				// and the first tween waits one _switchTime. Otherwise the timer stays at 0, so
				// the blink block further down does nothing.
				if( UniqueComponent<gv>.Instance.My != null && UniqueComponent<gv>.Instance.My.Coin < _monsterData.NeedCoinNum ){
					_costOverFlag				= true;
					_delayTime					= _switchTime;				// 初回ディレイ設定
				}
				// それ以外はリセット
				else
				{
					// フォントカラー戻す
					nowLabel					= _costOverObj.GetComponent<UILabel>();
					nowLabel.color				= new Color( 1.0f, 1.0f, 0.0f );					
					// カラーアニメは全て削除
					if( _costOverObj.GetComponents<TweenColor>() != null ){
						TweenColor[] colorList	= _costOverObj.GetComponents<TweenColor>();
						foreach( TweenColor color in colorList ){
							// Every TweenColor on the coin label is destroyed so a blink left from
							// an earlier over-cost state cannot keep recolouring the reset yellow
							// text.
							Object.DestroyImmediate( color, true );
						}
					}
				}
				// ゲージ
				ExpGauge	gauge				= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoGauge" ).gameObject.GetComponent<ExpGauge>();
				var			nowLevelExp			= (long) _monsterData.GetMonsterNowStartExp(_monsterData.SelectMonster);
				// ゲージ算出
				if( _monsterData.SelectMonster.Experience == 0 ){
					// 予備ゲージを用いた疑似ゲージアニメ
					gauge.StartGauge			= 1.0f;
					gauge.EndGauge				= 0.0f;
				}else if( _monsterData.SelectMonster.NextExperience == 0 ){
					// NextExperience of 0 marks a monster with no next level; the gauge is pinned
					// at 99.9 to 100 instead of going through the percentage formula.
					gauge.StartGauge			= 99.9f;
					gauge.EndGauge				= 100.0f;
				}else{
					// 算出
					gauge.StartGauge			= gauge.EndGauge	= (float) ( (_monsterData.SelectMonster.Experience-nowLevelExp) / ( (_monsterData.SelectMonster.NextExperience-nowLevelExp)/100d) );
					gauge.StartGauge			-= 0.1f;
				}
				// プラス分の算出
				if( _monsterData.SelectMonster.Experience + _monsterData.GetExpNum <= 0 ){
					gauge.StartUnderGauge		= 0.0f;
				}else{
					// Same percentage with the pending gain added: a gain of 100 in that example
					// gives 250 - 100 = 150, and 150 / 2 = 75. A gain past NextExperience yields
					// more than 100.
					gauge.StartUnderGauge		= (float) ( (_monsterData.SelectMonster.Experience+_monsterData.GetExpNum-nowLevelExp) / ( (_monsterData.SelectMonster.NextExperience-nowLevelExp)/100d) );
				}
				// プラス分が残る場合はゲージ予備に色を変更する
				if( _monsterData.GetExpNum > 0 && _monsterData.SelectMonster.NextExperience != 0 ){
					gauge.SwitchColor			= true;
				}else{
					gauge.SwitchColor			= false;
				}
				// 次の経験値までの値
				var		nextLv				= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoExpNextNumFont" ).gameObject;
				nowLabel					= nextLv.GetComponent<UILabel>();
				if( _monsterData.SelectMonster.NextExperience == 0 ){
					// Shows 0 when there is no next level, otherwise the amount remaining: 300 -
					// 150 = 150 in the example.
					nowLabel.text			= _monsterData.SelectMonster.NextExperience.ToString();				// 最大値時は0表示
				}else{
					nowLabel.text			= (_monsterData.SelectMonster.NextExperience - _monsterData.SelectMonster.Experience).ToString();
				}
				
				length						= nowLabel.text.Length;
				var			nextLvFont		= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoExpNextFont" ).gameObject;
				{
					Vector3	lvTmpVec		= nextLv.transform.localPosition;
					Vector3	lvFontVec		= nextLvFont.transform.localPosition;
					lvTmpVec.x				-= System.Convert.ToInt32( _fontXOfs * length );
					lvFontVec.x				= lvTmpVec.x;
					nextLvFont.transform.localPosition = lvFontVec;
				}
				
				// 次のレベル表示の切り替え
				if(
					(int)(_monsterData.SelectMonster.Experience+_monsterData.GetExpNum) >= (int)(_monsterData.SelectMonster.NextExperience) &&
					_monsterData.SelectMonster.Level < _monsterData.SelectMonster.MaxLevel
					)
				{
					// 矢印
					_powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoArrow" ).gameObject.SetActive(true);
					// 文字
					_powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvNextFont" ).gameObject.SetActive(true);
					
					// レベル
					var			nowLv			= _powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvNextNumFont" ).gameObject;
					// Reached when experience plus gain (each cast to int) reaches NextExperience
					// and Level is below MaxLevel. The arrow, caption and next level number are
					// shown together, and the else branch hides all three.
					nowLv.SetActive( true );
					nowLabel					= nowLv.GetComponent<UILabel>();
					nowLabel.text				= _monsterData.GetMonsterNextLv().ToString();
				}else{
					// 矢印
					_powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoArrow" ).gameObject.SetActive(false);
					// 文字
					_powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvNextFont" ).gameObject.SetActive(false);
					// 次のレベルを切る
					_powerUpMatSelPanelCloneObj.transform.FindChild( "InfoLv/InfoLvNextNumFont" ).gameObject.SetActive(false);
				}
			}
			
			// コスト点滅アニメ用設定
			if( _delayTime > 0.0f ){
				// Counts down only while positive. Each expiry re-arms it to _switchTime, so the
				// blink repeats until a refresh sets the timer back to 0.
				_delayTime -= Director.DeltaTime;
				if( _delayTime <= 0.0f ){
					// 超過時のみ
					if( _costOverFlag ){
						if( _delayFlag ){
							// With _delayFlag true the tween runs light red back to white; with it
							// false it runs white to light red. Both use BounceIn.
							TweenColor colorTween	= TweenColor.Begin( _costOverObj, _switchTime-0.01f, new Color( 1.0f, 1.0f, 1.0f ) );
							colorTween.from			= new Color( 1.0f, 0.6f, 0.6f );
							colorTween.method		= UITweener.Method.BounceIn;
						}else{
							TweenColor colorTween	= TweenColor.Begin( _costOverObj, _switchTime-0.01f, new Color( 1.0f, 0.6f, 0.6f ) );
							colorTween.from			= new Color( 1.0f, 1.0f, 1.0f );
							colorTween.method		= UITweener.Method.BounceIn;
						}
					}
					_delayFlag						= !_delayFlag;					// フラグによりディレイ時間を切り替え
					_delayTime						= _switchTime;					// ディレイ更新
				}
			}
		}
		
		// 情報パネルリセット位置
		public void SlidInfoResetPos()
		{
			GameObject		root	= gameObject;
			Vector3			vec		= root.transform.localPosition;
			vec.x					= 0.0f;
			// Screen heights 767 to 769 use -76 and any other height uses -12; x and z return to
			// 0.
			vec.y					= ( Director.ScreenHeight >= 767 && Director.ScreenHeight <= 769 ) ? _ipadOfsY : _ipadOfsY2;
			vec.z					= 0.0f;
			root.transform.localPosition	= vec;
		}
	}
}
