/*
 * Drives the local match with scripted host commands and checks the text snapshots it prints. Most
 * tests start from Match(), add steps with With, pass the list to Run, then split the output on
 * the "scene 1" header or take the last snapshot with LastShow. Line, After, Section and Count
 * pick out single objects from those snapshots. Kill supplies a series of deaths, each followed by
 * a pause that outlasts the round reload. Some checks also read PlayerPrefs or the static
 * controller instances after the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The local match, scene 1, reached from the menu.
public class MatchTests
{
    /// <summary>
    /// Builds the commands for the given number of deaths: each is a touch of the fighter's
    /// DeathDetector child by the named collider, then a 3.5 second wait. For example,
    /// Kill("Bot(Clone)", 2) gives touch, wait, touch, wait. The wait is longer than the 2.62 and
    /// 3.42 seconds at which ADeathScoresForTheOtherSideAndReloadsTheRound sees the banner and then
    /// the next level, so each death lands in a fresh round.
    /// </summary>
    static string[] Kill(string fighter, int times, string collider = "Death")
    {
        // Repeat reuses one two-element array, and SelectMany flattens the copies in order; times
        // of zero gives an empty array.
        return Enumerable.Repeat(new[] { "touch " + fighter + "/DeathDetector " + collider, "wait 3.5" }, times).SelectMany(c => c).ToArray();
    }

    [Fact]
    public void OnePlayerRoundSetUp()
    {
        string output = Run(With(Match(), "show"));
        string show = LastShow(output);
        Assert.StartsWith("scene 1 \"Game\", timeScale 1.25", show);
        // With no choice made in the menu, player one starts at x = -5 as Man1 with skin 1, and
        // the bot gets some Man body.
        Assert.StartsWith("Man1 pos (-5, 0, 0) | material Man1Skin1 shown", After(show, "Player(Clone)"));
        Assert.StartsWith("Man", After(show, "Bot(Clone)"));
        // The first round shows Level2, not Level1.
        Assert.NotNull(Line(show, "Level2"));
        Assert.Null(Line(show, "Level1"));
        Assert.NotNull(Line(show, "SinglePlayerContr"));
        Assert.NotNull(Line(show, "localControls"));
        Assert.Null(Line(show, "MultiplayerContr"));
        Assert.Null(Line(show, "Player2(Clone)"));
        // b3 is present at round start; the run below shows it gone after one bot death and its
        // pause.
        Assert.NotNull(Line(show, "b3"));

        // timeScale is first forced to 0.5 so that ResumeTime's return to 1.25 is a visible
        // change.
        Time.timeScale = 0.5f;
        Host.Run("click Tutorial ResumeTime");
        Assert.Equal(1.25f, Time.timeScale);
        Assert.Null(Line(LastShow(Run(With(Match(), With(Kill("Bot(Clone)", 1), "show")))), "b3"));
    }

    [Fact]
    public void TwoPlayerRoundSetUp()
    {
        // The bodies are those picked in the menu's two-player canvas.
        string show = LastShow(Run(With(new[] { "wait 0.1", "click MenuController GoToMultiplayerMode", "click MenuController Change1SkinP1Right",
            "click MenuController Change2SkinP1Left" }, With(Match("LoadLevelMulti"), "show"))));
        string skin1 = After(show, "Player(Clone)");
        string skin2 = After(show, "Player2(Clone)");
        Assert.StartsWith("Man2 ", skin1);
        Assert.StartsWith("Man3 ", skin2);
        Assert.NotEqual(skin1.Contains("Skin1"), skin2.Contains("Skin1"));
        Assert.NotNull(Line(show, "MultiplayerContr"));
        Assert.NotNull(Line(show, "multiplayerControls"));
        Assert.Null(Line(show, "SinglePlayerContr"));
        Assert.Null(Line(show, "Bot(Clone)"));
        Assert.True(PlayerController.Instance.TwoPlayer);
    }

    [Fact]
    public void PlayerOneAimsFiresAndJumps()
    {
        // e held for half a second aims the hand, and releasing it fires one bullet with a muzzle
        // flash. w gives a jump only because Feet touched Ground first.
        string output = Run(With(Match(), "touch Player(Clone)/Feet Ground", "press e", "wait 0.5", "release e", "wait 0.02", "show",
            "press w", "wait 0.02", "release w", "show", "wait 1.3", "show"));
        // Splitting on the header drops the text before the first snapshot, so shows[0], shows[1]
        // and shows[2] follow the three show commands in order.
        string[] shows = output.Split("scene 1").Skip(1).ToArray();
        // The pattern -1[01]\d accepts z angles from -100 to -119.
        Assert.Matches(@"rot \(0, 0, -1[01]\d(\.\d+)?\)", Line(Section(shows[0], "Player(Clone)"), "Hand"));
        Assert.NotNull(Line(shows[0], "PlayerBullet(Clone)"));
        Assert.NotNull(Line(shows[0], "Muzzle"));
        // A jump sets an upward velocity of 16, and the jump button stays disabled until at least
        // 1.3 seconds later.
        Assert.Contains("velocity (0, 16, 0)", Line(shows[1], "Player(Clone)"));
        Assert.Equal("jump | button not interactable", Line(shows[1], "jump"));
        Assert.Equal("jump | button", Line(shows[2], "jump"));

        // Without the Feet touch, w leaves the velocity at zero. Holding the on-screen Shoot
        // pointer for 0.3 seconds aims further, to -120 through -129, and fires.
        string grounded = Run(With(Match(), "press w", "wait 0.02", "show", "pointer Shoot down", "wait 0.3", "pointer Shoot up", "wait 0.02", "show"));
        // The text before the last header holds only the first snapshot of this run.
        Assert.Contains("velocity (0, 0, 0)", Line(grounded.Substring(0, grounded.LastIndexOf("scene ")), "Player(Clone)"));
        Assert.Matches(@"rot \(0, 0, -12\d(\.\d+)?\)", Line(Section(LastShow(grounded), "Player(Clone)"), "Hand"));
        Assert.NotNull(Line(LastShow(grounded), "PlayerBullet(Clone)"));
    }

    [Fact]
    public void PlayerTwoAimsFiresAndJumps()
    {
        // Player two aims with o, jumps with i and also fires through the Shoot2 pointer.
        string output = Run(With(Match("LoadLevelMulti"), "touch Player2(Clone)/Feet Ground", "press o", "wait 0.5", "release o", "wait 0.02", "show",
            "press i", "wait 0.02", "pointer Shoot2 down", "wait 0.2", "pointer Shoot2 up", "wait 0.02", "show"));
        string first = output.Substring(0, output.LastIndexOf("scene "));
        // Player two's hand angle is given as (10 to 29, -90, -90) rather than on z alone.
        Assert.Matches(@"rot \([12]\d(\.\d+)?, -90, -90\)", Line(Section(first, "Player2(Clone)"), "Hand"));
        // One bullet exists after the key release, and two after the pointer shot.
        Assert.Equal(1, Count(first, "PlayerBullet2(Clone)"));
        string last = LastShow(output);
        Assert.Contains("velocity (0, 16, 0)", Line(last, "Player2(Clone)"));
        Assert.Equal("jump2 | button not interactable", Line(last, "jump2"));
        Assert.Equal(2, Count(last, "PlayerBullet2(Clone)"));
    }

    [Fact]
    public void BulletsFlyPushTheFighterTheyHitAndVanish()
    {
        string output = Run(With(Match(), "press e", "wait 0.02", "release e", "wait 0.02", "show", "wait 0.02", "show",
            "touch PlayerBullet(Clone) Bot(Clone)", "wait 0.02", "show"));
        string[] shows = output.Split("scene 1").Skip(1).ToArray();
        // Two snapshots taken 0.02 seconds apart must differ on the bullet line, which shows that
        // the bullet moves.
        Assert.NotEqual(Line(shows[0], "PlayerBullet(Clone)"), Line(shows[1], "PlayerBullet(Clone)"));
        // A player bullet hitting the bot pushes it +3 on x, spawns bloodHit and removes the
        // bullet.
        Assert.Contains("velocity (3, 0, 0)", Line(shows[2], "Bot(Clone)"));
        Assert.NotNull(Line(shows[2], "bloodHit"));
        Assert.Null(Line(shows[2], "PlayerBullet(Clone)"));

        // When the player touches the bot before firing, the push comes out as -3 instead.
        string reversed = LastShow(Run(With(Match(), "touch Player(Clone) Bot(Clone)", "press e", "wait 0.02", "release e", "wait 0.02",
            "touch PlayerBullet(Clone) Bot(Clone)", "wait 0.02", "show")));
        Assert.Contains("velocity (-3, 0, 0)", Line(reversed, "Bot(Clone)"));
        // A player-two bullet hitting player one, fired while the two touch, pushes +3.
        string reversed2 = LastShow(Run(With(Match("LoadLevelMulti"), "touch Player2(Clone) Player(Clone)", "press o", "wait 0.02", "release o", "wait 0.02",
            "touch PlayerBullet2(Clone) Player(Clone)", "wait 0.02", "show")));
        Assert.Contains("velocity (3, 0, 0)", Line(reversed2, "Player(Clone)"));

        // Two bullets are fired; the one touching Ground is removed at once, and the other is gone
        // 4 seconds later.
        string scenery = Run(With(Match(), "press e", "wait 0.02", "release e", "wait 0.02", "press e", "wait 0.02", "release e", "wait 0.02",
            "touch PlayerBullet(Clone) Ground", "wait 0.02", "show", "wait 4", "show"));
        Assert.Equal(1, Count(scenery.Substring(0, scenery.LastIndexOf("scene ")), "PlayerBullet(Clone)"));
        Assert.Equal(0, Count(LastShow(scenery), "PlayerBullet(Clone)"));
    }

    [Fact]
    public void EachHitPushesOnceToItsOwnersSide()
    {
        // The bot's bullet pushes the player left, once.
        string bot = LastShow(Run(With(Match(), "wait 0.5", "touch EnemyBullet(Clone) Player(Clone)", "wait 0.02", "show")));
        Assert.Contains("velocity (-3, 0, 0)", Line(bot, "Player(Clone)"));

        // Each player's bullet hits the other player, then player one's next bullet hits player
        // one. Each target ends with a single push of 3, and the self-hit bullet vanishes without
        // changing player one's -3.
        string show = LastShow(Run(With(Match("LoadLevelMulti"), "press e", "press o", "wait 0.02", "release e", "release o", "wait 0.02",
            "touch PlayerBullet(Clone) Player2(Clone)", "touch PlayerBullet2(Clone) Player(Clone)", "press e", "wait 0.02", "release e", "wait 0.02",
            "touch PlayerBullet(Clone) Player(Clone)", "wait 0.02", "show")));
        Assert.Contains("velocity (3, 0, 0)", Line(show, "Player2(Clone)"));
        Assert.Contains("velocity (-3, 0, 0)", Line(show, "Player(Clone)"));
        Assert.Null(Line(show, "PlayerBullet(Clone)"));
    }

    [Fact]
    public void ATiltedFighterRightsItself()
    {
        // Feet and Head touch Ground a second before the 30 degree turn. The tilt is still 30
        // right after the turn, and the rot field is gone 1.5 seconds later.
        string output = Run(With(Match(), "touch Player(Clone)/Feet Ground", "touch Player(Clone)/Head Ground", "wait 1",
            "turn Player(Clone) 30", "wait 0.02", "show", "wait 1.5", "show"));
        Assert.Matches(@"rot \(0, 0, 30\)", Line(output.Substring(0, output.LastIndexOf("scene ")), "Player(Clone)"));
        Assert.DoesNotContain("rot", Line(LastShow(output), "Player(Clone)"));
    }

    [Fact]
    public void TheBotFiresOnACooldownAndJumps()
    {
        // In two seconds on the ground the bot fires three or four times, jumps with an upward
        // velocity of 16 to 29, and aims with a negative second angle.
        string show = LastShow(Run(With(Match(), "touch Bot(Clone)/Feet Ground", "wait 2", "show")));
        int bullets = Count(show, "EnemyBullet(Clone)");
        Assert.InRange(bullets, 3, 4);
        Assert.Matches(@"velocity \(-?\d+(\.\d+)?, (1[6-9]|2\d)", Line(show, "Bot(Clone)"));
        Assert.Matches(@"rot \(\S+, -\d", Line(Section(show, "Bot(Clone)"), "Hand"));
    }

    [Fact]
    public void ADeathScoresForTheOtherSideAndReloadsTheRound()
    {
        // 0.02 seconds after the bot dies, time is slowed to 0.5 and MysCore shows 1. At 2.62
        // seconds "Player1 Scored!" is shown, and at 3.42 seconds Level3 is up and the banner has
        // gone.
        string output = Run(With(Match(), "touch Bot(Clone)/DeathDetector Death", "wait 0.02", "show", "wait 2.6", "show", "wait 0.8", "show"));
        string[] shows = output.Split("scene 1").Skip(1).ToArray();
        Assert.StartsWith(" \"Game\", timeScale 0.5", shows[0]);
        Assert.Equal("MysCore | text \"1\" | animator Start=0 End=0", Line(shows[0], "MysCore"));
        Assert.NotNull(Line(shows[1], "Player1 Scored!"));
        Assert.NotNull(Line(shows[2], "Level3"));
        Assert.Null(Line(shows[2], "Player1 Scored!"));

        // A TrainDeath touch on the player scores for the AI and breaks the body into pieces.
        string ai = LastShow(Run(With(Match(), "touch Player(Clone)/DeathDetector TrainDeath", "wait 2.6", "show")));
        Assert.NotNull(Line(ai, "AI Scored!"));
        Assert.NotNull(Line(ai, "piece1"));
        Assert.Equal("EnemyScore | text \"1\" | animator Start=0 End=0", Line(ai, "EnemyScore"));
    }

    [Fact]
    public void ScoringBranches()
    {
        // Two-player: the point goes to player 2.
        string two = LastShow(Run(With(Match("LoadLevelMulti"), "touch Player(Clone)/DeathDetector Death", "wait 2.6", "show")));
        Assert.NotNull(Line(two, "Player2 Scored!"));
        Assert.Null(Line(two, "AI Scored!"));
        string player2 = LastShow(Run(With(Match("LoadLevelMulti"), "touch Player2(Clone)/DeathDetector Death", "wait 2.6", "show")));
        Assert.NotNull(Line(player2, "Player1 Scored!"));

        // Train only breaks the fighter apart; a second death in the round scores nothing.
        string train = LastShow(Run(With(Match(), "touch Bot(Clone)/DeathDetector Train", "wait 0.1", "touch Player(Clone)/DeathDetector Death",
            "touch Bot(Clone)/DeathDetector Death", "wait 0.1", "show")));
        Assert.NotNull(Line(train, "piece1"));
        // The enemy's single point comes from the player's Death touch.
        Assert.Equal(1, PlayerPrefs.GetInt("EnemyScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("MyScore"));
    }

    [Fact]
    public void FivePointsEndTheMatchAndPayOnce()
    {
        // Five bot deaths end the match: victoryImage0 shows, 1000 is paid into PlayerMoney, and
        // the player object is removed.
        string show = LastShow(Run(With(Match(), With(Kill("Bot(Clone)", 5), "wait 1", "show"))));
        Assert.NotNull(Line(show, "victoryImage0"));
        Assert.Equal("GameOverMoneyTXT | text \"EARNED MONEY 1000$\"", Line(show, "GameOverMoneyTXT"));
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Null(Line(show, "Player(Clone)"));
    }

    [Fact]
    public void ALossPaysPerOwnPointAndTwoPlayersEarnNothing()
    {
        // Two points of its own before five enemy points: the loss pays 200, which is 100 for each
        // of the two points.
        string loss = LastShow(Run(With(Match(), With(Kill("Bot(Clone)", 2), With(Kill("Player(Clone)", 5), "wait 1", "show")))));
        Assert.NotNull(Line(loss, "victoryImage2"));
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerMoney"));

        // In two-player mode, five player-one deaths show victoryImage1 and pay nothing.
        string two = LastShow(Run(With(Match("LoadLevelMulti"), With(Kill("Player(Clone)", 5), "wait 1", "show"))));
        Assert.NotNull(Line(two, "victoryImage1"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerMoney"));
    }

    [Fact]
    public void TheRewardedVideoPaysOnlyWhenAnAdShows()
    {
        // No ad is ready here: however often it is pressed, the pay is not added again.
        string output = Run(With(Match(), With(Kill("Bot(Clone)", 5), "click GameController ShowReawrdVideo", "click GameController ShowReawrdVideo",
            "wait 0.5", "show", "wait 0.6", "show")));
        string first = output.Substring(0, output.LastIndexOf("scene "));
        // Only the header of the earlier snapshot is checked, and it has the volume muted while
        // the earned text and PlayerMoney stay at 1000; the last snapshot has volume back at 1.
        Assert.Contains("volume 0", first.Substring(first.LastIndexOf("scene ")));
        Assert.Equal("GameOverMoneyTXT | text \"EARNED MONEY 1000$\"", Line(first, "GameOverMoneyTXT"));
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Contains("volume 1", LastShow(output).Split('\n')[0]);
    }

    [Fact]
    public void NewGameAndExitToMenu()
    {
        // NewGame after one point asks for an interstitial, finds none loaded, and resets MysCore
        // to 0 with its animator disabled.
        string output = Run(With(Match(), With(Kill("Bot(Clone)", 1), "click GameController NewGame", "wait 0.1", "show")));
        Assert.Contains("AdMob: no interstitial is loaded", output);
        Assert.Equal("MysCore | text \"0\" | animator Start=0 End=0 disabled", Line(LastShow(output), "MysCore"));

        // ExitToMenu first shows a loading object, and 0.2 seconds later the menu shows the 1000
        // earned.
        string exit = Run(With(Match(), With(Kill("Bot(Clone)", 5), "click GameController ExitToMenu", "show", "wait 0.2", "show")));
        Assert.NotNull(Line(exit.Substring(0, exit.LastIndexOf("scene ")), "loading"));
        Assert.Equal("MoneyTXT | text \"YOUR MONEY 1000$\"", Line(LastShow(exit), "MoneyTXT"));
    }

    [Fact]
    public void InMatchCharacterChange()
    {
        string output = Run(With(Match("LoadLevelMulti"), "show", "click GameController ChangeSkinP2", "wait 0.02", "show"));
        // Takes the digit after "Man" as a zero-based index. Man2 gives 1, and the next body is
        // expected at (1 + 1) % 3 + 1 = Man3; Man3 gives 2 and wraps to Man1.
        int before = After(output.Substring(0, output.LastIndexOf("scene ")), "Player2(Clone)")[3] - '1';
        Assert.StartsWith("Man" + ((before + 1) % 3 + 1), After(LastShow(output), "Player2(Clone)"));
        // Only one Man body remains under Player2 after the change.
        Assert.Equal(1, Count(Section(LastShow(output), "Player2(Clone)"), "Man"));
        // In one-player mode the change steps from Man1 to Man2.
        string one = LastShow(Run(With(Match(), "click GameController ChangeSkinP1", "wait 0.02", "show")));
        Assert.StartsWith("Man2", After(one, "Player(Clone)"));
    }

    [Fact]
    public void BombsFallAndGoOff()
    {
        // This test goes through the menu instead of Match(). No bomb exists 1.02 seconds after
        // LoadLevelSingle, and one exists 1.52 seconds after it.
        string output = Run("wait 0.1", "click MenuController LoadLevelSingle", "wait 0.12", "wait 0.9", "show", "wait 0.5", "show",
            "touch Bomb(Clone)/BombChild Player(Clone)", "wait 0.02", "show", "wait 1.7", "show");
        string[] shows = output.Split("scene 1").Skip(1).ToArray();
        Assert.Equal(0, Count(shows[0], "Bomb(Clone)"));
        Assert.Equal(1, Count(shows[1], "Bomb(Clone)"));
        // A bomb touching the player launches it at 40 upward, shows expl and fire, and hides
        // BombChild; 1.7 seconds later the bomb is gone.
        Assert.Contains("velocity (0, 40, 0)", Line(shows[2], "Player(Clone)"));
        Assert.NotNull(Line(shows[2], "expl"));
        Assert.NotNull(Line(shows[2], "fire"));
        Assert.Contains("hidden", Line(shows[2], "BombChild"));
        Assert.Equal(0, Count(shows[3], "Bomb(Clone)"));
    }

    [Fact]
    public void DisableIfMultiHidesInTwoPlayerModeAndOffline()
    {
        // In one-player mode both DisableIfMulti objects are hidden once the net goes off. In
        // two-player mode they are hidden from the start, and a one-player match with the net on
        // keeps DisableIfMultiMoney.
        string one = LastShow(Run(With(Match(), "show", "net off", "wait 0.02", "show")));
        Assert.Null(Line(one, "DisableIfMulti"));
        Assert.Null(Line(one, "DisableIfMultiMoney"));
        string two = LastShow(Run(With(Match("LoadLevelMulti"), "show")));
        Assert.Null(Line(two, "DisableIfMulti"));
        Assert.Null(Line(two, "DisableIfMultiMoney"));
        Assert.NotNull(Line(LastShow(Run(With(Match(), "show"))), "DisableIfMultiMoney"));
    }

    [Fact]
    public void AdsAreSetUpAtTheMatchStart()
    {
        string output = Run(With(Match(), "show"));
        // Only the output from the first "Unity Ads" mention onward is searched.
        string match = output.Substring(output.IndexOf("Unity Ads"));
        Assert.Contains("AdMob: initialized with YOUR_ADMOB_AD_UNIT_ID_1", match);
        Assert.Contains("Chartboost: initialized with app id YOUR_CHARTBOOST_APP_ID", match);
        // With no ad network reachable, the Chartboost interstitial fails, and the listener line
        // appears once in the final snapshot.
        Assert.Contains("ChartboostAdListener - OnFailedToReceiveAdInterstitial() Fired. Location: Default, Error: no ad network reachable", match);
        Assert.Equal(1, Count(LastShow(output), "ChartboostAdListener"));
    }

    [Fact]
    public void FeetFollowTheBodyUpright()
    {
        string show = LastShow(Run(With(Match(), "turn Player(Clone) 30", "wait 0.02", "show")));
        // After a 30 degree turn the body carries the rotation, while Feet stays at (-5, 0, 0)
        // with no rot field.
        Assert.Equal("Feet pos (-5, 0, 0)", Line(Section(show, "Player(Clone)"), "Feet"));
        Assert.Contains("rot (0, 0, 30)", Line(show, "Player(Clone)"));
    }

    [Fact]
    public void LevelsGoInOrderThenOneAtRandomThenFromTheStart()
    {
        // After two bot kills, CurrentActivateLevelID is -1. After a run with three more, Level1
        // is shown and the ID is 0.
        Run(With(Match(), Kill("Bot(Clone)", 2)));
        Assert.Equal(-1, PlayerPrefs.GetInt("CurrentActivateLevelID"));
        string show = LastShow(Run(With(Match(), With(Kill("Bot(Clone)", 3), "show"))));
        Assert.NotNull(Line(show, "Level1"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentActivateLevelID"));
    }
}
