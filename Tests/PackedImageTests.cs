using System.IO;
using GarveNo;
using Microsoft.Xna.Framework;
using Xunit;

// Job 11: GarveNo's packed images, read from a content file by PackedImageContent's reader.
public class PackedImageTests
{
    // A block of images as ImageBlockContentReader reads it: the count byte is one less than the images.
    static void WriteBlock(string path)
    {
        // This is the body of an XNB file: one reader, its type name and version, no shared
        // resources, then the object. The object uses reader index 1, since 0 stands for null.
        MemoryStream body = new MemoryStream();
        BinaryWriter w = new BinaryWriter(body);
        w.Write7BitEncodedInt(1);
        w.Write("PackedImageContent.ImageBlockContentReader, PackedImageContent");
        w.Write(0);
        w.Write7BitEncodedInt(0);                  // shared resources
        w.Write7BitEncodedInt(1);                  // the object, read by reader 1
        w.Write((byte)1);                          // two images

        w.Write("ship");                           // 2x2, no hull
        w.Write(false);
        w.Write((ushort)2);
        w.Write((ushort)2);
        // Colours come in planes, one channel for all four pixels at a time, so pixel 3 is (10,
        // 20, 30, 255).
        w.Write(new byte[] { 255, 0, 0, 10 });     // red of the four pixels
        w.Write(new byte[] { 0, 255, 0, 20 });     // green
        w.Write(new byte[] { 0, 0, 255, 30 });     // blue
        w.Write(new byte[] { 255, 255, 255, 255 }); // alpha

        w.Write("strip");                          // 4x2: two 2x2 frames, with a hull
        w.Write(true);
        w.Write(2);
        w.Write((byte)1);
        w.Write((byte)0);
        w.Write((byte)3); w.Write((ushort)1);      // (3,1): inside frame 1
        w.Write((byte)1); w.Write((ushort)1);      // (1,1): inside frame 0
        w.Write((ushort)4);
        w.Write((ushort)2);
        // Each channel gets the pixel's index, row by row across the 4x2 sheet. Frame 1's pixels
        // (2,0) and (3,1) therefore hold 2 and 7.
        byte[] ramp = { 0, 1, 2, 3, 4, 5, 6, 7 };
        w.Write(ramp);
        w.Write(ramp);
        w.Write(ramp);
        w.Write(new byte[] { 255, 255, 255, 255, 255, 255, 255, 255 });

        using BinaryWriter file = new BinaryWriter(File.Create(path));
        // The header is the magic and platform letter, version 5, and flags 0 for no compression.
        // Then comes the whole file size: 10 header bytes plus the body.
        file.Write("XNBd"u8.ToArray());
        file.Write((byte)5);
        file.Write((byte)0);
        file.Write((int)(10 + body.Length));
        file.Write(body.ToArray());
    }

    [Fact]
    public void PackedImagesComeBeforeTexturesByName()
    {
        Assert.NotNull(GarveNoScreen.Instance);
        WriteBlock(Path.Combine(System.AppContext.BaseDirectory, "Content", "packtest.xnb"));

        GarveNo.Graphics.LoadPackedImages("packtest");

        // The packed image is found by its bare name, although the path asks for a folder and an
        // extension.
        Image ship = GarveNo.Graphics.LoadImage("gfx/ship.png");
        Assert.Equal(2, ship.Width);
        Assert.Equal(2, ship.Height);
        Color[] pixels = new Color[4];
        ship.lmTexture[0].GetData(pixels);
        Assert.Equal(new Color(255, 0, 0, 255), pixels[0]);
        Assert.Equal(new Color(10, 20, 30, 255), pixels[3]);      // one plane a channel
        Assert.Equal(2, GarveNo.Graphics.RetrievePackedImage("ship").Height);

        Image strip = GarveNo.Graphics.LoadAnimImage("strip", 2, 2, 0, 2);
        Assert.Equal(2, strip.lmTexture.Count);
        Assert.Equal(2, strip.Width);
        strip.lmTexture[1].GetData(pixels);
        Assert.Equal(new Color(2, 2, 2, 255), pixels[0]);          // frame 1 starts at x 2
        Assert.Equal(new Color(7, 7, 7, 255), pixels[3]);
        // (3,1) on the sheet becomes (1,1) in frame 1, and (1,1) already lies in frame 0.
        Assert.Equal(new[] { new Point(1, 1) }, strip.maFrames[1].hull);
        Assert.Equal(new[] { new Point(1, 1) }, strip.maFrames[0].hull);
    }
}
