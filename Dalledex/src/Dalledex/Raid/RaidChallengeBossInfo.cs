/*
 * Shows a raid boss panel filled with fixed values in Start: name, level, summoner, base and
 * current HP, and an HP gauge scaled to their ratio. A countdown starts at 70 seconds in Awake.
 * Update adds frame time and calls RaidTimer once per full second. RaidTimer shows the remaining
 * time as a TimeSpan string until it reaches zero, then switches the label to otherFont and a
 * coloured "escaped" message.
 */
using UnityEngine;
using System;

namespace Dalledex.Raid
{
	public class RaidChallengeBossInfo : MonoBehaviour
	{

		public UnityEngine.Font otherFont;

		private GameObject obj;

		//インターバル取得用
		private float intervalTime;					//満たすべきインターバル時間

		//スロット取得
		UILabel RestTimeFont;

		//残り時間
		int second;

		//ゲージ
		private UISprite Gauge;

		void Awake() {

			obj = base.gameObject;
			RestTimeFont = obj.transform.Find("RestTimeFont").GetComponent<UILabel>();
			Gauge = obj.transform.Find("GaugeBar").GetComponent<UISprite>();
			second = 70;
		
		}
		
		// Use this for initialization
		void Start ()
		{
			BossInfo ();
		}
		
		// Update is called once per frame
		void Update ()
		{
			//残り時間
			intervalTime += Time.deltaTime;
			// The accumulator is reset to zero rather than reduced by one second, so any time past
			// the second is dropped.
			if( intervalTime >= 1.0f ){
				RaidTimer();
				intervalTime = 0.0f;

			}

		}

		/// <summary>
		/// ゲージバーの長さを指定します
		/// </summary>
		/// 
		void SetGaugeBar()
		{
			long baseHP = 3988;
			long nowHP = 1192;
			// Multiplying before dividing keeps precision, and 310 is the full width: 310 * 1192 /
			// 3988 = 369520 / 3988, which truncates to 92.
			long Length = ((long)310*nowHP/baseHP);

			UIRect gauge = ( UIRect ) Gauge.GetComponent<UIRect>();
			// SetRect changes the position as well as the size, so the position is saved here and
			// restored after it.
			Vector3 vec = gauge.transform.localPosition;				//変更前動的ポジションを取得

			gauge.SetRect( 0,0,Length, 16);								//長さに変更
			gauge.transform.localPosition = vec;						//動的ポジションの復帰

		}

		/// <summary>
		/// 挑戦ボスの情報を適用
		/// レベル情報
		/// 名前
		/// HPバー残量を適用
		/// </summary>
		void BossInfo(){

			//ボス名取得
			UILabel bossname = obj.transform.Find ("BossNameFont").GetComponent<UILabel> ();
			bossname.text = "八岐大蛇";


			//ボスレベル取得
			UILabel bossLV = obj.transform.Find("BossLevelFont").GetComponent<UILabel>();
			long llv =99;
			bossLV.text ="LV."+ llv.ToString();


			//放った人
			UILabel ppl = obj.transform.Find("SummonPlayerFont").GetComponent<UILabel>();
			ppl.text ="浪速のモーツァルト";

			//HPバー
			UILabel basehp = obj.transform.Find("HPBaseFont").GetComponent<UILabel>();
			long bhp = 3988;
			basehp.text = bhp.ToString();

			UILabel nowhp = obj.transform.Find("HPNowFont").GetComponent<UILabel>();
			long nhp =1192;
			nowhp.text = nhp.ToString();

			SetGaugeBar ();
		}

		public void RaidTimer(){
			
			//時刻を三角時計に適用
			second-- ;
			if (0 < second) {
				// With second = 69, the TimeSpan prints "00:01:09".
				TimeSpan t = new TimeSpan (0, 0, second);

				//時間代入
				string Sec = t.ToString();

				RestTimeFont.text = Sec;
			} else {
				RestTimeFont.trueTypeFont = otherFont;
				RestTimeFont.fontSize = 20;
				RestTimeFont.text = "[66ffff]逃走しました[-]";
			}

		}
	}
}
