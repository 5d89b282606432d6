/*
 * Button that plays a click scale animation and a sound on tap. When the animation finishes, it
 * hides the mask and has the named UICenterOnChild center on the named target. _btnOn blocks
 * further taps from the tap until the animation ends.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class MonsterBoxPartyBtn : MonoBehaviour
    {
        public string targetCenterName;
        public string CenterName;
        UICenterOnChild center;
        GameObject targetCenter;

        MonsterBoxData _monsterData;

        [SerializeField]
        string _seName;

        bool _btnOn;

        void Start()
        {
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            center = GameObject.Find(CenterName).GetComponent<UICenterOnChild>();
            targetCenter = GameObject.Find(targetCenterName);
        }

        public void CenterOn()
        {
            Vector3 pos = center.transform.parent.localPosition;
            // Taps count only while the centered view's parent is within the screen horizontally,
            // between minus and plus half the screen width.
            if (pos.x < Director.ScreenSize.x / 2
            && pos.x > Director.ScreenSize.x / -2)
            {
                if (_btnOn)
                {
                    return;
                }
                TweenScale sc = _monsterData.SetBtnClickAnime(gameObject);
                sc.ResetToBeginning();
                sc.Play();
                // CenterOnEnd runs from the tween's onFinished, so centering waits for the click
                // animation.
                EventDelegate.Add(sc.onFinished, CenterOnEnd);
                _monsterData.SePlay(_seName);
                _btnOn = true;
            }
        }

        void CenterOnEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            _monsterData.SetMaskDisp(false);
            center.CenterOn(targetCenter.transform);
            _btnOn = false;
        }
    }
}
