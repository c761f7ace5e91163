/*
 * Plays whole games through PadGame. Fields are read as text with Get, and Number parses them as
 * invariant-culture floats. The first test moves the ship, aims shots round eight directions until
 * the score rises, and checks that the pause menu resumes. It then steers the ship at the first
 * enemy found in the listed kinds until no ship is left, and steps through the end screens. The
 * second test starts a first game and checks that the tutorial runs without random spawns. Each
 * wait has a deadline that fails the test.
 */
using System;
using System.Globalization;
using Xunit;

// Job 3: a game, from the title menu to game over and the end-of-game screens, with the pause menu.
public class GameTests
{
    static float Number(PadGame game, string field)
    {
        // The invariant culture takes a dot as the decimal point, whatever the machine's own
        // culture is.
        return float.Parse(game.Get(field), CultureInfo.InvariantCulture);
    }

    [Fact]
    public void PlayFromTheTitleToGameOver()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayWithoutTutorial(true);                  // Insane, where enemies come quickest
        Assert.Equal("2", game.Get("startingdifficulty"));

        float x = Number(game, "px");
        game.Send("stick left 1 0");
        DateTime until = DateTime.Now.AddSeconds(1);
        // The stick is held for one second. Reading gcount only keeps the loop talking to the
        // game, and the value is thrown away.
        while (DateTime.Now < until)
            Number(game, "gcount");
        Assert.True(Number(game, "px") > x + 50, "the ship moves while the stick is held");
        game.Send("stick left 0 0");

        // Aim round the compass until shots have killed something.
        string[] aims = { "1 0", "1 1", "0 1", "-1 1", "-1 0", "-1 -1", "0 -1", "1 -1" };
        bool shotsBorn = false;
        // The aim changes every 10 rounds through the 8 directions: rounds 0..9 aim "1 0", rounds
        // 10..19 aim "1 1", and round 80 starts again. shotsBorn records whether any shot existed.
        for (int i = 0; Number(game, "pscore") == 0; i++)
        {
            Assert.True(i < 400, "shots killed nothing");
            game.Send("stick right " + aims[i / 10 % aims.Length]);
            shotsBorn |= Number(game, "shot_list.Count") > 0;
        }
        Assert.True(shotsBorn);
        Assert.True(Number(game, "enemy_atom_list.Count") + Number(game, "enemy_hex_list.Count") > 0, "atoms and hexes spawn");
        game.Send("stick right 0 0");

        game.Pause();
        Assert.Equal("playingGame", game.State);
        game.Send("tap Start");
        until = DateTime.Now.AddSeconds(5);
        while (game.Get("mbPaused") == "True")
            Assert.True(DateTime.Now < until, "the pause menu does not resume");

        // Fly into the enemies that the hexes release until no ship is left.
        string[] killers = { "enemy_pod_list", "enemy_spinaker_list", "enemy_exploder_list", "enemy_orbiter_list", "enemy_chaser_list", "enemy_divider_list", "enemy_quark_list" };
        float ships = Number(game, "numplayers");
        until = DateTime.Now.AddMinutes(4);
        // Each pass finds the first listed kind that has an enemy, reads the position of its first
        // member and pushes the left stick along the unit vector toward it, with y negated. For dx
        // 30 and dy 40, d is 50 and the stick gets 0.6, -0.8. d is at least 1, so an enemy right
        // on the ship does not divide by zero.
        while (game.State != "gameOver")
        {
            Assert.True(DateTime.Now < until, "the ships were never all lost");
            if (game.Get("GameState") != "playingGame")
                continue;
            // While playing, the ship count must never rise above what it was when the loop began.
            Assert.True(Number(game, "numplayers") <= ships);
            string killer = Array.Find(killers, list => Number(game, list + ".Count") > 0);
            if (killer == null)
                continue;
            string kx = game.Get(killer + ".First.Value.x"), ky = game.Get(killer + ".First.Value.y");
            if (kx == "" || ky == "")
                continue;                   // shot or gone meanwhile
            float dx = float.Parse(kx, CultureInfo.InvariantCulture) - Number(game, "px");
            float dy = float.Parse(ky, CultureInfo.InvariantCulture) - Number(game, "py");
            float d = Math.Max(1, MathF.Sqrt(dx * dx + dy * dy));
            game.Send(string.Format(CultureInfo.InvariantCulture, "stick left {0} {1}", dx / d, -dy / d));
        }
        game.Send("stick left 0 0");
        Assert.Equal("0", game.Get("numplayers"));

        game.WaitFor("newHighScore");     // a first score makes the table
        game.Send("tap A");
        game.WaitFor("showScoresEnd");
        game.Send("tap A");
        game.WaitFor("introLoop");
    }

    [Fact]
    public void FirstPlayShowsTheControllerScreenAndStartsTheTutorial()
    {
        using PadGame game = new PadGame();
        game.SignIn();
        game.PlayFirstGame();

        DateTime until = DateTime.Now.AddSeconds(20);
        // tutAtom reads empty until the tutorial has produced an atom. It is polled for up to 20
        // seconds.
        while (game.Get("tutAtom") == "")
            Assert.True(DateTime.Now < until, "the tutorial brings no atom");
        Assert.Equal("True", game.Get("mbFirstPlay"));
        Assert.Equal("0", game.Get("enemy_hex_list.Count"));   // no random spawns in the tutorial
    }
}
