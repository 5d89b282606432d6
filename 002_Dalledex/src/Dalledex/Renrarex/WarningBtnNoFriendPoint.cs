using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Warns that friend points are short for the chosen single or ten draw, showing held versus
	/// needed.
	/// </summary>
	public class WarningBtnNoFriendPoint : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _noFriendPointBase;

		private RenrarexData _renrarexData;

		private GameObject _objClone;

		/// <summary>
		/// Same Message offset as the other shortage popups, differing from the ticket confirm
		/// popup.
		/// </summary>
		private Vector3 _textPos = new Vector3(0f, -16f, 0f);

		private string _haveId = "RenrarexHave";

		private string _needId = "RenrarexNeed";

		private void Start()
		{
			_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
		}

		private void Update()
		{
			// Shares DialogUpdateFlag with the other popups; the first to see it clears it.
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
			GameObject gameObject = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject gameObject2 = NGUITools.AddChild(gameObject, _noFriendPointBase);
			_objClone = gameObject2;
			UILabel uILabel;
			long num;
			// The ten-draw default and fallback use the plain config price with no times ten,
			// unlike gems and tickets.
			if (_renrarexData.PullTenFlag)
			{
				if (_renrarexData.RenrarexInfoFriTen != null)
				{
					num = _renrarexData.RenrarexInfoFriTen.Price;
					if (_renrarexData.RenrarexInfoFriTen.IsFirstPrice)
					{
						num = _renrarexData.RenrarexInfoFriTen.FirstPrice;
					}
					// Negative server prices mean no usable price, so the config price is shown
					// instead.
					if (num < 0)
					{
						num = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
					}
				}
				else
				{
					num = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
				}
			}
			else if (_renrarexData.RenrarexInfoFriOne != null)
			{
				num = _renrarexData.RenrarexInfoFriOne.Price;
				if (_renrarexData.RenrarexInfoFriOne.IsFirstPrice)
				{
					num = _renrarexData.RenrarexInfoFriOne.FirstPrice;
				}
				if (num < 0)
				{
					num = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
				}
			}
			else
			{
				num = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;
			}
			uILabel = gameObject2.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			uILabel.text = UniqueComponent<gv>.Instance.My.FriendPoint.ToString();
			uILabel = gameObject2.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			uILabel.text = num.ToString();
			ResourceCache textResource = Director.TextResource;
			if (!textResource.IsEmpty)
			{
				DialogDataList dialogDataList = textResource.GetResource("DialogText", typeof(DialogDataList)) as DialogDataList;
				if (dialogDataList != null)
				{
					uILabel = gameObject2.transform.FindChild("Have").gameObject.GetComponent<UILabel>();
					uILabel.text = dialogDataList.GetMessage(_haveId);
					uILabel = gameObject2.transform.FindChild("Need").gameObject.GetComponent<UILabel>();
					uILabel.text = dialogDataList.GetMessage(_needId);
				}
			}
			DialogCommon component = _dialogBase.GetComponent<DialogCommon>();
			component.Open();
			GameObject gameObject3 = _dialogBase.transform.FindChild("Base/Message").gameObject;
			gameObject3.transform.localPosition = _textPos;
		}

		public void OnYesClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			// Yes and No act the same: drop the clone and hide the warning, with no further
			// action.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			component.WarningDisp(false, "WarningRenrarexNoPoint");
		}

		public void OnNoClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			component.WarningDisp(false, "WarningRenrarexNoPoint");
		}
	}
}
