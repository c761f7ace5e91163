using System.IO;
using GarveNo;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// GarveNo's rules that the game's files and scores rest on.
public class GarveNoTests
{
    [Fact]
    public void BankKeepsEachValueAtItsOffset()
    {
        TBank bank = Bank.Create(16);
        Bank.PokeLong(bank, 0, 12345678901L);
        Bank.PokeInt(bank, 8, -70000);
        Bank.PokeShort(bank, 12, -2);
        Bank.PokeByte(bank, 14, 255);

        Assert.Equal(12345678901L, Bank.PeekLong(bank, 0));
        Assert.Equal(-70000, Bank.PeekInt(bank, 8));
        Assert.Equal(-2, Bank.PeekShort(bank, 12));
        Assert.Equal(255, Bank.PeekByte(bank, 14));
    }

    [Fact]
    public void BankReadStopsAtTheEndOfTheFile()
    {
        string path = Path.GetTempFileName();
        TBank bank = Bank.Create(250);
        for (int i = 0; i < 250; i++)
            Bank.PokeByte(bank, i, (byte)i);
        TStream stream = BraroVia.WriteFile(path);
        Assert.Equal(250, Bank.Write(bank, stream, 0, 250));
        BraroVia.CloseFile(stream);

        TBank back = Bank.Create(200);
        stream = BraroVia.OpenFile(path);
        Assert.Equal(200, Bank.Read(back, stream, 0, 200));
        Assert.Equal(199, Bank.PeekByte(back, 199));
        Assert.False(BraroVia.Eof(stream));
        Assert.Equal(50, Bank.Read(back, stream, 0, 200));
        Assert.Equal(249, Bank.PeekByte(back, 49));
        Assert.True(BraroVia.Eof(stream));
        BraroVia.CloseFile(stream);
    }

    [Fact]
    public void LinesComeBackInOrderUntilTheEnd()
    {
        string path = Path.GetTempFileName();
        TStream stream = BraroVia.WriteFile(path);
        BraroVia.WriteLine(stream, "[SFX Volume]");
        BraroVia.WriteLine(stream, "85");
        BraroVia.CloseFile(stream);

        stream = BraroVia.OpenFile(path);
        Assert.Equal("[SFX Volume]", BraroVia.ReadLine(stream));
        Assert.Equal("85", BraroVia.ReadLine(stream));
        Assert.False(BraroVia.Eof(stream));
        Assert.Null(BraroVia.ReadLine(stream));
        Assert.True(BraroVia.Eof(stream));
        BraroVia.CloseFile(stream);

        Assert.Null(BraroVia.ReadFile(path + ".missing"));
    }

    [Theory]
    [InlineData(0, "0")]
    [InlineData(1205, "1205")]
    [InlineData(1000000, "1000000")]
    public void NumberStringGivesEveryDigit(int number, string digits)
    {
        NumberString.NumberToArray(number);
        Assert.Equal(digits.Length, NumberString.Length);
        for (int i = 0; i < digits.Length; i++)
            Assert.Equal(digits[i], NumberString.GetDigit(i));
    }

    [Fact]
    public void CollisionFrameMasksOpaquePixelsAndHullsTheirEdge()
    {
        int[] bits = new int[5 * 5];
        for (int i = 0; i < bits.Length; i++)
            bits[i] = unchecked((int)0xFF000000);
        bits[0] = 0x05000000;   // alpha at the tolerance is clear

        frameCollision frame = new frameCollision(0, ref bits, 5, 5, null, 1, new Point(5, 5));

        Assert.False(frame.maskMap[0, 0]);
        Assert.True(frame.maskMap[2, 2]);
        Assert.Contains(new Point(4, 4), frame.hull);
        Assert.Contains(new Point(1, 1), frame.hull);      // beside the clear corner
        Assert.DoesNotContain(new Point(2, 2), frame.hull);
        Assert.DoesNotContain(new Point(0, 0), frame.hull);
    }

    [Fact]
    public void PremadeHullIsCutToItsFrame()
    {
        int[] bits = new int[4 * 4];
        Point[] hull = { new Point(5, 1), new Point(6, 2), new Point(1, 1), new Point(4, 2) };

        // frame 1 of a sheet two frames wide lies at x 4..7
        frameCollision frame = new frameCollision(1, ref bits, 4, 4, hull, 2, new Point(8, 4));

        Assert.Equal(new[] { new Point(1, 1), new Point(2, 2) }, frame.hull);
    }
}
