/*
 * Builds and fills the detail panel for one incoming friend request. Awake caches the
 * request-count labels found by path under FriendRequestDetail. Start instantiates FriendSpriteObj
 * as FriendInfo and records the rank icon's starting position. Update calls ShowDetail only when
 * FriendMenuData.DetailUpdateFlag is set, then clears the flag, so one raise gives one refresh.
 * ShowDetail copies the Info* fields of FriendMenuData, for the requester and the leader monster,
 * into FriendInfo's labels, sprites and star icons.
 */
using UnityEngine;
using System;

namespace Dalledex.Menu
{
	public class FriendRequestDetail : MonoBehaviour {

	  //IDとかのいるとこ
        public GameObject FriendSpriteObj;       
        
        /// <summary>
        /// Created in Start from FriendSpriteObj. ShowDetail reaches every label by child name
        /// through this object.
        /// </summary>
        private GameObject FriendInfo;
	    private FriendMenuData _friendmenuData;
	    private GameObject   _friendRequestListNum;
	    private UILabel   _friendRequestListNowFont;
	    private UILabel   _friendRequestListMaxFont;
	    private GameObject   _friendRequestListNowObj;
	    private Vector3   _friendRequestListNumDefPos;
        /// <summary>
        /// Original position of the current-count label. ShowDetail always shifts from this base
        /// rather than from the current position, so repeated refreshes don't add up offsets.
        /// </summary>
        private Vector3 basePos;
	    
	    /// <summary>
	    /// Starting position of the FriendRANK icon, used as the base for the width-based x
	    /// adjustment in ShowDetail.
	    /// </summary>
	    private Vector3   orgPos;


		/// <summary>
		/// Leader monster types. ShowDetail maps a stored type value v to the case for v-1, so
		/// stored values 1 to 10 select None through Normal.
		/// </summary>
		public enum MonsterType : long
		{
			None = 0,
			Attack = 1,
			PhysicalFitness = 2,
			combo = 3,
			chain = 4,
			HpAddition = 5,
			AtkAddition = 6,
			Ring = 7,
			Material = 8,
			Normal = 9,	
		}

		//スキルタップアイコン名
	    string[] _tapSkillName = new string[]{
	    String.Empty,
	    "icon_tap_1",
	    "icon_tap_2",
	    "icon_tap_3",
	    "icon_tap_4",
	    "icon_tap_5",
	    "icon_tap_6",
	    "icon_tap_7",
	    "icon_tap_8",
	    "icon_tap_9"
	    };


        void Awake(){
            _friendmenuData=GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
            // Walks a fixed child path. If any named node is missing, FindChild yields null and
            // Awake throws.
            _friendRequestListNum=GameObject.Find("FriendRequestDetail").transform.FindChild("MainContent").transform.FindChild("FriendRequestListFrame").transform.FindChild("FriendRequestListNum").gameObject;
            _friendRequestListNowFont=_friendRequestListNum.transform.FindChild("FriendRequestListNowFont").GetComponent<UILabel>();
            _friendRequestListMaxFont=_friendRequestListNum.transform.FindChild("FriendRequestListMaxFont").GetComponent<UILabel>();
            _friendRequestListNumDefPos=_friendRequestListNum.transform.localPosition;
            _friendRequestListNowObj=_friendRequestListNum.transform.FindChild("FriendRequestListNowFont").gameObject;
            basePos =_friendRequestListNowObj.transform.localPosition;
        }

        // Use this for initialization
        void Start () {
            //リクエストフレンドの情報欄作成
            GameObject parent=GameObject.Find("FriendRequestDetailContents");
            FriendInfo= NGUITools.AddChild(parent,FriendSpriteObj);
            FriendInfo.name="FriendInfo";
            FriendInfo.transform.localPosition=new Vector3(0.0f,110.0f,0.0f);
            
            GameObject rankObj=GameObject.Find("FriendRANK");
            orgPos=rankObj.transform.localPosition;

        }


        void Update()
        {
            if(_friendmenuData.DetailUpdateFlag){
            ShowDetail();
            _friendmenuData.DetailUpdateFlag=false;
            }
        }


