/*
 * Drives the launched game's settings, audio and how-to-play screens through PadGame and reads
 * each value back with get right after the step that sets it. Music switching and config saving
 * are driven in this process through Atomhex's static fields and methods. For the config, a fresh
 * game process started on the same storage folder shows what the paid save wrote.
 */
using System;
using System.IO;
using AtomHex;
using Xunit;

// Jobs 7 and 8: how to play, the settings and audio settings, the music, and the config file.
public class SettingsTests
{
    static double Number(PadGame game, string field)
    {
        // Parses with the invariant culture, so a value printed as 0.95 reads as 0.95 whatever the
        // test machine's culture.
        return double.Parse(game.Get(field), System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void HowToPlayTurnsTenPagesAndGoesBack()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.Send("tap Down", "wait 25", "tap Down", "wait 25", "tap Down", "wait 25", "tap A");
        game.WaitFor("howToPlay");
        // Pages count from 0. Nine Next taps walk pages 1 to 9, ten pages in all, and after each
        // tap the page must equal the loop counter.
        for (int page = 1; page <= 9; page++)
        {
            game.Send("tap A", "wait 25");                              // Next
            Assert.Equal(page.ToString(), game.Get("howToPlayPage"));
        }
        Assert.Equal("2", game.Get("sel"));                             // on the last page, Done
        game.Send("tap Left", "wait 25", "tap A", "wait 25");            // Previous
        Assert.Equal("8", game.Get("howToPlayPage"));
        game.Send("tap B");
        game.WaitFor("introLoop");
    }

    [Fact]
    public void SettingsChangeWhatTheGameDoes()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        Assert.Equal("True", game.Get("musicchannel.Playing"));         // the title's music
        game.Send("tap Down", "wait 25", "tap A");
        game.WaitFor("options");
        game.Send("tap Up", "wait 25", "tap Up", "wait 25", "tap Up", "wait 25", "tap A", "wait 25");   // rumble
        Assert.Equal("False", game.Get("mbRumbleEnabled"));
        game.Send("tap Down", "wait 25");
        // Each A on the difficulty line raises startingdifficulty by one, checked at 1 and then at
        // 2.
        for (int difficulty = 1; difficulty <= 2; difficulty++)
        {
            game.Send("tap A", "wait 25");
            Assert.Equal(difficulty.ToString(), game.Get("startingdifficulty"));
        }
        game.Send("tap A", "wait 25");                                  // then "ask each game"
        Assert.Equal("True", game.Get("mbAskForDifficulty"));
        game.Send("tap Down", "wait 25", "tap A", "wait 25");             // the tutorial
        Assert.Equal("False", game.Get("mbFirstPlay"));

        game.Send("tap Up", "wait 25", "tap Up", "wait 25", "tap Up", "wait 25", "tap A");    // audio settings
        game.WaitFor("audioSettings");
        game.Send("tap Up", "wait 25", "tap Up", "wait 25", "tap Up", "wait 25");    // Done, music volume (no playlist items), effects
        Assert.Equal("0", game.Get("sel"));
        // The launcher runs one queued line per frame, so press followed by release holds Left for
        // a single frame. That gives one step, which takes sfxvol to 0.95.
        game.Send("press Left", "release Left", "wait 25");            // a step a frame while held
        Assert.Equal(0.95, Number(game, "sfxvol"), 3);
        game.Send("tap Down", "wait 25", "press Right", "release Right", "wait 25");
        Assert.Equal(0.65, Number(game, "game_music_vol"), 3);
        Assert.Equal(0.65, Number(game, "musicchannel.Volume"), 3);
        game.Send("tap Down", "wait 25", "tap A", "wait 25");             // music: Playlist, and there are none
        Assert.Equal("Playlist", game.Get("playMusic"));
        // A null channel prints as the field name followed by nothing, so Get returns an empty
        // string: with no playlists, nothing plays.
        Assert.Equal("", game.Get("musicchannel"));
        game.Send("tap A", "wait 25");                                   // music: Off
        Assert.Equal("Off", game.Get("playMusic"));
        game.Send("tap B");
        game.WaitFor("options");
        game.Send("tap B");
        game.WaitFor("introLoop");

        game.Send("tap Up", "wait 25", "tap A");                         // "ask" brings the difficulty menu, no controller screen
        game.WaitFor("askForDifficulty");
        game.Send("tap Down", "wait 25", "tap A");
        game.WaitFor("playingGame", 60);
        // Choosing the second line of the difficulty menu sets startingdifficulty to 1, although
        // the settings had left it at 2.
        Assert.Equal("1", game.Get("startingdifficulty"));
        Assert.Equal("", game.Get("musicchannel"));                      // Off plays no music
    }

