/*
 * Drives a running game through PadGame, reading fields as text with Get and steering it with Send
 * (taps, stick positions, waits) and WaitFor, to follow one award from play to the awards list,
 * the title's percentage and the personal bests. The second test skips play: it builds a player,
 * one award and some bests in Atomhex and saves them inside PadGame.Paid. It then starts a new
 * game on the same storage folder and reads them back after sign-in. Flags and numbers are
 * compared as the strings Get returns, such as "True" and "1".
 */
using System;
using System.IO;
using AtomHex;
using Xunit;

// Job 6: awards earned in play, the awards list, personal bests, and the players file.
public class AwardTests
{
    [Fact]
    public void AwardEarnedInPlayShowsInTheListBestsAndTitle()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayWithoutTutorial();

        // Polls the award flag until it reads "True". The deadline turns an award that never comes
        // into a failure after 180 seconds instead of a hang.
        DateTime until = DateTime.Now.AddSeconds(180);
        while (game.Get("achvcomplete " + Atomhex.ACH_PASSIVE15) != "True")    // "Don't shoot for 15 seconds"
            Assert.True(DateTime.Now < until, "no award");
        Assert.Equal("1", game.Get("ach_type.ach_list.Count"));               // its pop-up
        Assert.Equal("1", game.Get("achievementset"));

        // Pause menu: Hall of Fame, the awards list, ten at a push of the stick.
        game.Pause();
        game.Send("tap Up", "wait 25", "tap Up", "wait 25", "tap A", "wait 25", "tap Up", "wait 25", "tap A");
        game.WaitFor("showAchievements");
        // Each push is a stick press followed by a release. After eight of them, sel must read 80.
        for (int i = 0; i < 8; i++)
            game.Send("stick left 1 0", "wait 3", "stick left 0 0", "wait 3");
        Assert.Equal("80", game.Get("sel"));                                  // the page with award 83
        game.Send("tap A");
        game.WaitFor("playingGame");
        // The loop below waits up to 5 seconds for mbPaused to stop reading "True".
        game.Send("tap B");                                                   // leaves the menus, back to play
        DateTime resumed = DateTime.Now.AddSeconds(5);
        while (game.Get("mbPaused") == "True")
            Assert.True(DateTime.Now < resumed, "B does not leave the pause menu");
        // Sweeps the right stick between two directions until pscore leaves zero, switching every
        // 20 rounds. Rounds 0..19 send "1 0.3" and rounds 20..39 send "-1 -0.3". After 1500 rounds
        // the test fails.
        for (int i = 0; game.Get("pscore") == "0"; i++)                       // a score, for the bests
        {
            Assert.True(i < 1500, "no score");
            game.Send("stick right " + (i / 20 % 2 == 0 ? "1 0.3" : "-1 -0.3"));
        }
        game.Send("stick right 0 0");
        game.Pause();
        string score = game.Get("pscore");                                    // paused: it stays
        game.Send("tap Up", "wait 25", "tap A", "wait 25", "tap Up", "wait 25", "tap A"); // End game, Yes
        game.WaitFor("newHighScore");
        game.Send("tap A");
        game.WaitFor("showScoresEnd");
        game.Send("tap A");
        game.WaitFor("showAchievements");                                      // the awards of this game
        game.Send("tap A");
        game.WaitFor("buyMeContinue");
        game.Send("tap A");
        game.WaitFor("introLoop");
        // One award earned gives the title menu "Awards: 1%".
        Assert.Equal("Awards: 1%", game.Get("msPercentage"));

        game.Send("tap Down", "wait 25", "tap Down", "wait 25", "tap A");
        game.WaitFor("viewAwards");
        game.Send("tap Up", "wait 25", "tap A");
        game.WaitFor("personalBests");
        // Slot 0 of the bests must hold the score read while paused, and its play time must not be
        // zero.
        Assert.Equal(score, game.Get("current_player.scores_long 0"));
        Assert.NotEqual("0", game.Get("current_player.playtimes_int 0"));
    }

    [Fact]
    public void AwardsAndBestsSavedWhenPaidLoadAtANewStart()
    {
        // OpenStorage gives the folder the saves go to. The same folder is later passed to the new
        // PadGame so that it loads what was saved here.
        string storage = PadGame.OpenStorage();
        Atomhex.player_type player = Atomhex.player_type.Create(Environment.UserName, "");
        player.scores_long[2] = 4242;
        player.gemsrun[2, 3] = 7;
        // Clearing every award before setting one makes CountAchs give 1, which sign-in must
        // restore as numachs.
        Atomhex.ach_type.ResetAll();
        Atomhex.achvcomplete[Atomhex.ACH_KARKATA] = true;
        player.numachs = Atomhex.ach_type.CountAchs();

        // The saves run inside PadGame.Paid. Afterwards a file named after player.id must exist in
        // the AtomHex folder of the storage.
        PadGame.Paid(() =>
        {
            Atomhex.ach_type.SaveAchievements(player.name);
            Atomhex.player_type.SavePlayerIDs();
        });
        Assert.True(File.Exists(Path.Combine(storage, "AtomHex", player.id + ".dat")));

        using PadGame game = new PadGame(storage);
        game.SignIn();
        Assert.Equal(player.id, game.Get("current_player.id"));
        Assert.Equal("True", game.Get("achvcomplete " + Atomhex.ACH_KARKATA));
        // Award 0 was never set and must still read False after loading.
        Assert.Equal("False", game.Get("achvcomplete 0"));
        Assert.Equal("1", game.Get("current_player.numachs"));
        Assert.Equal("4242", game.Get("current_player.scores_long 2"));
        Assert.Equal("7", game.Get("current_player.gemsrun 2 3"));
        Assert.Equal("Awards: 1%", game.Get("msPercentage"));
    }
}
