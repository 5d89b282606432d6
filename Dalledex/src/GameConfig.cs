using System;
using UnityEngine;
using MiniJSON;
using Binding;
using System.Security.Cryptography;

/// <summary>
/// Static, mutable server settings. The URL fields start with the production set. changeServer
/// swaps all four URLs to the set for a locale string and recomputes Asset_Server_Url. An unknown
/// locale leaves the URLs unchanged but still recomputes and logs them. getServerLocale reads the
/// environment back from Game_Server_Url: the first substring that matches wins, and no match gives
/// SERVER_CONFIG_LOCAL. Matching is case-sensitive, so "/miladex/" and "/MILADEX/" are checked
/// separately. IndexOf must return more than zero, which a URL starting with "http" always
/// satisfies when the substring occurs. Every URL set by changeServer maps back to its own locale
/// string. getQueryString returns "?ver=" plus the version string. With withUUID it appends
/// "&amp;uuid=" and the raw UUID, with no URL encoding.
/// </summary>
public class GameConfig
{
	public const System.Security.Cryptography.CipherMode Cipher_Mode = System.Security.Cryptography.CipherMode.ECB;
	//#(line:23)	public const int Cipher_Key_Size = 128;
	public const int Cipher_Key_Size = 128;
	//#(line:24)	public const int Cipher_Block_Size = 128;
	public const int Cipher_Block_Size = 128;

	//#(line:26)	public static String Asset_Server_Base_Url = "http://app.static.game.example/AssetBundle";
	public static String Asset_Server_Base_Url = "http://app.static.game.example/AssetBundle";
	//#(line:27)	public static String Game_Server_Url = "http://app.game.example/API/api";
	public static String Game_Server_Url = "http://app.game.example/API/api";
	//#(line:28)	public static String Movie_Base_Url = "http://app.static.game.example/Movie";
	public static String Movie_Base_Url = "http://app.static.game.example/Movie";
	//#(line:29)	public static String HTML_Base_Url = "http://app.game.example/HTML";
	public static String HTML_Base_Url = "http://app.game.example/HTML";
	/// <summary>
	/// Computed once during static initialisation from Asset_Server_Base_Url. It must stay declared
	/// after that field, or it would be built from null and become just "/android". Later changes
	/// to the base URL reach it only when changeServer recomputes it.
	/// </summary>
	public static String Asset_Server_Url = Asset_Server_Base_Url + "/android";

	//#(line:32)	public static string Company {
	public static string Company
	{
		//#(line:33)	get{ return "MILADEX"; }
		get
		{
			return "MILADEX";
		}
	}

	//#(line:35)	public static string Product {
	public static string Product
	{
		//#(line:36)	get{ return "DALLEDEX"; }
		get
		{
			return "DALLEDEX";
		}
	}

	//#(line:38)	public static string Bundle {
	public static string Bundle
	{
		//#(line:39)	get{ return "jp.co.pelnotro.DALLEDEX"; }
		get
		{
			return "jp.co.pelnotro.DALLEDEX";
		}
	}

	//#(line:41)	public static int Version {
	public static int Version
	{
		//#(line:42)	get{ return 10000100; }
		get
		{
			return 10000100;
		}
	}

	//#(line:45)	public static string getVersionString() {
	public static string getVersionString()
	{
		//#(line:46)	return string.Format ("{0}.{1}.{2}.{3}", Version / 10000000, Version % 10000000 / 10000, Version % 10000 / 100 , Version % 100);
		return string.Format(("{0}.{1}.{2}.{3}"), Version / 10000000, Version % 10000000 / 10000, Version % 10000 / 100, Version % 100);
	}

	//#(line:48)	public static string getUUIDString() {
	public static string getUUIDString()
	{
		//#(line:49)	return BindCYLauncher.GetUUID();
		return BindCYLauncher.GetUUID();
	}

	//#(line:52)	public static string getQueryString(bool withUUID = false) {
	public static string getQueryString(bool withUUID = default(bool))
	{
		//#(line:53)	string ret = "?ver=" + getVersionString();
		string ret = "?ver=" + getVersionString();
		//#(line:54)	if (withUUID) {
		if (withUUID)
		{
			//#(line:55)	ret += "&uuid=" + getUUIDString();
			ret += "&uuid=" + getUUIDString();
		}
		//#(line:57)	return ret;
		return ret;
	}

