/*
 * Switches the sortie screen's departure area between the enter button and a blocked notice,
 * re-evaluating whenever SortieData.SelectPartyId changes or SortieData.PartyEnterBtnUpdateFlag is
 * raised. Departure is blocked when the selected team or its first monster is missing, or when the
 * player's monster count exceeds the box capacity; a localized message is then shown with an
 * exclamation icon placed to its left. Otherwise EnterBtn is shown and the NaviIconCreate on
 * _naviBase draws its icons.
 */
using UnityEngine;

namespace Dalledex.Sortie
{
	public class PartyEnterBtnInfo : MonoBehaviour {
		private SortieData _sortieData = null;
		/// <summary>
		/// Party id last acted on; Start copies the current id, so the first frames react only if
		/// the flag is raised or the selection changes.
		/// </summary>
		private int _selectPartyId = 0;
		
		private Vector3	_naviIconPos = new Vector3(-179, -251 ,0);
		private int _naviIconDrawOfs = 30;
		
		[SerializeField] private GameObject _naviBase;
		
		private float		_mojiOfsX = -12.0f;
		
		private void Start () {
			_sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
			
			_selectPartyId = _sortieData.SelectPartyId;
		}
		
		private void Update () {
			if ((_sortieData != null) &&
				((_selectPartyId != _sortieData.SelectPartyId) || _sortieData.PartyEnterBtnUpdateFlag)) {
				_selectPartyId = _sortieData.SelectPartyId;
				_sortieData.PartyEnterBtnUpdateFlag = false;
				
				// Member index 0 is treated as the party leader.
				if ((Director.GameData.GetTeamAt(_selectPartyId) == null) ||
					(Director.GameData.GetTeamMonsterAt(_selectPartyId, 0) == null)) {
					// パーティリーダーが設定されていないので、出発できない
					// 出発ボタンの代わりに、"パーティが不足しています。"のボタンを表示
					if (_naviBase != null) {
						_naviBase.SetActive(false);
					}
					transform.FindChild("EnterBtn").gameObject.SetActive(false);
					transform.FindChild("NotPartyBtn").gameObject.SetActive(true);
					GameObject party = transform.FindChild("NotPartyFont").gameObject;
					party.SetActive(true);
					UILocalize local = party.GetComponent<UILocalize>();
					local.key = "QU_04";
					local.value = GameData.GetLocalizedText( local.key, string.Empty );
					UILabel lb = party.GetComponent<UILabel>();
					
					GameObject exc = transform.FindChild("ExclamationIcon").gameObject;
					exc.SetActive(true);
					Vector3 pos = exc.transform.localPosition;
					// Moves the icon left by 12 units per character plus two more; e.g. a
					// 10-character message gives (10 + 2) * -12 = -144 added to the label's x.
					pos.x = ((lb.text.Length + 2) * _mojiOfsX) + party.transform.localPosition.x;
					exc.transform.localPosition = pos;
				}
				else if (Director.GameData.Monsters.Count > UniqueComponent<gv>.Instance.My.MaxMonsterBoxCount) {
					// モンスターボックスが最大数に達していた
					if (_naviBase != null) {
						_naviBase.SetActive(false);
					}
					transform.FindChild("EnterBtn").gameObject.SetActive(false);
					transform.FindChild("NotPartyBtn").gameObject.SetActive(true);
					GameObject mons = transform.FindChild("NotPartyFont").gameObject;
					mons.SetActive(true);
					UILocalize local = mons.GetComponent<UILocalize>();
					local.key = "QU_05";
					local.value = GameData.GetLocalizedText( local.key, string.Empty );
					UILabel lb = mons.GetComponent<UILabel>();
					
					GameObject exc = transform.FindChild("ExclamationIcon").gameObject;
					exc.SetActive(true);
					Vector3 pos = exc.transform.localPosition;
					pos.x = ((lb.text.Length + 2) * _mojiOfsX) + mons.transform.localPosition.x;
					exc.transform.localPosition = pos;
				}
				else {
					// 出発出来る
					transform.FindChild("EnterBtn").gameObject.SetActive(true);
					transform.FindChild("NotPartyBtn").gameObject.SetActive(false);
					transform.FindChild("NotPartyFont").gameObject.SetActive(false);
					transform.FindChild("ExclamationIcon").gameObject.SetActive(false);
					
					if (_naviBase != null) {
						_naviBase.SetActive(true);
						NaviIconCreate	navi = _naviBase.GetComponent<NaviIconCreate>();
						
						// Hands the sortie bundle cache, a fixed start position and 30-unit
						// spacing to NaviIconCreate.
						navi.SetNaviIconStart(_sortieData.SortieBundle.GetCache(), _naviIconPos, _naviIconDrawOfs);
					}
				}
			}
		}
	}
}
