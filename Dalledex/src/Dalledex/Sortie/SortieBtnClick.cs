/*
 * Handles taps on sortie-menu buttons. Each public click handler checks guard flags, plays a scale
 * tween and a sound on the tapped object, and registers a matching end handler on the tween's
 * finish event. That end handler sets the scene's root_id and the shared SortieData flags or
 * selections, then clears _btnOn. _btnOn blocks repeat taps on this component while its tween
 * runs. The shared ForeignGoFlag on SortieData is set by three handlers and checked by the same
 * three. Start must run before any click, because it looks up the two scene objects every handler
 * relies on.
 */
using UnityEngine;


namespace Dalledex.Sortie
{
    public class SortieBtnClick : MonoBehaviour
    {
        private SortieData _sortieData  = null;
        private SceneSortieMenu _scene  = null;

        /// <summary>
        /// True from a click until its end callback runs; while true, every further click on this
        /// component returns at once.
        /// </summary>
        private bool _btnOn = false;

        /// <summary>
        /// Sound name passed to SortieData.SePlay on each click; assigned in the Inspector.
        /// </summary>
        [SerializeField]
        string _seName;

        // Use this for initialization
        void Start ()
        {
            // Objects are found by exact GameObject name; if one is missing, Find returns null and
            // the GetComponent call throws.
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
            _scene = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
        }

        /// <summary>
        /// パーティ選択ボタンをタップしたとき(可変ボタン）
        /// </summary>
        public void PartySelBtnClick()
        {
            // ForeignGoFlag is shared through SortieData, so a tap that set it on any button also
            // blocks this handler.
            if (_sortieData.ForeignGoFlag)
            { return; }
            if (_btnOn)
            { return; }

            // マスク処理中.
            if (_sortieData.GetMaskDisp())
            { return; }

            // ResetToBeginning makes the tween replay from its start; the end handler runs only
            // when it finishes, not at tap time.
            TweenScale tw = _sortieData.SetBtnClickAnime(this.gameObject);
            tw.ResetToBeginning();
            tw.Play();
            EventDelegate.Add(tw.onFinished, new EventDelegate.Callback(PartySelBtnClickEnd));

            _sortieData.SePlay( _seName );
            // Chained assignment sets both the shared flag and this button's lock to true.
            _sortieData.ForeignGoFlag = _btnOn = true;
        }

        public void PartySelMonsterIconBtnClick()
        {
            if (_sortieData.ForeignGoFlag)
            { return; }
            if (_btnOn)
            { return; }
            if (_sortieData.GetMaskDisp())
            { return; }

            // transform.gameObject is this same object; the tap reaction is released and the
            // collider's x and y are set to 100, keeping z.
            TapReaction tr = this.gameObject.transform.gameObject.GetComponent<TapReaction>();
            if(tr != null)
            {
                tr.SetRelease();
            }
            BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
            if(bc != null)
            {
                Vector3 size = bc.size;
                size.x = 100;
                size.y = 100;
                bc.size = size;
            }

            TweenScale tw = _sortieData.SetBtnClickAnime(this.gameObject.transform.gameObject);
            tw.ResetToBeginning();
            tw.Play();
            EventDelegate.Add(tw.onFinished, new EventDelegate.Callback(PartySelBtnClickEnd));

            _sortieData.SePlay(_seName);
            _sortieData.ForeignGoFlag = _btnOn = true;
        }

        /// <summary>
        /// パーティ選択ボタンをタップしたあとの処理(可変ボタン）
        /// </summary>
        void PartySelBtnClickEnd()
        {
            // Skips the work if the lock was already cleared, so a second onFinished call does
            // nothing.
            if (!_btnOn)
            { return; }

            _scene.root_id = SceneSortieMenu.SORTIE_ROOT_ID.PARTY_SEL;
            _sortieData.PartyStageInfoUpdateFlag = true;
            _sortieData.PartyScrollInfoUpdateFlag = true;
            _sortieData.PartyEnterBtnUpdateFlag = true;

            // フォーリンプレイヤーをタップしたとき
            _sortieData.SelectAssistant = this.GetComponent<OtherUserIconData>().OtherUserData;
            _sortieData.SelectPartyId = (int)Director.GameData.MissionInfo.PartyNo;

            _btnOn = false;
        }

