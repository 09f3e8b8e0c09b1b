/*
 * Drives the menu scene with host commands and checks its snapshots along with the saved
 * PlayerPrefs. Tests wait briefly, click handlers by name, and compare the snapshot before the
 * last header with the last one. Money, price, lock and choice lines show what each purchase or
 * browse did. Some tests go on into the match, or leave it, to see what carries across scenes and
 * what the host does on exit.
 */
using UnityEngine;
using Xunit;
using static Play;

// The menu, scene 0.
public class MenuTests
{
    [Fact]
    public void MoneyAndTheShownCharactersPrice()
    {
        // Money starts at 0. Man1's skin costs 500 and Man2 as a character costs 1500; the skin-2
        // button is disabled and no lock or buy button shows for Man1.
        string output = Run("wait 0.1", "show", "click MenuController ChangeSkinP1Right", "wait 0.1", "show");
        string first = output.Substring(0, output.LastIndexOf("scene "));
        Assert.Equal("MoneyTXT | text \"YOUR MONEY 0$\"", Line(first, "MoneyTXT"));
        Assert.Equal("PriceTXT | text \"SKIN PRICE 500$\"", Line(first, "PriceTXT"));
        Assert.Equal("ButtonSkin2 | button not interactable", Line(first, "ButtonSkin2"));
        Assert.Null(Line(first, "lockedIMG"));
        Assert.Null(Line(first, "BuyButton"));

        string second = LastShow(output);
        Assert.Equal("PriceTXT | text \"CHAR PRICE 1500$\"", Line(second, "PriceTXT"));
        Assert.NotNull(Line(second, "lockedIMG"));
        Assert.Null(Line(second, "unlockedIMG"));
        Assert.NotNull(Line(second, "BuyButton"));
    }

    [Fact]
    public void BrowsingWrapsAtBothEnds()
    {
        // Going left from Man1 wraps to Man3, and going right from Man3 wraps back to Man1.
        string output = Run("wait 0.1", "click MenuController ChangeSkinP1Left", "wait 0.1", "show", "click MenuController ChangeSkinP1Right", "wait 0.1", "show");
        string left = output.Substring(0, output.LastIndexOf("scene "));
        Assert.StartsWith("Man3", Line(Section(left, "player"), "Man3"));
        Assert.Null(Line(Section(left, "player"), "Man1"));
        Assert.NotNull(Line(Section(LastShow(output), "player"), "Man1"));
        Assert.Null(Line(Section(LastShow(output), "player"), "Man3"));
    }

