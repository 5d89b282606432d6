/*
 * Builds and shows a warning that pvp points are short, inside the dialog base. Update polls
 * RenrarexData.DialogUpdateFlag, which other popups also poll; the first to see it clears it and
 * rebuilds. The rebuild replaces any earlier clone of the prefab under Base and fills in the held
 * and needed counts, the icons and the localized labels. It then opens the dialog and moves its
 * Message node. Both click handlers destroy the clone and hide the warning through SceneRenrarex.
 */
using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Warns that battle points are short for the chosen draw; the held value comes from
	/// My.RaidPoint.
	/// </summary>
	public class WarningBtnNoPvpPoint : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _noPvpPointBase;

		private RenrarexData _renrarexData;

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
			// The null check makes Update skip polling until Start has cached the data component.
			if (!(_renrarexData == null) && _renrarexData.DialogUpdateFlag)
			{
				_renrarexData.DialogUpdateFlag = false;
				DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			// Destroying the old clone first keeps repeated rebuilds from stacking two copies
			// under Base.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
			}
			_objClone = null;
			GameObject baseObj = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject warningObj = NGUITools.AddChild(baseObj, _noPvpPointBase);
			// The clone reference is kept so either click handler can destroy this instance later.
			_objClone = warningObj;
			UILabel label;
			long price;
			// Both branches fall back to the same config price; the ten draw does not multiply it.
			if (_renrarexData.PullTenFlag)
			{
				// Starting from the config price means a missing info object still gives a price.
				// For example, Price 50 with IsFirstPrice and FirstPrice 30 shows 30, while a
				// FirstPrice of -1 falls back to the config value.
				price = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				if (_renrarexData.RenrarexInfoPvpTen != null)
				{
					price = _renrarexData.RenrarexInfoPvpTen.Price;
					if (_renrarexData.RenrarexInfoPvpTen.IsFirstPrice)
					{
						price = _renrarexData.RenrarexInfoPvpTen.FirstPrice;
					}
				}
				// The check covers both a negative server price and a negative first-time price.
				if (price < 0)
				{
					price = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				}
			}
			else
			{
				price = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				if (_renrarexData.RenrarexInfoPvpOne != null)
				{
					price = _renrarexData.RenrarexInfoPvpOne.Price;
					if (_renrarexData.RenrarexInfoPvpOne.IsFirstPrice)
					{
						price = _renrarexData.RenrarexInfoPvpOne.FirstPrice;
					}
				}
				if (price < 0)
				{
					price = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				}
			}
			label = warningObj.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			// The held amount comes from My.PvpPoint and is shown as is. It is not compared with
			// the price and is not moved for long numbers.
			label.text = UniqueComponent<gv>.Instance.My.PvpPoint.ToString();
			label = warningObj.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			label.text = price.ToString();
			// Both icons use the same fixed sprite name on every open.
			_renrarexData.SetItemAtlas(warningObj.transform.FindChild("PvpIcon1").gameObject, "TMB_point_pvp_1");
			_renrarexData.SetItemAtlas(warningObj.transform.FindChild("PvpIcon2").gameObject, "TMB_point_pvp_1");
			ResourceCache textResource = Director.TextResource;
			// When the text resource or its dialog list is unavailable, the Have and Need labels
			// keep their prefab text.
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
			// The Message node is moved after Open is called, on every rebuild.
			GameObject messageObj = _dialogBase.transform.FindChild("Base/Message").gameObject;
			messageObj.transform.localPosition = _textPos;
		}

		public void OnYesClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			// Yes and No do the same thing here: drop the clone and hide the warning.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			renrarex.WarningDisp(false, "WarningRenrarexNoPvpPoint");
		}

		public void OnNoClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			renrarex.WarningDisp(false, "WarningRenrarexNoPvpPoint");
		}
	}
}