        /// <summary>
        /// フォリン助っ人を選択するボタンをタップしたとき(可変ボタン）
        /// </summary>
        public void ForeignSelBtnClick()
        {
            // ボタン処理中.
            if (_btnOn)
            { return; }

            // Unlike the party handlers, this one checks neither ForeignGoFlag nor the mask.
            TweenScale tw = _sortieData.SetBtnClickAnime(this.gameObject);
            tw.ResetToBeginning();
            tw.Play();
            EventDelegate.Add(tw.onFinished, new EventDelegate.Callback(ForeignSelBtnClickEnd));

            _sortieData.SePlay( _seName );
            _btnOn = true;
        }
        
        /// <summary>
        /// フォリン助っ人を選択するボタンをタップしたあとの処理(可変ボタン）
        /// </summary>
        void ForeignSelBtnClickEnd()
        {
            if (!_btnOn)
            { return; }

            _scene.root_id = SceneSortieMenu.SORTIE_ROOT_ID.FOREIGN_SEL;
            _sortieData.ForeignUpdateFlag = true;

            _btnOn = false;
        }

        /// <summary>
        /// フォリン助っ人選択ページの戻る処理
        /// </summary>
        public void ForeignSelBackBtnClick()
        {
            if (_sortieData.ForeignGoFlag)
            { return; }
            if (_btnOn)
            { return; }

            TweenScale tw = _sortieData.SetBtnClickAnime(this.gameObject);
            tw.ResetToBeginning();
            tw.Play();
            EventDelegate.Add(tw.onFinished, new EventDelegate.Callback(ForeignSelBackBtnClickEnd));

            _sortieData.SePlay( _seName );
            _sortieData.ForeignGoFlag = _btnOn = true;
        }
        
        /// <summary>
        /// フォリン助っ人選択ページの戻る処理(終了）
        /// </summary>
        void ForeignSelBackBtnClickEnd()
        {
            if (!_btnOn)
            { return; }

            _scene.root_id = SceneSortieMenu.SORTIE_ROOT_ID.CHANGE_SCENE;
            // A previous scene of "RaidMenu" returns there; any other value, including null, goes
            // to "QuestMenu".
            if (Director.PrevScene == "RaidMenu") {
                _scene.ChangeSceneName = "RaidMenu";
            } else {
                _scene.ChangeSceneName = "QuestMenu";
            }

            _btnOn = false;
        }
        
        /// <summary>
        /// 選択中のパーティの詳細ボタンをタップしたとき（可変ボタン）
        /// </summary>
        public void PartyDetailsBtnClick()
        {
            if (_btnOn)
            { return; }

            // Returns when the icon holds neither a monster nor another user's data.
            if (this.GetComponent<OtherUserIconData>().MonsterData == null && this.GetComponent<OtherUserIconData>().OtherUserData == null)
            { return; }
            
            TweenScale tw = _sortieData.SetBtnClickAnime(this.gameObject);
            tw.ResetToBeginning();
            tw.Play();
            EventDelegate.Add(tw.onFinished, new EventDelegate.Callback(PartyDetailsBtnClickEnd));
            
            _sortieData.SePlay( _seName );
            _btnOn = true;
        }
        
        /// <summary>
        /// 選択中のパーティの詳細ボタンをタップしたあとの処理（可変ボタン）
        /// </summary>
        void PartyDetailsBtnClickEnd()
        {
            if (!_btnOn)
            { return; }
            
            // Looks the scene object up again by name; this is the same SortieMain object cached
            // in _scene.
            SceneSortieMenu sceneScript = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
            _sortieData.DetaileMonsterIconObj = null;
            sceneScript.root_id = SceneSortieMenu.SORTIE_ROOT_ID.DETAILS;
            // Both branches together copy MonsterData into SelectMonster, null included.
            if (this.GetComponent<OtherUserIconData>().MonsterData == null)
            {
                _sortieData.SelectMonster = null;
            }
            else
            {
                _sortieData.SelectMonster = this.GetComponent<OtherUserIconData>().MonsterData;
            }
            _sortieData.DetailsBaseUpdateFlag = true;

            _btnOn = false;
        }
    }
}
