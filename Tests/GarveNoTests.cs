/*
 * Exercises GarveNo's helpers directly: byte banks and file streams, number digits, collision
 * masks and hulls, rumble curves, image collision, and the making and freeing of images and their
 * textures. Tests that need a graphics device first touch GarveNoScreen.Instance, which builds the
 * shared 64 by 64 game. The assembly attribute turns off parallel test runs, so the tests of all
 * classes, which share static game and graphics state, run one at a time.
 */
using System;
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
        // In the 16-byte bank the long takes bytes 0..7, the int 8..11, the short 12..13 and the
        // byte 14, so no two values overlap. The byte 255 must read back as 255.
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
        // Bytes 0..249 are written, then 200 are read. A second read asks for 200 more but only 50
        // remain, so Read returns 50 and places them at the start of the bank, where byte 49 holds
        // 249. Eof turns true only after that second read.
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
        // After the last line, ReadLine gives null, and Eof reads false until that read happens.
        Assert.Equal("[SFX Volume]", BraroVia.ReadLine(stream));
        Assert.Equal("85", BraroVia.ReadLine(stream));
        Assert.False(BraroVia.Eof(stream));
        Assert.Null(BraroVia.ReadLine(stream));
        Assert.True(BraroVia.Eof(stream));
        BraroVia.CloseFile(stream);

        // ReadFile on a path with no file returns null.
        Assert.Null(BraroVia.ReadFile(path + ".missing"));
    }

    [Theory]
    [InlineData(0, "0")]
    [InlineData(1205, "1205")]
    [InlineData(1000000, "1000000")]
    public void NumberStringGivesEveryDigit(int number, string digits)
    {
        // NumberToArray sets Length and the digits. GetDigit(i) must equal the i-th character of
        // the decimal text, counted from the left, so 1205 gives 1, 2, 0, 5.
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

        // The image is 5 by 5 and all opaque except the corner pixel, whose alpha is at the
        // tolerance and so counts as clear in maskMap.
        frameCollision frame = new frameCollision(0, ref bits, 5, 5, null, 1, new Point(5, 5));

        Assert.False(frame.maskMap[0, 0]);
        Assert.True(frame.maskMap[2, 2]);
        // The hull keeps edge pixels: the far corner (4, 4) and (1, 1) beside the clear corner. It
        // leaves out the inner pixel (2, 2) and the clear corner (0, 0).
        Assert.Contains(new Point(4, 4), frame.hull);
        Assert.Contains(new Point(1, 1), frame.hull);      // beside the clear corner
        Assert.DoesNotContain(new Point(2, 2), frame.hull);
        Assert.DoesNotContain(new Point(0, 0), frame.hull);
    }

    [Fact]
    public void PremadeHullIsCutToItsFrame()
    {
        int[] bits = new int[4 * 4];
        // The points are in sheet coordinates. (5,1), (6,2) and (4,2) fall in frame 1 and become
        // (1,1), (2,2) and (0,2) once 4 is subtracted. (1,1) lies in frame 0 and is dropped, and
        // the kept points stay in their order.
        Point[] hull = { new Point(5, 1), new Point(6, 2), new Point(1, 1), new Point(4, 2) };

        // frame 1 of a sheet two frames wide lies at x 4..7
        frameCollision frame = new frameCollision(1, ref bits, 4, 4, hull, 2, new Point(8, 4));

        Assert.Equal(new[] { new Point(1, 1), new Point(2, 2), new Point(0, 2) }, frame.hull);
    }

    [Fact]
    public void IntsAndStringsComeBackAsWritten()
    {
        string path = Path.GetTempFileName();
        TStream stream = BraroVia.WriteFile(path);
        BraroVia.WriteInt(stream, -70000);
        BraroVia.WriteString(stream, "AtomHex");
        BraroVia.CloseFile(stream);

        stream = BraroVia.OpenFile(path);
        Assert.Equal(-70000, BraroVia.ReadInt(stream));
        Assert.Equal("AtomHex", BraroVia.ReadString(stream));
        // An int followed by a string reads back in the same order, and nothing is left after
        // them.
        Assert.True(BraroVia.Eof(stream));
        BraroVia.CloseFile(stream);
    }

    [Fact]
    public void ContentDirRefusesAShortFolderThatIsNotThere()
    {
        Assert.NotNull(GarveNoScreen.Instance);
        // ChangeContentDir returns false for a folder named abc that does not exist.
        Assert.False(BraroVia.ChangeContentDir("abc"));
    }

    [Fact]
    public void RumbleLastsFromItsStartToItsLastKey()
    {
        Joy.RumbleStyle style = new Joy.RumbleStyle();
        // The left motor has keys at 100 ms (0.5) and 300 ms (0), the right one key at 200 ms (1).
        // At 16 ms the left motor, before its first key, takes that key's 0.5, and the right motor
        // takes its only value. At 400 ms the left motor is past its last key, so it reads 0 and
        // is no longer active.
        style.AddKey(Joy.RumbleMotor.Left, 0.5f, TimeSpan.FromMilliseconds(100));
        style.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.FromMilliseconds(300));
        style.AddKey(Joy.RumbleMotor.Right, 1f, TimeSpan.FromMilliseconds(200));
        bool active;

        Assert.Equal(0.5f, style.GetValue(Joy.RumbleMotor.Left, TimeSpan.FromMilliseconds(16), out active));
        Assert.True(active);                                // before the first key
        Assert.Equal(1f, style.GetValue(Joy.RumbleMotor.Right, TimeSpan.FromMilliseconds(16), out active));
        Assert.True(active);                                // a single key
        Assert.Equal(0f, style.GetValue(Joy.RumbleMotor.Left, TimeSpan.FromMilliseconds(400), out active));
        Assert.False(active);                               // past the last key
    }

    static Image Opaque(int width, int height, System.Func<int, int, bool> opaque)
    {
        // Index i gives x = i % width and y = i / width. A pixel is white where the rule holds and
        // transparent elsewhere.
        Color[] pixels = new Color[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = opaque(i % width, i / width) ? Color.White : Color.Transparent;
        return new Image(width, height, pixels, null, false);
    }

    [Fact]
    public void ImagesCollideOnlyWhereBothAreOpaque()
    {
        Assert.NotNull(GarveNoScreen.Instance);
        Image right = Opaque(8, 8, (x, y) => x >= 6);       // opaque in its two right columns
        Image full = Opaque(8, 8, (x, y) => true);

        // The opaque columns of right are x 6..7. full placed at -4 covers x -4..3 and misses
        // them; placed at 2 it covers 2..9 and overlaps both.
        Assert.False(GarveNo.Graphics.ImagesCollide(right, 0, 0, full, -4, 0));
        Assert.True(GarveNo.Graphics.ImagesCollide(right, 0, 0, full, 2, 0));
    }

    [Fact]
    public void ImagesKeepTheirFramesWhenMadeCopiedAndFreed()
    {
        Assert.NotNull(GarveNoScreen.Instance);
        // Two frames of 8 by 4. After Dispose, the texture of the second frame must be disposed.
        Image blank = GarveNo.Graphics.CreateImage(8, 4, 2);
        Assert.Equal(8, blank.Width);

        Image loaded = GarveNo.Graphics.LoadImage("gfx/gem");
        Image copy = GarveNo.Graphics.CopyImage(loaded);
        Assert.Equal(loaded.Width, copy.Width);
        Assert.True(copy.Collidable);
        // AutoMakeCollision is shared state, so it is turned back on straight after plain is made,
        // and later images are made as before.
        GarveNo.Graphics.AutoMakeCollision = false;
        Image plain = GarveNo.Graphics.CreateImage(4, 4);
        GarveNo.Graphics.AutoMakeCollision = true;
        Assert.Equal(4, GarveNo.Graphics.CopyImage(plain).Height);

        blank.Dispose();
        Assert.True(blank.lmTexture[1].IsDisposed);
        plain.Dispose();
        Assert.True(plain.lmTexture[0].IsDisposed);

        Color[] strip = new Color[6 * 2];                   // three 2x2 frames: red, green, blue
        for (int i = 0; i < strip.Length; i++)
            strip[i] = new[] { Color.Red, Color.Lime, Color.Blue }[i % 6 / 2];
        Image fromSecond = new Image(6, 2, strip, null, false, 2, 2, 1, 2);
        Color[] pixel = new Color[4];
        fromSecond.lmTexture[0].GetData(pixel);
        // The image made with the extra frame arguments must start at the second frame, so its
        // first texture begins green.
        Assert.Equal(Color.Lime, pixel[0]);

        // LoadAnimImage cuts frames from gfx/gem. The texture that the content manager holds and
        // hands back for gfx/gem must not be disposed by it.
        GarveNo.Graphics.LoadAnimImage("gfx/gem", 32, 32, 0, 2);
        Assert.False(BraroVia.gmContent.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("gfx/gem").IsDisposed);
    }
}
