/*
 * Builds a fixed row of material slots on the skill-up panel and redraws them whenever
 * MonsterBoxData raises MonsterMatUpdateFlag. Start clones the background, font and slot-container
 * prefabs and lays out _iconNum slot icons. Update fills one slot per selected material monster,
 * in selection order, and turns the remaining slots into plus placeholders. It also recomputes the
 * coin cost and HP/attack bonuses into the shared MonsterBoxData. After a refresh it raises the
 * flags other components watch, and if the player cannot pay, it blinks the coin label between
 * white and pink every _switchTime seconds until the next refresh.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class SkillUpMatIconCreate : MonoBehaviour
	{
		// データクラスを格納
		private MonsterBoxData				_monsterData;

		public GameObject					_iconObject;		// アイコン用オブジェクト元
		public GameObject					_atlasObject;		// アイコンを変更するアトラス

		/// <summary>
		/// Only while this is true does the blink loop at the end of Update start colour tweens; it
		/// is reset to false on every refresh.
		/// </summary>
		private bool						_costOverFlag;		// スキルアップに必要なコインが足りているかどうか
		private GameObject					_costOverObj;		// コインアイコン用オブジェクト元
		/// <summary>
		/// Seconds left until the next blink step; at 0 or below the blink loop does nothing.
		/// </summary>
		private float						_delayTime;
		/// <summary>
		/// Flips at each blink step to pick the tween direction: true fades pink to white, false
		/// fades white to pink.
		/// </summary>
		private bool						_delayFlag;
		
		private GameObject					_skillUpConBgCloneObj;		// SkillUpConBgのクローンオブジェクト
		private GameObject					_skillUpConFontCloneObj;	// SkillUpConFontのクローンオブジェクト
		private GameObject					_skillUpConOtherCloneObj;	// SkillUpConOtherのクローンオブジェクト

		[SerializeField] GameObject			_skillUpConBgObj;			// SkillUpConBgの元オブジェクト
		[SerializeField] GameObject			_skillUpConFontObj;			// SkillUpConFontの元オブジェクト
		[SerializeField] GameObject			_skillUpConOtherObj;		// SkillUpConOtherの元オブジェクト

		[SerializeField] int				_iconNum	= 4;			// アイコンの表示数
		[SerializeField] float				_iconStartPosX = -149.0f;	// 左端アイコンのX位置
		[SerializeField] float				_iconPosY = -103.0f;		// アイコンのY位置
		/// <summary>
		/// With the defaults the four slots sit at x = -149, -21.5, 106 and 233.5.
		/// </summary>
		[SerializeField] float				_iconAddPosX = 127.5f;		// アイコンが表示される間隔
		
		private float						_switchTime = 0.4f;			// UI切り替え時間
		
		private void Start()
		{
			// SkillUpConBg生成
			_skillUpConBgCloneObj = NGUITools.AddChild(gameObject, _skillUpConBgObj);
			_skillUpConBgCloneObj.name = _skillUpConBgObj.name;

			// SkillUpConFont生成
			_skillUpConFontCloneObj = NGUITools.AddChild(gameObject, _skillUpConFontObj);
			_skillUpConFontCloneObj.name = _skillUpConFontObj.name;
			
			// SkillUpConOther生成
			_skillUpConOtherCloneObj = NGUITools.AddChild(gameObject, _skillUpConOtherObj);
			_skillUpConOtherCloneObj.name = _skillUpConOtherObj.name;
			
			// SkillUpConOtherの表示アイコン
			GameObject	parentObj = _skillUpConOtherCloneObj;
			GameObject	iconObj = _iconObject;
			Vector3	position;
			float			iconPosX = _iconStartPosX;
			float			iconPosY = _iconPosY;
			for(int i=0; i<_iconNum; i++)
			{
				// Slots are named SkillUpMatIcon0 upward; Update finds them by these names, so
				// renaming them breaks the refresh.
				GameObject	cloneObj = NGUITools.AddChild(parentObj, iconObj);
				cloneObj.name = "SkillUpMatIcon" + i;
				position = cloneObj.transform.localPosition;
				position.x = iconPosX;
				position.y = iconPosY;
				cloneObj.transform.localPosition = position;
				GameObject	childObj = cloneObj.transform.FindChild("Icon").gameObject;
				UISprite	sprite = childObj.GetComponent<UISprite>();
				// Raising depth by the slot index draws each slot's sprite above the one to its
				// left where they overlap.
				sprite.depth += i;
				iconPosX += _iconAddPosX;
			}
			
			// Update's null check keeps it idle until this assignment has run.
			GameObject checkObj = GameObject.Find("MonsterBoxData");
			_monsterData = checkObj.GetComponent<MonsterBoxData>();
		}

		private void Update()
		{
			GameObject	iconObj;
			GameObject	parentObj;
			GameObject	levelFontObj;
			GameObject	levelNumFontObj;
			UILabel	uiLabel;

			if(_monsterData != null && _monsterData.MonsterMatUpdateFlag)
			{
				_monsterData.MonsterMatUpdateFlag = false;		// このフラグはここでだけ使用する
				
				// 選択したMonsterの数だけ、スキルアップ・パネルに表示
				int		connt = 0;
				// Totals are rebuilt from zero on every refresh, so they only ever reflect the
				// current selection.
				_monsterData.NeedCoinNum = _monsterData.GetAtkUp = _monsterData.GetHpUp = _monsterData.GetExpNum = 0;
				_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
				for ( ; connt < _monsterData.SelectMonsters.Count; connt++)
				{
					// Slot names exist only for 0 to _iconNum-1, so this loop relies on the
					// selection holding no more than _iconNum monsters.
					parentObj	= _skillUpConOtherCloneObj.transform.FindChild("SkillUpMatIcon" + connt).gameObject;
					iconObj		= parentObj.transform.FindChild("Icon").gameObject;

					Monster	monster = _monsterData.GetMonsterAt(connt);
					MonsterBoxCommon	boxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
					boxCommon.MonsterIconSetSprite(iconObj, monster);
					iconObj.GetComponent<MonsterIconData>().BaseMonster = monster;
					UISprite	iconSprite = iconObj.GetComponent<UISprite>();
					UIWidget	iconWidget = iconSprite.GetComponent<UIWidget>();
					iconWidget.height = iconWidget.width = 100;

					// The tier is the skill-up count this material would reach. With SkillUpCount
					// 1, the first material (connt 0) reaches 2 and adds SkillUpCoin2, and the
					// second reaches 3 and adds SkillUpCoin3. Any count of 4 or more adds
					// SkillUpCoin4.
					if (connt + 1 + _monsterData.SelectMonster.SkillUpCount == 1)
						_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin1;
					else if (connt + 1 + _monsterData.SelectMonster.SkillUpCount == 2)
						_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin2;
					else if (connt + 1 + _monsterData.SelectMonster.SkillUpCount == 3)
						_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin3;
					else
						_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin4;

					// Each material adds the base monster's fixed bonus, so two materials add it
					// twice.
					_monsterData.GetHpAdd += _monsterData.SelectMonster.SkillUpBonusHp;
					_monsterData.GetAtkAdd += _monsterData.SelectMonster.SkillUpBonusAtk;
					
					levelFontObj	= parentObj.transform.FindChild("Icon/LevelFont").gameObject;
					levelNumFontObj	= parentObj.transform.FindChild("Icon/LevelNumFont").gameObject;
					levelFontObj.SetActive(true);
					levelNumFontObj.SetActive(true);
					boxCommon.MonsterIconLevelSet(levelFontObj, levelNumFontObj, monster);

					// プラスボタンを消す
					GameObject	plusObj = parentObj.transform.FindChild("NoMonsterIcon").gameObject;
					plusObj.SetActive(false);
				}
				// During the skill-up cost event the total is scaled by Object2 / 10000 and
				// rounded up; Object2 "5000" turns 1001 coins into ceil(500.5) = 501.
				if (_monsterData.MonsterEventOpenCheck(_monsterData.EventInfoMixCostSkillUp))
				{
					double eventMagnification = (float.Parse(_monsterData.EventInfoMixCostSkillUp.Object2)) / 10000;
					_monsterData.NeedCoinNum = (long)System.Math.Ceiling(_monsterData.NeedCoinNum * eventMagnification);
				}

				_monsterData.SetMonsterHpAddParam(_monsterData.SelectMonster);
				_monsterData.SetMonsterAtkAddParam(_monsterData.SelectMonster);


				// スキルアップ・パネルの残りに不可表示
				for ( ; connt < _iconNum; connt++)
				{
					parentObj	= _skillUpConOtherCloneObj.transform.FindChild("SkillUpMatIcon" + connt).gameObject;
					iconObj		= parentObj.transform.FindChild("Icon").gameObject;
					// Clearing BaseMonster keeps the slot from still holding the monster it showed
					// before.
					iconObj.GetComponent<MonsterIconData>().BaseMonster = null;

					// モンスター未選択時のアトラス変更
					UISprite	iconSprite = iconObj.GetComponent<UISprite>();
					GameObject	newAtlas = _atlasObject;
					iconSprite.atlas = newAtlas.GetComponent<UIAtlas>();
					iconSprite.spriteName = "btn_add";
					UIWidget	iconWidget = iconSprite.GetComponent<UIWidget>();
					iconWidget.height = iconWidget.width = 50;

					UIButton	imageButton = iconObj.GetComponent<UIButton>();
					if (imageButton != null)
					{
						// Also setting normalSprite keeps the placeholder when the button returns
						// to its normal state, instead of the previous monster's sprite.
						imageButton.normalSprite = iconSprite.spriteName;
					}

					levelFontObj	= parentObj.transform.FindChild("Icon/LevelFont").gameObject;
					levelNumFontObj	= parentObj.transform.FindChild("Icon/LevelNumFont").gameObject;
					levelFontObj.SetActive(false);
					levelNumFontObj.SetActive(false);

					// プラスボタンを表示
					GameObject	plusObj = parentObj.transform.FindChild("NoMonsterIcon").gameObject;
					plusObj.SetActive(true);
				}

				// スキルアップ・パネルの必要ゲーム内コイン数を設定
				uiLabel = _skillUpConOtherCloneObj.transform.FindChild("NeedCoinNumFont").gameObject.GetComponent<UILabel>();
				uiLabel.text = _monsterData.NeedCoinNum.ToString();
				
				// ゲーム内コイン表示のinit
				_costOverFlag = false;	// コスト足りる
				_delayTime = 0.0f;

				// These flags hand the refresh on to the components that watch them.
				_monsterData.SkillUpBaseUpdateFlag = _monsterData.IconConfUpdateFlag = true;
				_monsterData.EnterBtnUpdateFlag = true;
				_costOverObj = _skillUpConOtherCloneObj.transform.FindChild("NeedCoinNumFont").gameObject;			// これは最後にもってくる（タイミングが変わると、同時差分に表示が変わらない）
				// With no player data (gv.Instance.My null), the cost is treated as affordable and
				// the label turns yellow.
				if (gv.Instance.My != null && gv.Instance.My.Coin < _monsterData.NeedCoinNum)
				{
					_costOverFlag = true;	// コストが足りない
					_delayTime = _switchTime;
				}
				else
				{
					uiLabel.color = new Color (1.0f, 1.0f, 0.0f);
					// Removing every TweenColor stops a blink left from an earlier unaffordable
					// refresh, so the yellow stays.
					if (_costOverObj.GetComponents<TweenColor>() != null)
					{
						TweenColor[]	tweenColorClass = _costOverObj.GetComponents<TweenColor>();
						foreach (TweenColor	colorClass in tweenColorClass)
						{
							DestroyImmediate(colorClass, true);
						}
					}
				}
			}

			// 必要コインが足りない時の表示
			if (_delayTime > 0.0f)
			{
				// When the timer crosses zero, one blink step runs and the timer restarts at
				// _switchTime. So while _costOverFlag holds, the colour switches every 0.4 s until
				// a refresh sets _delayTime back to 0.
				_delayTime -= Director.DeltaTime;
				if (_delayTime <= 0.0f)
				{
					if (_costOverFlag)
					{
						TweenColor	tweenColor;
						if (_delayFlag)
						{
							// Each tween lasts _switchTime - 0.01 = 0.39 s, so it finishes before
							// the next step starts one in the other direction.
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
	}
}
