/*
 * Plays a back button's click animation and sound effect through the scene's MonsterBoxData, then,
 * when the tween finishes, switches the monster box scene to its details root, destroys the shown
 * monster object, hides the mask and raises the refresh flags. _btnOn stays true from the click
 * until the finish handler runs, so repeated clicks are ignored.
 */
using UnityEngine;


namespace Dalledex.Menu
{
    public class DetailsOnClick : MonoBehaviour
    {
        private MonsterBoxData _monsterData;
        private bool _btnOn = false;

        [SerializeField]
        private string _seName;

        void Start()
        {
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
        }

        public void OnBackBtnClick()
        {
            if (_btnOn) {
                return;
            }

            var v = _monsterData.SetBtnClickAnime(gameObject);
            v.ResetToBeginning();
            v.Play();
            // Add appends to the tween's finish list, so the handler runs once the animation
            // started above completes.
            EventDelegate.Add(v.onFinished,OnBackBtnClickEnd);
            _monsterData.SePlay(_seName);
            _btnOn = true;
        }

        void OnBackBtnClickEnd()
        {
            // Guards against a finish event arriving when no click is pending.
            if( _btnOn == false ) {
                return;
            }
            var sceneMonsterBox = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
            sceneMonsterBox.root_id = SceneMonsterBox.MONSTERBOX_ROOT_ID.MONSTER_DETAILS;
            if( _monsterData.DetaileMonsterObj!=null) {
				DestroyImmediate(_monsterData.DetaileMonsterObj,true);
                _monsterData.DetaileMonsterObj = null;
            }
            _monsterData.SetMaskDisp(false);
            _monsterData.PartyMemberUpdateFlag = true;
            _monsterData.MonsterMenuUpdateFlag = _monsterData.PartyUpdateFlag = true;
            _btnOn = false;
        }
    }
}
