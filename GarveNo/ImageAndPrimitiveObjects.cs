/*
 * Holds queued drawing work for a 2D batch. An imageObject records one image draw and later
 * renders it through a SpriteBatch, clipped to the viewport captured when it was added. The
 * primitiveObject subclasses gather vertices for points, lines or filled triangles and submit them
 * in one DrawUserPrimitives call per pass of the shared primitives effect. Each object keeps its
 * blend mode so callers can group draws by it. A static counter tracks how many images have been
 * added since the last reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GarveNo
{
    /// <summary>
    /// Stores all the required data for an image to be drawn to screen. Draw calls add images
    /// to a list which is then drawn in one bundle using the SpriteBatch. This minimises state changes.
    /// </summary>
    public class imageObject
    {
        /// <summary>
        /// Counts AddImage calls across all instances; Reset and ResetIndex both set it back to
        /// zero, and CurrentIndex reads it.
        /// </summary>
        static int miImageCount = 0;
        public Image image;
        int positionX;
        int positionY;
        float rotation;
        Vector2 scale;
        Color color;

        int frame;
        Rectangle viewPort;
        Graphics.BlendModes blendMode;
        GraphicsDevice graphicsDevice;
        bool useAlpha;

        /// <summary>
        /// Scratch rectangles shared by every instance and overwritten on each Draw, so Draw calls
        /// must not overlap.
        /// </summary>
        static Rectangle positionRectangle;
        static Rectangle destRect;
        static Rectangle sourceRect;

        public imageObject(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// Stores the arguments for a later Draw; rotation arrives in degrees and is kept in
        /// radians, and the viewport is copied into a Rectangle used as the clip area.
        /// </summary>
        public void AddImage(int x, int y, ref Image image, bool useAlpha, int frame, Vector2 scale,
            Color color, float rotation, ref Viewport viewPort, Graphics.BlendModes blendMode)
        {
            positionX = x;
            positionY = y;
            this.image = image;
            this.useAlpha = useAlpha;
            this.frame = frame;
            this.scale = scale;
            this.color = color;
            this.rotation = MathHelper.ToRadians(rotation);
            this.viewPort = new Rectangle(viewPort.X, viewPort.Y, viewPort.Width, viewPort.Height);
            this.blendMode = blendMode;

            imageObject.miImageCount++;
        }

        public static void Reset()
        {
            miImageCount = 0;
        }

        public static int CurrentIndex
        {
            get { return miImageCount; }
        }

        public static void ResetIndex()
        {
            miImageCount = 0;
        }

        /// <summary>
        /// Draws the image to the current viewport using the supplied spritebatch.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(ref SpriteBatch spriteBatch)
        {
            positionRectangle.X = 0;
            positionRectangle.Y = 0;
            positionRectangle.Width = image.Width;
            positionRectangle.Height = image.Height;

            // The image handle shifts the clip area by the handle scaled to match; the destination
            // size is the texture size times the scale.
            if (scale.X != 1)
            {
                viewPort.X += (int)(image.HandleX * scale.X);
                destRect.Width = (int)(positionRectangle.Width * scale.X);
            }
            else
            {
                viewPort.X += image.HandleX;
                destRect.Width = positionRectangle.Width;
            }

            if (scale.Y != 1)
            {
                viewPort.Y += (int)(image.HandleY * scale.Y);
                destRect.Height = (int)(positionRectangle.Height * scale.Y);
            }
            else
            {
                viewPort.Y += image.HandleY;
                destRect.Height = positionRectangle.Height;
            }

            positionRectangle.X = positionX;
            positionRectangle.Y = positionY;
            destRect.X = positionX;
            destRect.Y = positionY;

            // The destination is clipped to the viewport, and the source rectangle is the clipped
            // size mapped back through the scale. E.g. a 64-wide image at scale 2 with handle 0,
            // drawn at x -20 with a clip from 0 to 100: the 128-wide destination becomes x 0,
            // width 100, the source width is 50, and source X = (0 - -20) / 2 = 10.
            Rectangle.Intersect(ref viewPort, ref destRect, out destRect);
            sourceRect.Width = (int)(destRect.Width / scale.X);
            sourceRect.Height = (int)(destRect.Height / scale.Y);
            if (positionRectangle.X < viewPort.X)
                sourceRect.X = (int)((viewPort.X - positionRectangle.X) / scale.X);
            else
                sourceRect.X = 0;
            if (positionRectangle.Y < viewPort.Y)
                sourceRect.Y = (int)((viewPort.Y - positionRectangle.Y) / scale.Y);
            else
                sourceRect.Y = 0;

            // Draws from the selected frame's texture, rotating about the image handle.
            spriteBatch.Draw(image.lmTexture[frame], destRect, sourceRect, color, rotation, image.HandleAsVector, SpriteEffects.None, 0);
        }

        public Graphics.BlendModes BlendMode
        {
            get { return blendMode; }
        }
    }

    /// <summary>
    /// Stores the vertices of one run of points, lines or triangles drawn in the same blend mode.
    /// Draw calls add to the current object, which is then drawn in one call with the primitives effect.
    /// </summary>
    public abstract class primitiveObject
    {
        GraphicsDevice graphicsDevice;
        float alpha;
        Graphics.BlendModes blendMode;
        /// <summary>
        /// Starts with room for 96 vertices and grows as needed.
        /// </summary>
        VertexPositionColor[] vertices = new VertexPositionColor[96];
        int vertexCount;

        protected primitiveObject(GraphicsDevice graphicsDevice, float alpha, Graphics.BlendModes blendMode)
        {
            this.graphicsDevice = graphicsDevice;
            this.alpha = alpha;
            this.blendMode = blendMode;
        }

        protected void addVertex(Vector2 position, Color color)
        {
            // Doubles capacity when full, so adding never runs out of space; 96 becomes 192, then
            // 384.
            if (vertexCount == vertices.Length)
                System.Array.Resize(ref vertices, vertices.Length * 2);

            vertices[vertexCount].Position = new Vector3(position, 0);
            vertices[vertexCount].Color = color;
            vertexCount++;
        }

        protected void draw(PrimitiveType primitiveType, int verticesPerPrimitive)
        {
            // Nothing is drawn until at least one whole primitive exists; the primitive count is
            // vertexCount divided by verticesPerPrimitive, so leftover vertices are not drawn.
            if (vertexCount < verticesPerPrimitive)
                return;

            // The effect is shared, so its alpha is set from this object on every draw before the
            // passes are applied.
            Graphics.PrimitivesBasicEffect.Alpha = alpha;
            foreach (EffectPass pass in Graphics.PrimitivesBasicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphicsDevice.DrawUserPrimitives(primitiveType, vertices, 0, vertexCount / verticesPerPrimitive);
            }
        }

        public Graphics.BlendModes BlendMode
        {
            get { return blendMode; }
        }
    }

    /// <summary>
    /// Plotted points, each drawn as a square of the point size.
    /// </summary>
    public class PointObject : primitiveObject
    {
        int pointSize;

        public PointObject(GraphicsDevice graphicsDevice, float alpha, int pointSize, Graphics.BlendModes blendMode)
            : base(graphicsDevice, alpha, blendMode)
        {
            this.pointSize = pointSize;
        }

        /// <summary>
        /// Emits a square as two triangles; e.g. position (5,5) with size 2 gives (5,5),(7,5),(7,7)
        /// and (7,7),(5,7),(5,5).
        /// </summary>
        public void Add(Vector2 position, Color color)
        {
            Vector2 right = new Vector2(pointSize, 0);
            Vector2 down = new Vector2(0, pointSize);

            addVertex(position, color);
            addVertex(position + right, color);
            addVertex(position + right + down, color);
            addVertex(position + right + down, color);
            addVertex(position + down, color);
            addVertex(position, color);
        }

        public void Draw()
        {
            draw(PrimitiveType.TriangleList, 3);
        }
    }

    /// <summary>
    /// Lines, drawn as a line list.
    /// </summary>
    public class LineObject : primitiveObject
    {
        public LineObject(GraphicsDevice graphicsDevice, float alpha, Graphics.BlendModes blendMode)
            : base(graphicsDevice, alpha, blendMode)
        {
        }

        /// <summary>
        /// Two vertices per segment, matching the line list count of 2 in Draw.
        /// </summary>
        public void Add(Vector2 start, Vector2 end, Color color)
        {
            addVertex(start, color);
            addVertex(end, color);
        }

        public void Draw()
        {
            draw(PrimitiveType.LineList, 2);
        }
    }

    /// <summary>
    /// Filled triangles, drawn as a triangle list.
    /// </summary>
    public class PolyObject : primitiveObject
    {
        public PolyObject(GraphicsDevice graphicsDevice, float alpha, Graphics.BlendModes blendMode)
            : base(graphicsDevice, alpha, blendMode)
        {
        }

        public void Add(Vector2 a, Vector2 b, Vector2 c, Color color)
        {
            addVertex(a, color);
            addVertex(b, color);
            addVertex(c, color);
        }

        public void Draw()
        {
            draw(PrimitiveType.TriangleList, 3);
        }
    }
}
