/*
 * Fires a start or end trigger on the attached Animator and counts down a matching delay, keeping
 * IteenMoveFlag true until the countdown runs out. When a start delay finishes, the
 * "monsterboxLoop" trigger also fires; an end delay just returns to idle. Both entry methods do
 * nothing when there is no Animator.
 */
using UnityEngine;

using Dalledex.Menu;
using Dalledex;

namespace Dalledex.RaidRanking
{
    public class RankingAnimationController : MonoBehaviour
    {
        enum MODE
        {
            None = 0,
            Start,
            End
        };
        MODE _mode = MODE.None;
        public string _startTrigger;
        public string _endTrigger;
        /// <summary>
        /// True from a StartMainContent or EndMainContent call until its delay has elapsed in
        /// Update.
        /// </summary>
        private bool _iteenMoveFlag = false;
        private Animator _animator = null;

        public float _startDelayTime = 0.0f;
        public float _endDelayTime = 0.0f;
        private float _delayTime = 0.0f;
        public bool IteenMoveFlag
        {
            get
            {
                return _iteenMoveFlag;
            }
        }

        // Use this for initialization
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
            // A zero delay ends on the next frame, and the loop trigger is fired.
            if (_mode != MODE.None)
            {
                // The countdown uses Director.DeltaTime, not Unity's frame time.
                _delayTime -= Director.DeltaTime;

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
        /// A call during a pending countdown restarts it with the new delay, and calling
        /// EndMainContent during a start countdown cancels the loop trigger because the mode
        /// becomes End.
        /// </summary>
        public void StartMainContent()
        {
            if (_animator)
            {
                _iteenMoveFlag = true;
                _animator.SetTrigger(_startTrigger);
                _delayTime = _startDelayTime;
                _mode = MODE.Start;
            }
        }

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
