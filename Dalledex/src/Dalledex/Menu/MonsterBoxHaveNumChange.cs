/*
 * Shows how many monsters the player owns against the box limit, in two labels, and makes the
 * count label blink between white and light red while the count is over the limit. Start reads
 * both numbers once and may move the count label and a sibling background to fit a two-digit
 * limit. Update compares the monster list and the limit with the last values every frame and
 * rewrites the labels when either changes. It also drives the blink, a repeating timer: _delayTime
 * counts down from _switchTime, and each time it runs out a new TweenColor starts, its direction
 * chosen by _delayFlag.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
    public class MonsterBoxHaveNumChange : MonoBehaviour
    {
        /// <summary>
        /// Last values seen; Update compares them with the live ones to decide whether the labels
        /// must be rewritten.
        /// </summary>
        int _monsterNum;
        int _monsterMaxNum;
        MonsterBoxData _monsterData;

        // ずらすかどうかのフラグ
        bool _costOverFlag;
        /// <summary>
        /// Label that blinks. Start sets it only when over the limit; Update sets it to the count
        /// label on every change.
        /// </summary>
        GameObject _costOverObj;
        // 点滅の間隔
        float _switchTime = 0.4f;
        // ずらしのディレイ時間
        float _delayTime;

        /// <summary>
        /// Blink direction: true tweens from light red to white, false from white to light red. It
        /// flips each time the timer runs out.
        /// </summary>
        bool _delayFlag;
        // Use this for initialization
        void Start()
        {
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            _monsterMaxNum = (int)UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount;//当初の所持限界数所得
            _monsterNum = Director.GameData.Monsters.Count;             //当初の所持数所得
            GameObject font = transform.FindChild("MonsterHaveNumFont").gameObject;
            UILabel _labelF = font.GetComponent<UILabel>();
            _costOverFlag = false;
            _delayTime = 0.0f;
            _labelF.text = _monsterNum.ToString();
            // Being over the limit arms the timer with a full interval, so the first tween starts
            // 0.4 s after Start.
            if (_monsterNum > _monsterMaxNum)
            {
                _costOverFlag = true;
                _costOverObj = font;
                _delayTime = _switchTime;
            }

            font = transform.FindChild("MonsterHaveMaxFont").gameObject;
            _labelF = font.GetComponent<UILabel>();
            _labelF.text = "/" + _monsterMaxNum.ToString();
            // Text length 3 means a two-digit limit, e.g. limit 50 gives "/50". The count label
            // then moves to 46 units left of the limit label's x, and MemberNumBg2 under the
            // parent to 89 units left of it. Other lengths keep the layout as placed.
            if (_labelF.text.Length == 3)
            {
                GameObject temp = transform.FindChild("MonsterHaveNumFont").gameObject;
                Vector3 pos = temp.transform.localPosition;
                pos.x = font.transform.localPosition.x - 46.0f;
                temp.transform.localPosition = pos;
                temp = transform.parent.FindChild("MemberNumBg2").gameObject;
                pos = temp.transform.localPosition;
                pos.x = font.transform.localPosition.x - 89.0f;
                temp.transform.localPosition = pos;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // 変動していない場合はスルー
            if (_monsterMaxNum != (int)UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount
                || _monsterNum != Director.GameData.Monsters.Count)
            {
                _monsterMaxNum = (int)UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount;
                _monsterNum = Director.GameData.Monsters.Count;

                GameObject font = transform.FindChild("MonsterHaveNumFont").gameObject;
                UILabel _labelF = font.GetComponent<UILabel>();
                _labelF.text = _monsterNum.ToString();

                // Clearing the flag and the timer stops any blink in progress. The blink restarts
                // below only if the count is still over the limit.
                _costOverFlag = false;
                _delayTime = 0.0f;
                _costOverObj = font;
                if (_monsterNum > _monsterMaxNum)
                {
                    _costOverFlag = true;
                    _delayTime = _switchTime;
                }
                else
                {
                    // Back at or under the limit, the label is set to white and its TweenColor
                    // components are removed, so a running tween cannot leave it tinted.
                    _labelF.color = new Color(1.0f, 1.0f, 1.0f);
                    if (_costOverObj.GetComponents<TweenColor>() != null)
                    {
                        TweenColor[] getComponent = _costOverObj.GetComponents<TweenColor>();
                        foreach (TweenColor comp in getComponent)
                        {
                            // 複数の活性化されたテキストラベルが探し出されたら、
                            // （TweenColorが重複していると前回のテキストラベルの
                            // TweenColorのスクリプトが割り当てられる為、把握出いないので、
                            // かならず削除する
                            DestroyImmediate(comp, true);
                        }
                    }
                }

                font = transform.FindChild("MonsterHaveMaxFont").gameObject;
                _labelF = font.GetComponent<UILabel>();
                _labelF.text = "/" + _monsterMaxNum.ToString();
            }
            // The timer runs only while _delayTime is positive, which happens only after an
            // over-limit case has set it.
            if (_delayTime > 0.0f)
            {
                _delayTime -= Director.DeltaTime;
                if (_delayTime <= 0.0f)
                {
                    // オーバーしてたら色を変更するアニメーションスクリプトを発呼
                    if (_costOverFlag)
                    {
                        // 点滅させる為、フラグで色を切替
                        if (_delayFlag)
                        {
                            // The tween lasts 0.01 s less than the interval, so it ends before the
                            // next one is started on the same object.
                            TweenColor mcl = TweenColor.Begin(_costOverObj, _switchTime-0.01f, new Color(1.0f, 1.0f, 1.0f));
                            mcl.from = new Color(1.0f, 0.6f, 0.6f);
                            mcl.method = UITweener.Method.BounceIn;
                        }
                        else
                        {
                            TweenColor mcl = TweenColor.Begin(_costOverObj, _switchTime-0.01f, new Color(1.0f, 0.6f, 0.6f));
                            mcl.from = new Color(1.0f, 1.0f, 1.0f);
                            mcl.method = UITweener.Method.BounceIn;
                        }
                        //フラグ切り替え
                    }
                    // Flip the direction and rearm the timer for the next 0.4 s step. The blink
                    // goes on until a change brings the count back to the limit or below.
                    _delayFlag = !_delayFlag;
                    _delayTime = _switchTime;
                }
            }

        }
    }
}
