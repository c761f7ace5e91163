/*
 * Calls Atomhex game rules directly, with no running game, and checks the static state they
 * change. NewGame puts that shared state back to a start before the tests that depend on it:
 * score, multipliers, gem counts, the power-up and gem lists, extralife and upgradetime, with
 * first play and rumble turned off. PickUp makes a power-up of a given kind and applies it at
 * once, so its effect lands without moving the ship.
 */
using AtomHex;
using Xunit;

// The rules a game rests on: multipliers, gem runs and power-ups (the ships and game over are
// played through in GameTests).
public class GamePlayRulesTests
{
    static void NewGame()
    {
        Atomhex.mbFirstPlay = false;
        Atomhex.mbRumbleEnabled = false;
        Atomhex.pscore = 0;
        Atomhex.multiplier.Reset();
        Atomhex.gem.ResetCounts();
        Atomhex.pu_list.Clear();
        Atomhex.gem_list.Clear();
        Atomhex.extralife = 60;
        Atomhex.upgradetime = 20;
    }

    static void PickUp(int kind)
    {
        new Atomhex.powerup { kind = kind }.PowerUp();
    }

    [Fact]
    public void MultipliersMultiplyTogether()
    {
        NewGame();
        PickUp(9);                                   // 3X
        PickUp(8);                                   // 2X
        // UpdateMultipliers combines the picked-up multipliers into totalval before scoring: 3
        // times 2 is 6, so 25 points become 150.
        Atomhex.multiplier.UpdateMultipliers();
        Atomhex.score.IncScore(0, 0, 25, false);

        Assert.Equal(6, Atomhex.multiplier.totalval);
        Assert.Equal(150, Atomhex.pscore);
    }

    [Fact]
    public void GemsOfOneColourMakeARun()
    {
        NewGame();
        // Colours 2, 2, 2, 4 make a run of three in colour 2 followed by a run of one in colour 4.
        // Both runs, and the power-ups dropped on the way, are checked below.
        foreach (int col in new[] { 2, 2, 2, 4 })
        {
            Atomhex.gem.Create(Atomhex.px, Atomhex.py, col);
            Atomhex.gem_list.Last.Value.Update();     // the ship is on it: collected
        }

        Assert.Equal(4, Atomhex.gem.collected);
        Assert.Equal(3, Atomhex.gem.collectedrun[2]);
        Assert.Equal(1, Atomhex.gem.collectedrun[4]);
        Assert.Contains(Atomhex.pu_list, p => p.kind == 8);   // a run of two drops a 2X
        Assert.Contains(Atomhex.pu_list, p => p.kind == 9);   // a run of three a 3X
    }

    [Fact]
    public void PowerUpsTakeEffectAndRepeatsScoreABonus()
    {
        NewGame();
        Atomhex.player_shield = 0;
        PickUp(4);
        // One shield pick-up adds 400. The third pick-up below leaves the shield at 800.
        Assert.Equal(400, Atomhex.player_shield);
        PickUp(4);
        PickUp(4);
        Assert.Equal(800, Atomhex.player_shield);    // a shield holds two at most

        Atomhex.shotspeed = 3;
        PickUp(1);
        // Fast shot raises shotspeed from 3 to 7, and the first pick-up scores nothing.
        Assert.Equal(7, Atomhex.shotspeed);
        Assert.Equal(0, Atomhex.pscore);
        PickUp(1);                                   // fast shot again: a bonus
        Assert.Equal(Atomhex.POINTS_POWERUP_BONUS, Atomhex.pscore);

        int ships = Atomhex.numplayers;
        PickUp(0);
        Assert.Equal(ships + 1, Atomhex.numplayers);
    }

    [Fact]
    public void CloseSpawnOnTheShipIsPushedOut()
    {
        float x = 600, y = 400;
        // SafeXY runs on a task that must finish within 5 seconds, so a search that never ends
        // fails the test instead of hanging it. The point starts on the ship at (600, 400) and
        // must end at least 40 away.
        Assert.True(System.Threading.Tasks.Task.Run(() => Atomhex.SafeXY(ref x, ref y, 600, 400, 40, 1)).Wait(5000));
        Assert.True(Atomhex.PointToPointDist(x, y, 600, 400) >= 40);
    }

    [Fact]
    public void BarrierMakerTakesTheGemItEats()
    {
        NewGame();
        Atomhex.gem.Create(Atomhex.px + 200, Atomhex.py, 1);
        Atomhex.gem eaten = Atomhex.gem_list.Last.Value;
        // The barrier maker is placed on the gem and handed it as gm, with searching true and
        // betimer 32. One Update must mark the gem gone and take it out of gem_list.
        new Atomhex.enemy_barriermaker { x = eaten.x, y = eaten.y, betimer = 32, searching = true, gm = eaten }.Update();

        Assert.True(eaten.gone);
        Assert.DoesNotContain(eaten, Atomhex.gem_list);
    }

    [Fact]
    public void TrailsAreListedOnceWhileTheyLast()
    {
        Atomhex.trail_list.Clear();
        // After the list is cleared and CreateAll runs, one trail is created. Forty updates must
        // then empty the list again.
        Atomhex.trail.CreateAll();
        Atomhex.trail.Create(100, 100, 128, 128, 128, 1, 0);
        Assert.Single(Atomhex.trail_list);
        for (int frame = 0; frame < 40; frame++)
            Atomhex.trail.UpdateTrail();
        Assert.Empty(Atomhex.trail_list);
    }
}
