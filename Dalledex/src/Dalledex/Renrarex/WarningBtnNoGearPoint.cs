/*
 * Builds the warning shown when there is not enough gear. On each DialogUpdateFlag from
 * RenrarexData it rebuilds the panel from the _noGearPointBase prefab and sets both icons. The
 * panel shows the player's gear beside the price from GearChangeData with localized captions, and
 * then the dialog opens. Only a Yes button is handled; it destroys the panel copy and hides the
 * warning.
 */
using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	public class WarningBtnNoGearPoint : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _noGearPointBase;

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
			// Clearing the flag before rebuilding means one raised flag triggers one rebuild.
			if (!(_renrarexData == null) && _renrarexData.DialogUpdateFlag)
			{
				_renrarexData.DialogUpdateFlag = false;
				DialogUpdateBase();
			}
		}

		private void DialogUpdateBase()
		{
			// Keeps at most one panel copy under Base.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
			}
			_objClone = null;
			GameObject baseObj = _dialogBase.transform.FindChild("Base").gameObject;
			GameObject warningObj = NGUITools.AddChild(baseObj, _noGearPointBase);
			// Taken from GearChangeData as is, with no fallback when it is negative.
			long price = _renrarexData.GearChangeData.Price;
			_objClone = warningObj;
			GameObject childObj = warningObj.transform.FindChild("FriendIcon1").gameObject;
			// Both icons get the same item id.
			_renrarexData.SetItemIcon(childObj, "3");
			childObj = warningObj.transform.FindChild("FriendIcon2").gameObject;
			_renrarexData.SetItemIcon(childObj, "3");
			UILabel label = warningObj.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			label.text = UniqueComponent<gv>.Instance.My.Gear.ToString();
			label = warningObj.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			label.text = price.ToString();
			ResourceCache textResource = Director.TextResource;
			// Captions keep the prefab's text if no DialogDataList is available.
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
			childObj = _dialogBase.transform.FindChild("Base/Message").gameObject;
			// Set after Open on every rebuild.
			childObj.transform.localPosition = _textPos;
		}

		public void OnYesClick()
		{
			SceneRenrarex renrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			renrarex.WarningDisp(false, "WarningGearNoPoint");
		}
	}
}
