/*
 * Fires an Animator trigger for the box's opening or closing transition and keeps IteenMoveFlag
 * true until a set delay has passed. Update counts _delayTime down with Director.DeltaTime. When
 * the opening delay ends it also fires the "monsterboxLoop" trigger; after either delay it clears
 * the flag and goes back to idle.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class MonsterBoxMainContent : MonoBehaviour {
        private enum MODE
        {
            None = 0,
            Start,
            End,
        }

        /// <summary>
        /// None means idle; Update counts down only in Start or End.
        /// </summary>
        private MODE _mode;       
        public string _startTrigger;
        public string _endTrigger;
        bool _iteenMoveFlag;
        Animator _animator;

        /// <summary>
        /// Seconds from the trigger until the flag clears, set per instance in the inspector.
        /// </summary>
        public float _startDelayTime;
        public float _endDelayTime;
		private float _delayTime;

        /// <summary>
        /// True from a StartMainContent or EndMainContent call until that call's delay runs out.
        /// </summary>
        public bool IteenMoveFlag { get { return _iteenMoveFlag; } }

        void Awake()
        {
            _iteenMoveFlag = false;
            _animator = gameObject.GetComponent<Animator>();
        }

        void Start()
        {

        }
       

        // Update is called once per frame
        void Update()
        {
            if (_mode != MODE.None)
            {
                _delayTime -= Director.DeltaTime;
                // Even a zero delay takes one frame, because the check first happens on the next
                // Update.
                if (_delayTime <= 0.0f)
                {
                    if (_mode == MODE.Start)
                    {
						_animator.SetTrigger("monsterboxLoop");
                    }
					_delayTime = 0.0f;
                    _iteenMoveFlag = false;
                    _mode = MODE.None;
                }
            }
        }

        /// <summary>
        /// 最初の遷移を開始する
        /// </summary>
        public void StartMainContent()
        {
            // Without an Animator the call does nothing and the flag stays false.
            if (_animator)
            {
                _iteenMoveFlag = true;
                _animator.SetTrigger(_startTrigger);
                _delayTime = _startDelayTime;
                _mode = MODE.Start;
            }
        }

        /// <summary>
        /// 最後の遷移を開始する
        /// </summary>
        public void EndMainContent()
        {
            if (_animator)
            {
                _iteenMoveFlag = true;
                _animator.SetTrigger(_endTrigger);
                _delayTime = _endDelayTime;
                _mode = MODE.End;
            }
        }
    }
}