        void ShowDetail()
        {
            UILabel FriendIDFont;
	        UILabel FriendNameFont;
	        UILabel FriendCommentsFont;
	        UILabel FriendRankFont;

	        //フレンド申請リクエストリスト数の表示
	        long requst_num=_friendmenuData.SortFriendRequestList.Count;
	        _friendRequestListNowFont.text=requst_num.ToString();   
	        
	        //フレンド申請リスト数の最大値表示
	        _friendRequestListMaxFont.text="/" + (UniqueComponent<gv>.Instance.Config.MaxRequestFriendCount).ToString();
	
	        //位置調整
	        Vector3 tmppos;
	        tmppos=basePos;
	        // The current-count label moves 20 units left for each character of the max label
	        // beyond two. "/9" stays put, "/50" shifts by -20, "/100" by -40, and five or more
	        // characters by -60.
	        if(_friendRequestListMaxFont.text.Length==2){
	           _friendRequestListNowObj.transform.localPosition=new Vector3(tmppos.x , tmppos.y , tmppos.z );
	        }else if(_friendRequestListMaxFont.text.Length==3){
	           _friendRequestListNowObj.transform.localPosition=new Vector3(tmppos.x - 20.0f, tmppos.y , tmppos.z  );
	        }else if(_friendRequestListMaxFont.text.Length==4){
	           _friendRequestListNowObj.transform.localPosition=new Vector3(tmppos.x - 40.0f, tmppos.y , tmppos.z  );
	        }else{
	           _friendRequestListNowObj.transform.localPosition=new Vector3(tmppos.x - 60.0f , tmppos.y , tmppos.z  ) ;
	        }


            //フレンドの情報表示
            FriendIDFont=FriendInfo.transform.FindChild("FriendIDFont").GetComponent<UILabel>();
            FriendIDFont.text=_friendmenuData.InfoFriendCode;
            FriendNameFont=FriendInfo.transform.FindChild("FriendNameFont").GetComponent<UILabel>();
            FriendNameFont.text=_friendmenuData.InfoFriendName;
            FriendCommentsFont=FriendInfo.transform.FindChild("FriendCommentsFont").GetComponent<UILabel>();
            FriendCommentsFont.text=_friendmenuData.InfoFriendMessage;
            FriendRankFont=FriendInfo.transform.FindChild("FriendRankFont").GetComponent<UILabel>();
            FriendRankFont.text=_friendmenuData.InfoFriendLevel.ToString();
            
            //フレンドのランク表示
            GameObject profileObj=GameObject.Find("FriendRANK");
            UISprite _sprite = profileObj.GetComponent<UISprite>();
            int rank=(int)_friendmenuData.InfoFriendRank;
            _sprite.spriteName = GameHelper.GetRankIconName(rank);
            UISpriteData _spriteData = _sprite.GetAtlasSprite();
            

              //フレンドランクアイコンの表示座標修正
             UIRect rankUI=_sprite.GetComponent<UIRect>();
             Vector3 orgRankPos=rankUI.transform.localPosition;
             
 		     // SetRect resizes the widget to the sprite's native width and height. The local
 		     // position is put back right after, so this step changes only the size.
 		     rankUI.SetRect(0.0f,0.0f,_spriteData.width,_spriteData.height);
		     rankUI.transform.localPosition=orgRankPos;
		     
		     // This overwrites the position just restored, so the final x depends only on orgPos
		     // and the icon width. Narrower icons sit further right: width 60 gives orgPos.x + 26,
		     // and width 86 leaves the icon at orgPos.x.
		     int addPos=86-_spriteData.width;
             rankUI.transform.localPosition=new Vector3(orgPos.x+addPos,orgPos.y,orgPos.z);
			
			//フレンド リーダーの表示
            GameObject monsterObj=GameObject.Find(FriendInfo.name+"/FriendMonsterICN");
            FriendMenuCommon iconTmp=GameObject.Find("FriendMenuData").GetComponent<FriendMenuCommon>();
            // The leader icon is swapped by model id through the FriendMenuCommon component on the
            // FriendMenuData object.
            iconTmp.IconChange(_friendmenuData.InfoLeaderMonsterModelId,monsterObj);
            
            //フレンド リーダーの名前の表示
            UILabel FriendMonsterNameFont=FriendInfo.transform.FindChild("FriendMonsterNameFont").GetComponent<UILabel>();
            FriendMonsterNameFont.text=GameData.GetLocalizedText(_friendmenuData.InfoLeaderName, string.Empty);
            
            //フレンド リーダーのレベルの表示
            NumberOfSprites FriendMonsterLevel=FriendInfo.transform.FindChild("FriendMonsterLevel").GetComponent<NumberOfSprites>();
            // At max level the label reads M in yellow. Otherwise it reads L followed by the
            // level, e.g. level 35 gives L35, with all three colors off.
            if(_friendmenuData.InfoLeaderLevel == _friendmenuData.InfoLeaderMaxLevel){
                FriendMonsterLevel.text="M";
                FriendMonsterLevel.Yellow=true;
                FriendMonsterLevel.Red=false;
                FriendMonsterLevel.Green=false;
            }else{
                FriendMonsterLevel.text="L"+_friendmenuData.InfoLeaderLevel.ToString();
                FriendMonsterLevel.Yellow=false;
                FriendMonsterLevel.Red=false;
                FriendMonsterLevel.Green=false;
            }
            
            //フレンドのリーダーのレアリティ表示
	    	 //レアリティの決定
	    	 long rare=_friendmenuData.InfoLeaderRarity;
             GameHelper.Log("rare:"+rare);

	         //スター表示の正常化
	    	 for(long cnt=1; cnt<9; cnt++){
	    	    // Stars 1 to 8 are cleared first, so a lower rarity doesn't leave stars lit from
	    	    // the previous requester. The paths resolve from this component's transform as
	    	    // FriendInfo/IconStarN.
	    	    transform.FindChild(FriendInfo.name+"/IconStar"+cnt.ToString()).gameObject.SetActive(false);
	    	 }
	    	 
	    	 // Lights stars 1 through rare. A rare of 0 leaves all stars off, and rare must stay
	    	 // at most 8, the highest star cleared above.
	    	 for(long cnt=1; cnt<rare+1; cnt++){
	    	    transform.FindChild(FriendInfo.name+"/IconStar"+cnt.ToString()).gameObject.SetActive(true);
	    	 }

            //モンスタータイプを表示
            UILocalize FriendMonsterTypeFont=FriendInfo.transform.FindChild("FriendMonsterTypeFont").gameObject.GetComponent<UILocalize>();
            MonsterType type=(MonsterType)_friendmenuData.InfoLeaderType;
            // Only stored values 1 to 10 choose a key, and the switch subtracts one: a stored 3
            // gives PhysicalFitness and MO_31. Any other value leaves the key from the previous
            // display.
            if(type>MonsterType.None && type<=MonsterType.Normal+1 ){
            switch(type-1){
            case MonsterType.None:
                FriendMonsterTypeFont.key="MO_28";
                break;
            case MonsterType.Attack:
                FriendMonsterTypeFont.key="MO_29";
                break;
            case MonsterType.PhysicalFitness:
                FriendMonsterTypeFont.key="MO_31";
                break;
            case MonsterType.combo:
                FriendMonsterTypeFont.key="MO_30";
                break;
            case MonsterType.chain:
                FriendMonsterTypeFont.key="MO_68";
                break;
            case MonsterType.HpAddition:
                FriendMonsterTypeFont.key="MO_69";
                break;
            case MonsterType.AtkAddition:
                FriendMonsterTypeFont.key="MO_70";
                break;
            case MonsterType.Ring:
                FriendMonsterTypeFont.key="MO_71";
                break;
            case MonsterType.Material:
                FriendMonsterTypeFont.key="MO_72";
                break;
            case MonsterType.Normal:
                FriendMonsterTypeFont.key="MO_73";
                break;


            }
            }

            // Runs for every type, including out-of-range ones, and localizes whatever key is set
            // at this point.
            FriendMonsterTypeFont.value =GameData.GetLocalizedText(FriendMonsterTypeFont.key, string.Empty);
            
            
            //フレンド リーダーのHP表示
            UILabel HpFont=FriendInfo.transform.FindChild("HpFont").GetComponent<UILabel>();
            HpFont.text=_friendmenuData.InfoLeaderHp.ToString();
            
            //フレンド リーダーのAtk表示
            UILabel AtkFont=FriendInfo.transform.FindChild("AtkFont").GetComponent<UILabel>();
            AtkFont.text=_friendmenuData.InfoLeaderAtk.ToString();
            
            //フレンド リーダーのHp加算値表示
            GameObject parentObj=FriendInfo.transform.FindChild("HpAddFont").gameObject;
            // The bonus label appears only for a positive bonus, prefixed with +, so 12 shows +12.
            // Zero or a negative value hides it; the Atk bonus below works the same way.
            if(_friendmenuData.InfoLeaderHpAdd>0){
	        parentObj.SetActive(true);
	        UILabel HpAddFont=parentObj.GetComponent<UILabel>();
	        HpAddFont.text="+" + _friendmenuData.InfoLeaderHpAdd.ToString();
	        }else{
	        parentObj.gameObject.SetActive(false);
	        }
	        
	        //フレンド リーダーのAtk加算値表示
            GameObject AddObj=FriendInfo.transform.FindChild("AtkAddFont").gameObject;
            if(_friendmenuData.InfoLeaderAtkAdd>0){
            AddObj.SetActive(true);
            UILabel AtkAddFont=AddObj.GetComponent<UILabel>();
            AtkAddFont.text="+" + _friendmenuData.InfoLeaderAtkAdd.ToString();
	        }else{
            AddObj.gameObject.SetActive(false);
	        }
	        
	        //フレンド リーダーのコスト表示
            UILabel CostFont=FriendInfo.transform.FindChild("CostFont").GetComponent<UILabel>();
            CostFont.text=_friendmenuData.InfoLeaderCost.ToString();
            
            //フレンド リーダーのリーダースキル表示
            UILabel LeaderSkillTitleFont=FriendInfo.transform.FindChild("LeaderSkillTitleFont").GetComponent<UILabel>();
            // An empty skill id falls back to the MO_95 text. The description below does the same.
            if(_friendmenuData.InfoLeaderAttackSkillId!=String.Empty){
		        LeaderSkillTitleFont.text=GameData.GetLocalizedText(_friendmenuData.InfoLeaderAttackSkillId, string.Empty);
	        }else{
		        LeaderSkillTitleFont.text=GameData.GetLocalizedText("MO_95", string.Empty);
	        }
            
            //フレンド リーダーの攻撃スキル説明文表示
            UILabel LeaderSkillExpFont=FriendInfo.transform.FindChild("LeaderSkillExpFont").GetComponent<UILabel>();
            if(_friendmenuData.InfoLeaderAttackDescription!=String.Empty){
		        // A non-empty description is localized together with the leader skill's effect
		        // value.
		        LeaderSkillExpFont.text= GameData.GetLocalizedLeaderSkillDescription(_friendmenuData.InfoLeaderAttackDescription, _friendmenuData.Infoleader_LeaderSkillEffectValue); 
	        }else{
		        LeaderSkillExpFont.text=GameData.GetLocalizedText("MO_95", string.Empty);
        	}
        	
        	//フレンドのリーダースキルの画像表示
	        UISprite LSIconSprite=FriendInfo.transform.FindChild("Tapicon").GetComponent<UISprite>();	        
	        GameObject LSIcon=FriendInfo.transform.FindChild("Tapicon").gameObject;
	        //他のアプリの意図せぬスキル情報が入っても、アプリケーションで暗黙的に吸収する。配列外チェックを行う。	    	
	    	int tmpTapId=int.Parse(_friendmenuData.Infoleader_tapskill_id);
	    	if(9 < tmpTapId){
	            LSIcon.SetActive(false);
                GameHelper.Log("TapSkillId Error:"+tmpTapId);
	        }else{
	            LSIconSprite.spriteName =_tapSkillName[int.Parse(_friendmenuData.Infoleader_tapskill_id)];
	        }
        	

	    
        }



	}
}
