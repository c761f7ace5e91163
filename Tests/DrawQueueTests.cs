/*
 * Renders through GarveNo.Graphics on a single 64 by 64 game that GarveNoScreen builds once, and
 * checks pixels read back from the back buffer. Each test first puts blend, scale, rotation and
 * alpha back with Reset, because these are static Graphics settings that an earlier test may have
 * left changed. It then queues draws and calls Render, which clears to black, draws the queue and
 * copies the screen out. At finds a pixel at x plus y times 64 in that copy.
 */
using System;
using GarveNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

// A GarveNo program of its own: a game on a 64x64 screen, made once for every test that draws.
public sealed class GarveNoScreen : Game
{
    /// <summary>
    /// Touching Instance builds the game. Tests in other classes touch it before they use Graphics,
    /// so that a graphics device exists.
    /// </summary>
    public static readonly GarveNoScreen Instance = new GarveNoScreen();

    GarveNoScreen()
    {
        // InitBraroVia is given this game and the Content folder. RunOneFrame then initialises the
        // game, which runs LoadContent, so the constructor returns with the 64 by 64 graphics
        // created.
        new BraroVia().InitBraroVia(this, "Content");
        RunOneFrame();
    }

    protected override void LoadContent()
    {
        GarveNo.Graphics.Create(64, 64);
    }

    // Draws what the queue holds onto a black screen and reads the screen back.
    public Color[] Render()
    {
        GarveNo.Graphics.Cls();
        GarveNo.Graphics.RenderWorld(new GameTime());
        GraphicsDevice.Present();
        // 64 times 64 gives 4096 colours, one per pixel, filled row by row from the top left.
        Color[] pixels = new Color[64 * 64];
        GraphicsDevice.GetBackBufferData(pixels);
        return pixels;
    }

    public static Color At(Color[] pixels, int x, int y)
    {
        // Row-major indexing: (20, 20) is element 20 + 20 * 64 = 1300.
        return pixels[x + y * 64];
    }
}

public class DrawQueueTests
{
    readonly GarveNoScreen screen = GarveNoScreen.Instance;

