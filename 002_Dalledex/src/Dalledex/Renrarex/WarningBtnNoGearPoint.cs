using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Warns that gear points are short; the needed amount comes only from GearChangeData, with no
	/// single or ten choice.
	/// </summary>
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
			GameObject gameObject2 = NGUITools.AddChild(gameObject, _noGearPointBase);
			// Read before any child lookups; there is no fallback if the price is negative.
			long price = _renrarexData.GearChangeData.Price;
			_objClone = gameObject2;
			GameObject gameObject3 = gameObject2.transform.FindChild("FriendIcon1").gameObject;
			// Both icons use the item icon keyed "3", the same on every open.
			_renrarexData.SetItemIcon(gameObject3, "3");
			gameObject3 = gameObject2.transform.FindChild("FriendIcon2").gameObject;
			_renrarexData.SetItemIcon(gameObject3, "3");
			UILabel uILabel = gameObject2.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			uILabel.text = UniqueComponent<gv>.Instance.My.Gear.ToString();
			uILabel = gameObject2.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			uILabel.text = price.ToString();
			ResourceCache textResource = Director.TextResource;
			// Without dialog text the Have and Need labels keep their prefab text.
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
			gameObject3 = _dialogBase.transform.FindChild("Base/Message").gameObject;
			gameObject3.transform.localPosition = _textPos;
		}

		/// <summary>
		/// Only a Yes handler exists; it clears the clone and hides the warning.
		/// </summary>
		public void OnYesClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			component.WarningDisp(false, "WarningGearNoPoint");
		}
	}
}
