/*
 * Checks the book and option popups through HostRun command scripts on a saved game. Saved seeds
 * SOM_DATA and USER_DATA directly, with an 80-entry myBookInfo list that is true only at the given
 * indices. The tests cover paging and details in the book, sound and language settings kept across
 * a second Run of the same host, the credits secret, and loading soms from a save file in the
 * host's folder.
 */
using System.IO;
using System.Linq;
using Xunit;

public class BookOptionTests
{
    /// <summary>A saved game whose book marks the given soms.</summary>
    static HostRun Saved(string soms, params int[] book) => new HostRun().Seed("SOM_DATA", soms).Seed("USER_DATA",
        "{\"totalmadesom\":10,\"tutorial\":3,\"myBookInfo\":[" + string.Join(",", Enumerable.Range(0, 80).Select(i => book.Contains(i) ? "true" : "false")) + "]}");

    [Fact]
    public void BookPagesShowFoundSomsAndTheirDetails()
    {
        // ShowPopupBook is sent twice, yet only one Popup_Book is expected open.
        string[] screens = HostRun.Screens(Saved("1,WORKING,30:2,WORKING,30:2,WORKING,30:", 2, 9).Run(
            "send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5", "send Scene_Basket ShowPopupBook", "send Scene_Basket ShowPopupBook",
            "wait 1", "send Cell_OneBook#1 ShowDetail", "send Cell_OneBook#2 ShowDetail", "send Popup_Book ShowPreviousPage", "screen",
            "send Popup_Book ShowNextPage", "send Popup_Book ShowNextPage", "send Popup_Book ShowNextPage", "send Popup_Book ShowNextPage", "screen",
            "send Popup_Book ClickClose", "wait 1", "send Scene_Basket ShowPopupBook", "wait 1", "screen"));
        Assert.Contains("popups: Popup_Book\n", screens[0]);
        Assert.Contains("label_page: 1 of 4", screens[0]);
        Assert.Contains("book_som0 [1@256]", screens[0]);
        Assert.Contains("book_som1 [2@256]", screens[0]);
        Assert.Contains("book_lock2 [lock]", screens[0]);
        Assert.Contains("label_index: No.2", screens[0]);
        Assert.Contains("label_name: 새싹 솜", screens[0]);
        Assert.Contains("label_hp: 220", screens[0]);
        Assert.Contains("label_poop_value: 4\n/5sec", screens[0]);
        Assert.Contains("label_haveNum: 2", screens[0]);
        Assert.Contains("label_note: 새싹 향이 나는 2단계 솜이에요.", screens[0]);
        // The sounds end in two errors, matching the press on locked cell #2 and the step back
        // from page 1.
        Assert.Contains("se_base_btn se_base_btn se_btn_error se_btn_error", screens[0]);
        Assert.Contains("label_page: 4 of 4", screens[1]);
        // Three of the four next-page presses move from page 1 to page 4; the fourth, past the
        // last page, plays the error sound.
        Assert.Contains("sounds: se_base_btn se_base_btn se_base_btn se_btn_error", screens[1]);
        // Closing the book and opening it again starts it back at page 1.
        Assert.Contains("label_page: 1 of 4", screens[2]);
    }

    [Fact]
    public void SoundTogglesAndLanguageSurviveTheNextRun()
    {
        HostRun host = Saved("1,WORKING,30:");
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "wait 0.1", "send Scene_Tree ShowOption", "wait 1",
            "send Popup_Option ClickMusic", "send Popup_Option ClickSFX", "send Popup_Option ClickSFX", "pick UIPopupList English", "screen",
            "send Popup_Option ClickClose", "wait 1", "send Scene_Tree ShowPopupBook", "wait 1", "screen", "focus false"));
        // One music press turns music off (BGM=0), and two SFX presses turn effects off and on
        // again (FX=1).
        Assert.Contains("music: bgm_main BGM=0 FX=1", screens[0]);
        Assert.Contains("sprite_music [option_toggle_off]", screens[0]);
        Assert.Contains("sprite_sfx [option_toggle_on]", screens[0]);
        // After picking English, the book's name label is in English.
        Assert.Contains("label_name: Seed Som", screens[1]);

        // A second Run of the same host must show the loading label and keep music off, on the
        // intro and in the option popup.
        string[] next = HostRun.Screens(host.Run("wait 1.8", "screen", "wait 1", "send Scene_Tree ShowOption", "wait 1", "screen"));
        Assert.Contains("music: bgm_main BGM=0 FX=1", next[0]);
        Assert.Contains("label_loading: Ready!", next[0]);
        Assert.Contains("sprite_music [option_toggle_off]", next[1]);
    }

    [Fact]
    public void CreditsAndTheSecretAfterElevenPresses()
    {
        // Ten presses are made before the first capture, where the secret shows with no alpha. The
        // eleventh press is expected to give it alpha 0.49 a second later.
        string[] screens = HostRun.Screens(Saved("1,WORKING,30:").Run(new[] { "send Scene_Intro GotoTreeScene", "wait 0.1", "send Scene_Tree ShowOption",
            "wait 1", "send Popup_Option ShowCredit" }.Concat(Enumerable.Repeat("send Popup_Option ClickProduction", 10))
            .Concat(new[] { "wait 1", "screen", "send Popup_Option ClickProduction", "wait 1", "screen", "send Popup_Option CloseCredit", "screen" }).ToArray()));
        Assert.Contains("label_credit: Credits", screens[0]);
        Assert.Contains("obj_scret [secret]\n", screens[0]);
        Assert.DoesNotContain("sprite_music", screens[0]);
        Assert.Contains("obj_scret [secret] alpha 0.49", screens[1]);
        // Closing the credits brings back the option controls.
        Assert.Contains("sprite_music [", screens[2]);
        Assert.DoesNotContain("label_credit", screens[2]);
    }

    [Fact]
    public void CloudSomsTakeTheBasketsPlaceOnceSignedIn()
    {
        HostRun host = Saved("1,WORKING,30:2,WORKING,30:2,WORKING,30:");
        // The save file in the host's folder holds a level 5 and a level 6, the level 6 recovering
        // with 100.
        File.WriteAllText(Path.Combine(host.Folder, "som_save_data.save"), "5,WORKING,30:6,RECOVER,100:");
        string[] screens = HostRun.Screens(host.Run("send Scene_Intro GotoTreeScene", "send Scene_Tree GoToBasket", "wait 0.5",
            "send Scene_Basket ShowOption", "wait 1", "send Popup_Option LoadDataFromCloud", "wait 1", "screen",
            "send Popup_Option LoadDataFromCloud", "wait 1", "send Scene_Basket ShowPopupAdventureSelect", "screen", "key escape", "wait 1", "screen"));
        // The first LoadDataFromCloud keeps the basket's three soms with the option popup open.
        // Only after the second press are the file's two soms in the basket.
        Assert.Contains("label_som_capacity: 3/10", screens[0]);
        Assert.Contains("popups: Popup_Option", screens[0]);
        Assert.StartsWith("Scene_Basket", screens[1]);
        Assert.Contains("label_som_capacity: 2/10", screens[1]);
        Assert.Contains("sprite_char [5]", screens[1]);
        Assert.Contains("sprite_char [6]", screens[1]);
        // The 100 of recovery, less the seconds these steps take, is expected to read between 1:30
        // and 1:49.
        Assert.Matches("label_recover: 1:[34][0-9]", screens[1]);
        Assert.Contains("label_som_capacity: 2/10", screens[2]);
    }
}
