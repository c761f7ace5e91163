/*
 * Checks the score tables two ways. A launched game is played through PadGame until it scores and
 * is ended, and its table is then read back with get. A table filled in this process is saved to a
 * test folder, and a fresh game process loads it from there.
 */
using System;
using System.IO;
using AtomHex;
using Xunit;

// Job 5: the high score screen and the score table, saved and loaded.
public class ScoreTests
{
    [Fact]
    public void EndedGameScoresUnderTheGamertagAndTheIdleTitleShowsTheTable()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayWithoutTutorial();
        game.Send("stick right 1 0");
        // Polls the score once per turn and swings the right stick between opposite diagonals
        // every 20 polls: i 0 to 19 sends 1 0.3, and i 20 to 39 sends -1 -0.3. After 1500 polls
        // with no score, the test fails.
        for (int i = 0; game.Get("pscore") == "0"; i++)
        {
            Assert.True(i < 1500, "no score");
            game.Send("stick right " + (i / 20 % 2 == 0 ? "1 0.3" : "-1 -0.3"));
        }
        game.Send("stick right 0 0");
        game.Pause();
        // Each 25-frame wait outlasts the screen's 20-frame button guard, so every tap moves the
        // menu by exactly one step.
        game.Send("tap Up", "wait 25", "tap A", "wait 25", "tap Up", "wait 25", "tap A");  // End game, Yes
        game.WaitFor("newHighScore");
        game.Send("tap A");
        game.WaitFor("showScoresEnd");

        string place = game.Get("miLastScore");
        Assert.Equal(Environment.UserName, game.Get("names " + place + " 0"));
        // The score's text form must equal GetBigString of its number, so the two arrays stay in
        // step.
        Assert.Equal(game.Get("scores_string " + place + " 0"), Atomhex.GetBigString(long.Parse(game.Get("scores_long " + place + " 0"))));

        game.Send("tap A");
        game.WaitFor("introLoop");
        game.WaitFor("showScores", 120);                          // left idle, the title shows the table
        game.Send("tap A");
        game.WaitFor("introLoop");
    }

    [Fact]
    public void TablesSavedWhenPaidLoadAtANewStart()
    {
        string storage = PadGame.OpenStorage();
        Atomhex.laststartingdifficulty = 1;
        Atomhex.score.SetDefault();
        Atomhex.score.InsertScore(123456789, "Saver", 4000, "1 min", "", 1, 3, new int[6], "today");

        Atomhex.score.SaveScores();                              // trial: the game's own check skips it
        Assert.False(File.Exists(Path.Combine(storage, "AtomHex", "hiscores.dat")));
        PadGame.Paid(Atomhex.score.SaveScores);
        // The paid save must write a file of exactly 3 × 100 × 200 = 60,000 bytes.
        Assert.Equal(3 * 100 * 200, new FileInfo(Path.Combine(storage, "AtomHex", "hiscores.dat")).Length);

        using PadGame game = new PadGame(storage);
        // The new process gets the same folder through ATOMHEX_STORAGE, so it has loaded the saved
        // file by the title menu. Saver reads back at indices 0 1, after the default Nova at 0 0.
        game.SignIn();
        Assert.Equal("Saver", game.Get("names 0 1"));
        Assert.Equal("123456789", game.Get("scores_long 0 1"));
        Assert.Equal("Nova", game.Get("names 0 0"));
    }
}
