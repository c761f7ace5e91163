/*
 * Checks Atomhex helpers against fixed cases: number grouping, rank suffixes, play-time text and
 * the point-in-triangle test. It also checks the static score table that InTable and InsertScore
 * work on, which is first filled from defaults with difficulty 1.
 */
using AtomHex;
using Xunit;

// The game's own rules that the score screens and the tables rest on.
public class GameRulesTests
{
    [Theory]
    [InlineData(0, "0")]
    [InlineData(999, "999")]
    [InlineData(1000, "1,000")]
    [InlineData(12345678, "12,345,678")]
    public void BigStringsGroupThousands(long value, string text)
    {
        Assert.Equal(text, Atomhex.GetBigString(value));
    }

    [Theory]
    [InlineData(0, "1st")]
    [InlineData(1, "2nd")]
    [InlineData(2, "3rd")]
    [InlineData(10, "11th")]
    [InlineData(11, "12th")]
    [InlineData(20, "21st")]
    [InlineData(92, "93rd")]
    [InlineData(99, "100th")]
    public void RanksTakeTheirSuffix(int place, string rank)
    {
        // Places count from zero, so 0 is "1st". Places 10 and 11 give "11th" and "12th", while 20
        // gives "21st".
        Assert.Equal(rank, Atomhex.GetRank(place));
    }

    [Theory]
    [InlineData(50, "1 sec")]
    [InlineData(50 * 61, "1 min, 1 sec")]
    [InlineData(50 * 120, "2 mins")]
    [InlineData(50 * 3725, "1 hr, 2 mins, 5 secs")]
    public void PlayTimeCountsFiftyFramesASecond(int frames, string time)
    {
        // Frames are divided by 50 to get seconds. 50*3725 frames is 3725 seconds, which is 1 hr,
        // 2 mins and 5 secs; in these cases a count of 1 takes the singular.
        Assert.Equal(time, Atomhex.GetPlayTime(frames));
    }

    [Theory]
    [InlineData(2, 2, 0, 0, 10, 0, 0, 10, true)]
    [InlineData(8, 8, 0, 0, 10, 0, 0, 10, false)]       // beyond the second to third edge
    [InlineData(-1, 5, 0, 0, 10, 0, 0, 10, false)]      // beyond the first to third edge
    [InlineData(1, 8, 5, 10, 10, 0, 0, 0, false)]       // the third vertex above the first
    public void PointInTriCrossesEveryEdge(float x, float y, float x1, float y1, float x2, float y2, float x3, float y3, bool inside)
    {
        // The triangle (0,0), (10,0), (0,10) holds (2, 2). (8, 8) lies past x + y = 10, and (-1,
        // 5) lies past x = 0.
        Assert.Equal(inside, Atomhex.PointInTri(x, y, x1, y1, x2, y2, x3, y3));
    }

    [Fact]
    public void ScoreTableKeepsItsOrder()
    {
        Atomhex.laststartingdifficulty = 1;
        Atomhex.score.SetDefault();
        long top = Atomhex.scores_long[0, 1];

        // InTable gives the zero-based row a score would take. A tie goes below the score it ties
        // with.
        Assert.Equal(0, Atomhex.score.InTable(top + 1));
        Assert.Equal(1, Atomhex.score.InTable(top));        // equal is not better
        Assert.Equal(10, Atomhex.score.InTable(1));          // below the ten default scores

        int[] runs = { 1, 2, 3, 4, 5, 6 };
        // Inserting above the top score takes row 0 and moves the old top to row 1. Only the
        // column for difficulty 1 changes, and the six runs are stored with the entry.
        int place = Atomhex.score.InsertScore(top + 1, "Player", 3000, "1 min", "", 1, 21, runs, "now");

        Assert.Equal(0, place);
        Assert.Equal("Player", Atomhex.names[0, 1]);
        Assert.Equal(top, Atomhex.scores_long[1, 1]);
        Assert.Equal(6, Atomhex.gemsrun[0, 1, 5]);
        Assert.Equal("Nova", Atomhex.names[0, 0]);          // other difficulties untouched

        // A score equal to the lowest row gets 100, which is past row 99. Inserting 0 returns -1
        // and leaves the last row's name as it was.
        Assert.Equal(100, Atomhex.score.InTable(Atomhex.scores_long[99, 1]));   // equal to the lowest
        Assert.Equal(-1, Atomhex.score.InsertScore(0, "Late", 10, "", "", 1, 0, runs, "now"));
        Assert.Equal("--------", Atomhex.names[99, 1]);
    }
}
