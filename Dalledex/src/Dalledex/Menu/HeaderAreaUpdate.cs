/*
 * Keeps a header's labels and gauges (name, level, coin, gem, experience, stamina count, stamina
 * timer and stamina gauge) in step with values read from UniqueComponent<gv>.Instance.My. Start
 * calls SetHeaderArea once to fill each child found by its fixed name under this transform. When
 * Director.IsLoggedIn is false it writes placeholder text and sets _noLogin, so the first
 * logged-in Update calls SetHeaderArea again. Each frame, Update compares the cached copies in the
 * private fields with the current values and rewrites a label or gauge only where they differ.
 * StaminaGaugeDisp is shared by both paths and estimates current stamina from the time left until
 * RecoveryTime.
 */
using UnityEngine;
using System;

namespace Dalledex.Menu
{
    public class HeaderAreaUpdate : MonoBehaviour
    {
        // 名前
        private string _name;
        // レベル
        private long _level;
        // コイン数
        private long _coin;
        // ジェム数
        private long _gemNum;
        // 経験値
        private long _experience;
        // 最大経験値
        private long _maxExperience;
        // スタミナ時間 (分)
        private int _staminaMins;
        // スタミナ時間 (秒)
        private int _staminaSec;
        // ログインしているかどうかのフラグ
        private bool _noLogin;
        // スタミナが最大のときのフラグ
        private bool _staminaMaxFlag = true;

        // Use this for initialization
        void Start()
        {
            // ヘッダーエリアの設定
            SetHeaderArea();

        }

