/*
 * Shows the warning dialog for a raid or special draw that can't be afforded. Update polls
 * RenrarexData each frame. When DialogUpdateFlag is set, the flag is cleared and the panel is
 * rebuilt. The rebuild puts a fresh copy of _noRaidPointBase under the dialog's "Base" child and
 * fills in the icons, the held count, the required count and the labels for the current
 * UnderBtnId. It then opens DialogCommon. OnYesClick and OnNoClick destroy that copy and hide the
 * warning through SceneRenrarex.
 */
using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Builds the not-enough-points or not-enough-tickets dialog for the raid or special draw
	/// whenever RenrarexData raises DialogUpdateFlag.
	/// </summary>
	public class WarningBtnNoRaidPoint : MonoBehaviour
	{				
		[SerializeField]
		GameObject	_dialogBase;
		[SerializeField]
		GameObject	_noRaidPointBase;

		/// <summary>
		/// Stays null until Start finds the object named "RenrarexData", and Update does nothing
		/// while it is null.
		/// </summary>
		private RenrarexData	_renrarexData;
		/// <summary>
		/// The panel copy built by DialogUpdateBase, kept so the next rebuild or a button click can
		/// destroy it.
		/// </summary>
		private GameObject	_objClone;
		/// <summary>
		/// Applied to "Base/Message" every time the dialog is built, placing it 16 units down.
		/// </summary>
		private Vector3		_textPos = new Vector3( 0.0f, -16.0f, 0.0f );
		
		/// <summary>
		/// Message ids looked up in the "DialogText" DialogDataList for the Have and Need labels.
		/// </summary>
		private string		_haveId = "RenrarexHave";
		private string		_needId = "RenrarexNeed";

		private void Start()
		{
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}
		
		private void Update()
		{
			if( _renrarexData!=null && _renrarexData.DialogUpdateFlag==true )
			{
				// The flag is cleared before building, so each raise gives exactly one rebuild.
				this._renrarexData.DialogUpdateFlag = false;
				this.DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			if( this._objClone!=null )
			{
				// Removing the earlier copy keeps a single panel under Base when the flag is
				// raised again while the dialog is open.
				DestroyImmediate( this._objClone, true );
			}
			this._objClone = null;
			
			GameObject	objT;
			GameObject	objClone;	
			GameObject	objMess;
			UILabel		label;
			// Overwritten in both the Raid and Special cases, so 100 is shown only for any other
			// UnderBtnId.
			long		needPoint = 100;

			objT = this._dialogBase.transform.FindChild("Base").gameObject;
			objClone = NGUITools.AddChild( objT, this._noRaidPointBase );
			this._objClone = objClone;
			
			switch( this._renrarexData.UnderBtnId )
			{
			case RenrarexData.UnderBtnIdType.Raid:	//raidガチャ
				// The price is chosen in this order: the config price, then the info's Price if
				// info exists, then FirstPrice if IsFirstPrice. For example, Price 300 with
				// IsFirstPrice and FirstPrice 150 gives 150. The ten-pull fallback here is the
				// single RaidGachaPrice, not multiplied.
				if( this._renrarexData.PullTenFlag==true )
				{
					needPoint = UniqueComponent<gv>.Instance.Config.RaidGachaPrice;
					if( this._renrarexData.RenrarexInfoRaidTen!=null )
					{
						needPoint = this._renrarexData.RenrarexInfoRaidTen.Price;
						if( this._renrarexData.RenrarexInfoRaidTen.IsFirstPrice==true )
						{
							needPoint = this._renrarexData.RenrarexInfoRaidTen.FirstPrice;
						}
					}
					// Only negative prices fall back here, so a raid price of 0 is shown as 0.
					if( needPoint < 0 )
					{
						needPoint = UniqueComponent<gv>.Instance.Config.RaidGachaPrice;
					}
				}
				else
				{
					needPoint = UniqueComponent<gv>.Instance.Config.RaidGachaPrice;
					if( this._renrarexData.RenrarexInfoRaidOne!=null )
					{
						needPoint = this._renrarexData.RenrarexInfoRaidOne.Price;
						if( this._renrarexData.RenrarexInfoRaidOne.IsFirstPrice==true )
						{
							needPoint = this._renrarexData.RenrarexInfoRaidOne.FirstPrice;
						}
					}
					if( needPoint < 0 )
					{
						needPoint = UniqueComponent<gv>.Instance.Config.RaidGachaPrice;
					}
				}

				// Both icon slots get the same raid point sprite.
				this._renrarexData.SetItemAtlas(objClone.transform.FindChild("RaidIcon1").gameObject,"TMB_point_raid_1");
				this._renrarexData.SetItemAtlas(objClone.transform.FindChild("RaidIcon2").gameObject,"TMB_point_raid_1");

				objMess = objClone.transform.FindChild("HaveNum").gameObject;	//所持数
				label = objMess.GetComponent<UILabel>();
				// The held amount comes from the player's RaidPoint in gv, not from RenrarexData.
				label.text = UniqueComponent<gv>.Instance.My.RaidPoint.ToString();
				break;
				
			case RenrarexData.UnderBtnIdType.Special:	//Spガチャ
				if( this._renrarexData.PullTenFlag==true )
				{
					// The ten-pull default is ten single prices, e.g. a SpecialGachaPrice of 5
					// gives 50.
					needPoint = UniqueComponent<gv>.Instance.Config.SpecialGachaPrice * 10;
					if( this._renrarexData.RenrarexInfoSpTen!=null )
					{
						needPoint = this._renrarexData.RenrarexInfoSpTen.Price;
						if( this._renrarexData.RenrarexInfoSpTen.IsFirstPrice==true )
						{
							needPoint = this._renrarexData.RenrarexInfoSpTen.FirstPrice;
						}
					}
					// Unlike the raid case, zero also falls back to the config price.
					if( needPoint <= 0 )
					{
						needPoint = UniqueComponent<gv>.Instance.Config.SpecialGachaPrice * 10;
					}
				}
				else
				{
					needPoint = UniqueComponent<gv>.Instance.Config.SpecialGachaPrice;
					if( this._renrarexData.RenrarexInfoSpOne!=null )
					{
						needPoint = this._renrarexData.RenrarexInfoSpOne.Price;
						if( this._renrarexData.RenrarexInfoSpOne.IsFirstPrice==true )
						{
							needPoint = this._renrarexData.RenrarexInfoSpOne.FirstPrice;
						}
					}
					if( needPoint <= 0 )
					{
						needPoint = UniqueComponent<gv>.Instance.Config.SpecialGachaPrice;
					}
				}

				// Both icons show the special ticket item's model, and the held count below is
				// that item's Count.
				this._renrarexData.SetItemAtlas(objClone.transform.FindChild("RaidIcon1").gameObject,this._renrarexData.SpRenrarexTicketItem.ItemModel);
				this._renrarexData.SetItemAtlas(objClone.transform.FindChild("RaidIcon2").gameObject,this._renrarexData.SpRenrarexTicketItem.ItemModel);

				objMess = objClone.transform.FindChild("HaveNum").gameObject;	//所持数
				label = objMess.GetComponent<UILabel>();
				label.text = this._renrarexData.SpRenrarexTicketItem.Count.ToString();
				break;
			}
			
			// Filled after the switch, so the same NeedNum label serves both draw types.
			objMess = objClone.transform.FindChild("NeedNum").gameObject;	//必要数
			label = objMess.GetComponent<UILabel>();
			label.text = needPoint.ToString();
			
			ResourceCache textResource = Director.TextResource;
			// Without loaded text or a "DialogText" list, the Have and Need labels keep the
			// prefab's text.
			if( textResource.IsEmpty == false )
			{
				DialogDataList dialogList = textResource.GetResource("DialogText", typeof(DialogDataList)) as DialogDataList;
				if( dialogList != null )
				{
					objMess = objClone.transform.FindChild("Have").gameObject;	//所持ラベル
					label = objMess.GetComponent<UILabel>();
					label.text = dialogList.GetMessage( this._haveId );
					objMess = objClone.transform.FindChild("Need").gameObject;	//必要ラベル
					label = objMess.GetComponent<UILabel>();
					label.text = dialogList.GetMessage( this._needId );
				}
			}
			
			// The Id is set before Open, so the dialog opens with the raid-point or ticket
			// message.
			DialogCommon dialogCommon = this._dialogBase.GetComponent<DialogCommon>();
			switch( this._renrarexData.UnderBtnId )
			{
			case RenrarexData.UnderBtnIdType.Raid:	//raidガチャ
				dialogCommon.Id = "RenrarexNoRaidPoint";
				break;
			case RenrarexData.UnderBtnIdType.Special:	//Spガチャ
				dialogCommon.Id = "RenrarexNoTicket";
				break;
			}
			dialogCommon.Open();
			
			GameObject obj;
			// The message is moved after Open on every rebuild.
			obj = this._dialogBase.transform.FindChild("Base/Message").gameObject;
			Vector3 pos;
			pos = this._textPos;
			obj.transform.localPosition = pos;
		}
		
		/// <summary>
		/// Does the same as OnNoClick: destroys the panel copy and hides
		/// "WarningRenrarexNoRaidPoint" through SceneRenrarex.
		/// </summary>
		public void OnYesClick()
		{
			SceneRenrarex sceneRenrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			
			if( this._objClone!=null )
			{
				DestroyImmediate( this._objClone, true );
				this._objClone = null;
			}
			sceneRenrarex.WarningDisp( false, "WarningRenrarexNoRaidPoint" );
		}

		public void OnNoClick()
		{
			SceneRenrarex sceneRenrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			
			if( this._objClone!=null )
			{
				DestroyImmediate( this._objClone, true );
				this._objClone = null;
			}
			sceneRenrarex.WarningDisp( false, "WarningRenrarexNoRaidPoint" );
		}

	}
}
