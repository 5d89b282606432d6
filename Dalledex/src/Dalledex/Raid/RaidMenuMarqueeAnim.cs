using UnityEngine;
using System.Collections;

namespace Dalledex.Raid
{
	/// <summary>
	/// Scrolls a ticker label in an endless loop. About 2.5 seconds after being enabled, it slides
	/// the text in from x 310 to -298, holds 2.5 seconds, slides it out to -1008, holds 3 seconds
	/// and starts again. Each step chains to the next through a tween's onFinished or a coroutine.
	/// If RaidMenuData.BravoLog had entries at Awake, the label cycles through their messages;
	/// otherwise it repeats the fixed str text.
	/// </summary>
	public class RaidMenuMarqueeAnim : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		private GameObject Marquee;
		private TweenPosition _position;
		private UILabel MarqueeText;
		private int maxnum;
		private int num;
		private bool isBravo;
		private string str =  "ブラボーすると**が貰えるよ！";
		
		// Use this for initialization
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
			
			Marquee = this.gameObject;
			_position = Marquee.GetComponent<TweenPosition>();
			// Disabled so the attached TweenPosition does not play on its own before the sequence
			// positions it.
			_position.enabled = false;
			MarqueeText = Marquee.GetComponent<UILabel>();
			
			// The count is read once, so entries added to BravoLog later are never shown, and
			// isBravo stays as set here.
			maxnum = _raidmenuData.BravoLog.Count;
			
			if( 0 < maxnum )
			{
				isBravo = true;
			}
		}
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		//開始の合図
		void OnEnable()
		{
			// Re-enabling restarts from the first log entry with a blank label.
			MarqueeText.text = null;
			num = 0;
			FirstWait();
		}
		
		//1つ目は、次のを用意しとくために、2.5秒待つ
		void FirstWait()
		{
			StartCoroutine( "SleepFirst" );
		}
		
		IEnumerator SleepFirst()
		{
			yield return new WaitForSeconds( 2.5f );
			
			StartAnimation();
		}
		
		//最初の合図
		public void StartAnimation()
		{
			if( isBravo )
			{
				MarqueeText.text = _raidmenuData.BravoLog[num].Message;
			}
			else
			{
				MarqueeText.text = str;
			}
			Vector3 from = new Vector3( 310.0f , 0.0f , 0.0f );
			Vector3 to = new Vector3( -298.0f , 0.0f , 0.0f );
			_position.from = from;
			_position.to = to;
			_position.value = from;
			// Begin tweens the object's position to the target over 0.5 seconds; Set replaces the
			// finished callbacks so only AnimWait follows.
			TweenPosition tw = TweenPosition.Begin( Marquee , 0.5f , to );
			EventDelegate.Set( tw.onFinished , AnimWait );
		}
		
		//２つ目の合図と、アニメーションを回して、２つ目の待ち時間いれる
		void AnimWait()
		{
			StartCoroutine( "SleepAnimation" );
		}
		
		IEnumerator SleepAnimation()
		{
			yield return new WaitForSeconds( 2.5f );
			
			//2つ目のアニメーションを発動（流れている文章が動き出す）
			_position.enabled = true;
			EndAnimation();
		}
		
		//２つ目の合図
		void EndAnimation()
		{
			_position.ResetToBeginning();
			Vector3 from = new Vector3( -298.0f , 0.0f , 0.0f );
			Vector3 to = new Vector3( -1008.0f , 0.0f , 0.0f );
			_position.from = from;
			_position.to = to;
			_position.value = from;
			TweenPosition tw = TweenPosition.Begin( Marquee , 0.5f , to );
			EventDelegate.Set( tw.onFinished , AnimFinish );
		}
		
		//流しおわる合図とアニメーションを回してから３秒待つ
		void AnimFinish()
		{
			StartCoroutine( "FinishAnimation" );
		}
		
		IEnumerator FinishAnimation()
		{
			yield return new WaitForSeconds( 3.0f );
			
			//アニメーションを再生
			_position.enabled = true;
			_position.ResetToBeginning();
			if( isBravo )
			{
				num += 1;
				// Wraps the index past the last entry: with 3 entries, num goes 0, 1, 2 and then
				// back to 0.
				if( maxnum - 1 < num )
				{
					num = 0;
				}
			}
			//最初の合図に戻る。勝手にループする
			StartAnimation();
		}
	}
}