	//#(line:59)	public static string getQueryStringWithUUID() {
	public static string getQueryStringWithUUID()
	{
		//#(line:60)	return getQueryString(true);
		return getQueryString(true);
	}

	//#(line:63)	public static string DefaultSymbols {
	public static string DefaultSymbols
	{
		//#(line:64)	get { return "USE_DB;USE_CIPHER;"; }
		get
		{
			// Every symbol here ends in ';', so each environment set below prefixes one symbol and
			// appends this string without an extra separator.
			return "USE_DB;USE_CIPHER;";
		}
	}

	//#(line:66)	public static string LocalSymbols {
	public static string LocalSymbols
	{
		//#(line:67)	get { return "SERVER_CONFIG_LOCAL;" + DefaultSymbols; }
		get
		{
			// Gives "SERVER_CONFIG_LOCAL;USE_DB;USE_CIPHER;". The leading symbol of each set below
			// is one of the locale strings that changeServer accepts.
			return "SERVER_CONFIG_LOCAL;" + DefaultSymbols;
		}
	}

	//#(line:69)	public static string DevelopmentSymbols {
	public static string DevelopmentSymbols
	{
		//#(line:70)	get { return "SERVER_CONFIG_DEVELOPMENT;" + DefaultSymbols; }
		get
		{
			return "SERVER_CONFIG_DEVELOPMENT;" + DefaultSymbols;
		}
	}

	//#(line:72)	public static string TestSymbols {
	public static string TestSymbols
	{
		//#(line:73)	get { return "SERVER_CONFIG_TEST;" + DefaultSymbols; }
		get
		{
			return "SERVER_CONFIG_TEST;" + DefaultSymbols;
		}
	}

	//#(line:75)	public static string StagingSymbols {
	public static string StagingSymbols
	{
		//#(line:76)	get { return "SERVER_CONFIG_STAGING;" + DefaultSymbols; }
		get
		{
			return "SERVER_CONFIG_STAGING;" + DefaultSymbols;
		}
	}

	//#(line:78)	public static string ProductSymbols {
	public static string ProductSymbols
	{
		//#(line:79)	get { return "SERVER_CONFIG_PRODUCT;" + DefaultSymbols; }
		get
		{
			return "SERVER_CONFIG_PRODUCT;" + DefaultSymbols;
		}
	}

	//#(line:81)	public static string getServerLocale() {
	public static string getServerLocale()
	{
		//#(line:82)	string locale = string.Empty;
		string locale = string.Empty;
		//#(line:84)	if (Game_Server_Url.IndexOf ("/dev/") > 0) {
		if ((Game_Server_Url.IndexOf(("/dev/"))) > 0)
		{
			//#(line:85)	locale = "SERVER_CONFIG_DEVELOPMENT";
			locale = "SERVER_CONFIG_DEVELOPMENT";
		}
		//#(line:86)	} else if (Game_Server_Url.IndexOf ("/test/") > 0) {
		else if ((Game_Server_Url.IndexOf(("/test/"))) > 0)
		{
			//#(line:87)	locale = "SERVER_CONFIG_TEST";
			locale = "SERVER_CONFIG_TEST";
		}
		//#(line:88)	} else if (Game_Server_Url.IndexOf ("/exam/") > 0) {
		else if ((Game_Server_Url.IndexOf(("/exam/"))) > 0)
		{
			//#(line:89)	locale = "SERVER_CONFIG_EXAM";
			locale = "SERVER_CONFIG_EXAM";
		}
		//#(line:90)	} else if (Game_Server_Url.IndexOf ("/staging/") > 0 || Game_Server_Url.IndexOf ("/Stg/") > 0) {
		else if (((Game_Server_Url.IndexOf(("/staging/"))) > 0 || (Game_Server_Url.IndexOf(("/Stg/"))) > 0))
		{
			//#(line:91)	locale = "SERVER_CONFIG_STAGING";
			locale = "SERVER_CONFIG_STAGING";
		}
		//#(line:92)	} else if (GameConfig.Game_Server_Url.IndexOf ("/miladex/") > 0 || GameConfig.Game_Server_Url.IndexOf ("/MILADEX/") > 0) {
		else if ((((GameConfig.Game_Server_Url.IndexOf(("/miladex/"))) > 0) || ((GameConfig.Game_Server_Url.IndexOf(("/MILADEX/"))) > 0)))
		{
			//#(line:93)	locale = "SERVER_CONFIG_MILADEX";
			locale = "SERVER_CONFIG_MILADEX";
		}
		//#(line:94)	} else if (Game_Server_Url.IndexOf ("/app.game.example/") > 0) {
		else if ((Game_Server_Url.IndexOf(("/app.game.example/"))) > 0)
		{
			//#(line:95)	locale = "SERVER_CONFIG_PRODUCT";
			locale = "SERVER_CONFIG_PRODUCT";
		}
		//#(line:96)	} else {
		else
		{
			//#(line:97)	locale = "SERVER_CONFIG_LOCAL";
			locale = "SERVER_CONFIG_LOCAL";
		}
		//#(line:99)	return locale;
		return locale;
	}

