/*
 * Shows the coin cost and skill-up level on the material-selection info panel. It redraws whenever
 * MonsterBoxData raises PowerUpMatUpdateFlag, which Start raises once so the panel is filled on
 * its first frame. Each redraw writes the event-scaled cost and the current SkillUpCount, and when
 * materials are picked it also shows an arrow and an icon for the level they reach. If the player
 * cannot pay, the coin label blinks between white and pink every _switchTime seconds.
 * SlidInfoResetPos places the panel according to the screen height.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class SkillUpMatSelInfo : MonoBehaviour
	{
		// データクラスを格納
		private MonsterBoxData				_monsterData;
				
		private bool						_costOverFlag;		// コストが足りているかどうか
		private GameObject					_costOverObj;		// コインアイコン用オブジェクト元
		private float						_delayTime;
		private bool						_delayFlag;
		
		private GameObject					_skillUpMatSelPanelCloneObj;	// SkillUpInfoPanelのクローンオブジェクト

		[SerializeField] GameObject			_skillUpMatSelPanelObj;			// SkillUpInfoPanelの元オブジェクト

		private float						_switchTime = 0.4f;					// UI切り替え時間
		private float						_ipadOfsY = -76.0f;					// ipad表示時のオフセット
		private float						_ipadOfsY2 = -12.0f;
		
		private void Start()
		{
			// DataManagerのスクリプトを取得
			GameObject checkObj = GameObject.Find("MonsterBoxData");
			_monsterData = checkObj.GetComponent<MonsterBoxData>();

			// スキルアップ・パネル生成
			_skillUpMatSelPanelCloneObj = NGUITools.AddChild(gameObject, _skillUpMatSelPanelObj);
			_skillUpMatSelPanelCloneObj.name = _skillUpMatSelPanelObj.name;

			_monsterData.PowerUpMatUpdateFlag = true;
		}

		private void Update()
		{
			GameObject		parentObj;
			UILabel uiLabel;
			
			// Start runs before the first Update, so _monsterData is already set here.
			if(_monsterData.PowerUpMatUpdateFlag)
			{
				_monsterData.PowerUpMatUpdateFlag = false;

				// スキルアップ・パネルの必要ゲーム内コイン数を設定
				// もしイベントエリア突入ならばイベント開始フラグ、パーティー画面で立てといて
				// その場所で倍にして表示する。購入は関係ない
				long needCoinNum = _monsterData.NeedCoinNum;
				if (_monsterData.MonsterEventOpenCheck(_monsterData.EventInfoMixCostSkillUp))
				{
					double eventMagnification = (float.Parse(_monsterData.EventInfoMixCostSkillUp.Object2)) / 10000;
					needCoinNum = (long)System.Math.Ceiling(needCoinNum * eventMagnification);
				}

				uiLabel = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoCoinFont").gameObject.GetComponent<UILabel>();
				uiLabel.text = needCoinNum.ToString();

				// ゲーム内コイン表示のinit
				_costOverFlag = false;	// コスト足りる
				_delayTime = 0.0f;
				_costOverObj = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoCoinFont").gameObject;			// これは最後にもってくる（タイミングが変わると、同時差分に表示が変わらない）
				// Missing player data counts as affordable: the label turns yellow and every
				// TweenColor on it is removed.
				if (gv.Instance.My != null && gv.Instance.My.Coin < _monsterData.NeedCoinNum)
				{
					_costOverFlag = true;	// コストが足りない
					_delayTime = _switchTime;
				}
				else
				{
					uiLabel.color = new Color (1.0f, 1.0f, 0.0f);
					if (_costOverObj.GetComponents<TweenColor>() != null)
					{
						TweenColor[]	tweenColorClass = _costOverObj.GetComponents<TweenColor>();
						foreach (TweenColor	colorClass in tweenColorClass)
						{
							DestroyImmediate(colorClass, true);
						}
					}
				}

				// スキルアップに必要なコスト数を設定
				uiLabel = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoSkillUpNumFont").gameObject.GetComponent<UILabel>();
				uiLabel.text = _monsterData.SelectMonster.SkillUpCount.ToString();
				
				if (_monsterData.SelectMonsters.Count > 0)
				{
					// 矢印表示
					parentObj = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoLvArrow").gameObject;
					parentObj.SetActive(true);
					// スキルアップアイコン表示
					parentObj = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoSkillUpIcon").gameObject;
					MonsterBoxCommon	boxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
					// Shows the level after using every picked material; SkillUpCount 1 with two
					// materials gives 3.
					boxCommon.MonsterIconRightSetSprite(parentObj, (int)(_monsterData.SelectMonster.SkillUpCount + _monsterData.SelectMonsters.Count));
				}
				else
				{
					// 矢印非表示
					parentObj = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoLvArrow").gameObject;
					parentObj.SetActive(false);
					// スキルアップアイコン非表示
					parentObj = _skillUpMatSelPanelCloneObj.transform.FindChild("InfoSkillUpIcon").gameObject;
					parentObj.SetActive(false);
				}
			}

			// 必要コインが足りない時の表示
			if (_delayTime > 0.0f)
			{
				// Same blink timer as the slot row: every 0.4 s a 0.39 s tween starts in the
				// opposite direction while coins are short.
				_delayTime -= Director.DeltaTime;
				if (_delayTime <= 0.0f)
				{
					if (_costOverFlag)
					{
						TweenColor	tweenColor;
						if (_delayFlag)
						{
							tweenColor = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color (1.0f, 1.0f, 1.0f)); /* 0xffffffff */
							tweenColor.from = new Color (1.0f, 0.6f, 0.6f);
							tweenColor.method = UITweener.Method.BounceIn;
						}
						else
						{
							tweenColor = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color (1.0f, 0.6f, 0.6f));
							tweenColor.from = new Color (1.0f, 1.0f, 1.0f);
							tweenColor.method = UITweener.Method.BounceIn;
						}
					}
					_delayFlag = !_delayFlag;
					_delayTime = _switchTime;
				}
			}
		}

		public void SlidInfoResetPos()
		{
			GameObject btnObj = gameObject;
			Vector3 localPos = btnObj.transform.localPosition;

			localPos.x = 0.0f;
			// The 767–769 range accepts a 768-pixel height with one pixel either side and gives y
			// -76; every other height gives -12.
			localPos.y = (Director.ScreenHeight >= 767 && Director.ScreenHeight <= 769) ? _ipadOfsY : _ipadOfsY2;
			localPos.z = 0.0f;
			btnObj.transform.localPosition = localPos;
		}
    }
}
