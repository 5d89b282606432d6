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
			GameObject gameObject2 = NGUITools.AddChild(gameObject, _noPvpPointBase);
			_objClone = gameObject2;
			UILabel uILabel;
			long num;
			// Both branches fall back to the same config price; the ten draw does not multiply it.
			if (_renrarexData.PullTenFlag)
			{
				num = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				if (_renrarexData.RenrarexInfoPvpTen != null)
				{
					num = _renrarexData.RenrarexInfoPvpTen.Price;
					if (_renrarexData.RenrarexInfoPvpTen.IsFirstPrice)
					{
						num = _renrarexData.RenrarexInfoPvpTen.FirstPrice;
					}
				}
				// The check covers both a negative server price and a negative first-time price.
				if (num < 0)
				{
					num = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				}
			}
			else
			{
				num = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				if (_renrarexData.RenrarexInfoPvpOne != null)
				{
					num = _renrarexData.RenrarexInfoPvpOne.Price;
					if (_renrarexData.RenrarexInfoPvpOne.IsFirstPrice)
					{
						num = _renrarexData.RenrarexInfoPvpOne.FirstPrice;
					}
				}
				if (num < 0)
				{
					num = UniqueComponent<gv>.Instance.Config.PvpGachaPrice;
				}
			}
			uILabel = gameObject2.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			uILabel.text = UniqueComponent<gv>.Instance.My.PvpPoint.ToString();
			uILabel = gameObject2.transform.FindChild("NeedNum").gameObject.GetComponent<UILabel>();
			uILabel.text = num.ToString();
			// Both icons use the same fixed sprite name on every open.
			_renrarexData.SetItemAtlas(gameObject2.transform.FindChild("PvpIcon1").gameObject, "TMB_point_pvp_1");
			_renrarexData.SetItemAtlas(gameObject2.transform.FindChild("PvpIcon2").gameObject, "TMB_point_pvp_1");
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
			// Yes and No do the same thing here: drop the clone and hide the warning.
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			component.WarningDisp(false, "WarningRenrarexNoPvpPoint");
		}

		public void OnNoClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			component.WarningDisp(false, "WarningRenrarexNoPvpPoint");
		}
	}
}
