/*
 * Shows the owned monster count against the box limit on the skill-up base selection screen, and
 * blinks the count label between white and light red while over the limit. Start fills both labels
 * and may move the count label and MemberNumBg2 to fit a two-digit limit. Update reacts only to a
 * change in the monster count; it re-reads the limit then, but a change of limit alone leaves the
 * labels as they are. The blink is a timer on _delayTime that starts a new TweenColor every
 * _switchTime seconds, its direction flipped by _delayFlag.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class MonsterHaveSkillUpBaseSel : MonoBehaviour
    {
        int _monsterNum;
        int _monsterMaxNum;
        MonsterBoxData _monsterData;

        // ずらすかどうかのフラグ
        bool _costOverFlag;
        /// <summary>
        /// Label that blinks; set in Start only when over the limit and on every count change in
        /// Update.
        /// </summary>
        GameObject _costOverObj;
        // 点滅の間隔
        float _switchTime = 0.4f;
        // ずらしのディレイ時間
        float _delayTime;

        /// <summary>
        /// True tweens from light red to white, false from white to light red.
        /// </summary>
        bool _delayFlag;

        // Use this for initialization
        void Start()
        {
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            _monsterNum = Director.GameData.Monsters.Count;             //当初の所持数所得
            _monsterMaxNum = (int)UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount;//当初の所持限界数所得
            GameObject font = transform.FindChild("MonsterHaveNumFont").gameObject;
            UILabel _labelF = font.GetComponent<UILabel>();
            _labelF.text = _monsterNum.ToString();
            _costOverFlag = false;
            _delayTime = 0.0f;
            // Being over the limit arms the timer, so the first tween starts one interval after
            // Start.
            if (_monsterNum > _monsterMaxNum)
            {
                _costOverFlag = true;
                _costOverObj = font;
                _delayTime = _switchTime;
            }

            font = transform.FindChild("MonsterHaveMaxFont").gameObject;
            _labelF = font.GetComponent<UILabel>();
            _labelF.text = "/" + _monsterMaxNum.ToString();
            // A limit of two digits such as 50 gives "/50", length 3. The count label then sits 46
            // units and MemberNumBg2 89 units left of the limit label's x.
            if (_labelF.text.Length == 3)
            {
                GameObject temp = transform.FindChild("MonsterHaveNumFont").gameObject;
                Vector3 pos = temp.transform.localPosition;
                pos.x = font.transform.localPosition.x-46.0f;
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
            if (_monsterNum != Director.GameData.Monsters.Count)
            {
                _monsterMaxNum = (int)UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount;//当初の所持限界数所得
                _monsterNum = Director.GameData.Monsters.Count;             //当初の所持数所得

                GameObject font = transform.FindChild("MonsterHaveNumFont").gameObject;
                UILabel _labelF = font.GetComponent<UILabel>();
                _labelF.text = _monsterNum.ToString();

                // Clearing the flag and the timer stops any blink; it restarts only if the new
                // count is still over.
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
                    // At or under the limit the label goes white and its TweenColor components are
                    // removed, so no running tween leaves it tinted.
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
            // The timer runs only after an over-limit case gave _delayTime a positive value.
            if (_delayTime > 0.0f)
            {
                _delayTime -= Director.DeltaTime;
                if (_delayTime <= 0.0f)
                {
                    if (_costOverFlag)
                    {
                        // 点滅させる為、フラグで色を切替
                        if (_delayFlag)
                        {
                            // Tween length is 0.39 s, just under the 0.4 s interval, so each tween
                            // ends before the next starts.
                            TweenColor mcl = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color(1.0f, 1.0f, 1.0f));
                            mcl.from = new Color(1.0f, 0.6f, 0.6f);
                            mcl.method = UITweener.Method.BounceIn;
                        }
                        else
                        {
                            TweenColor mcl = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color(1.0f, 0.6f, 0.6f));
                            mcl.from = new Color(1.0f, 1.0f, 1.0f);
                            mcl.method = UITweener.Method.BounceIn;
                        }
                    //フラグ切り替え
                    }
                        // Flip the direction and rearm for the next interval; this repeats until a
                        // count change clears the timer.
                        _delayFlag = !_delayFlag;
                        _delayTime = _switchTime;
                }
            }
        }
    }
}
