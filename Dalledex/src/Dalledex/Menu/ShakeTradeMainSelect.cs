/*
 * Plays an Animator trigger to open or close the main content and keeps IteenMoveFlag true for the
 * configured delay, counted down with Director.DeltaTime. After the start delay, it also fires the
 * "monsterboxLoop" trigger; after the end delay, it only clears the flag. With a start delay of
 * 0.5, the flag reads true for about half a second.
 */
using UnityEngine;
using Dalledex.Engine;
using Dalledex.Model;

namespace Dalledex.Menu {
	/// <summary>
	/// メインシーン選択ボックス.
	/// </summary>
	public class ShakeTradeMainSelect : MonoBehaviour {

		// mode.
		private enum MODE {
			None,
			Start,
			End
		}
		private MODE _mode = MODE.None;

		public string _startTrigger;
		public string _endTrigger;

		[System.NonSerialized] private bool _iteenMoveFlag;
		public bool IteenMoveFlag { get { return _iteenMoveFlag; } }
		[System.NonSerialized] private Animator _animator;
		public float _startDelayTime;
		public float _endDelayTime;
		private float _delayTime = 0.0f;

		/// <summary>
		/// 初期化.
		/// </summary>
		void Awake () {
			_iteenMoveFlag = false;
			_animator = this.gameObject.GetComponent<Animator>();
		}

		/// <summary>
		/// 開始.
		/// </summary>
		void Start () {

		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		void Update () {
			// The countdown runs only while time is left; reaching zero ends the transition and
			// clears the mode.
			if (_delayTime > 0.0f) {
				_delayTime -= Director.DeltaTime;
				if (_delayTime <= 0.0f) {
					if (_mode == MODE.Start) {
						_animator.SetTrigger("monsterboxLoop");
					}
					_delayTime = 0.0f;
					_iteenMoveFlag = false;
					_mode = MODE.None;
				}
			}
		}

		/// <summary>
		/// メインコンテンツ開始.
		/// </summary>
		public void StartMainContent(){
			// Without an Animator, neither the trigger, the flag nor the countdown is touched.
			if (_animator) {
				_iteenMoveFlag = true;
				_animator.SetTrigger(_startTrigger);
				_delayTime = _startDelayTime;
				_mode = MODE.Start;
			}
		}

		/// <summary>
		/// メインコンテンツ終了.
		/// </summary>
		public void EndMainContent(){
			if (_animator) {
				_iteenMoveFlag = true;
				_animator.SetTrigger(_endTrigger);
				_delayTime = _endDelayTime;
				_mode = MODE.End;
			}
		}
	}
}
