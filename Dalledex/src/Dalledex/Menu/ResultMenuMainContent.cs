/*
 * Plays an appearance or disappearance through Animator triggers and reports through IteenMoveFlag
 * while one is running. StartMainContent or EndMainContent fires the configured trigger and starts
 * a countdown. When it expires, Update clears the flag, and after an appearance it also fires
 * resultMenuLoop.
 */
using UnityEngine;

namespace Dalledex.Menu
{
	// メインコンテンツのベースクラス
	public class ResultMenuMainContent : MonoBehaviour {
		
		private enum MODE {
			None,
			Start,
			End
		}
		
		MODE		_mode				= MODE.None;
		public string		_startTrigger;		// 出現演出で使用するTriggerの名前
		public string		_endTrigger;		// 消滅演出で使用するTriggerの名前
		/// <summary>
		/// True from StartMainContent or EndMainContent until the delay runs out.
		/// </summary>
		bool 		_iteenMoveFlag		= false;
		
		
		// アニメーターを保持
		// アニメーターが設定されていないと演出処理は行わない
		Animator _animator;

		// 前処理遅れ時間
		public float _startDelayTime;
		// 後処理遅れ時間
		public float _endDelayTime;
		
		float _delayTime=0;
		
		public bool IteenMoveFlag
		{
			get { return _iteenMoveFlag; }
		}
		
		// Use this for initialization
		void Awake () {
			_iteenMoveFlag = false;
			_animator = gameObject.GetComponent<Animator>();
		}
		
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update () {
			// Counts down by Director.DeltaTime. With a delay of zero or less the countdown never
			// runs, so the flag stays true and resultMenuLoop is never fired.
			if (_delayTime > 0 )
			{
				_delayTime -= Director.DeltaTime;
				if ( _delayTime <= 0.0f )
				{
					if ( _mode == MODE.Start )
					{
						_animator.SetTrigger("resultMenuLoop");
					}
					_delayTime = 0.0f;
					_iteenMoveFlag = false;
					_mode = MODE.None;
				}
			}
		}
		
		// メインコンテンツを開始する
		public void StartMainContent() 
		{
			// Without an Animator this does nothing and the flag stays false.
			if( _animator ) {
				_iteenMoveFlag = true;
				_animator.SetTrigger (_startTrigger);
				_delayTime = _startDelayTime;
				_mode = MODE.Start;
			}
		}
		
		// メインコンテンツを終了する
		public void EndMainContent() 
		{
			if( _animator ) {
				_iteenMoveFlag = true;
				_animator.SetTrigger (_endTrigger);
				_delayTime = _endDelayTime;
				_mode = MODE.End;
			}
		}
	}
}