    [Fact]
    public void MusicFollowsTheGameAndThePadSetsItsVolume()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayFirstGame();
        Assert.Equal("True", game.Get("musicchannel.Playing"));         // the game's music
        game.Send("tap Up", "wait 5");                                   // D-pad up: louder
        Assert.Equal(0.65, Number(game, "game_music_vol"), 3);
        Assert.Equal(0.65, Number(game, "musicchannel.Volume"), 3);
        game.Send("tap Start", "wait 5");
        Assert.Equal("True", game.Get("musicchannel.Paused"));
        // The 25-frame wait first clears the screen's 20-frame button guard, so the second Start
        // is taken and resumes the music.
        game.Send("wait 25", "tap Start", "wait 25");
        Assert.Equal("False", game.Get("musicchannel.Paused"));
    }

    [Fact]
    public void PausedMusicGivesWayToTheNextTrack()
    {
        // This test runs in the test process rather than the launcher, so the audio engine is set
        // up here, but only if no sound bank is loaded yet.
        if (GarveNo.Audio.soundBank == null)
            GarveNo.Audio.Init("Atomhex_audioProject.xgs", "myWaveBank.xwb", "mySoundBank.xsb");
        Atomhex.playMusic = Atomhex.musicSelection.Internal;
        Atomhex.musicTracks[1] = GarveNo.Audio.Load("music//Theme1");
        // Clearing the channel makes the first StartMusic begin a fresh track, and that track's
        // channel is kept to check after the second call.
        Atomhex.musicchannel = null;
        Atomhex.StartMusic(1);
        GarveNo.Audio.Channel track = Atomhex.musicchannel;
        Atomhex.PauseMusic();                                            // a ship lost
        Atomhex.StartMusic(1);                                           // the next one in play
        // The paused channel must not play again; the second call gives a new channel that plays.
        Assert.False(track.Playing);
        Assert.True(Atomhex.musicchannel.Playing);
        // Stops the music so that no channel keeps playing in the shared process.
        Atomhex.StopMusic();
    }

    [Fact]
    public void ConfigSavedWhenPaidLoadsAtANewStart()
    {
        string storage = PadGame.OpenStorage();
        Atomhex.sfxvol = 0.45f;
        Atomhex.game_music_vol = 0.3f;
        Atomhex.playMusic = Atomhex.musicSelection.Playlist;
        Atomhex.mbAskForDifficulty = true;
        Atomhex.startingdifficulty = 2;
        Atomhex.mbRumbleEnabled = false;
        Atomhex.mbFirstPlay = false;

        Atomhex.SaveConfig();                                            // trial: skipped
        Assert.False(File.Exists(Path.Combine(storage, "AtomHex", "config.txt")));
        PadGame.Paid(Atomhex.SaveConfig);

        using PadGame game = new PadGame(storage);
        // The new process gets the same folder through ATOMHEX_STORAGE, so by the title it has
        // read the config saved here. The values 0.45f and 0.3f print back as 0.45 and 0.3.
        game.SignIn();
        Assert.Equal("0.45", game.Get("sfxvol"));
        Assert.Equal("0.3", game.Get("game_music_vol"));
        Assert.Equal("Playlist", game.Get("playMusic"));
        Assert.Equal("True", game.Get("mbAskForDifficulty"));
        Assert.Equal("2", game.Get("startingdifficulty"));
        Assert.Equal("False", game.Get("mbRumbleEnabled"));
        Assert.Equal("False", game.Get("mbFirstPlay"));
        game.Send("tap A");                                              // and the game runs on
        game.WaitFor("askForDifficulty");
    }
}
