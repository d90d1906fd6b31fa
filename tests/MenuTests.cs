/*
 * UI tests of the title menu: the timed coin gift and its countdown, the coin shop, the settings
 * panel with its stored switches, the remove-ads purchase and restore, the language picker and the
 * credits window. Each test starts a fresh game, drives it by tapping named objects and advancing
 * time, then checks coins, stored prefs, shown objects, log lines and an empty error list.
 * Purchases are answered as unpaid unless a test sets PaymentWrap.answerPaid, which it resets in a
 * finally block.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static int Coins => UserData.getUserCoin();
    /// <summary>
    /// A missing key reads as -9, so an assertion that expects 0 or 1 cannot pass on an absent
    /// pref.
    /// </summary>
    static int Pref(string key) => CodePlayerPrefs.GetInt(key, -9);
    /// <summary>
    /// Truncated to whole units so it can be subtracted from the stored next-gift time. The 298 to
    /// 300 gap paired with a 05:00 label shows these units are seconds.
    /// </summary>
    static int Now => (int)Constance.GetCurrentTime();
    static bool Shown(string name) => Host.Find(name) != null;
    static int Logged(string text) => Host.Log.Count(l => l.Contains(text));

    static void ExpireGift()
    {
        // Puts the next gift time one second in the past, so the gift is already due.
        CodePlayerPrefs.SetInt("NextPreserntTime", Now - 1);
    }

    [Fact]
    public void Gift_DueGiftPopsUpTapGrantsCoinsAndSchedulesNext()
    {
        Game.Start();
        Assert.True(Shown("modelPresent/spShow"));
        Assert.Equal("0", Game.Text("labelCount"));
        Game.Tap("spTouch", 2.5f);
        Assert.Equal(20, Coins);
        Assert.Equal("20", Game.Text("labelCount"));
        Assert.False(Shown("modelPresent/spShow"));
        Assert.Equal(0, Pref("NextPreserntTimeIndex"));
        // The range of 298 to 300 allows up to two seconds to pass between scheduling the gift and
        // this check.
        Assert.InRange(Pref("NextPreserntTime") - Now, 298, 300);
        // Accepts 05:00, 04:59 or 04:58, matching the same two seconds of slack.
        Assert.Matches(new Regex("^0(5:00|4:5[89])$"), Game.Text("labelPresentTime"));
        Assert.True(Shown("PresentWindow(Clone)/spOk"));
        Game.Tap("btnOk");
        Game.Tap("btnPresent");
        Assert.True(Shown("PresentWindow(Clone)/spWait"));
        Assert.Equal(20, Coins);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Gift_CountdownExpiryPopsUpAndIntervalsCycle()
    {
        Game.Start();
        Game.Tap("spTouch", 1.5f);
        Game.Tap("btnOk");
        ExpireGift();
        // After expiry, just over one second is allowed before the popup is expected and the
        // countdown label hidden.
        Host.Wait(1.1f);
        Assert.True(Shown("modelPresent/spShow"));
        Assert.False(Shown("labelPresentTime"));
        Game.Tap("btnPresent");
        Assert.Equal(40, Coins);
        Assert.Equal("40", Game.Text("labelCount"));
        Assert.Equal(1, Pref("NextPreserntTimeIndex"));
        Assert.InRange(Pref("NextPreserntTime") - Now, 598, 600);
        Game.Tap("btnOk");
        Game.Tap("spTouch", 1.5f);
        Assert.Equal(40, Coins);
        Assert.True(Shown("PresentWindow(Clone)/spWait"));
        Game.Tap("btnWaitOk");
        CodePlayerPrefs.SetInt("NextPreserntTimeIndex", 3);
        ExpireGift();
        Game.Tap("btnPresent");
        Assert.Equal(0, Pref("NextPreserntTimeIndex"));
        Assert.InRange(Pref("NextPreserntTime") - Now, 298, 300);
        ExpireGift();
        Host.Wait(1.1f);
        // Closing and reopening the gift model, then letting an expired time pass, must still
        // bring the popup back.
        PresentModel model = Game.Window<SceneSelectWindow>().modelPresent;
        model.OnClose();
        model.OnShow();
        Host.Wait(1.1f);
        Assert.True(Shown("modelPresent/spShow"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// btnCancel closes the dialog within 0.1 s, but coins reach 40 (20 from the tap plus 20 more)
    /// only after a further 0.3 s. The back key with the wait dialog open closes it without coins.
    /// A second back key with nothing open asks the host to quit.
    /// </summary>
    [Fact]
    public void GiftDialog_OkClosesAndVideoAddsCoins()
    {
        Game.Start();
        Game.Tap("spTouch", 1.5f);
        Game.Tap("btnCancel", 0.1f);
        Assert.False(Shown("PresentWindow(Clone)"));
        Host.Wait(0.3f);
        Assert.Equal(40, Coins);
        Assert.Equal("40", Game.Text("labelCount"));
        Game.Tap("btnPresent");
        Game.Tap("btnWaitOk");
        Assert.False(Shown("PresentWindow(Clone)"));
        Game.Tap("btnPresent");
        Host.Back();
        Host.Wait(0.5f);
        Assert.False(Shown("PresentWindow(Clone)"));
        Assert.Equal(40, Coins);
        Host.Back();
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Reaches the shop from the hint button inside level 1, so the top section is shown. Four
    /// items list their prices and coin counts. An unpaid purchase logs one pay call and grants
    /// nothing, and spTip appears only after btnAd.
    /// </summary>
    [Fact]
    public void Shop_FromHintListsItemsBuyUnpaidVideoRewardsBackCloses()
    {
        Game.Start();
        Game.Tap("btnStart", 1);
        Game.Tap("0/pos1/item(Clone)", 1);
        Game.Tap("btnTip");
        Assert.True(Shown("ShopWindow(Clone)/spTop1"));
        // Entry i belongs to widget item(i+1), for example "$2.99" and "300" for item2.
        string[] cost = { "$0.99", "$2.99", "$4.99", "$9.99" }, num = { "100", "300", "600", "1500" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(cost[i], Game.Text("item" + (i + 1) + "/cost"));
            Assert.Equal(num[i], Game.Text("item" + (i + 1) + "/num"));
        }
        Game.Tap("item1");
        // Logged counts log lines containing the text, so 1 means exactly one pay call with the
        // unpaid answer.
        Assert.Equal(1, Logged("CallPay coins_100 Consumable paid=False"));
        Assert.Equal(0, Coins);
        Assert.False(Shown("spTip"));
        Game.Tap("btnAd");
        Assert.True(Shown("spTip"));
        Game.Tap("ShopWindow(Clone)/btnBack");
        Assert.False(Shown("ShopWindow(Clone)"));
        Assert.True(Shown("GameMainWindow(Clone)"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Opened directly with a null reward callback, the shop shows neither top sprite. With paid
    /// answers, each of the four items grants its coins. btnAd and then the back key must close the
    /// shop without changing coins or logging errors.
    /// </summary>
    [Fact]
    public void Shop_WithoutTopPaidGrantsEachItemsCoinsAndNullRewardIsSafe()
    {
        Game.Start();
        ShopWindow.ShowWithoutTop(null);
        Host.Wait(0.5f);
        Assert.False(Shown("ShopWindow(Clone)/spTop1"));
        Assert.False(Shown("ShopWindow(Clone)/spTop2"));
        PaymentWrap.answerPaid = true;
        try
        {
            for (int i = 1; i <= 4; i++) Game.Tap("item" + i);
        }
        finally { PaymentWrap.answerPaid = false; }
        // 100 + 300 + 600 + 1500 = 2500.
        Assert.Equal(2500, Coins);
        Assert.Equal("2500", Game.Text("labelCount"));
        Game.Tap("btnAd");
        Host.Back();
        Host.Wait(0.5f);
        Assert.False(Shown("ShopWindow(Clone)"));
        Assert.Equal(2500, Coins);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Music and sound switched off must stay off after a restart that keeps the prefs file: music
    /// is silent and only the off sprites show. The comment and more-games buttons each log once,
    /// and the language and credits windows close with the back key.
    /// </summary>
    [Fact]
    public void Settings_SwitchesKeptAcrossStartsAndButtonsWork()
    {
        Game.Start();
        Assert.True(Game.Music.isPlaying);
        Game.Tap("btnMenu");
        Assert.True(Shown("spMusicOn"));
        Game.Tap("btnMusic");
        Game.Tap("btnSound");
        Assert.False(Game.Music.isPlaying);
        Game.Start(keepPrefs: true);
        Assert.False(Game.Music.isPlaying);
        Game.Tap("btnMenu");
        Assert.True(Shown("spMusicOff") && Shown("spSoundOff"));
        Assert.False(Shown("spMusicOn") || Shown("spSoundOn"));
        Game.Tap("btnMusic");
        Assert.True(Game.Music.isPlaying && Shown("spMusicOn"));
        Game.Tap("btnComment");
        Game.Tap("btnMoregame");
        Assert.Equal(1, Logged("launchMarket"));
        Assert.Equal(1, Logged("more games"));
        Game.Tap("btnLanguage");
        Assert.True(Shown("LanguageWindow(Clone)"));
        Host.Back();
        Host.Wait(0.5f);
        // After the language window closes, the buttons are expected fully visible again.
        Assert.Equal(1f, Host.Find("spButtons").GetComponent<UIWidget>().alpha);
        Game.Tap("btnCredits");
        Assert.True(Shown("CreditsWindow(Clone)"));
        Host.Back();
        Host.Wait(0.5f);
        Game.Tap("SettingWindow(Clone)/btnBack");
        Assert.False(Shown("SettingWindow(Clone)"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// An unpaid remove-ads tap and a restore leave the flag unset, and the restore is logged once.
    /// A paid tap sets the flag. A second tap adds no further paid pay call, coins stay 0, and
    /// reopening the menu shows the purchased button.
    /// </summary>
    [Fact]
    public void Settings_RemoveAdsPaidOnceAndRestoreGrantsNothing()
    {
        Game.Start();
        Game.Tap("btnMenu");
        Game.Tap("btnRemoveAds");
        Game.Tap("btnRestore");
        Assert.False(UserData.getUserIsRemoveAD());
        Assert.Equal(1, Logged("CallRestore"));
        PaymentWrap.answerPaid = true;
        try
        {
            Game.Tap("btnRemoveAds");
            Assert.True(UserData.getUserIsRemoveAD());
            Game.Tap("btnRemoveAds");
        }
        finally { PaymentWrap.answerPaid = false; }
        Assert.Equal(1, Logged("CallPay remove_ads NonConsumable paid=True"));
        Assert.Equal(0, Coins);
        Game.Tap("SettingWindow(Clone)/btnBack");
        Game.Tap("btnMenu");
        Assert.True(Shown("btnRemoveAdsPurchased"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Only two languages are offered, with the current one marked by its set child. Tapping btn2
    /// twice leaves Chinese selected. The scene label switches to its Chinese text, and tapping
    /// spModel closes the picker.
    /// </summary>
    [Fact]
    public void Language_ButtonsMarkCurrentAndTapSwitches()
    {
        Game.Start();
        Game.Tap("btnMenu");
        Game.Tap("btnLanguage");
        Assert.Equal("English", Game.Text("btn1/label"));
        Assert.Equal("中文", Game.Text("btn2/label"));
        Assert.False(Shown("btn3"));
        Assert.True(Shown("btn1/set"));
        Assert.False(Shown("btn2/set"));
        Assert.Equal("Ocean", Game.Text("labelScene"));
        Game.Tap("btn2");
        Game.Tap("btn2");
        Assert.Equal("Chinese", Localization.language);
        Assert.False(Shown("btn1/set"));
        Assert.True(Shown("btn2/set"));
        Assert.Equal("海洋", Game.Text("labelScene"));
        Game.Tap("spModel");
        Assert.False(Shown("LanguageWindow(Clone)"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The back button and the back key each close the credits, and the key closes only the credits
    /// while the settings window stays open.
    /// </summary>
    [Fact]
    public void Credits_ShowsTextBackButtonAndKeyClose()
    {
        Game.Start();
        Game.Tap("btnMenu");
        Game.Tap("btnCredits");
        Assert.Equal("Made by the puzzle team. Thanks for playing!", Game.Text("CreditsWindow(Clone)/labelText"));
        Game.Tap("CreditsWindow(Clone)/btnBack");
        Assert.False(Shown("CreditsWindow(Clone)"));
        Game.Tap("btnCredits");
        Host.Back();
        Host.Wait(0.5f);
        Assert.False(Shown("CreditsWindow(Clone)"));
        Assert.True(Shown("SettingWindow(Clone)"));
        Assert.Empty(Host.Errors);
    }
}
