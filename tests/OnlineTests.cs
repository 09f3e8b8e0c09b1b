/*
 * Drives the online scene reached through LoadLevelOnline and checks its snapshots and saved
 * prefs. Online is the shared opening of every run: a short wait, the click, and one second for
 * the scene to load. The tests check that only the local player spawns with the menu's choice,
 * that local input fires and a bomb appears, and that a death breaks and then rebuilds the player.
 */
using UnityEngine;
using Xunit;
using static Play;

// The online match, scene 2, on the Photon stand-in.
public class OnlineTests
{
    /// <summary>
    /// The final one-second wait lets the online scene load before any later command runs.
    /// </summary>
    static readonly string[] Online = { "wait 0.1", "click MenuController LoadLevelOnline", "wait 1" };

    [Fact]
    public void TheMenuStartsAnOnlineMatchWithTheChosenCharacter()
    {
        string show = LastShow(Run(With(new[] { "wait 0.1", "click MenuController AddMoney", "click MenuController ChangeSkinP1Right", "click MenuController BuyChar",
            "click MenuController BuySkin", "click MenuController Skin2Choose" }, With(Online, "show"))));
        Assert.StartsWith("scene 2 \"Online\"", show);
        Assert.Equal((int)GameMode.MultiPlayer, PlayerPrefs.GetInt("SinglePlayer"));
        Assert.Equal(1, Count(show, "Player(Clone)"));
        Assert.StartsWith("Man2 pos (-5, 0, 0) | material Man2Skin2 shown", After(show, "Player(Clone)"));
        Assert.Null(Line(show, "Bot(Clone)"));
        Assert.Null(Line(show, "Player2(Clone)"));
        Assert.NotNull(Line(show, "SinglePlayerContr"));
        Assert.NotNull(Line(show, "localControls"));
        // The player controller and the game controller refer to the same spawned player.
        Assert.Same(PlayerController.Instance.player, GameController.instance.player);
    }

    [Fact]
    public void OnlineControlsFireAndBombsGoThroughPhoton()
    {
        // As in the local match, e held for 0.5 seconds aims to -100 through -119; the Shoot
        // pointer adds a second bullet, and one bomb exists by the end.
        string output = Run(With(Online, "press e", "wait 0.5", "release e", "wait 0.02", "show", "pointer Shoot down", "wait 0.2", "pointer Shoot up", "wait 0.02", "show"));
        string first = output.Substring(0, output.LastIndexOf("scene "));
        Assert.Matches(@"rot \(0, 0, -1[01]\d(\.\d+)?\)", Line(Section(first, "Player(Clone)"), "Hand"));
        Assert.Equal(1, Count(first, "PlayerBullet(Clone)"));
        Assert.Equal(2, Count(LastShow(output), "PlayerBullet(Clone)"));
        Assert.Equal(1, Count(LastShow(output), "Bomb(Clone)"));
    }

    [Fact]
    public void AnOnlineDeathBreaksThePlayerAndRestartsTheArena()
    {
        string output = Run(With(Online, "touch Player(Clone)/DeathDetector TrainDeath", "wait 0.02", "show", "wait 2.6", "show", "wait 0.8", "show"));
        string[] shows = output.Split("scene 2 \"Online\"");
        // On death the detector's audio reports two plays and pieces appear. EnemyScore rises, but
        // no AI banner shows, and at 3.42 seconds the player is back as Man1 without pieces.
        Assert.Equal("DeathDetector pos (-5, 0, 0) | audio plays 2", Line(shows[1], "DeathDetector"));
        Assert.NotNull(Line(shows[1], "piece1"));
        Assert.Equal(1, PlayerPrefs.GetInt("EnemyScore"));
        Assert.Null(Line(shows[2], "AI Scored!"));
        Assert.Null(Line(shows[3], "piece1"));
        Assert.StartsWith("Man1", After(shows[3], "Player(Clone)"));
    }
}
