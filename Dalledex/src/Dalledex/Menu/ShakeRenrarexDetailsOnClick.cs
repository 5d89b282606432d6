/*
 * Back button for the monster detail view. A click plays the button animation and sound. When the
 * animation finishes, the spawned detail model is destroyed, root_id is set to 6, the mask is
 * hidden and the party and icon refresh flags are raised on ShakeMenuData.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class ShakeRenrarexDetailsOnClick : MonoBehaviour
    {
        private ShakeMenuData _renrarexData;
        [SerializeField] private string _seName;
        private bool _btnOn;

        /********************/
        // Use this for initialization
        void Start()
        {
            _renrarexData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
        }
        /********************/
        public void OnBackBtnClick()
        {
            // _btnOn blocks further clicks until the animation's finish handler has run and
            // cleared it.
            if (_btnOn)
            {
                return;
            }

            var anime = _renrarexData.SetBtnClickAnime(gameObject);
            EventDelegate.Add(anime.onFinished, OnBackBtnClickEnd);
            _renrarexData.SePlay(_seName);
            _btnOn = true;
        }

        private void OnBackBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            SceneShakeMenu _sceneShakeTop = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
            _sceneShakeTop.root_id = 6;

            if(_renrarexData.DetaileMonsterObj!=null){
                // Passing true to DestroyImmediate also allows destroying assets. The reference is
                // then cleared so later checks see no model.
                Object.DestroyImmediate(_renrarexData.DetaileMonsterObj, true);
                _renrarexData.DetaileMonsterObj=null;
            }

            _renrarexData.SetMaskDisp(false);

            _renrarexData.PartyMemberUpdateFlag = true;
            _renrarexData.IconUpdateFlag = true;
            _btnOn = false;
        }
    }
}