    /// <summary>
    /// Colour is not reset here, so each test sets its own colour before drawing.
    /// </summary>
    static void Reset()
    {
        GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Solid);
        GarveNo.Graphics.SetScale(1, 1);
        GarveNo.Graphics.SetRotation(0);
        GarveNo.Graphics.SetAlpha(1);
    }

    [Fact]
    public void QueueDrawsPointsLinesAndShapesInOrder()
    {
        Reset();
        GarveNo.Graphics.SetColor(255, 0, 0);
        GarveNo.Graphics.DrawRect(0, 0, 32, 32);
        GarveNo.Graphics.SetColor(0, 255, 0);
        GarveNo.Graphics.DrawRect(16, 16, 32, 32);           // drawn later, so on top
        GarveNo.Graphics.SetColor(0, 0, 255);
        // The line runs along y 50.5, the centre of pixel row 50, so that row is blue at x 30.
        GarveNo.Graphics.DrawLine(0, 50.5f, 63, 50.5f);
        GarveNo.Graphics.Plot(60, 5);
        GarveNo.Graphics.SetColor(255, 255, 0);
        GarveNo.Graphics.DrawRect(40, 0, 10, 10, false);     // an outline is empty inside
        Image image = GarveNo.Graphics.CreateImage(8, 8);     // white, tinted by the colour
        GarveNo.Graphics.SetColor(255, 0, 255);
        GarveNo.Graphics.DrawImage(ref image, 44, 20);
        GarveNo.Graphics.SetColor(0, 255, 255);
        GarveNo.Graphics.DrawRect(48, 24, 8, 8);             // over the image's corner

        Color[] pixels = screen.Render();

        // (8, 8) lies only in the first square and stays red. (20, 20) lies in both squares and
        // shows the later green.
        Assert.Equal(Color.Red, GarveNoScreen.At(pixels, 8, 8));
        Assert.Equal(Color.Lime, GarveNoScreen.At(pixels, 20, 20));
        Assert.Equal(Color.Blue, GarveNoScreen.At(pixels, 30, 50));
        Assert.Equal(Color.Blue, GarveNoScreen.At(pixels, 60, 5));
        // (45, 5) is inside the outline at 40..50, so it stays black.
        Assert.Equal(Color.Black, GarveNoScreen.At(pixels, 45, 5));
        Assert.Equal(Color.Black, GarveNoScreen.At(pixels, 2, 60));
        Assert.Equal(Color.Magenta, GarveNoScreen.At(pixels, 46, 22));
        Assert.Equal(Color.Cyan, GarveNoScreen.At(pixels, 50, 26));
        // After Render the queue must hold nothing.
        Assert.Empty(GarveNo.Graphics.mDrawQueue);
    }

    [Fact]
    public void EachBlendModeBlendsAsItSays()
    {
        Reset();
        GarveNo.Graphics.SetColor(100, 100, 200);
        // The full-screen square gives every later square the same background, (100, 100, 200).
        GarveNo.Graphics.DrawRect(0, 0, 64, 64);
        GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
        GarveNo.Graphics.SetColor(100, 0, 0);
        GarveNo.Graphics.DrawRect(0, 0, 16, 16);
        GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Multiply);
        GarveNo.Graphics.SetColor(255, 0, 128);
        GarveNo.Graphics.DrawRect(16, 0, 16, 16);
        GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);
        GarveNo.Graphics.SetColor(0, 0, 0);
        GarveNo.Graphics.SetAlpha(0.5f);
        GarveNo.Graphics.DrawRect(32, 0, 16, 16);
        GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Subtract);
        GarveNo.Graphics.SetColor(200, 100, 250);
        GarveNo.Graphics.SetAlpha(1);
        GarveNo.Graphics.DrawRect(48, 0, 16, 16);

        Color[] pixels = screen.Render();

        // Additive: 100+100, 100+0 and 200+0 give (200, 100, 200) exactly, so no tolerance is
        // used.
        Assert.Equal(new Color(200, 100, 200), GarveNoScreen.At(pixels, 8, 8));
        // Multiply scales the screen by source/255: 100*255/255 is 100, and 200*128/255 is about
        // 100.4. Rounding is why ColorNear is used.
        Assert.Equal(new Color(100, 0, 100), GarveNoScreen.At(pixels, 24, 8), new ColorNear());
        // Black at alpha 0.5 over the background halves it: (50, 50, 100).
        Assert.Equal(new Color(50, 50, 100), GarveNoScreen.At(pixels, 40, 8), new ColorNear());
        Assert.Equal(new Color(100, 0, 50), GarveNoScreen.At(pixels, 56, 8), new ColorNear());   // the source less the screen
    }

    [Fact]
    public void AFrameOfOneShapeIsDrawn()
    {
        Reset();
        GarveNo.Graphics.SetColor(255, 0, 0);
        GarveNo.Graphics.DrawRect(0, 0, 8, 8);

        Assert.Equal(Color.Red, GarveNoScreen.At(screen.Render(), 4, 4));
    }

    [Fact]
    public void PolysAndOvalsDrawWholeTrianglesWhereTheMatrixPutsThem()
    {
        Reset();
        // The translation moves the triangle (0,0),(16,0),(0,16) to x 32..48, and the oval's box
        // to x 32..48, y 40..56. DrawMatrix is shared, so it is set back to Identity straight
        // after Render.
        GarveNo.Graphics.DrawMatrix = Matrix.CreateTranslation(32, 0, 0);
        GarveNo.Graphics.SetColor(255, 0, 0);
        Vector2[] corner = { new Vector2(0, 0), new Vector2(16, 0), new Vector2(0, 16), new Vector2(9, 9) };
        GarveNo.Graphics.DrawPoly(ref corner);              // one whole triangle and a leftover vertex
        GarveNo.Graphics.SetColor(0, 255, 0);
        GarveNo.Graphics.DrawOval(0, 40, 16, 16);
        Image dot = GarveNo.Graphics.CreateImage(1, 1);
        GarveNo.Graphics.DrawImage(ref dot, 63, 63);         // an image after the shapes queues them

        Color[] pixels = screen.Render();
        GarveNo.Graphics.DrawMatrix = Matrix.Identity;

        // (36, 4) is inside the moved triangle and (40, 48) is the oval's centre. (8, 48) is where
        // the oval would sit without the matrix, and it must stay black.
        Assert.Equal(Color.Red, GarveNoScreen.At(pixels, 36, 4));
        Assert.Equal(Color.Lime, GarveNoScreen.At(pixels, 40, 48));
        Assert.Equal(Color.Black, GarveNoScreen.At(pixels, 8, 48));
    }

    [Fact]
    public void ScaledImageClippedByTheScreenShowsItsOwnPart()
    {
        Reset();
        // i % 8 is the column, so columns 0..3 are red and columns 4..7 are green.
        Color[] halves = new Color[8 * 8];                  // red left half, green right half
        for (int i = 0; i < halves.Length; i++)
            halves[i] = i % 8 < 4 ? Color.Red : Color.Lime;
        Image image = new Image(8, 8, halves, null, false);
        GarveNo.Graphics.SetColor(255, 255, 255);
        GarveNo.Graphics.SetScale(2, 2);
        GarveNo.Graphics.DrawImage(ref image, -4f, 0f);     // 16 wide, the first 4 off the screen

        Color[] pixels = screen.Render();

        // At scale 2, screen x is -4 + 2 * column. Red columns 0..3 cover -4..3 and green columns
        // 4..7 cover 4..11, so (1, 4) is red and (8, 4) is green.
        Assert.Equal(Color.Red, GarveNoScreen.At(pixels, 1, 4));
        Assert.Equal(Color.Lime, GarveNoScreen.At(pixels, 8, 4));
    }

    [Fact]
    public void CreateAgainSizesThePrimitivesToTheNewScreen()
    {
        // Touching the screen makes sure the device exists. The values are read after Create(32,
        // 32), then Create(64, 64) restores the size that the other tests draw on.
        Assert.NotNull(screen);
        GarveNo.Graphics.Create(32, 32);
        Matrix projection = GarveNo.Graphics.PrimitivesBasicEffect.Projection;
        int width = GarveNo.Graphics.gmViewPort.Width;
        GarveNo.Graphics.Create(64, 64);

        // The projection maps x 0..32 left to right and y 32..0, which puts the origin at the top
        // left.
        Assert.Equal(Matrix.CreateOrthographicOffCenter(0, 32, 32, 0, 0, -1), projection);
        Assert.Equal(32, width);
    }

    [Fact]
    public void GameTextLeavesTheScaleAtOne()
    {
        Reset();
        string text = "";
        // With empty text, DrawString draws nothing. The 8 by 8 white image drawn after it must
        // then cover 0..7 only, leaving (12, 12) black, which is what it looks like at scale 1.
        AtomHex.Atomhex.DrawString(ref text, 0, 0, 8);      // no letters: only the scale is set
        Image image = GarveNo.Graphics.CreateImage(8, 8);
        GarveNo.Graphics.SetColor(255, 255, 255);
        GarveNo.Graphics.DrawImage(ref image, 0, 0);

        Color[] pixels = screen.Render();

        Assert.Equal(Color.White, GarveNoScreen.At(pixels, 4, 4));
        Assert.Equal(Color.Black, GarveNoScreen.At(pixels, 12, 12));
    }

    class ColorNear : System.Collections.Generic.IEqualityComparer<Color>
    {
        /// <summary>
        /// Two colours match when each channel differs by at most 1. GetHashCode gives 0 for all
        /// colours, so hashing never separates two near colours.
        /// </summary>
        public bool Equals(Color a, Color b) => Math.Abs(a.R - b.R) <= 1 && Math.Abs(a.G - b.G) <= 1 && Math.Abs(a.B - b.B) <= 1;
        public int GetHashCode(Color c) => 0;
    }
}