	//#(line:101)	public static void changeServer(string locale) {
	public static void changeServer(string locale)
	{
		//#(line:102)	switch (locale) {
		switch (locale)
		{
			//#(line:103)	case "SERVER_CONFIG_LOCAL":
			case "SERVER_CONFIG_LOCAL":
				//#(line:104)	Game_Server_Url = "http://203.0.113.10/API/dev-user/API/api";
				Game_Server_Url = "http://203.0.113.10/API/dev-user/API/api";
				//#(line:105)	Asset_Server_Base_Url = "http://203.0.113.10/test/AssetBundle";
				Asset_Server_Base_Url = "http://203.0.113.10/test/AssetBundle";
				//#(line:106)	Movie_Base_Url = "http://203.0.113.10/test/Movie";
				Movie_Base_Url = "http://203.0.113.10/test/Movie";
				//#(line:107)	HTML_Base_Url = "http://203.0.113.10/test/HTML";
				HTML_Base_Url = "http://203.0.113.10/test/HTML";
				//#(line:108)	break;
				break;
			//#(line:109)	case "SERVER_CONFIG_DEVELOPMENT":
			case "SERVER_CONFIG_DEVELOPMENT":
				//#(line:110)	Game_Server_Url = "http://203.0.113.10/dev/API/api";
				Game_Server_Url = "http://203.0.113.10/dev/API/api";
				//#(line:111)	Asset_Server_Base_Url = "http://203.0.113.10/test/AssetBundle";
				Asset_Server_Base_Url = "http://203.0.113.10/test/AssetBundle";
				//#(line:112)	Movie_Base_Url = "http://203.0.113.10/test/Movie";
				Movie_Base_Url = "http://203.0.113.10/test/Movie";
				//#(line:113)	HTML_Base_Url = "http://203.0.113.10/test/HTML";
				HTML_Base_Url = "http://203.0.113.10/test/HTML";
				//#(line:114)	break;
				break;
			//#(line:115)	case "SERVER_CONFIG_TEST":
			case "SERVER_CONFIG_TEST":
				//#(line:116)	Game_Server_Url = "http://203.0.113.10/test/API/api";
				Game_Server_Url = "http://203.0.113.10/test/API/api";
				//#(line:117)	Asset_Server_Base_Url = "http://203.0.113.10/test/AssetBundle";
				Asset_Server_Base_Url = "http://203.0.113.10/test/AssetBundle";
				//#(line:118)	Movie_Base_Url = "http://203.0.113.10/test/Movie";
				Movie_Base_Url = "http://203.0.113.10/test/Movie";
				//#(line:119)	HTML_Base_Url = "http://203.0.113.10/test/HTML";
				HTML_Base_Url = "http://203.0.113.10/test/HTML";
				//#(line:120)	break;
				break;
			//#(line:121)	case "SERVER_CONFIG_STAGING":
			case "SERVER_CONFIG_STAGING":
				//#(line:122)	Game_Server_Url = "http://203.0.113.20/Stg/API/api";
				Game_Server_Url = "http://203.0.113.20/Stg/API/api";
				//#(line:123)	Asset_Server_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/stg-cdn-s3/AssetBundle";
				Asset_Server_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/stg-cdn-s3/AssetBundle";
				//#(line:124)	Movie_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/stg-cdn-s3/Movie";
				Movie_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/stg-cdn-s3/Movie";
				//#(line:125)	HTML_Base_Url = "http://203.0.113.20/Stg/HTML";
				HTML_Base_Url = "http://203.0.113.20/Stg/HTML";
				//#(line:126)	break;
				break;
			//#(line:127)	case "SERVER_CONFIG_MILADEX":
			case "SERVER_CONFIG_MILADEX":
				//#(line:128)	Game_Server_Url = "http://203.0.113.20/MILADEX/API/api";
				Game_Server_Url = "http://203.0.113.20/MILADEX/API/api";
				//#(line:129)	Asset_Server_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/miladex-cdn-s3/AssetBundle";
				Asset_Server_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/miladex-cdn-s3/AssetBundle";
				//#(line:130)	Movie_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/miladex-cdn-s3/Movie";
				Movie_Base_Url = "http://s3-ap-northeast-1.amazonaws.com/miladex-cdn-s3/Movie";
				//#(line:131)	HTML_Base_Url = "http://203.0.113.20/MILADEX/HTML";
				HTML_Base_Url = "http://203.0.113.20/MILADEX/HTML";
				//#(line:132)	break;
				break;
			//#(line:133)	case "SERVER_CONFIG_EXAM":
			case "SERVER_CONFIG_EXAM":
				//#(line:134)	Game_Server_Url = "http://exam.game.example/exam/API/api";
				Game_Server_Url = "http://exam.game.example/exam/API/api";
				//#(line:135)	Asset_Server_Base_Url = "http://exam.game.example/exam/AssetBundle";
				Asset_Server_Base_Url = "http://exam.game.example/exam/AssetBundle";
				//#(line:136)	Movie_Base_Url = "http://exam.game.example/exam/Movie";
				Movie_Base_Url = "http://exam.game.example/exam/Movie";
				//#(line:137)	HTML_Base_Url = "http://exam.game.example/exam/HTML";
				HTML_Base_Url = "http://exam.game.example/exam/HTML";
				//#(line:138)	break;
				break;
			//#(line:139)	case "SERVER_CONFIG_PRODUCT":
			case "SERVER_CONFIG_PRODUCT":
				//#(line:140)	Game_Server_Url = "http://app.game.example/API/api";
				Game_Server_Url = "http://app.game.example/API/api";
				//#(line:141)	Asset_Server_Base_Url = "http://app.static.game.example/AssetBundle";
				Asset_Server_Base_Url = "http://app.static.game.example/AssetBundle";
				//#(line:142)	Movie_Base_Url = "http://app.static.game.example/Movie";
				Movie_Base_Url = "http://app.static.game.example/Movie";
				//#(line:143)	HTML_Base_Url = "http://app.game.example/HTML";
				HTML_Base_Url = "http://app.game.example/HTML";
				//#(line:144)	break;
				break;
		}

		//#(line:147)	Asset_Server_Url = Asset_Server_Base_Url + "/android";
		Asset_Server_Url = Asset_Server_Base_Url + "/android";

		//#(line:148)	Logger.info ("Game_Server_Url -> " + Game_Server_Url);
		Logger.info(("Game_Server_Url -> " + Game_Server_Url));
		//#(line:149)	Logger.info ("Asset_Server_Url -> " + Asset_Server_Url);
		Logger.info(("Asset_Server_Url -> " + Asset_Server_Url));
		//#(line:150)	Logger.info ("Movie_Base_Url -> " + Movie_Base_Url);
		Logger.info(("Movie_Base_Url -> " + Movie_Base_Url));
		//#(line:151)	Logger.info ("HTML_Base_Url -> " + HTML_Base_Url);
		Logger.info(("HTML_Base_Url -> " + HTML_Base_Url));
	}
}
