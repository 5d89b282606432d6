/*
 * Resets the transfer input dialog each time its object is enabled: both password fields are
 * emptied, their placeholder texts are shown again, and the object's TweenScale is replayed from
 * the start. References are found by scene name in Awake, which Unity runs before OnEnable, so
 * they are set before the first reset.
 */
using UnityEngine;
using Dalledex;
using Dalledex.UI;
using Dalledex.Menu;


namespace Dalledex.Menu
{
	public class ShowTransfer : MonoBehaviour
	{
		private UIInput pw1;
		private UIInput pw2;
		
		private GameObject txt1;
		private GameObject txt2;

		private void Awake()
		{
			txt1 = GameObject.Find("PW1DefaultTextFont").gameObject;
			txt2 = GameObject.Find("PW2DefaultTextFont").gameObject;
			
			GameObject plate = GameObject.Find ("TransConfirmInput").gameObject;
			pw1 = plate.transform.Find ("InputPW1").GetComponent<UIInput>();
			pw2 = plate.transform.Find ("InputPW2").GetComponent<UIInput>();
		}
		
		private void Start()
		{

		}
		
		private void Update()
		{
			
		}
		
		private void OnEnable()
		{
			pw1.value = "";
			pw2.value = "";
			
			txt1.SetActive(true);
			txt2.SetActive(true);
			ShowDlog();
		}
		
		/// <summary>
		/// ダイアログ画像を展開する
		/// </summary>
		public void ShowDlog()
		{
			TweenScale tween = base.gameObject.GetComponent<TweenScale> ();
			tween.ResetToBeginning();
			tween.Play ();
			// EventDelegate.Set replaces any earlier finish handlers, so replaying the tween does
			// not pile them up.
			EventDelegate.Set(tween.onFinished, ShowDlogWindow); 
		}
		
		/// <summary>
		/// ダイアログ表示
		/// </summary>
		public void ShowDlogWindow()
		{
		}

	}
}
