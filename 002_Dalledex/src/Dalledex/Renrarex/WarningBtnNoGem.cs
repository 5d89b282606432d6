using System;
using UnityEngine;

namespace Dalledex.Renrarex
{
	/// <summary>
	/// Warns that gems are short for the chosen draw, and on Yes sends the player to the gem shop.
	/// </summary>
	public class WarningBtnNoGem : MonoBehaviour
	{
		[SerializeField]
		private GameObject _dialogBase;

		[SerializeField]
		private GameObject _noGemBase;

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
			GameObject gameObject2 = NGUITools.AddChild(gameObject, _noGemBase);
			_objClone = gameObject2;
			UILabel uILabel;
			long num;
			// Ten-draw defaults use the config gem price times ten; single draws use it once.
			if (_renrarexData.PullTenFlag)
			{
				// Server info overrides the config, a first-time price overrides the regular one,
				// and a negative result falls back to config.
				if (_renrarexData.RenrarexInfoPreTen != null)
				{
					num = _renrarexData.RenrarexInfoPreTen.Price;
					if (_renrarexData.RenrarexInfoPreTen.IsFirstPrice)
					{
						num = _renrarexData.RenrarexInfoPreTen.FirstPrice;
					}
					if (num < 0)
					{
						num = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10;
					}
				}
				else
				{
					num = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10;
				}
			}
			else if (_renrarexData.RenrarexInfoPreOne != null)
			{
				num = _renrarexData.RenrarexInfoPreOne.Price;
				if (_renrarexData.RenrarexInfoPreOne.IsFirstPrice)
				{
					num = _renrarexData.RenrarexInfoPreOne.FirstPrice;
				}
				if (num < 0)
				{
					num = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice;
				}
			}
			else
			{
				num = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice;
			}
			uILabel = gameObject2.transform.FindChild("HaveNum").gameObject.GetComponent<UILabel>();
			// Held gems are shown unchanged even when they exceed the needed amount.
			uILabel.text = UniqueComponent<gv>.Instance.My.Gem.ToString();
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
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			// The warning is hidden before the shop opens so the two never show together.
			component.WarningDisp(false, "WarningRenrarexNoGem");
			component.WarningDisp(true, "GemShopDisp");
		}

		public void OnNoClick()
		{
			SceneRenrarex component = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			if (_objClone != null)
			{
				UnityEngine.Object.DestroyImmediate(_objClone, true);
				_objClone = null;
			}
			// No only closes the warning; the shop stays closed.
			component.WarningDisp(false, "WarningRenrarexNoGem");
		}
	}
}
