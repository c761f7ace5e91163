using Xunit;

// Job 1: the start, from the logo through the splash screen and sign-in to the title menu.
public class StartTests
{
    [Fact]
    public void PadSignsInOnTheSplashScreenAndReachesTheTitle()
    {
        using PadGame game = new PadGame();
        game.WaitFor("logo");
        game.WaitFor("splashScreen");
        // Before sign-in there is no player, and null prints as an empty string.
        Assert.Equal("", game.Get("current_player"));

        game.Send("tap A");
        game.WaitFor("introLoop");

        Assert.Equal(System.Environment.UserName, game.Get("signedInGamer.Gamertag"));
        Assert.Equal(System.Environment.UserName, game.Get("current_player.name"));
        // Signing in creates the game's folder in storage.
        Assert.True(System.IO.Directory.Exists(game.Storage + "/AtomHex"));
    }
}
