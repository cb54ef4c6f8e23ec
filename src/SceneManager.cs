using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene Manager Class:
/// Controlls the scenes that are called initially at the very beginning, like the menu or the 
/// level. It has a stack which stores all the pushed scenes and uses the stored scene to 
/// go back or pop to a particular point in scene.
/// </summary>
public class SceneManager
{

    /// <summary>
    /// The stack always starts with MainMenu at the bottom, so Peek has something to return.
    /// </summary>
    private static Stack<string> _SceneStack = new Stack<string>(new[] { "MainMenu" });
    /// <summary>
    /// Read by the Loading scene to know what to load after the loading screen.
    /// </summary>
    public static string CurrentScene = "MainMenu";
    public static Vector2 m_ScreenSize = Vector2.zero;
    public static Dictionary<string, object> SceneAttributes = new Dictionary<string, object>();

    public static string VIA_SCENE = string.Empty;

	/// <summary>
	/// Lets the Store scene get a loading screen only the first time it opens.
	/// </summary>
	private static bool m_IsStoreSceneLoaded = false;

    /// <summary>
    /// Pushes a new scene onto the stack.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public static void PushScene(string sceneName, bool showLoading = false)
    {
        // Push happens before the change, so the stack's top always matches the shown scene.
        _SceneStack.Push(sceneName);
        ChangeScene(sceneName, showLoading);
    }

    /// <summary>
    /// Pops a scene to return back to the current displayed scene.
    /// </summary>
    public static void PopScene(bool showLoading = false)
    {
        // Makes sure there is atleast 1 screen in the stack else leaves it as it is i.e. menu.

        if( _SceneStack.Count > 1 && _SceneStack.Peek() != "MainMenu")
            _SceneStack.Pop();

        // MainMenu on top is never popped, so going back from the menu reloads the menu.
        ChangeScene(_SceneStack.Peek(), showLoading);
    }

    ///Pops scenes until the given scene or the main menu is on top,
    ///then changes to the given scene.
    public static void PopSceneTo(string sceneName, bool showLoading = false)
    {
        // An unknown scene leaves the stack as it is and just changes the scene.
        if(_SceneStack.Contains(sceneName))
        {
           
            // Stops at MainMenu even if the target is below it, so MainMenu is never removed.
            while(_SceneStack.Peek() != sceneName && _SceneStack.Peek() != "MainMenu")
            {
                _SceneStack.Pop();
            }

           ChangeScene(sceneName, showLoading);
        }
        else
        {
            ChangeScene(sceneName, showLoading);
        }
    }

    /// <summary>
    /// Changes the scene specified by the name.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public static void ChangeScene(string sceneName, bool showLoading = false)
    {
		// Runs before every scene change.
		Etcetera.EnableImmersiveMode();
		// Compare ignores case, so "store" also matches.
		if(!m_IsStoreSceneLoaded 
		   && string.Compare(sceneName, "Store", true) == 0)
		{
			m_IsStoreSceneLoaded = true; //To make it load StoreScene 1st time with Loading Screen
			showLoading = true;
		}

        // Ad refresh failures are swallowed so a scene change is never blocked by ads.
        try
        {
            if (!June.Ads.AdManager.Video.IsReady)
            {
                June.Ads.AdManager.Video.Refresh();
            }
        }
        catch (Exception)
        {
        }


        // Must be set before loading, because the Loading scene reads it to pick the real target.
        CurrentScene = sceneName;

        if (!showLoading)
        {
            Application.LoadLevel(CurrentScene);
        }
        else
        {
            // With a loading screen, the Loading scene then loads CurrentScene asynchronously.
            Application.LoadLevel("Loading");
        }

        // Screen is logged only when the analytics instance exists.
        if (null != GoogleAnalyticsV4.instance)
        {
            GoogleAnalyticsV4.instance.LogScreen(sceneName);
        }
    }

    /// <summary>
    /// Removes the top scene off the stack.
    /// </summary>
    public static void RemoveTopSceneFromStack()
    {
        // Makes sure there is atleast 1 screen in the stack else leaves it as it is.

        if (_SceneStack.Count > 1)
            _SceneStack.Pop();
    }

    /// <summary>
    /// Pops the scenes till scene name.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public static void PopScenesTill(string sceneName)
    {
        // Only trims the stack and loads nothing; the caller changes the scene.
        if(_SceneStack.Contains(sceneName))
        {
            
            while(_SceneStack.Peek() != sceneName && _SceneStack.Peek() != "MainMenu")
            {
                _SceneStack.Pop();
            }

        }
    }

    /// <summary>
    /// Determines whether the scene stack contains the specified sceneName.
    /// </summary>
    /// <returns><c>true</c> if this instance contains scene stack the specified sceneName; otherwise, <c>false</c>.</returns>
    /// <param name="sceneName">Scene name.</param>
    public static bool ContainsScene(string sceneName)
    {
        // Searches the whole stack, not just the top.
        return _SceneStack.Contains(sceneName);
    }

    /// <summary>
    /// /// For DEBUGGING: Prints the scene stack.
    /// </summary>
    public static void PrintStack()
    {
        // Prints top first, since Stack enumerates from the top down.
        string sTextLog = string.Empty;
        foreach (string str in _SceneStack)
        {
            sTextLog += str + ", ";
        }

        Util.Log("[SceneManager] SceneStack :" + sTextLog);
    }

    /// <summary>
    /// Room launch is tried first; scene launch only runs when that returns false.
    /// </summary>
    public static void CheckLaunchOptionsAndLoadScene()
    {

        // Checks for Room Name
        if (CheckLaunchRoomName() == false)
        {
            // If there is no full room details check for scene name.
            CheckLaunchScene();
        }
    }


    /// <summary>
    /// Always returns false here, so CheckLaunchScene always runs.
    /// </summary>
    private static bool CheckLaunchRoomName()
    {
        return false;
    }

    private static bool CheckLaunchScene()
    {
        return false;
    }
}
