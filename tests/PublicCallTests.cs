/*
 * Calls game classes directly in this test process, with no host to drive them. A static
 * constructor points saved preferences at a fresh temporary file and registers the scenes once,
 * before any test runs. Each test then loads the tree scene and advances the engine frame by
 * frame, so that hides, loads and delayed callbacks finish before the asserts read the results.
 * The tests check popup stacking and the loading lock, grouped number arithmetic and display,
 * viewport camera fitting, the platform manager kept across scene loads, and a cloud save that is
 * loaded back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The public calls no script of the game makes, run in this process on the engine's stand-in.</summary>
public class PublicCallTests
{
    static PublicCallTests()
    {
        // Preferences go to a new temporary folder, so these tests start from no saved data and
        // leave none behind.
        PlayerPrefs.path = Path.Combine(Directory.CreateTempSubdirectory("som-calls-").FullName, "PlayerPrefs.json");
        Scenes.Register();
    }

    static void Frames(int count)
    {
        // Each step is one engine frame. Hides, scene loads and the cloud callback only complete
        // after enough steps.
        for (int i = 0; i < count; i++) UnityPlayer.Step();
    }

    static void Tree()
    {
        UnityPlayer.LoadScene("Scene_Tree");
        Frames(1);
    }

    static int Depth(Popup_Base popup) => popup.GetComponent<UIPanel>().depth;

    /// <summary>
    /// Counts live instances by their clone name, so a popup that has been hidden and destroyed no
    /// longer counts.
    /// </summary>
    static int Shown(string name) => UnityPlayer.All().Count(go => go.name == name + "(Clone)");

    [Fact]
    public void PopupsStackAboveEachOtherAndLoadingShowsOneAtATime()
    {
        Tree();
        GameManager game = GameManager.Get();
        Popup_Base first = game.ShowPopup("Popup_YESNO");
        Popup_Base second = game.ShowPopup("Popup_Confirm");
        // Each popup shown sits 100 depth above the one before it: 4101, then 4201.
        Assert.Equal(4101, Depth(first));
        Assert.Equal(4201, Depth(second));
        first.Hide();
        Frames(30);
        // After the hide and 30 frames the popup is destroyed, so the engine's overloaded equality
        // reports it as null.
        Assert.True(first == null);
        Assert.True(game.HasPopup());
        // Closing the first popup does not free its depth: the next popup goes to 4301, above
        // every depth used so far.
        Assert.Equal(4301, Depth(game.ShowPopup("Popup_YESNO")));

        Tree();
        Assert.False(game.HasPopup());
        game.LockScreen();
        // Two locks in a row still show only one loading popup, and a single unlock removes it.
        game.LockScreen();
        Frames(30);
        Assert.Equal(1, Shown("Popup_Loading"));
        game.UnlockScreen();
        Frames(30);
        Assert.Equal(0, Shown("Popup_Loading"));
        Assert.False(game.HasPopup());
    }

    [Fact]
    public void NumberCalcCarriesAndBorrowsAcrossGroups()
    {
        // Groups roll over at 1000: adding 1 to the 999 group gives 0 and carries 1 into a new
        // group. Subtracting 1 borrows back to {0, 999}.
        List<int> money = NumberCalc.calcPlus(new List<int> { 0, 999 }, NumberCalc.DIGIT_TYPE.a, 1);
        Assert.Equal(new List<int> { 0, 0, 1 }, money);
        Assert.Equal(new List<int> { 0, 999 }, NumberCalc.calcMinus(money, NumberCalc.DIGIT_TYPE.a, 1));
        Assert.Equal(new List<int> { 0, 5 }, NumberCalc.calcPlus(null, NumberCalc.DIGIT_TYPE.a, 5));
        // The top group, 2, and the first digit of the group below it, 500, read as 2.5 with the
        // unit letter c. A single group prints as a plain number.
        Assert.Equal("2.5c", NumberCalc.displayMoney(new List<int> { 0, 500, 2 }));
        Assert.Equal("7", NumberCalc.displayMoney(new List<int> { 7 }));
    }

    [Fact]
    public void ViewportFollowsItsCornersAndSleepsWhileTopLeftIsHidden()
    {
        Tree();
        GameObject go = new GameObject("Viewport");
        Camera camera = go.AddComponent<Camera>();
        UIViewport viewport = go.AddComponent<UIViewport>();
        viewport.topLeft = new GameObject("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-0.5f, 0.5f, 0);
        viewport.bottomRight = new GameObject("BottomRight").transform;
        viewport.bottomRight.position = new Vector3(0.25f, -0.25f, 0);
        Frames(1);
        // The expected numbers fit 480 pixels per world unit, with the origin at the centre of a
        // 540 by 960 screen. The left edge is 270 - 0.5 × 480 = 30, and the bottom edge is 480 -
        // 0.25 × 480 = 360. The width is 0.75 × 480 = 360. The orthographic size is half the
        // 0.75-unit height.
        Assert.Equal(new Rect(30f / 540, 360f / 960, 360f / 540, 360f / 960).ToString(), camera.rect.ToString());
        Assert.Equal(0.375f, camera.orthographicSize, 4);
        viewport.topLeft.gameObject.SetActive(false);
        Frames(1);
        // Hiding the top-left corner object turns the camera off on the next frame.
        Assert.False(camera.enabled);
    }

    [Fact]
    public void PlatformManagerIsOneKeptObject()
    {
        Tree();
        PlatformManager manager = PlatformManager.Get();
        Assert.Equal("[PlatformManager]", manager.name);
        Tree();
        // Loading the scene again keeps the same manager object and does not create a second one.
        Assert.Same(manager, PlatformManager.Get());
        Assert.True(manager != null);
        Assert.True(StatusCode.isSuccess(StatusCode.SUCCESS));
        // A status of 3 counts as success and -1 does not.
        Assert.True(StatusCode.isSuccess(3));
        Assert.False(StatusCode.isSuccess(-1));
    }

    [Fact]
    public void CloudSaveIsLoadedBackOnceSignedIn()
    {
        Tree();
        GooglePlayServiceManager cloud = new GameObject("Cloud").AddComponent<GooglePlayServiceManager>();
        string loaded = null;
        cloud.LoadFromCloud(data => loaded = data, GooglePlayServiceManager.SAVE_TYPE.SOM_Data);
        Frames(2);
        // Loading before anything has been saved leaves the callback value unset, even after two
        // frames.
        Assert.Null(loaded);
        cloud.SaveToCloud("7,WORKING,35:", GooglePlayServiceManager.SAVE_TYPE.SOM_Data);
        cloud.LoadFromCloud(data => loaded = data, GooglePlayServiceManager.SAVE_TYPE.SOM_Data);
        Frames(2);
        Assert.Equal("7,WORKING,35:", loaded);
    }
}
