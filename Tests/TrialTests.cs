/*
 * Plays the launched game through the trial's refusals. Each purchase tried here opens the
 * purchase error screen, whose A leads back to the splash screen, and ending or quitting a game
 * passes through a buy screen first. The last test calls CleanupAndQuit in this process to show
 * that only a paid run writes the config and player files.
 */
using System;
using System.IO;
using AtomHex;
using Xunit;

// Jobs 9 and 10: the trial's buy screens, the refused purchase, and quitting.
public class TrialTests
{
    [Fact]
    public void PurchaseFromTheSplashAndTheTitleIsRefused()
    {
        using PadGame game = new PadGame();
        game.WaitFor("splashScreen");
        game.Send("tap X");
        game.WaitFor("purchaseError");
        Assert.Contains("controller 1", game.Get("ksPurchaseError2"));
        game.Send("tap A");
        game.WaitFor("splashScreen");
        game.Send("tap A");
        game.WaitFor("introLoop");
        game.Send("tap X");
        game.WaitFor("purchaseError");
        game.Send("tap A");
        // From the title as well, A on the error screen returns to the splash screen, not to the
        // title.
        game.WaitFor("splashScreen");
    }

    [Fact]
    public void GameThatScoredNothingEndsOnTheBuyScreen()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayFirstGame();
        game.Send("tap Start", "wait 25", "tap Up", "wait 25", "tap A", "wait 25", "tap Up", "wait 25", "tap A");   // End game, Yes
        // A game ended with no score goes to the buy screen instead of the high score screen.
        game.WaitFor("buyMeContinue");
        game.Send("tap A");
        game.WaitFor("introLoop");
    }

    [Fact]
    public void ConfirmedQuitsGoThroughTheBuyScreenAndExit()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayFirstGame();
        game.Send("tap Start", "wait 25", "tap Up", "wait 25", "tap Up", "wait 25", "tap Up", "wait 25", "tap Up", "wait 25", "tap A", "wait 25", "tap Up", "wait 25", "tap A");  // Quit, Yes
        game.WaitFor("buyMeQuit");
        game.Send("tap X");                                              // buy: refused
        game.WaitFor("purchaseError");
        game.Send("tap A");
        game.WaitFor("splashScreen");

        // On the splash screen, B asks whether to quit. A on the first choice answers No and
        // leaves mbConfirmQuit False, while Up then A answers Yes.
        game.Send("tap B", "wait 25", "tap A");                          // quit? No
        Assert.Equal("False", game.Get("mbConfirmQuit"));
        game.Send("tap B", "wait 25", "tap Up", "wait 25", "tap A");    // quit? Yes
        game.WaitFor("buyMeQuit");
        // B on this buy screen lets the process end, and it must do so with exit code 0 within 20
        // seconds.
        game.Send("tap B");
        Assert.True(game.Exited(20), "the game did not exit");
        Assert.Equal(0, game.ExitCode);
    }

    [Fact]
    public void QuitWhenPaidSavesTheConfigAndThePlayers()
    {
        Assert.NotNull(GarveNoScreen.Instance);                        // GarveNo started
        string storage = PadGame.OpenStorage();
        Atomhex.player_type.Create("Quitter", "");

        Atomhex.CleanupAndQuit();                                        // trial: nothing saved
        Assert.Empty(Directory.GetFiles(Path.Combine(storage, "AtomHex")));
        PadGame.Paid(Atomhex.CleanupAndQuit);
        Assert.True(File.Exists(Path.Combine(storage, "AtomHex", "config.txt")));
        // Only the file's length is checked, and it must be a multiple of 600 bytes.
        Assert.Equal(0, new FileInfo(Path.Combine(storage, "AtomHex", "players.dat")).Length % 600);
    }
}
