/*
 * Runs the intro scene. Awake keeps the screen awake and the app running in the background. Start
 * sets GameManager flags, applies saved BGM and FX volumes, loads user data and starts the main
 * music. A coroutine then animates the loading label for about 1.3 seconds and chooses the
 * localization language. It shows a localized message for 0.5 seconds and then loads Scene_Tree.
 * Scene_Tree.Start reads and clears isreservedPoop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Scene_Intro : Scene_Base
{
    public UILabel label_loading;

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        base.Awake();
    }
    // Use this for initialization
    void Start()
    {
        GameManager.Get().isFromIntro = true;
        GameManager.Get().isreservedPoop = true;
        // Falls back to full volume 1.0 when no value has been saved.
        GameManager.Get()._bgmVolume = PlayerPrefs.GetFloat("VolumeBGM", 1.0f);
        GameManager.Get()._fxVolume = PlayerPrefs.GetFloat("VolumeFX", 1.0f);
        AudioController.SetCategoryVolume("BGM", GameManager.Get()._bgmVolume);
        AudioController.SetCategoryVolume("FX", GameManager.Get()._fxVolume);
        // User data is loaded before the coroutine starts, so the tplayer fields read after the
        // wait hold the saved values.
        GameManager.Get().Load_UserData();
        AudioController.PlayMusic("bgm_main");
        StartCoroutine(Action_Loading());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator Action_Loading()
    {
        float dTime = 0;
        // Steps of 0.05 until the total reaches 1.3 give about 26 frames of 0.05 seconds each.
        while (dTime < 1.3f)
        {
            dTime += 0.05f;
            // The dot pattern follows (int)(dTime*10) mod 4; each state covers about two steps,
            // for example 0.1 gives "Loading" and 0.2 gives "Loading.".
            if ((int)(dTime * 10) % 4 == 0)
            {
                label_loading.text = "Loading...";
            }
            else if ((int)(dTime * 10) % 4 == 1)
            {
                label_loading.text = "Loading";
            }
            else if ((int)(dTime * 10) % 4 == 2)
            {
                label_loading.text = "Loading.";
            }
            else
            {
                label_loading.text = "Loading..";
            }
            yield return new WaitForSeconds(0.05f);
        }
        // A makesom level of 0 is treated as a fresh player, so the language comes from the
        // device; any system language other than these four leaves both values unchanged.
        if (GameManager.Get().tplayer.makesom == 0)
        {
            SystemLanguage language = Application.systemLanguage;
            if (language == SystemLanguage.Korean)
            {
                GameManager.Get().tplayer.Language = 0;
                Localization.language = "Korean";
            }
            else if (language == SystemLanguage.English)
            {
                GameManager.Get().tplayer.Language = 1;
                Localization.language = "English";
            }
            else if (language == SystemLanguage.Thai)
            {
                GameManager.Get().tplayer.Language = 2;
                Localization.language = "Thai";
            }
            else if (language == SystemLanguage.Japanese)
            {
                GameManager.Get().tplayer.Language = 3;
                Localization.language = "Japanese";
            }
        }
        else
        {
            // Saved indices 0 to 3 map to the same four languages used above.
            if (GameManager.Get().tplayer.Language == 0)
            {
                Localization.language = "Korean";
            }
            else if (GameManager.Get().tplayer.Language == 1)
            {
                Localization.language = "English";
            }
            else if (GameManager.Get().tplayer.Language == 2)
            {
                Localization.language = "Thai";
            }
            else if (GameManager.Get().tplayer.Language == 3)
            {
                Localization.language = "Japanese";
            }
        }
        // The text is looked up only after Localization.language is set, so it appears in the
        // chosen language.
        label_loading.text = Localization.Get("S00143");
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Scene_Tree");
    }

    /// <summary>
    /// Loads the tree scene at once, without the loading wait.
    /// </summary>
    public void GotoTreeScene()
    {
        SceneManager.LoadScene("Scene_Tree");
    }
}
