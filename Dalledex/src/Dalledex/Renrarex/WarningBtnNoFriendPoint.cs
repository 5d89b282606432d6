/*
 * Builds the warning shown when a friend-point draw cannot be afforded. On each DialogUpdateFlag
 * from RenrarexData it rebuilds the panel from the _noFriendPointBase prefab. The panel shows the
 * player's friend points beside the draw price with localized Have and Need captions, and then the
 * dialog opens. The price comes from the ten-pull or single-pull info on RenrarexData, using its
 * first-time price when flagged. When the info is missing or negative, the price falls back to the
 * configured friend draw price. Both buttons only destroy the panel copy and hide the warning.
 */
using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	public class WarningBtnNoFriendPoint : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _noFriendPointBase;

		private RenrarexData _renrarexData;

		/// <summary>
		/// The live panel copy, destroyed before each rebuild and when a button closes the warning.
		/// </summary>
		private GameObject _objClone;

		private Vector3 _textPos = new Vector3(0f, -16f, 0f);

		private string _haveId = "RenrarexHave";

		private string _needId = "RenrarexNeed";

		private void Start()
		{
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		private void Update()
		{
			// Clearing the flag first makes one raised flag produce one rebuild.
			if (!(_renrarexData == null) && _renrarexData.DialogUpdateFlag)
			{
				_renrarexData.DialogUpdateFlag = false;
				DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
			}
			_objClone = null;
			GameObject baseObj = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject warningObj = NGUITools.AddChild(baseObj, _noFriendPointBase);
			_objClone = warningObj;
			UILabel label;
			long price;
			// Single and ten pulls fall back to the same FriendGachaPrice, without multiplying by
			// ten.
			if (_renrarexData.PullTenFlag)
			{
				if (_renrarexData.RenrarexInfoFriTen != null)
				{
					price = _renrarexData.RenrarexInfoFriTen.Price;
					if (_renrarexData.RenrarexInfoFriTen.IsFirstPrice)
					{
						price = _renrarexData.RenrarexInfoFriTen.FirstPrice;
					}
					// A negative price counts as unset.
					if (price < 0)
					{
						price = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
					}
				}
				else
				{
					price = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
				}
			}
			else if (_renrarexData.RenrarexInfoFriOne != null)
			{
				price = _renrarexData.RenrarexInfoFriOne.Price;
				if (_renrarexData.RenrarexInfoFriOne.IsFirstPrice)
				{
					price = _renrarexData.RenrarexInfoFriOne.FirstPrice;
				}
				if (price < 0)
				{
					price = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
				}
			}
			else
			{
				price = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
			}
			label = warningObj.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			// The held amount comes from the player's state on gv, not from RenrarexData.
			label.text = UniqueComponent<gv>.Instance.My.FriendPoint.ToString();
			label = warningObj.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			label.text = price.ToString();
			ResourceCache textResource = Director.TextResource;
			// Without the text cache or its DialogDataList, the captions keep the prefab's text.
			if (!textResource.IsEmpty)
			{
				DialogDataList dialogDataList = textResource.GetResource("DialogText", typeof(DialogDataList)) as DialogDataList;
				if (dialogDataList != null)
				{
					label = warningObj.transform.FindChild("Have").gameObject.GetComponent<UILabel>();
					label.text = dialogDataList.GetMessage(_haveId);
					label = warningObj.transform.FindChild("Need").gameObject.GetComponent<UILabel>();
					label.text = dialogDataList.GetMessage(_needId);
				}
			}
			DialogCommon dialog = _dialogBase.GetComponent<DialogCommon>();
			dialog.Open();
			GameObject messageObj = _dialogBase.transform.FindChild("Base/Message").gameObject;
			messageObj.transform.localPosition = _textPos;
		}

		/// <summary>
		/// Yes and No behave the same: the copy is removed before the warning is hidden.
		/// </summary>
		public void OnYesClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			renrarex.WarningDisp(false, "WarningRenrarexNoPoint");
		}

		public void OnNoClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			renrarex.WarningDisp(false, "WarningRenrarexNoPoint");
		}
	}
}
