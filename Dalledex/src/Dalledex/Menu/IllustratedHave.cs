/*
 * Shows the collected and total counts from the MonsterBoxData component as two labels padded to
 * at least four digits, so 12 of 150 shows as "0012" and "/0150". Start finds the object named
 * "MonsterBoxData" and writes both labels. Update rewrites them only when either count differs
 * from the cached copy, which happens after IllustratedIconCreate.IconCreate recounts them.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class IllustratedHave : MonoBehaviour
	{
        private int _monsterNum;
        private int _monsterMaxNum;
        private MonsterBoxData _monsterData;

        // Use this for initialization
        void Start()
        {
            // モンスターデータ取得
            _monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
            _monsterMaxNum = _monsterData.MonsterIllustratedMaxNum;
            _monsterNum = _monsterData.MonsterIllustratedNum;

            // ヘッダー個人情報エリアモンスター配布割合表示
            GameObject obj = this.transform.FindChild("MonsterGetNumFont").gameObject;
            UILabel uiLabel = obj.GetComponent<UILabel>();
            uiLabel.text = string.Format("{0:D4}", _monsterNum);

            obj = this.transform.FindChild("MonsterGetMaxFont").gameObject;
            uiLabel = obj.GetComponent<UILabel>();
            uiLabel.text = "/" + string.Format("{0:D4}", _monsterMaxNum);
        }

        // Update is called once per frame
        void Update()
        {
            // _monsterData is assigned only in Start, so Start must run first; both counts are
            // re-cached before the labels are rewritten.
            if ((_monsterMaxNum != _monsterData.MonsterIllustratedMaxNum) ||
                (_monsterNum != _monsterData.MonsterIllustratedNum))
            {
                _monsterMaxNum = _monsterData.MonsterIllustratedMaxNum;
                _monsterNum = _monsterData.MonsterIllustratedNum;

                // ヘッダー個人情報エリアモンスター配布割合表示
                GameObject obj = this.transform.FindChild("MonsterGetNumFont").gameObject;
                UILabel uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = string.Format("{0:D4}", _monsterNum);

                obj = this.transform.FindChild("MonsterGetMaxFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "/" + string.Format("{0:D4}",_monsterMaxNum);
            }
        }
    }
}
