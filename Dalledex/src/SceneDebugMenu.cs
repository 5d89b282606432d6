using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Dalledex.Network;

/// <summary>
/// Developer menu with shortcuts to every scene, login, tutorial reset and cache clear.
/// </summary>
public class SceneDebugMenu : SceneDalledexBase
                            , TutorialListener.IEventListener
{
    [SerializeField] UIRoot _uiRoot;
    [SerializeField] UILabel _openURL;

    // ------------------------------------------------------------------------
    protected override void Awake()
    {
        if (_uiRoot != null)
        {
            _uiRoot.fitHeight = true;
            _uiRoot.manualHeight = Director.UIHeight;
        }
    }

    // ------------------------------------------------------------------------
    protected override void Start()
    {
        // Shows "none" when no URL scheme has been stored.
        _openURL.text = "URLScheme : " + PlayerPrefs.GetString("URLScheme", "none");
        State.Push(StateIdle_);
    }
    
    // ------------------------------------------------------------------------
    protected override void Update()
    {
        // Only the state stack is updated here; base.Update is not called.
        State.Update();
    }

    StateStack.Result StateIdle_()
    {
        var res = StateStack.Result.Yield;
        
        return res;
    }

    StateStack.Result StateLogIn_()
    {
        var res = StateStack.Result.Yield;

        if (State.Begin)
        {
            LoadingActivate(0.0f, true);

            State.Push(StateConnect);
        }
        else
        {
            // Runs once StateConnect has popped, whether or not the connection succeeded.
            LoadingDeactivate();

            State.Pull();
        }

        return res;
    }

    StateStack.Result StateTutorialReset_()
    {
        var res = StateStack.Result.Yield;

        if (State.Begin)
        {
            State.Push(StateConnect);
        }
        else
        {
            // Sent only after connecting. The loading overlay shown by the button is hidden by
            // onTutorial or onTutorialFailed.
            RequestHelper.tutorial(this, -1);
            State.Pull();
        }

        return res;
    }

    /// <summary>
    /// Raises the button event.
    /// </summary>
    public void OnButton_()
    {
    }

    /// <summary>
    /// Raises the button make debug data event.
    /// </summary>
    public void OnButtonMakeDebugData()
    {
        GameHelper.Log( ">>>>> Make Debug Data >>>>>" );
        Director.GameData.ClearUserData();
        // チーム
        Director.GameData.MakeTeams();
        GameHelper.Log( "<<<<< Make Debug Data <<<<<" );
    }

    /// <summary>
    /// Raises the button dump monsters event.
    /// </summary>
    public void OnButtonDumpMonsters_()
    {
        GameHelper.Log( ">>>>> Dump Monsters >>>>>" );
        Director.GameData.DumpMonsters();
        GameHelper.Log( "<<<<< Dump Monsters <<<<<" );
    }

    /// <summary>
    /// Raises the button dump teams event.
    /// </summary>
    public void OnButtonDumpTeams_()
    {
        GameHelper.Log( ">>>>> Dump Teams >>>>>" );
        Director.GameData.DumpTeams();
        GameHelper.Log( "<<<<< Dump Teams <<<<<" );
    }

    /// <summary>
    /// Raises the button dump mission data event.
    /// </summary>
    public void OnButtonDumpMissionData_()
    {
        GameHelper.Log( ">>>>> Dump MissionData >>>>>" );
        Director.GameData.DumpMissionData();
        GameHelper.Log( "<<<<< Dump MissionData <<<<<" );
    }

    /// <summary>
    /// Raises the button to home menu event.
    /// </summary>
    public void OnButtonToHomeMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("HomeMenu", Director.TransitionModes.Transparent, 0.5f,true);
    }

    /// <summary>
    /// Raises the button to my page event.
    /// </summary>
    public void OnButtonToMyPage_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("MyPage", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to monster box event.
    /// </summary>
    public void OnButtonToMonsterBox_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("MonsterBox", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to quest menu event.
    /// </summary>
    public void OnButtonToQuestMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("QuestMenu", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to raid menu event.
    /// </summary>
    public void OnButtonToRaidMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("RaidMenu", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to sortie menu event.
    /// </summary>
    public void OnButtonToSortieMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("SortieMenu", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to result menu event.
    /// </summary>
    public void OnButtonToResultMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("ResultMenu", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to title menu event.
    /// </summary>
    public void OnButtonToTitleMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("TitleMenu", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to bingo menu event.
    /// </summary>
    public void OnButtonToBingoMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("BingoMenu", Director.TransitionModes.Transparent, 0.5f, true);
    }

    /// <summary>
    /// Raises the button to webViewMenu menu event.
    /// </summary>
    public void OnButtonToWebViewMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("WebView", Director.TransitionModes.Transparent, 0.5f, true);
    }

    /// <summary>
    /// Raises the button to FriendMenu menu event.
    /// </summary>
    public void OnButtonToFriendMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("FriendMenu", Director.TransitionModes.Transparent,0.5f,true);
    }

    /// <summary>
    /// Raises the button to OptionMenu menu event.
    /// </summary>
    public void OnButtonToOptionMenu_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("OptionMenu", Director.TransitionModes.Transparent,0.5f,true);
    }


    /// <summary>
    /// Raises the button to renrarex shop event.
    /// </summary>
    public void OnButtonToRenrarexShop_()
    {
        LoadingActivate(0.0f, true);
        Director.LoadLevel("Renrarex", Director.TransitionModes.Transparent, 0.5f, true);
    }

    /// <summary>
    /// Raises the button log in event.
    /// </summary>
    public void OnButtonLogIn_()
    {
        State.Push(StateLogIn_);
    }

    /// <summary>
    /// Raises the button to exit event.
    /// </summary>
    public void OnButtonToExit_()
    {
        LoadingActivate(0.0f, true);

        string predScene = Director.PrevScene;

        // Falls back to Boot when there is no previous scene to go back to.
        if (string.IsNullOrEmpty(predScene))
        {
            Director.LoadLevel("Boot", Director.TransitionModes.Transparent,0.5f,true);
        }
        else
        {
            Director.LoadLevel(predScene, Director.TransitionModes.Transparent,0.5f,true);
        }
    }

    /// <summary>
    /// Raises the button to reset tutorial event.
    /// </summary>
    public void OnButtonResetTutorial_()
    {
        LoadingActivate(0.0f, true);

        State.Push(StateTutorialReset_);
    }

    /// <summary>
    /// Raises the button to clean cache event.
    /// </summary>
    public void OnButtonCleanCache_()
    {
        LoadingActivate(0.0f, true);
        StartCoroutine(CoroutineCleanCache_((bool r)=>{ LoadingDeactivate(); }));
    }

    IEnumerator CoroutineCleanCache_(System.Action<bool> callback)
    {
        // Caching.CleanCache works only when the cache is ready, so this waits for that first.
        while( Caching.ready == false )
        {
            yield return null;
        }

        Caching.CleanCache();

        // Gives a one-second pause before the overlay is removed; the callback always receives
        // true.
        yield return new WaitForSeconds(1.0f);

        if( callback != null )
        {
            callback(true);
        }
    }

    public void onTutorial(TutorialResponse response)
    {
        GameHelper.Log("*** Reset tutorial success.");
        LoadingDeactivate();
    }

    public void onTutorialFailed(int errorCode)
    {
        GameHelper.Log("*** Reset tutorial failed(" + errorCode + ").");
        LoadingDeactivate();
    }
}
