/*
 * Creates the sale summary panel under this object and shows the coin and gear totals held in
 * MonsterBoxData on its labels. Start clones the panel and raises SellInfoUpdateFlag, so the
 * labels are filled on the first Update. Other components raise the flag again when the totals
 * change.
 */
using UnityEngine;

using Dalledex;

namespace Dalledex.Menu
{
	////////////////////////////////////////////////////////////
	/// モンスター売却情報の作成と表示
	public class SellMonsterInfo : MonoBehaviour 
	{
		// 基本アイコンのセットがないと動かないのでそれのアドレスを記録
		private MonsterBoxData _monsterData;
		
		// 売却情報のオブジェクトを生成
		private GameObject _sellMonsterPanelCloneObj;
		[SerializeField]
		private GameObject _sellMonsterPanelObj;
		
		// スライド用座標補正
		private float _ipadOfsY = -76;
		/// <summary>
		/// Y offsets chosen by SlidInfoResetPos: the first for screen heights 767 to 769, the
		/// second for all others.
		/// </summary>
		private float _ipadOfsY2 = -12;
		
		/// 開始
		private void Start()
		{
			// 基本アイコンのアドレスを取得
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

			// 売却情報のオブジェクトを生成
			_sellMonsterPanelCloneObj = NGUITools.AddChild(this.gameObject, _sellMonsterPanelObj);
			_sellMonsterPanelCloneObj.name = _sellMonsterPanelObj.name;
			
			// 売却情報更新
			_monsterData.SellInfoUpdateFlag = true;
		}

		/// 更新
		private void Update()
		{
			// 売却情報表示確認
			if(_monsterData.SellInfoUpdateFlag == true)
			{
				// 素材情報更新
				_monsterData.PowerUpMatUpdateFlag = false;
				
				// ゼニー
				UILabel infoFont;
				// The labels are rewritten on every frame while the flag stays set; this method
				// clears PowerUpMatUpdateFlag, not SellInfoUpdateFlag.
				infoFont = _sellMonsterPanelCloneObj.transform.FindChild("InfoCoinFont").gameObject.GetComponent<UILabel>();
				infoFont.text = _monsterData.SellCoinNum.ToString();
				
				// 豪華印
				infoFont = _sellMonsterPanelCloneObj.transform.FindChild("InfoGeaFont").gameObject.GetComponent<UILabel>();
				infoFont.text = _monsterData.SellGeaNum.ToString();
			}
		}
		
		public void SlidInfoResetPos(){
			GameObject infoObj = this.gameObject;
			
			Vector3 pos = infoObj.transform.localPosition;
			pos.x = 0;
			// For example, a ScreenHeight of 768 puts the panel at y = -76, and 1136 puts it at
			// -12.
			pos.y = ((Director.ScreenHeight >= 767 && Director.ScreenHeight <= 769) ? _ipadOfsY : _ipadOfsY2);
			pos.z = 0;
			infoObj.transform.localPosition = pos;
		}
	}
}