        // ヘッダーエリアの設定
        private void SetHeaderArea()
        {
            // In the logged-in branch each label is written and its value cached in the matching
            // field, which Update later compares against to decide whether to redraw.
            if (Director.IsLoggedIn)
            { // ログインしている時  

                GameObject gameObj;
                UILabel uiLabel;
                ExpGauge expGauge;
                // Clearing _noLogin stops Update from calling this method again on every frame.
                _noLogin = false;
                // ヘッダー個人情報エリア名前フォント設定
                gameObj = this.transform.FindChild("HeaderPlayerNameFont").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                _name = uiLabel.text = UniqueComponent<gv>.Instance.My.Name;

                // ヘッダー個人情報エリアレベルフォント設定
                gameObj = this.transform.FindChild("HeaderLankFont").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                uiLabel.text = UniqueComponent<gv>.Instance.My.Level.ToString();
                _level = UniqueComponent<gv>.Instance.My.Level;

                // ヘッダー個人情報エリアコインフォント設定
                gameObj = this.transform.FindChild("HeaderCoinFont").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                uiLabel.text = UniqueComponent<gv>.Instance.My.Coin.ToString();
                _coin = UniqueComponent<gv>.Instance.My.Coin;

                // ヘッダー個人情報エリアジェムフォント設定
                gameObj = this.transform.FindChild("GemNum").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                uiLabel.text = UniqueComponent<gv>.Instance.My.Gem.ToString();
                _gemNum = UniqueComponent<gv>.Instance.My.Gem;

                // 経験値ゲージ設定
                expGauge = this.transform.FindChild("ExperienceGauge").gameObject.GetComponent<ExpGauge>();
                // The experience gauge is the percentage of progress from NowLevelExperience
                // toward NextExperience; for example Experience 150, NowLevelExperience 100 and
                // NextExperience 300 give 50 / (200 / 100f) = 25.
                expGauge.StartGauge = expGauge.EndGauge =
                (UniqueComponent<gv>.Instance.My.Experience - UniqueComponent<gv>.Instance.My.NowLevelExperience) /
                    ((UniqueComponent<gv>.Instance.My.NextExperience -
                      UniqueComponent<gv>.Instance.My.NowLevelExperience) / 100f);
                // StartGauge sits 0.1 below EndGauge, the same offset that every gauge write in
                // this class uses.
                expGauge.StartGauge -= 0.1f;
                // Both Experience and NextExperience are cached because Update redraws the gauge
                // when either one changes.
                _experience = UniqueComponent<gv>.Instance.My.Experience;
                _maxExperience = UniqueComponent<gv>.Instance.My.NextExperience;

                // ヘッダー個人情報エリアスタミナタイム設定
                gameObj = this.transform.FindChild("TimeFont").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                // At or above MaxStamina the timer reads "00:00" and both time caches become -1,
                // which marks the full state for StaminaGaugeDisp and Update.
                if (UniqueComponent<gv>.Instance.My.Stamina >= UniqueComponent<gv>.Instance.My.MaxStamina)
                {
                    uiLabel.text = "00:00";
                    _staminaSec = _staminaMins = -1;
                }
                else
                {
                    // This remaining time is measured against Now.ServerTime, while
                    // StaminaGaugeDisp and Update measure against Now.DateTimeNow.
                    TimeSpan ts = UniqueComponent<gv>.Instance.My.RecoveryTime - UniqueComponent<gv>.Instance.Now.ServerTime;
                    int min = ts.Minutes;
                    // The timer shows only the minutes component modulo 5 together with the
                    // seconds, so 7 min 30 s left displays as "02:30"; any hours in the TimeSpan
                    // are not part of ts.Minutes.
                    min = min % 5;
                    // On the first call both caches still hold 0, so a remaining time of exactly 0
                    // min 0 s leaves the label as it was.
                    if (_staminaMins != ts.Minutes || _staminaSec != ts.Seconds)
                    {
                        // A negative component means RecoveryTime has already passed, which is
                        // shown as "00:00".
                        if (ts.Minutes >= 0 && ts.Seconds >= 0)
                        {
                            int sec = ts.Seconds;
                            int mm = min;
                            if (sec > 59)
                            {
                                sec = 59;
                            }
                            if (mm > 5)
                            {
                                mm = 5;
                            }
                            // D2 pads each part to two digits, so 2 and 5 become "02:05".
                            uiLabel.text = string.Format("{0:D2}", mm) + ":" + String.Format("{0:D2}", sec);
                        }
                        else
                        {
                            uiLabel.text = "00:00";
                        }
                    }
                    // The caches are stored whether or not the label changed, because
                    // StaminaGaugeDisp, called next, reads them.
                    _staminaMins = ts.Minutes;
                    _staminaSec = ts.Seconds;
                }
                // This runs for both full and not-full stamina, so the count labels and the
                // stamina gauge are set on every setup.
                StaminaGaugeDisp();
            }
            else
            {
                // ログインしていない場合
                _noLogin = true;
                // The logged-out branch writes fixed placeholder values and full gauges and caches
                // nothing; Update does no work until Director.IsLoggedIn turns true, and then it
                // rebuilds through _noLogin.
                GameObject obj;
                UILabel uiLabel;
                // ヘッダー個人情報エリア名前フォント設定
                obj = this.transform.FindChild("HeaderPlayerNameFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "No Login";

                // ヘッダー個人情報エリアレベルフォント設定
                obj = this.transform.FindChild("HeaderLankFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "1";

                // ヘッダー個人情報エリアスタミナ現在フォント設定
                obj = this.transform.FindChild("HeaderNowStaminaFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "10";

                // ヘッダー個人情報エリアスタミナ最大フォント設定
                obj = this.transform.FindChild("HeaderMaxStaminaFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "10";

                // ヘッダー個人情報エリアコインフォント設定
                obj = this.transform.FindChild("HeaderCoinFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "0";

                // スタミナゲージ設定
                ExpGauge expGauge = this.transform.FindChild("StaminaGauge").gameObject.GetComponent<ExpGauge>();
                // EndGauge 100 with StartGauge 99.9 gives a full gauge with the same 0.1 offset
                // used for the logged-in full states.
                expGauge.EndGauge = 100f;
                expGauge.StartGauge = 99.9f;

                // ヘッダー個人情報エリアジェムフォント設定
                obj = this.transform.FindChild("GemNum").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "0";

                // 経験値ゲージ設定
                expGauge = this.transform.FindChild("ExperienceGauge").gameObject.GetComponent<ExpGauge>();
                expGauge.EndGauge = 100f;
                expGauge.StartGauge = 99.9f;

                // ヘッダー個人情報エリアスタミナタイム設定
                obj = this.transform.FindChild("TimeFont").gameObject;
                uiLabel = obj.GetComponent<UILabel>();
                uiLabel.text = "00:00";
            }
            return;
        }

        // スタミナゲージ表示
        private void StaminaGaugeDisp()
        {
            // Recomputes the max and current stamina labels and the stamina gauge from the time
            // left until RecoveryTime; it relies on the caller having set _staminaMins and
            // _staminaSec first.
            GameObject gameObj;
            UILabel uiLabel;
            ExpGauge expGauge = this.transform.FindChild("StaminaGauge").gameObject.GetComponent<ExpGauge>();

            TimeSpan ts = UniqueComponent<gv>.Instance.My.RecoveryTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
            // ヘッダー個人情報エリアスタミナ最大フォント設定
            // 最大値
            gameObj = this.transform.FindChild("HeaderMaxStaminaFont").gameObject;
            uiLabel = gameObj.GetComponent<UILabel>();
            uiLabel.text = UniqueComponent<gv>.Instance.My.MaxStamina.ToString();
            // While recovery time remains, current stamina is estimated as MaxStamina minus one
            // for each started five-minute block; for example MaxStamina 10 with 12.5 minutes left
            // gives 10 - (12 / 5 + 1) = 7 and a gauge of 7 / (10 / 100f) = 70.
            if (ts.TotalSeconds > 0)
            {
                // 現在値
                long dmyStamina = UniqueComponent<gv>.Instance.My.MaxStamina - ((long)ts.TotalMinutes / 5 + 1);
                // The estimate is clamped at 0, so a long wait never shows a negative count.
                if (dmyStamina < 0)
                {
                    dmyStamina = 0;
                }
                gameObj = this.transform.FindChild("HeaderNowStaminaFont").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                uiLabel.text = dmyStamina.ToString();
                // When the caller cached exactly 0 min 0 s, the count shows MaxStamina and the
                // gauge is full instead of the estimate.
                if (_staminaMins == 0 && _staminaSec == 0)
                {
                    expGauge.StartGauge = expGauge.EndGauge = 100f;
                    uiLabel.text = UniqueComponent<gv>.Instance.My.MaxStamina.ToString();
                }
                else
                {
                    expGauge.StartGauge = expGauge.EndGauge = (float)dmyStamina / (((float)UniqueComponent<gv>.Instance.My.MaxStamina) / 100f);
                }
                expGauge.StartGauge -= 0.1f;
            }
            else
            {
                // Once RecoveryTime has passed, the count shows the larger of MaxStamina and
                // Stamina, and the gauge is full.
                gameObj = this.transform.FindChild("HeaderNowStaminaFont").gameObject;
                uiLabel = gameObj.GetComponent<UILabel>();
                if (UniqueComponent<gv>.Instance.My.MaxStamina >
                    UniqueComponent<gv>.Instance.My.Stamina)
                {
                    uiLabel.text = UniqueComponent<gv>.Instance.My.MaxStamina.ToString();
                }
                else
                {
                    uiLabel.text = UniqueComponent<gv>.Instance.My.Stamina.ToString();
                }
                expGauge.StartGauge = expGauge.EndGauge = 100f;
                expGauge.StartGauge -= 0.1f;
            }
            return;
        }

        // Update is called once per frame
        void Update()
        {
            // This only runs while logged in; in the logged-out state the placeholders from
            // SetHeaderArea stay on screen.
            if (Director.IsLoggedIn)
            { // ログインしている時  
                GameObject gameObj;
                UILabel uiLabel;

                // On the first frame after logging in, the placeholder header is replaced by a
                // full setup, which also clears _noLogin.
                if (_noLogin)
                {
                    SetHeaderArea();
                }
                if (_name != UniqueComponent<gv>.Instance.My.Name)
                {
                    gameObj = this.transform.FindChild("HeaderPlayerNameFont").gameObject;
                    uiLabel = gameObj.GetComponent<UILabel>();
                    _name = uiLabel.text = UniqueComponent<gv>.Instance.My.Name;
                }
                if (_level != UniqueComponent<gv>.Instance.My.Level)
                {
                    gameObj = this.transform.FindChild("HeaderLankFont").gameObject;
                    uiLabel = gameObj.GetComponent<UILabel>();
                    uiLabel.text = UniqueComponent<gv>.Instance.My.Level.ToString();
                    _level = UniqueComponent<gv>.Instance.My.Level;
                }

                // Stamina
                if (UniqueComponent<gv>.Instance.My.Stamina <
                     UniqueComponent<gv>.Instance.My.MaxStamina)
                {
                    // Below MaxStamina the timer counts down against Now.DateTimeNow, and
                    // _staminaMaxFlag is re-armed so the full display is written again the next
                    // time stamina fills.
                    TimeSpan ts = UniqueComponent<gv>.Instance.My.RecoveryTime - UniqueComponent<gv>.Instance.Now.DateTimeNow;
                    _staminaMaxFlag = true;
                    int min = ts.Minutes;
                    min = min % 5;
                    // Only the seconds component is compared, so the timer and gauge are redrawn
                    // about once per second rather than every frame.
                    if (_staminaSec != ts.Seconds)
                    {
                        gameObj = this.transform.FindChild("TimeFont").gameObject;
                        uiLabel = gameObj.GetComponent<UILabel>();
                        // Here the whole span is tested rather than its components; a span at or
                        // below zero shows "00:00".
                        if (ts.TotalSeconds > 0)
                        {
                            int sec = ts.Seconds;
                            int mm = min;
                            if (sec > 59)
                            {
                                sec = 59;
                            }
                            if (mm > 5)
                            {
                                mm = 5;
                            }
                            uiLabel.text = string.Format("{0:D2}", mm) + ":" + String.Format("{0:D2}", sec);
                        }
                        else
                        {
                            uiLabel.text = "00:00";
                        }
                        // The caches must be updated before StaminaGaugeDisp runs, because it
                        // checks them for the 0 min 0 s case.
                        _staminaMins = ts.Minutes;
                        _staminaSec = ts.Seconds;
                        StaminaGaugeDisp();
                    }
                }
                else
                {
                    // At full stamina the timer, count and gauge are written once, on the frame
                    // stamina becomes full; then _staminaMaxFlag is cleared so later frames skip
                    // this block.
                    if (_staminaMaxFlag)
                    {
                        gameObj = this.transform.FindChild("TimeFont").gameObject;
                        uiLabel = gameObj.GetComponent<UILabel>();
                        uiLabel.text = "00:00";

                        gameObj = this.transform.FindChild("HeaderNowStaminaFont").gameObject;
                        uiLabel = gameObj.GetComponent<UILabel>();
                        uiLabel.text = "" + UniqueComponent<gv>.Instance.My.Stamina;

                        ExpGauge expGauge = this.transform.FindChild("StaminaGauge").gameObject.GetComponent<ExpGauge>();
                        expGauge.StartGauge = expGauge.EndGauge = 100f;
                        expGauge.StartGauge -= 0.1f;

                        _staminaMaxFlag = false;
                    }
                    else
                    {
                        // After that, the count label is read back with int.Parse and rewritten
                        // only when Stamina is larger than the shown number, so only increases
                        // appear while stamina is full.
                        gameObj = this.transform.FindChild("HeaderNowStaminaFont").gameObject;
                        uiLabel = gameObj.GetComponent<UILabel>();
                        if (int.Parse(uiLabel.text) < UniqueComponent<gv>.Instance.My.Stamina)
                        {
                            uiLabel.text = "" + UniqueComponent<gv>.Instance.My.Stamina;
                        }
                    }
                }
                // The coin and gem labels are redrawn only when their cached values differ from
                // the current ones.
                if (_coin != UniqueComponent<gv>.Instance.My.Coin)
                {
                    gameObj = this.transform.FindChild("HeaderCoinFont").gameObject;
                    uiLabel = gameObj.GetComponent<UILabel>();
                    uiLabel.text = "" + UniqueComponent<gv>.Instance.My.Coin;
                    _coin = UniqueComponent<gv>.Instance.My.Coin;
                }
                if (_gemNum != UniqueComponent<gv>.Instance.My.Gem)
                {
                    gameObj = this.transform.FindChild("GemNum").gameObject;
                    uiLabel = gameObj.GetComponent<UILabel>();
                    uiLabel.text = "" + UniqueComponent<gv>.Instance.My.Gem;
                    _gemNum = UniqueComponent<gv>.Instance.My.Gem;
                }
                // The experience gauge is recalculated with the same percentage as in
                // SetHeaderArea when Experience or NextExperience changes.
                if ((_experience != UniqueComponent<gv>.Instance.My.Experience) ||
                    (_maxExperience != UniqueComponent<gv>.Instance.My.NextExperience))
                {
                    ExpGauge expGauge = this.transform.FindChild("ExperienceGauge").gameObject.GetComponent<ExpGauge>();
                    expGauge.StartGauge = expGauge.EndGauge =
                        (UniqueComponent<gv>.Instance.My.Experience - UniqueComponent<gv>.Instance.My.NowLevelExperience) / ((UniqueComponent<gv>.Instance.My.NextExperience - UniqueComponent<gv>.Instance.My.NowLevelExperience) / 100f);
                    expGauge.StartGauge -= 0.1f;
                    _experience = UniqueComponent<gv>.Instance.My.Experience;
                    _maxExperience = UniqueComponent<gv>.Instance.My.NextExperience;
                }
            }
        }
    }
}
