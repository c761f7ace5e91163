/*
 * Wraps one or more same-sized Texture2D frames in lmTexture, together with a drawing handle and
 * optional collision data for each frame. Each constructor first fills lmTexture, then calls
 * CentreHandle, which reads lmTexture[0], and then builds collision data. Single-frame images go
 * through createSingleFrame. Multi-frame images either get blank frames or are cut from a texture
 * page by splitTexturePage and createAnimated, and then go through createMultipleFrames. Collision
 * frames are made only when a hull is supplied, or when the first frame's format is
 * SurfaceFormat.Color and Graphics.AutoMakeCollision is set; then Collidable becomes true and
 * maFrames holds one frameCollision per frame.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GarveNo;

#endregion

namespace GarveNo
{
    public class Image
    {
        #region Member Variables
        public int index;
        
        /// <summary>
        /// Handle offset in pixels from the frame's top-left corner, set by CentreHandle or by the
        /// HandleX/HandleY setters.
        /// </summary>
        private int handleX;
        private int handleY;
        /// <summary>
        /// Reused by HandleAsVector to build its return value.
        /// </summary>
        private Vector2 mvHandle;
		/// <summary>
		/// Holds one entry per frame, in the same order as lmTexture, and stays null when no
		/// collision data was made.
		/// </summary>
		public frameCollision[] maFrames;
        private bool animated;
        private int frameCount;
        /// <summary>
        /// Number of frame columns on the source texture page; frameCollision uses it to find a
        /// frame's cell on the page when it maps hull points.
        /// </summary>
        public int frameCountX;
        private int frameCountY;
        internal string name;
        public bool Collidable;

        public List<Texture2D> lmTexture = new List<Texture2D>();
        #endregion

        #region Constructors

        public Image(int width, int height, bool handleCentred, int frames)
        {
            // Fewer than one frame is raised to one, so lmTexture[0] exists for CentreHandle and
            // the properties.
            if (frames < 1)
                frames = 1;

            int liOverallPixels = width * height;
            // One pixel buffer is filled once and uploaded to every frame, so all frames start
            // identical and fully white.
            Color[] lcPixels = new Color[liOverallPixels];
			
            //Initialise pixels to white...
            for (int i = 0; i < liOverallPixels; ++i)
                lcPixels[i] = Color.White;

            for (int i = 0; i < frames; i++)
            {
                lmTexture.Add(new Texture2D(Graphics.gmGraphics.GraphicsDevice, width, height));
                lmTexture[i].SetData<Color>(lcPixels);
            }

            frameCount = frames;
            CentreHandle(handleCentred);

            // With several frames, the page size passed on is one frame's size; hull is null, so
            // collision data can come only from the automatic path.
            if(frames > 1)
                createMultipleFrames(frames, 0, null, new Point(lmTexture[0].Width, lmTexture[0].Height));
            else
                createSingleFrame(null);

            name = "";
        }

        /// <summary>
        /// Uses the given texture itself as the only frame, without copying its pixels.
        /// </summary>
        public Image(Texture2D texture, bool handleCentred)
        {
            //Create our list of frames..
            lmTexture.Add(texture);

            CentreHandle(handleCentred);

            createSingleFrame(null);

            name = "Image from Texture";
        }

        /// <summary>
        /// pixels must hold width * height colours for SetData; a non-null hull makes the frame
        /// collidable whatever the texture format.
        /// </summary>
        public Image(int width, int height, Color[] pixels, Point[] hull, bool handleCentred)
        {
            //Create our list of frames..
            lmTexture.Add(new Texture2D(Graphics.gmGraphics.GraphicsDevice, width, height));
            lmTexture[0].SetData<Color>(pixels);
            frameCount = 1;

            CentreHandle(handleCentred);

            createSingleFrame(hull);
        }

        public Image(int width, int height, Color[] pixels, Point[] hull, bool handleCentred, int frameWidth, int frameHeight, int first, int count)
        {
            // This page texture exists only so splitTexturePage can read rectangles from it, and
            // it is disposed once the frames have been copied out.
            Texture2D lcTexture = new Texture2D(Graphics.gmGraphics.GraphicsDevice, width, height);
            lcTexture.SetData<Color>(pixels);

            pixels = splitTexturePage(lcTexture, frameWidth, frameHeight, first, count);

            lcTexture.Dispose();

            createAnimated(pixels, frameWidth, frameHeight, first, count, handleCentred, hull, new Point(width, height));
        }

        public Image(string fileName, bool handleCentred)
        {
            //Create our list of frames..
            lmTexture.Add(BraroVia.gmContent.Load<Texture2D>(fileName));

            CentreHandle(handleCentred);

            createSingleFrame(null);

            name = fileName;
        }

        public Image(string fileName, bool handleCentred, int width, int height, int first, int count)
        {
            // Loads a texture page through the content manager and cuts count frames of width x
            // height from it, starting at cell first.
            Texture2D lcTexture = BraroVia.gmContent.Load<Texture2D>(fileName);

            // The page is read back as Color values, so any other surface format is rejected
            // before it is split.
            if (lcTexture.Format != SurfaceFormat.Color)
                throw new Exception("Animated texture must be of SurfaceFormat.Color");

            Color[] pixels = splitTexturePage(lcTexture, width, height, first, count);
            createAnimated(pixels, width, height, first, count, handleCentred, null, new Point(lcTexture.Width, lcTexture.Height));

            name = fileName;
        }

        /// <summary>
        /// Copies count frame rectangles from a texture page into one array, with frame i in
        /// elements i*f to i*f+f-1, where f is one frame's pixel count. Cells are numbered left to
        /// right, then top to bottom. The array has the size of the whole page, so count*f must not
        /// exceed the page's pixel count.
        /// </summary>
        private Color[] splitTexturePage(Texture2D texturePage, int width, int height, int first, int count)
        {
            int f = width * height;

            Rectangle r = new Rectangle(0, 0, width, height);

            Color[] pixels = new Color[texturePage.Width * texturePage.Height];

            int cols = texturePage.Width / width;

            //Split the original texture in to frames and pull them out of the original texture..
            for (int i = 0; i < count; i++)
            {
                // Example: a page 256 pixels wide with 64-pixel frames has 4 columns; for first =
                // 5 and i = 0 the rectangle starts at X = (5 % 4) * 64 = 64 and Y = (5 / 4) * 64 =
                // 64.
                r.X = ((first + i) % cols) * r.Width;
                r.Y = ((first + i) / cols) * r.Height;

                texturePage.GetData<Color>(0, r, pixels, i * f, f);
            }
            
            return pixels;            
        }

        /// <summary>
        /// Uploads each frame slice of pixels into a new texture, then records the frame counts and
        /// builds collision data. lmTexture[i] is written right after Add, so the list must be
        /// empty on entry, as it is in both constructors that call this method.
        /// </summary>
        private void createAnimated(Color[] pixels, int width, int height, int first, int count, bool handleCentred, Point[] hull, Point originalSize)
        {
            int f = width * height;

            for (int i = 0; i < count; i++)
            {
                lmTexture.Add(new Texture2D(Graphics.gmGraphics.GraphicsDevice, width, height));
                lmTexture[i].SetData<Color>(pixels, i * f, f);
            }

            animated = true;
            frameCount = count;
            // frameCountX must be set before createMultipleFrames runs, because it is passed on to
            // each frameCollision for hull mapping.
            frameCountX = originalSize.X / width;
            frameCountY = originalSize.Y / height;

            CentreHandle(handleCentred);

            // Creates an array of collision data for our frames
            createMultipleFrames(count, first, hull, originalSize);
        }

        /// <summary>
        /// Copies another image in full: each source frame's pixels go into a new texture, and each
        /// collision frame goes through the frameCollision copy constructor.
        /// </summary>
        public Image(Image pImage)
        {
            int width = pImage.lmTexture[0].Width;
            int height = pImage.lmTexture[0].Height;

            // The buffer is sized from the source's first frame and reused for every frame, so all
            // frames must have that size.
            uint[] newPixels = new uint[width * height];

            for (int i = 0; i < pImage.lmTexture.Count; i++)
            {
                pImage.lmTexture[i].GetData<uint>(newPixels);
                this.lmTexture.Add(new Texture2D(Graphics.gmGraphics.GraphicsDevice, width, height));
                this.lmTexture[i].SetData<uint>(newPixels);
            }
      
            handleX = pImage.handleX;
            handleY = pImage.handleY;

            if (pImage.maFrames != null)
            {
                maFrames = new frameCollision[pImage.maFrames.Length];            
                int count = 0 ;
                foreach(frameCollision collisionFrame in pImage.maFrames)
                {               
                    maFrames[count] = new frameCollision(collisionFrame);
                    count++ ;
                }
            }
            Collidable = pImage.Collidable;
          
            animated = pImage.animated;
            // Counted from the copied textures rather than taken from the source.
            frameCount = lmTexture.Count;

            name = pImage.name + "_copy";
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Builds collision data for frame 0. A given hull is used whatever the texture format.
        /// Otherwise data is made only for SurfaceFormat.Color textures while
        /// Graphics.AutoMakeCollision is on, and maFrames is left untouched if neither condition
        /// holds.
        /// </summary>
        private void createSingleFrame(Point[] hull)
        {
            if (hull != null)
            {
                int[] bits = new int[this.lmTexture[0].Width * this.lmTexture[0].Height];
                this.lmTexture[0].GetData(bits);

                maFrames = new frameCollision[1];
                // A frameCountX of 1 and a page size equal to the frame put frame 0's cell at
                // (0,0), so hull points are taken as frame-local coordinates.
                maFrames[0] = new frameCollision(0, ref bits, this.lmTexture[0].Width, this.lmTexture[0].Height, hull, 1, new Point(this.lmTexture[0].Width, this.lmTexture[0].Height));
                Collidable = true;                
                return;               
            }

            if (this.lmTexture[0].Format == SurfaceFormat.Color && Graphics.AutoMakeCollision)
            {
                int[] bits = new int[this.lmTexture[0].Width * this.lmTexture[0].Height];
                this.lmTexture[0].GetData(bits);

                maFrames = new frameCollision[1];
                maFrames[0] = new frameCollision(0, ref bits, this.lmTexture[0].Width, this.lmTexture[0].Height, null, 1, new Point(this.lmTexture[0].Width, this.lmTexture[0].Height));
                Collidable = true;
            }  
        }

        /// <summary>
        /// Builds one frameCollision per frame, reading each frame's pixels back as ints. With a
        /// hull, frame numbers start at first, so each frame picks out the hull points that lie in
        /// its own cell of the page.
        /// </summary>
        private void createMultipleFrames(int frameCount, int first, Point[] hull, Point originalSize)
        {
            if (hull != null)
            {
                maFrames = new frameCollision[frameCount];

                for (int i = 0; i < frameCount; ++i)
                {
                    int[] bits = new int[lmTexture[i].Width * lmTexture[i].Height];
                    lmTexture[i].GetData(bits);

                    maFrames[i] = new frameCollision(first + i, ref bits, lmTexture[i].Width, lmTexture[i].Height, hull, frameCountX, originalSize);
                    Collidable = true;
                }

                return;
            }

            if (this.lmTexture[0].Format == SurfaceFormat.Color && Graphics.AutoMakeCollision)
            {
                maFrames = new frameCollision[frameCount];

                for (int i = 0; i < frameCount; ++i)
                {
                    int[] bits = new int[lmTexture[i].Width * lmTexture[i].Height];
                    lmTexture[i].GetData(bits);

                    maFrames[i] = new frameCollision(i, ref bits, lmTexture[i].Width, lmTexture[i].Height, null, frameCountX, originalSize);
                    Collidable = true;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Width and Height report the first frame, which every constructor fills.
        /// </summary>
        public int Width
        {
            get { return this.lmTexture[0].Width; }
        }

        public int Height
        {
            get { return this.lmTexture[0].Height; }
        }

        public int HandleX
        {
            get { return handleX; }
            set { handleX = value; }
        }

        public int HandleY
        {
            get { return handleY; }
            set { handleY = value; }
        }

        public Vector2 HandleAsVector
        {
            // Fills the shared mvHandle field and returns it; because Vector2 is a struct, callers
            // get a copy.
            get { mvHandle.X = this.handleX; mvHandle.Y = this.handleY; return mvHandle; }
        }

        public bool Animated
        {
            get { return animated; }
        }

        #endregion  Properties

        #region Image setup methods

        /// <summary>
        /// Centring halves the first frame's size and truncates, so a 33 x 20 frame gets the handle
        /// (16, 10). Disabling puts the handle back at the top-left corner.
        /// </summary>
        public void CentreHandle(Boolean enable)
        {
            if (enable)
            {
                this.handleX = (int)(lmTexture[0].Width / 2d);
                this.handleY = (int)(lmTexture[0].Height / 2d);
            }
            else
            {
                this.handleX = 0;
                this.handleY = 0;
            }
        }
        #endregion        

        /// <summary>
        /// Disposes the first frameCount textures in lmTexture.
        /// </summary>
        public void Dispose()
        {
             for(int i = 0; i < frameCount; i++)
                 lmTexture[i].Dispose();
        }
    }
}
