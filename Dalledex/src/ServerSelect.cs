/*
 * Lets the user pick a backend config and then runs the startup request chain. Start restores the
 * saved choice from PlayerPrefs "ServerName", falling back to the test key, and shows server,
 * version and user id. Each server button switches GameConfig, saves the choice, and resets the
 * request table only when the saved string differs from that button's key. Login shows the mask
 * and calls launch. onLaunch then calls login, which calls createCharacter for new users, and both
 * paths end in getPartyRank. Every failure handler hides the mask, and on success the mask is
 * hidden only after the ranking arrives.
 */
using UnityEngine;


public class ServerSelect : MonoBehaviour
	, Dalledex.Network.LaunchListener.IEventListener
	, Dalledex.Network.LoginListener.IEventListener
	, Dalledex.Network.CreateCharacterListener.IEventListener
	, Dalledex.Network.DB.IGetPartyRankListener
	{

	/// <summary>
	/// MaskLayer is shown while requests are in flight.
	/// </summary>
	[SerializeField] private UILabel ServerURL;
	[SerializeField] private UILabel Version;
	[SerializeField] private UILabel UserId;
	[SerializeField] private UnityEngine.GameObject MaskLayer;

	/// <summary>
	/// Sent with createCharacter when login reports a new user.
	/// </summary>
	[SerializeField] private string DefaultName = "なんちゃら劇団";

	void Start() {

		// On first run no name is saved, so the test config key is used.
		GameConfig.changeServer(PlayerPrefs.GetString("ServerName", "SERVER_CONFIG_TEST"));

		ServerURL.text = getServerName();
		Version.text = "Version：" + GameConfig.getVersionString();
		// Before any login, My can be null, so the id is shown as unknown.
		if (UniqueComponent<gv>.Instance.My == null) {
			UserId.text = "ユーザID：不明";		
		} else {
			UserId.text = "ユーザID：" + UniqueComponent<gv>.Instance.My.UserId;
		}
	}

	string getServerName() {
		return "Server：" + GameConfig.getServerLocale();
	}

	public void On_ClickLogin() { 

		// The mask is hidden again by each failure handler or by onGetPartyRank.
		MaskLayer.SetActive(true);

		ServerURL.text = "Now Loading";
		ServerURL.color = UnityEngine.Color.yellow;
		UserId.text = "ユーザID：不明";

		// The table is reset before every launch. This object is the listener, so onLaunch or
		// onLaunchFailed follows.
		Dalledex.Network.RequestHelper.resetTable();
		Dalledex.Network.RequestHelper.launch(this);
	}

	public void On_ClickDevelopment() { 
		// Resets the table only when the saved string differs from this key. What is saved next is
		// getServerLocale(), which Start later passes back to changeServer.
		if (!PlayerPrefs.GetString("ServerName").Equals("SERVER_CONFIG_DEVELOPMENT")) {
			Dalledex.Network.RequestHelper.resetTable();
		}

		GameConfig.changeServer("SERVER_CONFIG_DEVELOPMENT");
		PlayerPrefs.SetString("ServerName", GameConfig.getServerLocale());
		ServerURL.text = getServerName();
	}
	public void On_ClickTest() { 
		if (!PlayerPrefs.GetString("ServerName").Equals("SERVER_CONFIG_TEST")) {
			Dalledex.Network.RequestHelper.resetTable();
		}

		GameConfig.changeServer("SERVER_CONFIG_TEST");
		PlayerPrefs.SetString("ServerName", GameConfig.getServerLocale());
		ServerURL.text = getServerName();
	}
    /// <summary>
    /// Same steps as On_ClickDevelopment, with the staging key.
    /// </summary>
    public void On_ClickStaging()
    {
        if (!PlayerPrefs.GetString("ServerName").Equals("SERVER_CONFIG_STAGING"))
        {
            Dalledex.Network.RequestHelper.resetTable();
        }

        GameConfig.changeServer("SERVER_CONFIG_STAGING");
        PlayerPrefs.SetString("ServerName", GameConfig.getServerLocale());
        ServerURL.text = getServerName();
    }
	/// <summary>
	/// Same steps, with the MILADEX key.
	/// </summary>
	public void On_ClickMILADEX() { 
        if (!PlayerPrefs.GetString("ServerName").Equals("SERVER_CONFIG_MILADEX")) {
            Dalledex.Network.RequestHelper.resetTable();
        }
        
        GameConfig.changeServer("SERVER_CONFIG_MILADEX");
        PlayerPrefs.SetString("ServerName", GameConfig.getServerLocale());
        ServerURL.text = getServerName();
    }

    /// <summary>
    /// Same steps, with the EXAM key.
    /// </summary>
    public void On_ClickExam() { 
        if (!PlayerPrefs.GetString("ServerName").Equals("SERVER_CONFIG_EXAM")) {
            Dalledex.Network.RequestHelper.resetTable();
        }
        
        GameConfig.changeServer("SERVER_CONFIG_EXAM");
        PlayerPrefs.SetString("ServerName", GameConfig.getServerLocale());
        ServerURL.text = getServerName();
    }

    /// <summary>
    /// Same steps, with the PRODUCT key.
    /// </summary>
    public void On_ClickProduct() { 
        if (!PlayerPrefs.GetString("ServerName").Equals("SERVER_CONFIG_PRODUCT")) {
            Dalledex.Network.RequestHelper.resetTable();
        }
        
        GameConfig.changeServer("SERVER_CONFIG_PRODUCT");
        PlayerPrefs.SetString("ServerName", GameConfig.getServerLocale());
        ServerURL.text = getServerName();
    }

	/// <summary>
	/// Resets the table without changing the selected server.
	/// </summary>
	public void On_ClickDbReset() {
		Dalledex.Network.RequestHelper.resetTable();
		ServerURL.text = getServerName();
		
	}
	/**
	* Launch APIレスポンスを受け取った時に呼び出され。
	* @param response レスポンスデータ
	*/
	public void onLaunch(Dalledex.Network.LaunchResponse response) {
		// The launch data is stored before login is requested.
		Director.GameData.LaunchData = response;

		Dalledex.Network.RequestHelper.login(this);
	}
	
	/**
	 * Launch に失敗した時に呼び出される
	 * @param errorCode エラーコード
	 */
	public void onLaunchFailed(int errorCode){
		Logger.info("onLaunchFailed errorCode -> " + errorCode);
		ServerURL.text = "Launch Failed";
		ServerURL.color = UnityEngine.Color.red;

		MaskLayer.SetActive(false);
	}
	
	public void onLogin(Dalledex.Network.LoginResponse response) {

		// New users get a character named DefaultName first. Existing users go straight to
		// ranking.
		if (response.IsNewUser)	{
			Dalledex.Network.RequestHelper.createCharacter(this, DefaultName);
		} else {
			ServerURL.text = getServerName();
			ServerURL.color = UnityEngine.Color.white;
			UserId.text = "ユーザID：" + UniqueComponent<gv>.Instance.My.UserId;

			Dalledex.Network.RequestHelper.getPartyRank(this);
		}
	}
	
	public void onLoginFailed(int errorCode) {
		Logger.info("onLoginFailed errorCode -> " + errorCode);
		ServerURL.text = "Login Failed";
		ServerURL.color = UnityEngine.Color.red;

		MaskLayer.SetActive(false);
	}
	
	/**
	 * アカウント作成に成功した時に呼び出される
	 * @param response レスポンスデータ
	 */
	public void onCreateCharacter(Dalledex.Network.CreateCharacterResponse response) {
		// By this point My is read without a null check.
		Logger.info("UserId = " + UniqueComponent<gv>.Instance.My.UserId);
		ServerURL.text = getServerName();
		ServerURL.color = UnityEngine.Color.white;
		UserId.text = "ユーザID：" + UniqueComponent<gv>.Instance.My.UserId;

		Dalledex.Network.RequestHelper.getPartyRank(this);
	}
	
	/**
	 * アカウント作成に失敗した時に呼び出される
	 * @param errorCode エラーコード
	 */
	public void onCreateCharacterFailed(int errorCode) {
		Logger.info("onCreateCharacterFailed errorCode -> " + errorCode);
		ServerURL.text = "Create Character Failed";
		ServerURL.color = UnityEngine.Color.red;

		MaskLayer.SetActive(false);
	}

	/**
	* ランキングの取得に成功した時に呼び出される
	* @param response レスポンスデータ
	*/
	public void onGetPartyRank(System.Collections.Generic.List<Dalledex.Model.PartyRank> response) {
		// Last step of the success path, and the only place where it hides the mask.
		Director.GameData.PartyRankTable = response;

		MaskLayer.SetActive(false);
	}

	/**
	* ランキングの取得に失敗した時に呼び出される
	* @param errorCode エラーコード
	*/
	public void onGetPartyRankFailed(int errorCode) {
		// A ranking failure leaves the labels as they are and only hides the mask.
		GameHelper.Log("onGetPartyRankFailed errorCode -> " + errorCode);
		MaskLayer.SetActive(false);
	}
}
