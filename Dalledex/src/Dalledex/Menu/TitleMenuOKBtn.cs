/*
 * Handles the transfer form's OK button. A click plays a bounce tween, which also turns the mask
 * on. When the tween finishes, the mask is turned off, the entered ID and password are stored in
 * TitleMenuData, and the takeover request starts, or the "WarningNoInput" window is shown through
 * the title scene.
 */
using UnityEngine;
using Dalledex;
using Dalledex.UI;
using Dalledex.Menu;


namespace Dalledex.Menu
{
	public class TitleMenuOKBtn : MonoBehaviour
	{
		private UIInput pw1;
		private UIInput pw2;

		private TitleMenuData _titleMenuData;

		[SerializeField]
		private string _seName;

		private void Start()
		{
			_titleMenuData = GameObject.Find("TitleMenuData").GetComponent<TitleMenuData>();
		}
		
		private void Update()
		{
		}
		
		/// <summary>
		/// Okボタンを押した後のアニメ
		/// </summary>
		public void BtnClickAnim()
		{
			TweenScale tween_scale = _titleMenuData.SetBtnClickAnime(this.gameObject);
			tween_scale.ResetToBeginning();
			tween_scale.Play ();
			EventDelegate.Add(tween_scale.onFinished, OnOKBtnClick); 
		}
		
		/// <summary>
		/// OKボタンが押された時に呼ばれる
		/// </summary>
		public void OnOKBtnClick()
		{
			_titleMenuData.SePlay(_seName);
			_titleMenuData.SetMaskDisp(false);

			GameObject plate = GameObject.Find ("TransConfirmInput").gameObject;
			pw1 = plate.transform.Find ("InputPW1").GetComponent<UIInput>();
			pw2 = plate.transform.Find ("InputPW2").GetComponent<UIInput>();

			_titleMenuData.TakeOverID = pw1.value;
			_titleMenuData.TakeOverPass = pw2.value;

			/*inputがから文字で部か判定*/
			if( 1 <= pw1.value.Length &&  1 <= pw2.value.Length)
			{
				_titleMenuData.OnServerInputTakeover_();
			}else
			{
				GameObject titlemenu_obj = GameObject.Find("TitleMenu");
				SceneTitleMenu sce_titlemenu = titlemenu_obj.GetComponent<SceneTitleMenu>();
				sce_titlemenu.WarningDisp(true, "WarningNoInput", "");
			}
		}
	}
}