    [Fact]
    public void BuyCharTakesThePriceOnlyWhenMoneyIsEnough()
    {
        // BuyChar with no money changes nothing. After AddMoney it takes 1500 from 10000, leaving
        // 8500, saves BoughtMan2 and PlayerSkin 1, and the price line turns to Man2's 750 skin
        // price.
        string output = Run("wait 0.1", "click MenuController ChangeSkinP1Right", "wait 0.1", "click MenuController BuyChar", "wait 0.1", "show",
            "click MenuController AddMoney", "click MenuController BuyChar", "wait 0.1", "show");
        string poor = output.Substring(0, output.LastIndexOf("scene "));
        Assert.Equal("MoneyTXT | text \"YOUR MONEY 0$\"", Line(poor, "MoneyTXT"));
        Assert.Equal("PriceTXT | text \"CHAR PRICE 1500$\"", Line(poor, "PriceTXT"));

        string rich = LastShow(output);
        Assert.Equal("MoneyTXT | text \"YOUR MONEY 8500$\"", Line(rich, "MoneyTXT"));
        Assert.Equal("PriceTXT | text \"SKIN PRICE 750$\"", Line(rich, "PriceTXT"));
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtMan2"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerSkin"));
    }

    [Fact]
    public void BuySkinTakesHalfThePriceAndUnlocksSkin2()
    {
        // BuySkin on Man1 takes its 500 skin price from 10000, enables skin 2 and hides the buy
        // button.
        string output = Run("wait 0.1", "click MenuController AddMoney", "click MenuController BuySkin", "wait 0.1", "show");
        Assert.Equal("MoneyTXT | text \"YOUR MONEY 9500$\"", Line(output, "MoneyTXT"));
        Assert.Equal("ButtonSkin2 | button", Line(output, "ButtonSkin2"));
        Assert.Null(Line(output, "BuySkinButton"));
    }

    [Fact]
    public void TheChosenSkinIsShownAndCarriedIntoTheMatch()
    {
        // Man2 with skin 2, bought and chosen in the menu, is shown there and reappears on the
        // spawned player.
        string output = Run(With(new[] { "wait 0.1", "click MenuController AddMoney", "click MenuController ChangeSkinP1Right", "click MenuController BuyChar",
            "click MenuController BuySkin", "click MenuController Skin2Choose", "wait 0.1", "show" }, "click MenuController LoadLevelSingle", "wait 1", "show"));
        string menu = output.Substring(0, output.LastIndexOf("scene "));
        Assert.Contains("material Man2Skin2 shown", Line(menu, "Man2"));
        string match = LastShow(output);
        // The line after Player(Clone) is the body's line, which carries the material.
        Assert.Contains("material Man2Skin2 shown", match.Substring(match.IndexOf("Player(Clone)")).Split('\n')[1]);
    }

    [Fact]
    public void TheTwoPickersStepTheirOwnFigures()
    {
        // Each picker moves its own figure: player1 goes right to Man2, player2 wraps left to
        // Man3, and these are saved as 1 and 2.
        string output = Run("wait 0.1", "click MenuController GoToMultiplayerMode", "click MenuController Change1SkinP1Right", "click MenuController Change2SkinP1Left", "wait 0.1", "show");
        string show = LastShow(output);
        string player1 = show.Substring(show.IndexOf("  player1"), show.IndexOf("  player2") - show.IndexOf("  player1"));
        string player2 = show.Substring(show.IndexOf("  player2"));
        Assert.NotNull(Line(player1, "Man2"));
        Assert.Null(Line(player1, "Man1"));
        Assert.StartsWith("Man3", Line(player2, "Man3"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player1Skin"));
        Assert.Equal(2, PlayerPrefs.GetInt("Player2Skin"));
    }

    [Fact]
    public void LoadLevelSingleAndMultiStoreTheModeAndLoadTheMatch()
    {
        // At 0.5 seconds the menu is still shown, and by 1.1 seconds the Game scene is up; the
        // mode is stored, but MyScore is not created.
        string output = Run("wait 0.1", "click MenuController LoadLevelMulti", "wait 0.5", "show", "wait 0.6", "show");
        Assert.StartsWith("scene 0", output.Substring(output.IndexOf("scene ")));
        Assert.StartsWith("scene 1 \"Game\"", LastShow(output));
        Assert.Equal((int)GameMode.TwoPlayer, PlayerPrefs.GetInt("SinglePlayer"));
        Assert.False(PlayerPrefs.HasKey("MyScore"));

        Run("wait 0.1", "click MenuController LoadLevelSingle", "wait 0.2");
        Assert.Equal((int)GameMode.OnePlayer, PlayerPrefs.GetInt("SinglePlayer"));
    }

    [Fact]
    public void LinksOpenAndTheSocialButtonsShowAndHide()
    {
        // StartAnim toggles the Social animator between Start and End. Facebook stays visible
        // until the closing animation has run for 1.1 seconds, and Hide clears both flags.
        string output = Run("click MenuController VK", "click MenuController YouTube", "wait 0.1",
            "click RoflanSocialKostul StartAnim", "wait 0.1", "show", "click RoflanSocialKostul StartAnim", "wait 0.5", "show", "wait 0.6", "show",
            "click RoflanSocialKostul StartAnim", "click RoflanSocialKostul Hide", "wait 0.1", "show");
        Assert.Contains("open URL https://vk.com/examplestudio", output);
        Assert.Contains("open URL https://www.youtube.com/channel/", output);
        // shows[0] is the text printed before the first snapshot.
        string[] shows = output.Split("scene 0");
        Assert.Equal("Social | animator Start=1 End=0", Line(shows[1], "Social"));
        Assert.NotNull(Line(shows[1], "Facebook"));
        Assert.Equal("Social | animator Start=0 End=1", Line(shows[2], "Social"));
        Assert.NotNull(Line(shows[2], "Facebook"));
        Assert.Equal("Social | animator Start=0 End=0", Line(shows[3], "Social"));
        Assert.Null(Line(shows[3], "Facebook"));
        Assert.Equal("Social | animator Start=0 End=0", Line(shows[4], "Social"));
        Assert.Null(Line(shows[4], "Facebook"));
    }

    [Fact]
    public void SoundTogglesAndOneMusicObjectLivesOn()
    {
        // Volume is checked directly on AudioListener after a menu-only run.
        Run("click AudioOpt DisableSound");
        Assert.Equal(0, AudioListener.volume);
        // Muting carries into the match header. EnableSound then restores volume 1 back in the
        // menu, where only one AudioOpt exists.
        string output = Run(With(Match(), "click AudioOpt DisableSound", "wait 0.1", "show", "click AudioOpt EnableSound", "click GameController ExitToMenu", "wait 0.5", "show"));
        Assert.Contains("scene 1 \"Game\", timeScale 1.25, volume 0", output);
        Assert.StartsWith("scene 0 \"Menu\"", LastShow(output));
        Assert.EndsWith("volume 1", LastShow(output).Split('\n')[0]);
        Assert.Equal(1, Count(LastShow(output), "AudioOpt"));
    }

    [Fact]
    public void TheMenuAsksForAnInterstitialAfterAMatch()
    {
        // Coming back from a match asks once for an interstitial and clears ShowAdd, so a later
        // run asks nothing.
        string output = Run(With(Match(), "click GameController ExitToMenu", "wait 0.5"));
        Assert.Equal(1, Count(output, "AdMob: no interstitial is loaded"));
        Assert.Equal(0, PlayerPrefs.GetInt("ShowAdd"));
        Assert.DoesNotContain("no interstitial", Run("wait 0.5"));
    }

    [Fact]
    public void ExitEndsTheHost()
    {
        Run("wait 0.1");
        // Host.Run returns false once Exit is clicked.
        Assert.False(Host.Run("click MenuController Exit"));
    }

    [Fact]
    public void TheFigureTurnsAndTheContextMenuSetsMoney()
    {
        // AddMoney brings the money to 10000 and ClearMoney to 0; by 0.2 seconds the figure has
        // turned to -30 on y.
        string output = Run("click MenuController AddMoney", "wait 0.2", "show", "click MenuController ClearMoney", "wait 0.1", "show");
        Assert.Equal("player rot (0, -30, 0)", Line(output.Substring(0, output.LastIndexOf("scene ")), "player"));
        Assert.Contains("YOUR MONEY 10000$", output);
        Assert.Equal("MoneyTXT | text \"YOUR MONEY 0$\"", Line(output, "MoneyTXT"));
    }
}
