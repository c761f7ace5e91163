using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GarveNo
{
    /// <summary>
    /// Stores all the required data for an image to be drawn to screen. Draw calls add images
    /// to a list which is then drawn in one bundle using the imageMesh. This minimises state changes.
    /// </summary>
    public class imageObject
    {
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

        static Rectangle positionRectangle;
        static Rectangle destRect;
        static Rectangle sourceRect;

        public imageObject(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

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

            Rectangle.Intersect(ref viewPort, ref destRect, out destRect);
            Rectangle.Intersect(ref viewPort, ref positionRectangle, out sourceRect);
            if (positionRectangle.X < viewPort.X)
                sourceRect.X = viewPort.X - positionRectangle.X;
            else
                sourceRect.X = 0;
            if (positionRectangle.Y < viewPort.Y)
                sourceRect.Y = viewPort.Y - positionRectangle.Y;
            else
                sourceRect.Y = 0;

            spriteBatch.Draw(image.lmTexture[frame], destRect, sourceRect, color, rotation, image.HandleAsVector, SpriteEffects.None, 0);
        }

        public Graphics.BlendModes BlendMode
        {
            get { return blendMode; }
        }
    }
}
