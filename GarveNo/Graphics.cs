using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarveNo
{
	/// <summary>
	/// 2D drawing, image and screen management
	/// </summary>
	public class Graphics
	{
		/// <summary>
		/// Size of the scratch array that DrawPoly writes transformed vertices into. A vertexCount
		/// above this runs past its end.
		/// </summary>
		const int kiMaxPolyVerts = 4096;

		/// <summary>
		/// Each member's int value indexes blendStates. Members must stay in the same order as that
		/// array, and a new member needs a matching entry there.
		/// </summary>
		public enum BlendModes
		{
			Not_Set,
			Solid,
			Alpha,
			Mask,
			Additive,
			Multiply,
			Overlay,
			Subtract
		};

		/// <summary>
		/// None is only passed to force a flush. It is never the type of a queued entry, since
		/// every enqueue follows an Add.
		/// </summary>
		internal enum DrawObjectTypes
		{
			None,
			Point,
			Line,
			Poly,
			Image,
			Text
		};

		#region vars

		public static GraphicsDeviceManager gmGraphics;

		public static Viewport gmViewPort;

		internal static Effect gmModelShader = null;

		internal static int giScreenWidth = 0, giScreenHeight = 0;

		private static SpriteBatch gmSpriteBatch = null;

		private static int gi2DShapeSides = 32;

		private static BlendModes gmBlendMode = Graphics.BlendModes.Not_Set;

		/// <summary>
		/// Holds the mode from before the last SetBlend. While it differs from gmBlendMode, the
		/// next primitive call flushes the pending batch object.
		/// </summary>
		private static BlendModes gmBlendModeCache = Graphics.BlendModes.Not_Set;

		private static SpriteSortMode gmSpriteSortMode = SpriteSortMode.Deferred;

		private static Viewport defaultViewport = new Viewport();

		private static Color clsColor = Microsoft.Xna.Framework.Color.Black;

		private static Color gmDrawColor = Microsoft.Xna.Framework.Color.White;

		private static Vector2 gmScale = Vector2.One;

		private static float gmRotation = 0;

		private static int giPointSize = 1;

		private static DrawObjectTypes gmPrimitive = DrawObjectTypes.None;

		/// <summary>
		/// Type of the previous draw call, compared with gmPrimitive to detect a change.
		/// </summary>
		private static DrawObjectTypes gmPrimitiveCache = DrawObjectTypes.None;

		private static Vector2 gmOrigin = Vector2.Zero;

		private static int giRenderMode = 0;

		private static Vector2 gvPrintPos = Vector2.Zero;

		private static Vector2 gvHandle = Vector2.Zero;

		private static bool gbGraphicsCreated = false;

		private static Matrix spriteDrawMatrix = Matrix.Identity;

		internal static BasicEffect PrimitivesBasicEffect;

		internal static VertexDeclaration PrimitivesVertexDeclaration;

		/// <summary>
		/// Pool sizes for draw objects and image objects. DrawImage restarts each index at 0 when
		/// it reaches the end, reusing slots instead of allocating per draw.
		/// </summary>
		private static int miDrawObjectBufferSize = 3000;

		private static int miImageObjectBufferSize = 2500;

		/// <summary>
		/// Entries are drawn in queue order, which is the paint order.
		/// </summary>
		internal static Queue<DrawObject> mDrawQueue = new Queue<DrawObject>();

		private static DrawObject[] maDrawObjectBuffer;

		private static imageObject[] maImageObjectBuffer;

		private static PointObject currentPointObject = null;

		private static LineObject currentLineObject = null;

		private static PolyObject currentPolyObject = null;

		private static Stack<Image> deletedImages = new Stack<Image>();

		private static List<PackedImageContent.ImageBlock> imageBlockList = new List<PackedImageContent.ImageBlock>();

		public static bool AutoMakeCollision = true;

		private static bool autoCentreHandles = false;

		private static Vector2[] polyVerts = new Vector2[kiMaxPolyVerts];

		#endregion

		#region matrix management

		/// <summary>
		/// Lines, ovals, rects and polys are transformed by this matrix when they are queued.
		/// Images and text get it when the frame is drawn. Changing it mid-frame therefore moves
		/// only later shapes, but every sprite.
		/// </summary>
		public static Matrix DrawMatrix
		{
			get { return spriteDrawMatrix; }
			set { spriteDrawMatrix = value; }
		}
		#endregion

		#region create and initialization


		/// <summary>
		/// Must run before Create, which configures gmGraphics.
		/// </summary>
		internal static void Init( Game thisGame )
		{
			gmGraphics = new GraphicsDeviceManager( thisGame );
		}


		/// <summary>
		///  Creates a instance of graphics.
		/// </summary>
		/// <param name="width">width of the created window</param>
		/// <param name="height">height of the window</param>
		public static void Create( int width, int height )
		{
			Create( width, height, 32, 0 );
		}


		/// <summary>
		/// Creates a graphics
		/// </summary>
		/// <param name="width">width of the window</param>
		/// <param name="height">height of the window</param>
		/// <param name="depth">depth of the window - 0 = user desktop depth</param>
		public static void Create( int width, int height, int depth )
		{
			Create( width, height, depth, 0 );
		}


		/// <summary>
		/// Creates a graphics
		/// </summary>
		/// <param name="width">width of the window</param>
		/// <param name="height">width of the window</param>
		/// <param name="depth">depth of the window</param>
		/// <param name="mode">0=windowed, 1=fullscreen</param>
		public static void Create( int width, int height, int depth, int mode )
		{
			gmGraphics.PreferredBackBufferWidth = width;
			gmGraphics.PreferredBackBufferHeight = height;

			giScreenWidth = width;
			giScreenHeight = height;

			// Only mode 1 selects fullscreen; any other value is windowed.
			switch ( mode )
			{
				case 1:
					gmGraphics.IsFullScreen = true;
					break;
				default:
					gmGraphics.IsFullScreen = false;
					break;
			}

			// Applies the size and mode first, so the device has its new size before the
			// projection and viewports are read from it.
			gmGraphics.ApplyChanges();

			// The first call builds the sprite batch, effect and pools. Later calls only rebuild
			// the projection and reset both viewports to the new size.
			if ( !gbGraphicsCreated )
				graphicsInitialize( gmGraphics, BraroVia.gmGame );
			else
			{
				PrimitivesBasicEffect.Projection = Matrix.CreateOrthographicOffCenter( 0, width, height, 0, 0.0f, -1.0f );
				gmViewPort = defaultViewport = gmGraphics.GraphicsDevice.Viewport;
			}

			gbGraphicsCreated = true;
		}


		private static void graphicsInitialize( GraphicsDeviceManager graphics, Game game )
		{
			GraphicsDevice gd = graphics.GraphicsDevice;

			//Creates a new sprite batch
			gmSpriteBatch = new SpriteBatch( gd );
			PrimitivesBasicEffect = new BasicEffect( gd );
			PrimitivesBasicEffect.VertexColorEnabled = true;
			// Orthographic with y pointing down: (0,0) maps to the top-left of the viewport and
			// (Width, Height) to the bottom-right.
			PrimitivesBasicEffect.Projection = Matrix.CreateOrthographicOffCenter( 0, gd.Viewport.Width, gd.Viewport.Height, 0, 0.0f, -1.0f );
			PrimitivesBasicEffect.View = Matrix.Identity;
			PrimitivesBasicEffect.World = Matrix.Identity;

			PrimitivesVertexDeclaration = VertexPositionColor.VertexDeclaration;

			gmViewPort = graphics.GraphicsDevice.Viewport;
			defaultViewport = graphics.GraphicsDevice.Viewport;

			createBuffers();
		}


		/// <summary>
		/// Fills both pools once, so draw calls reuse objects instead of allocating each frame.
		/// </summary>
		private static void createBuffers()
		{
			maDrawObjectBuffer = new DrawObject[miDrawObjectBufferSize];
			for ( int i = 0; i < miDrawObjectBufferSize; i++ )
				maDrawObjectBuffer[i] = new DrawObject();

			maImageObjectBuffer = new imageObject[miImageObjectBufferSize];
			for ( int i = 0; i < miImageObjectBufferSize; i++ )
				maImageObjectBuffer[i] = new imageObject( Graphics.gmGraphics.GraphicsDevice );
		}
		#endregion

		#region device management

		/// <summary>
		/// Tells graphics that we are done drawing to the back buffer
		/// </summary>
		public static void End()
		{
		}


		/// <summary>
		/// Tests to see if a video mode exists, in one of the use depths
		/// </summary>
		/// <param name="width">width of the mode</param>
		/// <param name="height">height of the mode</param>
		/// <returns>returns true if mode exists, false if not</returns>
		public static bool ModeExists( int width, int height )
		{
			return ModeExists( width, height, 0, 0 );
		}


		/// <summary>
		/// Tests to see if a video mode exists
		/// </summary>
		/// <param name="width">width of the mode</param>
		/// <param name="height">height of the mode</param>
		/// <param name="depth">depth of the mode</param>
		/// <returns>returns true if mode exists, false not</returns>
		public static bool ModeExists( int width, int height, int depth )
		{
			return ModeExists( width, height, depth, 0 );
		}


		/// <summary>
		/// Tests to see if a video more exists
		/// </summary>
		/// <param name="width">width of the mode</param>
		/// <param name="height">height of the mode</param>
		/// <param name="depth">depth of the mode</param>
		/// <param name="hertz">hertz of the mode</param>
		/// <returns>retuns true if mode exists, false if not</returns>
		public static bool ModeExists( int width, int height, int depth, int hertz )
		{
			// Only depths 16, 24 and 32 select a format. Any other depth, including 0, leaves it
			// null and matches modes of every format.
			SurfaceFormat? surfaceFormat = null;

			switch ( depth )
			{
				case 16:
					surfaceFormat = SurfaceFormat.Bgr565;
					break;
				case 24:
					surfaceFormat = SurfaceFormat.Bgr32;
					break;
				case 32:
					surfaceFormat = SurfaceFormat.Color;
					break;
			}

			foreach ( DisplayMode vm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes )
			{
				if ( surfaceFormat == null || surfaceFormat != null && vm.Format == surfaceFormat )
				{
					if ( vm.Width == width && vm.Height == height )
					{
						if ( hertz == 0 )	// MonoGame's DisplayMode has no refresh rate to compare
						{
							return true;
						}
					}
				}
			}
			// Reached when no mode matches, and always for a nonzero hertz.
			return false;
		}
		#endregion

		#region screen settings


		/// <summary>
		/// Tells your program if it is currently running fullscreen
		/// </summary>
		/// <returns>true if fullscreen, false if not</returns>
		public static bool IsFullScreen()
		{
			return gmGraphics.IsFullScreen;
		}


		/// <summary>
		/// Tells you how much video memory in bytes your users graphics card has 
		/// </summary>
		/// <returns></returns>
		public static int AvailVidMem()
		{
			// A fixed value; no query is made.
			return Int32.MaxValue;
		}


		/// <summary>
		/// Tells you the width of the current display resolution in pixels
		/// </summary>
		/// <returns></returns>
		public static int Width()
		{
			return giScreenWidth;
		}


		/// <summary>
		/// Tells you the height of the current display resolution in pixels
		/// </summary>
		/// <returns></returns>
		public static int Height()
		{
			return giScreenHeight;
		}


		/// <summary>
		/// Toggles fullscreen antialiasing on and off
		/// </summary>
		/// <param name="enable">true called antialiasing on, false called antialiasing off</param>
		public static void AntiAlias( bool enable )
		{
			gmGraphics.PreferMultiSampling = enable;
			gmGraphics.ApplyChanges();
		}


		/// <summary>
		/// Set rendering priority between backbuffer and frontbuffer
		/// </summary>
		/// <param name="mode">0=render to frontbuffer (default), 1=render to frontbuffer</param>
		public static void RenderMode( int mode )
		{
			giRenderMode = mode;
		}
		#endregion

		#region 2D drawing - state control functions


		/// <summary>
		/// Sets the color for subsequent draw commands, color components are in bytes
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		/// <param name="alpha">alpha component of set color (0-255)</param>
		public static void Color( byte red, byte green, byte blue, byte alpha )
		{
			// The float constructor takes components from 0 to 1, hence the division: 255 becomes
			// 1.0.
			SetColor( new Color( red / 255f, green / 255f, blue / 255f, alpha / 255f ) );
		}


		/// <summary>
		/// Sets the color for subsequent draw commands, color components are in bytes
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		public static void Color( byte red, byte green, byte blue )
		{
			// The three-component constructor sets alpha to 255, so this resets the alpha.
			// SetColor with three bytes keeps the current alpha.
			SetColor( new Color( red / 255f, green / 255f, blue / 255f ) );
		}


		/// <summary>
		/// Sets the color for subsequent draw commands, color components are in bytes
		/// </summary>
		/// <param name="color">the struct storing the color data</param>
		public static void Color( Color color )
		{
			SetColor( color );
		}


		/// <summary>
		/// Sets the color for subsequent draw commands components are between 0-255
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		/// <param name="alpha">alpha component of set color (0-255)</param>
		public static void SetColor( float red, float green, float blue, float alpha )
		{
			// Components are 0-255, not 0-1, and the cast drops fractions: 127.9 gives 127.
			gmDrawColor.R = (byte)red;
			gmDrawColor.G = (byte)green;
			gmDrawColor.B = (byte)blue;
			gmDrawColor.A = (byte)alpha;
		}


		/// <summary>
		/// Sets the color for subsequent draw commands components are between 0-255
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		public static void SetColor( float red, float green, float blue )
		{
			// Alpha is left unchanged.
			gmDrawColor.R = (byte)red;
			gmDrawColor.G = (byte)green;
			gmDrawColor.B = (byte)blue;
		}


		/// <summary>
		/// Sets the color for subsequent draw commands components are between 0-255
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		/// <param name="alpha">alpha component of set color (0-255)</param>
		public static void SetColor( byte red, byte green, byte blue, byte alpha )
		{
			gmDrawColor.R = red;
			gmDrawColor.G = green;
			gmDrawColor.B = blue;
			gmDrawColor.A = alpha;
		}


		/// <summary>
		/// Sets the color for subsequent draw commands components are between 0-255
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		public static void SetColor( byte red, byte green, byte blue )
		{
			gmDrawColor.R = red;
			gmDrawColor.G = green;
			gmDrawColor.B = blue;
		}


		/// <summary>
		/// Sets the color for subsequent draw commands components are between 0-255
		/// </summary>
		/// <param name="color">the struct storing the color data</param>
		public static void SetColor( Color color )
		{
			gmDrawColor = color;
		}


		/// <summary>
		/// Retrieves the current draw color
		/// </summary>
		/// <param name="red">reference to variable to hold red component of the color</param>
		/// <param name="green">reference to variable to hold red component of the color</param>
		/// <param name="blue">reference to variable to hold red component of the color</param>
		public static void GetColor( out int red, out int green, out int blue )
		{
			// Alpha is not returned.
			red = gmDrawColor.R;
			green = gmDrawColor.G;
			blue = gmDrawColor.B;
		}


		/// <summary>
		/// Sets the color mask used for determining which image color to use as transparent, color components are in bytes
		/// </summary>
		/// <param name="red">amount of red in the mask color (0-255)</param>
		/// <param name="green">amount of green in the mask color (0-255)</param>
		/// <param name="blue">amount of blue in the mask color (0-255)</param>
		public static void SetMaskColor( int red, int green, int blue )
		{
		}


		/// <summary>
		/// Sets the draw origin for subsequent draw commands
		/// </summary>
		/// <param name="x">x coordinate to draw from</param>
		/// <param name="y">y coordinate to draw from</param>
		public static void SetOrigin( float x, float y )
		{
			gmOrigin.X = x;
			gmOrigin.Y = y;
		}


		/// <summary>
		/// Sets the draw alpha for subsequent alpha blended draw commands
		/// </summary>
		/// <param name="alpha">alpha to draw in</param>
		public static void SetAlpha( float alpha )
		{
			// Takes 0-1 and truncates: 0.5 gives 127.
			gmDrawColor.A = (byte)( alpha * 255 );
		}


		/// <summary>
		/// Sets the draw scale for all subsequent scaled draw commands
		/// </summary>
		/// <param name="scale">Vector2 variable attached to scale in the x and y axis</param>
		public static void SetScale( Vector2 scale )
		{
			gmScale = scale;
		}


		/// <summary>
		/// Sets the draw scale for all subsequent scaled draw commands
		/// </summary>
		/// <param name="scale_x">amount to scale in the x axis</param>
		/// <param name="scale_y">amount to scale in the y axis</param>
		public static void SetScale( float scale_x, float scale_y )
		{
			gmScale.X = scale_x;
			gmScale.Y = scale_y;
		}


		/// <summary>
		/// Sets the blend mode for subsequent draw commands
		/// </summary>
		/// <param name="mode">blendmode - 0=Solid,1=Alpha,2=Mask,3=Additive,4=Multiply,5=Overlay</param>
		public static void SetBlend( BlendModes mode )
		{
			// Keeping the previous mode lets the next draw call see the change and flush the
			// pending batch object. Setting the mode already in use records no change.
			gmBlendModeCache = gmBlendMode;
			gmBlendMode = mode;
		}


		/// <summary>
		/// Gets the current blend mode
		/// </summary>
		/// <returns></returns>
		public static BlendModes GetBlend()
		{
			return gmBlendMode;
		}

		/// <summary>
		/// Sets the sort mode used when drawing images and text
		/// </summary>
		/// <param name="mode">the sprite sort mode to use</param>
		public static void SetSpriteSortMode( SpriteSortMode mode )
		{
			gmSpriteSortMode = mode;
		}


		/// <summary>
		/// Sets the draw rotation for all subsequent rotated draw commands
		/// </summary>
		/// <param name="rotation">amount to rotate the subsequent draw comands up to 360</param>
		public static void SetRotation( float rotation )
		{
			// Lines and rects treat this value as degrees.
			gmRotation = rotation;
		}


		/// <summary>
		/// Sets the rotation, and scale for all subsequent draw commands
		/// </summary>
		/// <param name="rotation">amount to rotate the subsequent draw comands up to 360</param>
		/// <param name="scale_x">amount to scale in the x axis</param>
		/// <param name="scale_y">amount to scale in the y axis</param>
		public static void SetTransform( float rotation, float scale_x, float scale_y )
		{
			gmRotation = rotation;
			gmScale.X = scale_x;
			gmScale.Y = scale_y;
		}


		/// <summary>
		/// Sets the number of sides to draw 2d filled ovals with
		/// </summary>
		/// <param name="sides">uint storing the number of sides</param>
		public static void SetOvalSides( int sides )
		{
			// Used by DrawOval as the divisor of the full circle; a positive count is expected.
			gi2DShapeSides = sides;
		}
		#endregion

		#region 2D draw primitives


		/// <summary>
		/// Draws a polygon from a flat array of coordinates
		/// </summary>
		/// <param name="xy">Float array storing the vertices</param>
		public static void DrawPoly( float[] xy )
		{
		}


		/// <summary>
		/// Clears the color buffer
		/// </summary>
		public static void Cls()
		{
			// Clears at once rather than being queued, so it runs before the queued drawing that
			// RenderWorld does later in the frame.
			gmGraphics.GraphicsDevice.Clear( clsColor );
		}


		/// <summary>
		/// Sets the colour of the clear screen command Graphics.Cls()
		/// </summary>
		/// <param name="red">amount of red in the set color (0-255)</param>
		/// <param name="green">amount of green in the set color (0-255)</param>
		/// <param name="blue">amount of blue in the set color (0-255)</param>
		public static void ClsColor( byte red, byte green, byte blue )
		{
			ClsColor( new Color( red, green, blue ) );
		}


		/// <summary>
		/// Sets the colour of the clear screen command Graphics.Cls()
		/// </summary>
		/// <param name="color">color to clear the screen to</param>
		public static void ClsColor( Color color )
		{
			clsColor = color;
		}


		/// <summary>
		/// Draws a single pixel to the back buffer
		/// </summary>
		/// <param name="pos">Vector2 variable attached to position in the x and y axis</param>
		public static void Plot( Vector2 pos )
		{
			Plot( (int)pos.X, (int)pos.Y );
		}


		/// <summary>
		/// Draws a single pixel to the back buffer
		/// </summary>
		/// <param name="x">x position to set the pixel</param>
		/// <param name="y">y position to set the pixel</param>
		public static void Plot( int x, int y )
		{
			updateCurrentState( DrawObjectTypes.Point, false );

			PointObject po = getCurrentPointObject();

			po.Add( new Vector2( x, y ), gmDrawColor );
		}


		/// <summary>
		/// Sets the width of the subsequent drawlines
		/// </summary>
		/// <param name="width">float storing the line width in pixels</param>
		public static void SetLineWidth( float width )
		{
		}


		/// <summary>
		/// Draws a line from the start to end position
		/// </summary>
		/// <param name="startPos">Vector2 variable attached to start position in the x and y axis</param>
		/// <param name="endPos">Vector2 variable attached to end position in the x and y axis</param>
		public static void DrawLine( Vector2 startPos, Vector2 endPos )
		{
			DrawLine( startPos, endPos, true );
		}


		/// <summary>
		/// Draws a line from the start to end position
		/// </summary>
		/// <param name="x1">x start position in pixels</param>
		/// <param name="y1">y start position in pixels</param>
		/// <param name="x2">x end position in pixels</param>
		/// <param name="y2">y end position in pixels</param>
		public static void DrawLine( float x1, float y1, float x2, float y2 )
		{
			DrawLine( new Vector2( x1, y1 ), new Vector2( x2, y2 ), true );
		}


		/// <summary>
		/// Draws a line from the start to end position
		/// </summary>
		/// <param name="x1">x start position in pixels</param>
		/// <param name="y1">y start position in pixels</param>
		/// <param name="x2">x end position in pixels</param>
		/// <param name="y2">y end position in pixels</param>
		/// <param name="drawLastPixel">whether or no to draw the last pixel - some states may not want this on</param>
		public static void DrawLine( float x1, float y1, float x2, float y2, bool drawLastPixel )
		{
			DrawLine( new Vector2( x1, y1 ), new Vector2( x2, y2 ), drawLastPixel );
		}


		/// <summary>
		/// Draws a line from the start to end position
		/// </summary>
		/// <param name="startPos">Vector2 variable attached to start position in the x and y axis</param>
		/// <param name="endPos">Vector2 variable attached to end position in the x and y axis</param>
		/// <param name="drawLastPixel">whether or no to draw the last pixel - some states may not want this on</param>
		public static void DrawLine( Vector2 startPos, Vector2 endPos, bool drawLastPixel )
		{
			updateCurrentState( DrawObjectTypes.Line, false );

			LineObject lo = getCurrentLineObject();

			// The line pivots about startPos: the scaled offset to endPos is rotated by gmRotation
			// degrees. For start (10,10), end (20,10), scale 1 and rotation 90, the offset (10,0)
			// becomes (0,10) and the end becomes (10,20).
			float rotLen = MathHelper.ToRadians( gmRotation );			// angle in radians
			float rotWid = MathHelper.ToRadians( gmRotation + 90 );

			Vector2 dist = ( endPos - startPos ) * gmScale;
		
			Vector2 thisLength = new Vector2( (float)( dist.X * Math.Cos( rotLen ) ), (float)( dist.X * Math.Sin( rotLen ) ) );
			Vector2 thisWidth = new Vector2( (float)( dist.Y * Math.Cos( rotWid ) ), (float)( dist.Y * Math.Sin( rotWid ) ) );

			endPos = startPos + thisLength + thisWidth;

			// Both ends then go through spriteDrawMatrix at queue time.
			startPos = Vector2.Transform( startPos, spriteDrawMatrix );
			endPos = Vector2.Transform( endPos, spriteDrawMatrix );

			lo.Add( startPos, endPos, gmDrawColor );
		}


		/// <summary>
		/// Draws a 2d oval based upon the x anf y position, width and height
		/// </summary>
		/// <param name="x">x position of the oval</param>
		/// <param name="y">y position of the oval</param>
		/// <param name="width">width of the oval</param>
		/// <param name="height">height of the oval</param>
		public static void DrawOval( float x, float y, float width, float height )
		{
			DrawOval( x, y, width, height, true, 0f, gi2DShapeSides );
		}


		/// <summary>
		/// Draws a 2d oval based upon the x anf y position, width and height
		/// </summary>
		/// <param name="x">x position of the oval</param>
		/// <param name="y">y position of the oval</param>
		/// <param name="width">width of the oval</param>
		/// <param name="height">height of the oval</param>
		/// <param name="solid">bool for whether or not to draw the oval solid</param>
		public static void DrawOval( float x, float y, float width, float height, bool solid )
		{
			DrawOval( x, y, width, height, solid, 0f, gi2DShapeSides );
		}


		/// <summary>
		/// 	Draws a 2d oval based upon the x anf y position, width height, rotationm and number of sides
		/// </summary>
		/// <param name="x">x position of the oval</param>
		/// <param name="y">y position of the oval</param>
		/// <param name="width">width of the oval</param>
		/// <param name="height">height of the oval</param>
		/// <param name="solid">bool for whether or not to draw the oval solid</param>
		/// <param name="angle_offset">the angle to rotate the oval base</param>
		/// <param name="sides">the number of sides to draw into</param>
		public static void DrawOval( float x, float y, float width, float height, bool solid, float angle_offset, int sides )
		{
			// x, y, width and height give the bounding box. The oval is built as sides segments
			// around its centre: a fan of triangles when solid, an outline otherwise.
			float max_angle = MathHelper.TwoPi;
			float step_angle = max_angle / sides;
			const float xOffset = 0.0f;
			const float yOffset = 0.0f;

			// Halves the size into radii and moves to the centre. DrawOval(0, 0, 100, 50) at scale
			// 1 gives radii 50 and 25, centre (50, 25) and first vertex (100, 25).
			width *= gmScale.X * 0.5f;
			height *= gmScale.Y * 0.5f;

			x += width;
			y += height;

			Vector2 thispos = new Vector2();
			Vector2 lastpos = Vector2.Transform( new Vector2( x + width, y ), spriteDrawMatrix );
			Vector2 fixedpos = lastpos;
			Vector2 centre = Vector2.Transform( new Vector2( x, y ), spriteDrawMatrix );

			LineObject lineObject = null;
			PolyObject polyObject = null;

			if ( solid )
			{
				updateCurrentState( DrawObjectTypes.Poly, false );

				polyObject = getCurrentPolyObject();
			}
			else
			{
				updateCurrentState( DrawObjectTypes.Line, false );

				lineObject = getCurrentLineObject();
			}

			// Walks from one step past the first vertex up to just below TwoPi. With 32 sides the
			// step is 11.25 degrees and the loop adds 31 segments.
			for ( float angle = step_angle; angle < max_angle; angle += step_angle )
			{
				thispos.X = x + (float)( xOffset + width * Math.Cos( ( angle ) ) );
				thispos.Y = y + (float)( yOffset + height * Math.Sin( ( angle ) ) );
				thispos = Vector2.Transform( thispos, spriteDrawMatrix );

				if ( solid )
				{
					polyObject.Add( lastpos, thispos, centre, gmDrawColor );
				}
				else
				{
					lineObject.Add( lastpos, thispos, gmDrawColor );
				}

				lastpos = thispos;
			}

			// Closes the shape back to the first vertex, adding the last of the sides segments.
			if ( solid )
			{
				polyObject.Add( lastpos, fixedpos, centre, gmDrawColor );
			}
			else
			{
				lineObject.Add( lastpos, fixedpos, gmDrawColor );
			}
		}


		public static void DrawRect( Rectangle rectangle, bool solid )
		{
			DrawRect( rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, solid );
		}


		/// <summary>
		/// Draws a 2d rectangle based upon the x anf y position, width, height, and origin of rotation
		/// </summary>
		/// <param name="x">x position of the rectangle</param>
		/// <param name="y">y position of the rectangle</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		public static void DrawRect( float x, float y, float width, float height )
		{
			DrawRect( x, y, width, height, true );
		}


		/// <summary>
		/// Draws a 2d rectangle based upon the x anf y position, width, height, and origin of rotation
		/// </summary>
		/// <param name="x">x position of the rectangle</param>
		/// <param name="y">y position of the rectangle</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="solid">bool for whether or not to draw the rect solid</param>
		public static void DrawRect( float x, float y, float width, float height, bool solid )
		{
			// The corner offsets are added after pos has gone through spriteDrawMatrix, so the
			// matrix's scale is applied to width and height here by hand. The rect turns about its
			// top-left corner by gmRotation degrees.
			width *= gmScale.X;
			height *= gmScale.Y;

			Vector3 translation;
			Quaternion rotation;
			Vector3 scale;

			spriteDrawMatrix.Decompose( out scale, out rotation, out translation );

			width *= scale.X;
			height *= scale.Y;

			
			Vector2 pos = new Vector2( x, y );

			float rotLen = MathHelper.ToRadians( gmRotation );			// angle in radians
			float rotWid = MathHelper.ToRadians( gmRotation + 90 );

			Vector2 thisLength = new Vector2( (float)( width * Math.Cos( rotLen ) ), (float)( width * Math.Sin( rotLen ) ) );
			Vector2 thisWidth = new Vector2( (float)( height * Math.Cos( rotWid ) ), (float)( height * Math.Sin( rotWid ) ) );

			pos = Vector2.Transform( pos, spriteDrawMatrix );

			// Solid: two triangles sharing the diagonal from pos to the far corner. At rotation 0
			// the corners are pos, pos+(w,0), pos+(w,h) and pos+(0,h).
			if ( solid )
			{
				updateCurrentState( DrawObjectTypes.Poly, false );

				PolyObject po = getCurrentPolyObject();

				//tri 1
				po.Add( pos, pos + thisLength, pos + thisLength + thisWidth, gmDrawColor );

				//tri 2
				po.Add( pos + thisLength + thisWidth, pos + thisWidth, pos, gmDrawColor );
			}
			else
			{
				updateCurrentState( DrawObjectTypes.Line, false );

				LineObject lo = getCurrentLineObject();

				lo.Add( pos, pos + thisLength, gmDrawColor );
				lo.Add( pos + thisLength, pos + thisLength + thisWidth, gmDrawColor );
				lo.Add( pos + thisLength + thisWidth, pos + thisWidth, gmDrawColor );
				lo.Add( pos + thisWidth, pos, gmDrawColor );
			}
		}


		/// <summary>
		/// Only the solid form adds geometry. Expects roundedRadius to be no more than half the
		/// scaled width and height; a larger radius makes the arc centres cross. The radius is used
		/// as given.
		/// </summary>
		public static void DrawRoundedRect( float x, float y, float width, float height, float roundedRadius, bool solid )
		{
			width *= gmScale.X;
			height *= gmScale.Y;

			Vector3 translation;
			Quaternion rotation;
			Vector3 scale;

			spriteDrawMatrix.Decompose( out scale, out rotation, out translation );

			width *= scale.X;
			height *= scale.Y;

			
			Vector2 pos = new Vector2( x, y );

			pos = Vector2.Transform( pos, spriteDrawMatrix );

			if ( solid )
			{
				updateCurrentState( DrawObjectTypes.Poly, false );

				PolyObject po = getCurrentPolyObject();

				// Corner arc centres, each inset by the radius. For x 0, y 0, width 100, height
				// 40, radius 10 and an identity matrix, they are (10,10), (90,10), (10,30) and
				// (90,30).
				Vector2 arc1_centre = new Vector2( pos.X + roundedRadius, pos.Y + roundedRadius );
				Vector2 arc2_centre = new Vector2( pos.X + width - roundedRadius, pos.Y + roundedRadius );
				Vector2 arc3_centre = new Vector2( pos.X + roundedRadius, pos.Y + height - roundedRadius );
				Vector2 arc4_centre = new Vector2( pos.X + width - roundedRadius, pos.Y + height - roundedRadius );

				bool firstStep = true;

				Vector2 arc1, arc2, arc3, arc4;
				Vector2 anchor1 = Vector2.Zero, anchor2 = Vector2.Zero, anchor3 = Vector2.Zero, anchor4 = Vector2.Zero;

				// Ten samples per corner, from 0 to 90 degrees in 10-degree steps, give nine
				// strips per band. At 0 degrees arc1 and arc2 lie on the left and right edges at
				// the centres' height; at 90 they reach the top edge. arc3 and arc4 mirror this on
				// the bottom.
				for ( int degree = 0; degree <= 90; degree += 10 )
				{
					float radian = MathHelper.ToRadians( degree );
					Vector2 norm = new Vector2( (float)Math.Cos( radian ) * roundedRadius, (float)Math.Sin( radian ) * roundedRadius );

					arc1 = arc1_centre - norm;

					norm.Y = -norm.Y;

					arc2 = arc2_centre + norm;

					arc3 = arc3_centre - norm;

					norm.Y = -norm.Y;

					arc4 = arc4_centre + norm;

					// The first sample only sets the anchors. Each later sample adds a quad
					// between the previous pair and the current pair.
					if ( firstStep )
						firstStep = false;
					else
					{
						//Upper left
						po.Add( anchor2, anchor1, arc1, gmDrawColor );
						po.Add( arc1, arc2, anchor2, gmDrawColor );

						//Lower left
						po.Add( anchor3, anchor4, arc3, gmDrawColor );
						po.Add( arc4, arc3, anchor4, gmDrawColor );
					}

					anchor1 = arc1;
					anchor2 = arc2;
					anchor3 = arc3;
					anchor4 = arc4;
				}

				//middle
				arc1_centre.X = arc1_centre.X - roundedRadius;
				arc2_centre.X = arc2_centre.X + roundedRadius;
				arc3_centre.X = arc3_centre.X - roundedRadius;
				arc4_centre.X = arc4_centre.X + roundedRadius;

				// Pushed out to the edges, the centres bound the middle band: (0,10), (100,10),
				// (0,30) and (100,30) in the example above, covered by two triangles.
				po.Add( arc1_centre, arc2_centre, arc3_centre, gmDrawColor );
				po.Add( arc3_centre, arc2_centre, arc4_centre, gmDrawColor );
			}
		}


		/// <summary>
		/// Draws a poygon from an array of vertices
		/// </summary>
		/// <param name="vertices">a Vector2 array of vertices to draw a polygon from</param>
		public static void DrawPoly( ref Vector2[] vertices )
		{
			DrawPoly( ref vertices, vertices.Length );
		}


		/// <summary>
		/// Draws a poygon from an array of vertices
		/// </summary>
		/// <param name="vertices">a Vector2 array of vertices to draw a polygon from</param>
		/// <param name="vertexCount">a int values of the amount of vertices to draw</param>
		public static void DrawPoly( ref Vector2[] vertices, int vertexCount )
		{
			updateCurrentState( DrawObjectTypes.Poly, false );

			PolyObject po = getCurrentPolyObject();

			// Vertices are read as a triangle list: 7 vertices give 2 triangles and the seventh is
			// dropped, while fewer than 3 add nothing. vertexCount must not exceed vertices.Length
			// or kiMaxPolyVerts.
			int triangles = vertexCount / 3;
			int start = 0;

			if ( triangles > 0 )
			{
				for ( int i = 0; i < triangles; i++ )
				{
					polyVerts[start] = Vector2.Transform( vertices[start], spriteDrawMatrix );
					polyVerts[start + 1] = Vector2.Transform( vertices[start + 1], spriteDrawMatrix );
					polyVerts[start + 2] = Vector2.Transform( vertices[start + 2], spriteDrawMatrix );

					po.Add( polyVerts[start], polyVerts[start + 1], polyVerts[start + 2], gmDrawColor );

					start += 3;
				}
			}
		}
		#endregion

		#region 2D primitive display list management


		/// <summary>
		/// Queues the pending point, line or poly object when the primitive type or blend mode
		/// changes, or when forced. Any type change flushes, so at most one of the three is pending
		/// at a time. Image and text calls run this first, so primitives drawn before them are
		/// queued ahead of them and paint order follows call order.
		/// </summary>
		private static void updateCurrentState( Graphics.DrawObjectTypes primitive, bool forceEnqueue )
		{
			// Read once. Each Add raises the counter, but the queue stores a copy of the struct,
			// so reusing this slot still enqueues distinct entries.
			int index = DrawObject.CurrentIndex;

			gmPrimitiveCache = gmPrimitive;
			gmPrimitive = primitive;

			if ( gmPrimitive != gmPrimitiveCache || gmBlendMode != gmBlendModeCache || forceEnqueue )
			{
				if ( currentPointObject != null )
				{
					maDrawObjectBuffer[index].Add( ref currentPointObject );
					mDrawQueue.Enqueue( maDrawObjectBuffer[index] );

					currentPointObject = null;
				}

				if ( currentPolyObject != null )
				{
					maDrawObjectBuffer[index].Add( ref currentPolyObject );
					mDrawQueue.Enqueue( maDrawObjectBuffer[index] );

					currentPolyObject = null;
				}

				if ( currentLineObject != null )
				{
					maDrawObjectBuffer[index].Add( ref currentLineObject );
					mDrawQueue.Enqueue( maDrawObjectBuffer[index] );

					currentLineObject = null;
				}
			}

			// Marks the blend change as handled, so later calls with the same mode keep adding to
			// one batch object.
			gmBlendModeCache = gmBlendMode;
		}


		/// <summary>
		/// Returns the object that consecutive Plot calls append to. One is created with the
		/// current blend mode when none is pending, and it keeps that mode until it is queued.
		/// </summary>
		private static PointObject getCurrentPointObject()
		{
			int index = DrawObject.CurrentIndex;

			bool blendModeChanged = gmBlendMode != gmBlendModeCache;

			bool primTypeChanged = gmPrimitive != gmPrimitiveCache;

			if ( blendModeChanged || primTypeChanged )
			{
				//state change check
				if ( currentPointObject != null )
				{
					maDrawObjectBuffer[index].Add( ref currentPointObject );
					mDrawQueue.Enqueue( maDrawObjectBuffer[index] );

					currentPointObject = null;
				}
			}

			if ( currentPointObject == null )
				currentPointObject = new PointObject( Graphics.gmGraphics.GraphicsDevice, 1f, giPointSize, gmBlendMode );

			return currentPointObject;
		}


		/// <summary>
		/// Line counterpart of getCurrentPointObject.
		/// </summary>
		private static LineObject getCurrentLineObject()
		{
			int index = DrawObject.CurrentIndex;

			bool blendModeChanged = gmBlendMode != gmBlendModeCache;

			bool primTypeChanged = gmPrimitive != gmPrimitiveCache;

			if ( blendModeChanged || primTypeChanged )
			{
				//state change check
				if ( currentLineObject != null )
				{
					maDrawObjectBuffer[index].Add( ref currentLineObject );
					mDrawQueue.Enqueue( maDrawObjectBuffer[index] );

					currentLineObject = null;
				}
			}

			if ( currentLineObject == null )
				currentLineObject = new LineObject( Graphics.gmGraphics.GraphicsDevice, 1f, gmBlendMode );

			return currentLineObject;
		}


		/// <summary>
		/// Poly counterpart of getCurrentPointObject.
		/// </summary>
		private static PolyObject getCurrentPolyObject()
		{
			int index = DrawObject.CurrentIndex;

			bool blendModeChanged = gmBlendMode != gmBlendModeCache;

			bool primTypeChanged = gmPrimitive != gmPrimitiveCache;

			//check for state change
			if ( blendModeChanged || primTypeChanged )
			{
				//state change check
				if ( currentPolyObject != null )
				{
					maDrawObjectBuffer[index].Add( ref currentPolyObject );
					mDrawQueue.Enqueue( maDrawObjectBuffer[index] );

					currentPolyObject = null;
				}
			}

			if ( currentPolyObject == null )
				currentPolyObject = new PolyObject( Graphics.gmGraphics.GraphicsDevice, 1f, gmBlendMode );

			return currentPolyObject;
		}
		#endregion

		#region 2D image functions
		//Dont call more than 2000 times a frame!


		/// <summary>
		/// Creates an image from a texture
		/// </summary>
		/// <param name="texture">texture to create the image from</param>
		/// <returns>a referance to the image</returns>
		public static Image CreateImage( Texture2D texture )
		{
			return new Image( texture, autoCentreHandles );
		}


		/// <summary>
		/// Creates a image with a colour of solid black
		/// </summary>
		/// <param name="width">width of the image</param>
		/// <param name="height">height of the image</param>
		/// <returns>a referance to the image</returns>
		public static Image CreateImage( int width, int height )
		{
			return CreateImage( width, height, 1 );
		}


		/// <summary>
		/// Creates a image with a single frame colour of solid black
		/// </summary>
		/// <param name="width">width of the image</param>
		/// <param name="height">height of the image</param>
		/// <param name="frames">number of image frames</param>
		/// <returns>a referance to the image</returns>
		public static Image CreateImage( int width, int height, int frames )
		{
			return new Image( width, height, autoCentreHandles, frames );
		}


		/// <summary>
		/// Loads an image with the set width and height, doesnt have to be the power of two!
		/// </summary>
		/// <param name="filename">path to the image to load</param>
		/// <returns>returns a referance to the image</returns>
		public static Image LoadImage( string filename )
		{
			// Packed blocks added by LoadPackedImages are searched first. The image is loaded by
			// path only when none holds the name.
			Image image = retrievePackedImage( filename, autoCentreHandles );

			if ( image == null )
				image = new Image( BraroVia.contentPathAdd() + BraroVia.removeFileExtension( filename ), autoCentreHandles );

			return image;
		}


		public static Image LoadAnimImage( string filename, int width, int height, int first, int count )
		{
			Image image = null;

			// A count below 2 loads a single image and ignores width, height and first.
			if ( count < 2 )
			{
				image = retrievePackedImage( filename, autoCentreHandles );

				if ( image == null )
					image = new Image( BraroVia.contentPathAdd() + BraroVia.removeFileExtension( filename ), autoCentreHandles );
			}
			else
			{
				image = retrievePackedAnimatedImage( filename, autoCentreHandles, width, height, first, count );

				if ( image == null )
					image = new Image( BraroVia.contentPathAdd() + BraroVia.removeFileExtension( filename ), autoCentreHandles, width, height, first, count );
			}

			return image;
		}


		/// <summary>
		/// Returns a copy of the specified image
		/// </summary>
		/// <param name="source">image to copy</param>
		/// <returns>the copied image to return</returns>
		public static Image CopyImage( Image source )
		{
			return new Image( source );
		}


		/// <summary>
		/// Sets auto-image flags - used with Graphics.LoadImage only - see bmax reference for example
		/// </summary>
		/// <param name="flags">auto image flags to use</param>
		public static void AutoImageFlags( int flags )
		{
		}


		public static void LoadPackedImages( string filename )
		{
			PackedImageContent.ImageBlock imageBlock = BraroVia.gmContent.Load<PackedImageContent.ImageBlockContent>( filename ).ToImageBlock();

			imageBlockList.Add( imageBlock );
		}


		public static Image RetrievePackedImage( string filename )
		{
			return retrievePackedImage( filename, autoCentreHandles );
		}


		private static Image retrievePackedImage( string filename, bool autoCentreHandles )
		{
			// The lookup key drops the directory, so "gfx/ship" and "ui/ship" find the same entry.
			// Blocks are searched in the order they were loaded and the first match wins; null
			// means no block holds the name.
			filename = Path.GetFileName( BraroVia.removeFileExtension( filename ) );

			Image image = null;

			foreach ( PackedImageContent.ImageBlock ib in imageBlockList )
			{
				if ( ib.Contains( filename ) )
				{
					PackedImageContent.ImageData imageData = ib.Retrieve( filename );

					image = new Image( imageData.Width, imageData.Height, imageData.Pixels, imageData.Hull, autoCentreHandles );
					break;
				}
			}

			return image;
		}


		private static Image retrievePackedAnimatedImage( string filename, bool autoCentreHandles, int width, int height, int first, int count )
		{
			// Same lookup as retrievePackedImage.
			filename = Path.GetFileName( BraroVia.removeFileExtension( filename ) );

			Image image = null;

			foreach ( PackedImageContent.ImageBlock ib in imageBlockList )
			{
				if ( ib.Contains( filename ) )
				{
					PackedImageContent.ImageData imageData = ib.Retrieve( filename );

					image = new Image( imageData.Width, imageData.Height, imageData.Pixels, imageData.Hull, autoCentreHandles, width, height, first, count );
					break;
				}
			}

			return image;
		}


		/// <summary>
		/// Draws an image to the back buffer with no alpha blending
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		public static void DrawBlock( Image image, int x, int y )
		{
			DrawBlock( image, x, y, 0 );
		}


		/// <summary>
		/// Draws an image and frames to the back buffer with no alpha blending
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="frame">Image frame to draw</param>
		public static void DrawBlock( Image image, int x, int y, int frame )
		{
			// Ignores the draw colour, scale and origin: the tint is white and the scale one,
			// while rotation still follows gmRotation.
			updateCurrentState( DrawObjectTypes.Image, false );

			//find a unused imageObject
			imageObject io = maImageObjectBuffer[imageObject.CurrentIndex];

			io.AddImage( x, y, ref image, false, frame, Vector2.One, Microsoft.Xna.Framework.Color.White, gmRotation, ref gmViewPort, gmBlendMode );

			maDrawObjectBuffer[DrawObject.CurrentIndex].Add( ref io );

			mDrawQueue.Enqueue( maDrawObjectBuffer[DrawObject.CurrentIndex] );
		}


		/// <summary>
		/// Draws an image to the back buffer
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="position">Position to draw the image</param>
		public static void DrawImage( ref Image image, Vector2 position )
		{
			DrawImage( ref image, position.X, position.Y, 0, gmScale, gmRotation );
		}


		/// <summary>
		/// Draws an image to the back buffer
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		public static void DrawImage( ref Image image, int x, int y )
		{
			DrawImage( ref image, x, y, 0, gmScale, gmRotation );
		}


		/// <summary>
		/// Draws an image and frame to the back buffer
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="position">Position to draw the image</param>
		/// <param name="frame">Image frame to draw</param>
		public static void DrawImage( ref Image image, Vector2 position, int frame )
		{
			DrawImage( ref image, position.X, position.Y, frame, gmScale, gmRotation );
		}


		/// <summary>
		/// Draws an image and frame to the back buffer
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="frame">Image frame to draw</param>
		public static void DrawImage( ref Image image, int x, int y, int frame )
		{
			DrawImage( ref image, x, y, frame, gmScale, gmRotation );
		}


		/// <summary>
		/// Draws an image to the back buffer with scale
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="scale">scale to draw the image at</param>
		public static void DrawImage( ref Image image, int x, int y, ref Vector2 scale )
		{
			DrawImage( ref image, x, y, 0, scale, gmRotation );
		}


		/// <summary>
		/// Draws an image and frame to the back buffer with scale and rotation
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="frame">Image frame to draw</param>
		/// <param name="scale">scale to draw the image at</param>
		/// <param name="rotation">rotation to draw the image at</param>
		public static void DrawImage( ref Image image, int x, int y, int frame, Vector2 scale, float rotation )
		{
			updateCurrentState( DrawObjectTypes.Image, false );

			// Past the last pooled imageObject, reuse starts again at slot 0.
			if ( imageObject.CurrentIndex == maImageObjectBuffer.Length )
				imageObject.ResetIndex();

			//find a unused imageObject
			imageObject io = maImageObjectBuffer[imageObject.CurrentIndex];

			// An origin set by SetOrigin offsets the position. This int overload truncates the
			// sum, so an origin of (0.5, 0.5) shifts nothing.
			if ( gmOrigin == Vector2.Zero )
				io.AddImage( x, y, ref image, true, frame, scale, gmDrawColor, rotation, ref gmViewPort, gmBlendMode );
			else
				io.AddImage( (int)(x + gmOrigin.X), (int)(y + gmOrigin.Y), ref image, true, frame, scale, gmDrawColor, rotation, ref gmViewPort, gmBlendMode );

			//find a unused drawObject
			int index = DrawObject.CurrentIndex;

			// Wraps the draw-object pool the same way.
			if ( index == maDrawObjectBuffer.Length )
			{
				DrawObject.ResetIndex();
				index = 0;
			}

			maDrawObjectBuffer[index].Add( ref io );

			mDrawQueue.Enqueue( maDrawObjectBuffer[index] );
		}


		/// <summary>
		/// Draws an image to the back buffer with scale and rotation
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		public static void DrawImage( ref Image image, float x, float y )
		{
			DrawImage( ref image, x, y, 0, gmScale, gmRotation );
		}


		/// <summary>
		/// Draws an image and frame to the back buffer with scale and rotation
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="frame">Image frame to draw</param>
		public static void DrawImage( ref Image image, float x, float y, int frame )
		{
			DrawImage( ref image, x, y, frame, gmScale, gmRotation );
		}


		/// <summary>
		/// Draws an image to the back buffer with scale
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="scale">scale to draw the image at</param>
		public static void DrawImage( ref Image image, float x, float y, ref Vector2 scale )
		{
			DrawImage( ref image, x, y, 0, scale, gmRotation );
		}


		/// <summary>
		/// Draws an image and frame to the back buffer with scale and rotation
		/// </summary>
		/// <param name="image">Image to draw</param>
		/// <param name="x">x pos to draw the image</param>
		/// <param name="y">y pos to draw the image</param>
		/// <param name="frame">Image frame to draw</param>
		/// <param name="scale">scale to draw the image at</param>
		/// <param name="rotation">rotation to draw the image at</param>
		public static void DrawImage( ref Image image, float x, float y, int frame, Vector2 scale, float rotation )
		{
			updateCurrentState( DrawObjectTypes.Image, false );

			if ( imageObject.CurrentIndex == maImageObjectBuffer.Length )
				imageObject.ResetIndex();

			//find a unused imageObject
			imageObject io = maImageObjectBuffer[imageObject.CurrentIndex];

			// The sum is truncated toward zero: 10.7 gives 10 and -0.5 gives 0.
			io.AddImage( (int)( x + gmOrigin.X ), (int)( y + gmOrigin.Y ), ref image, true, frame, scale, gmDrawColor, rotation, ref gmViewPort, gmBlendMode );

			//find a unused drawObject
			int index = DrawObject.CurrentIndex;

			if ( index == maDrawObjectBuffer.Length )
			{
				DrawObject.ResetIndex();
				index = 0;
			}

			maDrawObjectBuffer[index].Add( ref io );

			mDrawQueue.Enqueue( maDrawObjectBuffer[index] );
		}


		/// <summary>
		/// Sets the mask for the specified image
		/// </summary>
		/// <param name="image">Image to set the mask to</param>
		/// <param name="red">red component of the mask color (0-255)</param>
		/// <param name="green">green component of the mask color (0-255)</param>
		/// <param name="blue">blue component if the mask color (0-255)</param>
		public static void MaskImage( int image, int red, int green, int blue )
		{
		}


		/// <summary>
		/// frees an image from memmory
		/// </summary>
		/// <param name="image">reference to the image that we want to free</param>
		public static void FreeImage( Image image )
		{
			// Disposal is deferred to the end of RenderWorld. Freeing the same image twice pushes
			// it twice and disposes it twice.
			deletedImages.Push( image );
		}


		private static void garbageCollectImages()
		{
			while ( deletedImages.Count > 0 )
			{
				Image image = deletedImages.Pop();

				image.Dispose();
			}
		}


		/// <summary>
		/// Enables or disables automatic centring of an image's handle
		/// </summary>
		/// <param name="enable">enable the centering of image handles</param>
		public static void AutoMidHandle( bool enable )
		{
			autoCentreHandles = enable;
		}


		/// <summary>
		/// Centres an image's handle - for drawing it from the middle
		/// </summary>
		/// <param name="image">reference to the image to centre a handle for</param>
		public static void MidHandle( Image image )
		{
			image.CentreHandle( true );
		}


		/// <summary>
		/// Sets the handle of an image or to the actual pixel offset from the top left corner of the image
		/// </summary>
		/// <param name="image">reference to the image to set the handle to</param>
		/// <param name="x">x pos to set the handle to, the actual pixel offset from the top left of the image</param>
		/// <param name="y">y pos to set the handle to, the actual pixel offset from the top left of the image</param>
		public static void HandleImage( Image image, int x, int y )
		{
			image.HandleX = x;
			image.HandleY = y;
		}


		/// <summary>
		/// Returns the height of the image
		/// </summary>
		/// <param name="image">reference to the image</param>
		/// <returns>height of the image</returns>
		public static int ImageHeight( Image image )
		{
			return image.Height;
		}


		/// <summary>
		/// Returns the height of the image
		/// </summary>
		/// <param name="image">reference to the image</param>
		/// <returns>height of the image</returns>
		public static int ImageHeight( ref Image image )
		{
			return image.Height;
		}


		/// <summary>
		/// Returns the width of the image
		/// </summary>
		/// <param name="image">reference to the image</param>
		/// <returns>width of the image</returns>
		public static int ImageWidth( Image image )
		{
			return image.Width;
		}


		/// <summary>
		/// Returns the width of the image
		/// </summary>
		/// <param name="image">reference to the image</param>
		/// <returns>width of the image</returns>
		public static int ImageWidth( ref Image image )
		{
			return image.Width;
		}


		/// <summary>
		/// Sets a Vector2 by reference to the image to have its origin point moved automatically when rotating or scaling
		/// </summary>
		/// <param name="x">x position of the point to move</param>
		/// <param name="y">y position of the point to move</param>
		public static void SetHandle( float x, float y )
		{
			gvHandle.X = x;
			gvHandle.Y = y;
		}


		/// <summary>
		/// Gets the Vector2 by reference to the image to have its origin point moved automatically when rotating or scaling
		/// </summary>
		/// <param name="x">x position of the point to move</param>
		/// <param name="y">y position of the point to move</param>
		public static void GetHandle( out float x, out float y )
		{
			x = gvHandle.X;
			y = gvHandle.Y;
		}


		/// <summary>
		/// Tests if two images are colliding with each other
		/// </summary>
		/// <param name="image1">reference to the first image</param>
		/// <param name="x1">x position of the first image</param>
		/// <param name="y1">y position of the first image</param>
		/// <param name="image2">reference to the second image</param>
		/// <param name="x2">x position of the second image</param>
		/// <param name="y2">y position of the second image</param>
		/// <returns>true if image 1 and image 2 are colliding, false if not</returns>
		public static bool ImagesCollide( Image image1, int x1, int y1, Image image2, int x2, int y2 )
		{
			return ImagesCollide( image1, x1, y1, 0, image2, x2, y2, 0 );
		}


		/// <summary>
		/// Tests if two images are colliding with each other
		/// </summary>
		/// <param name="image1">reference to the first image</param>
		/// <param name="x1">x position of the first image</param>
		/// <param name="y1">y position of the first image</param>
		/// <param name="frame1">first image's current frame</param>
		/// <param name="image2">reference to the second image</param>
		/// <param name="x2">x position of the second image</param>
		/// <param name="y2">y position of the second image</param>
		/// <param name="frame2">second image's current frame</param>
		/// <returns>true if image 1 and image 2 are colliding, false if not</returns>
		public static bool ImagesCollide( Image image1, int x1, int y1, int frame1, Image image2, int x2, int y2, int frame2 )
		{
			//first check to see if the images have collision data
			if ( !image1.Collidable || !image2.Collidable )
				return false;

			//now adjust the x and y position to account for image handles
			x1 -= image1.HandleX;
			y1 -= image1.HandleY;
			x2 -= image2.HandleX;
			y2 -= image2.HandleY;

			//then test if their bounding box intersects each other by making the rectangles then testing for intersection
			Rectangle rectangle1 = new Rectangle( x1, y1, image1.Width, image1.Height );
			Rectangle rectangle2 = new Rectangle( x2, y2, image2.Width, image2.Height );

			// Rectangle.Intersects counts boxes that only touch along an edge as not intersecting.
			if ( !rectangle1.Intersects( rectangle2 ) )
				return false;

			//if they are intersecting then we need to test to see if the intersection points are also colliding.

			//cache some variables
			int xOffset, yOffset, xMax, yMax, x, y;
    
			//what if one entirely contains the other?
			if ( !rectangle2.Contains( rectangle1 ) )
			{
				// Unless image1's box lies wholly inside image2's, image2's hull points are
				// shifted into image1's coordinates and tested against image1's mask. They can
				// fall outside image1, hence the bounds check. With x1 0 and x2 5, hull point
				// (3,4) maps to (8,4). Both frame indices must be valid.
				xOffset = x2 - x1;
				yOffset = y2 - y1;
				xMax = image1.Width;
				yMax = image1.Height;
      
				foreach ( Point p in image2.maFrames[frame2].hull ) 
				{
					x = p.X + xOffset;
					y = p.Y + yOffset;

					if ( ( x >= 0 ) && ( y >= 0 ) && ( x < xMax ) && ( y < yMax ) && image1.maFrames[frame1].maskMap[x, y] )
						return true;
				}
			}
			else
			{
				// Here image1's box lies inside image2's, so each of image1's hull points, shifted
				// into image2, falls within image2 and needs no bounds check.
				xOffset = x1 - x2;
				yOffset = y1 - y2;

				foreach ( Point p in image1.maFrames[frame1].hull )
				{
					x = p.X + xOffset;
					y = p.Y + yOffset;

					if ( image2.maFrames[frame2].maskMap[x, y] )
						return true;
				}
			}
    
			return false;
		}


		/// <summary>
		/// Tests if two rectangles are intersecting
		/// </summary>
		/// <param name="x1">x position of the first rectangle</param>
		/// <param name="y1">y position of the first rectangle</param>
		/// <param name="width1">width of the first rectangle</param>
		/// <param name="height1">height of the first rectangle</param>
		/// <param name="x2">x position of the second rectangle</param>
		/// <param name="y2">y position of the second rectangle</param>
		/// <param name="width2">width of the second rectangle</param>
		/// <param name="height2">height of the second rectangle</param>
		/// <returns>true if the rectangles intersect, false if not</returns>
		public static bool RectsOverlap( int x1, int y1, int width1, int height1, int x2, int y2, int width2, int height2 )
		{
			// Touching edges count as overlap here. With x1 0, width1 10 and x2 10 this returns
			// true, where the Rectangle overload returns false.
			if ( x1 > x2 + width2 )
				return false;

			if ( x1 + width1 < x2 )
				return false;

			if ( y1 > y2 + height2 )
				return false;
    
			if ( y1 + height1 < y2 )
				return false;
    
			return true;
		}


		/// <summary>
		/// Tests if two rectangles are intersecting
		/// </summary>
		/// <param name="rect1">rectangle 1</param>
		/// <param name="rect2">rectangle 2</param>
		/// <returns>true if the rectangles intersect, false if not</returns>
		public static bool RectsOverlap( Rectangle rect1, Rectangle rect2 )
		{
			return rect1.Intersects( rect2 );
		}


		/// <summary>
		/// Segment test in parametric form: ua and ub are the crossing's positions along each
		/// segment, so both must lie from 0 to 1. For (0,0)-(10,10) against (0,10)-(10,0), numera,
		/// numerb and denom are -100, -100 and -200. That gives 0.5 each, a crossing at (5,5).
		/// </summary>
		private bool linesIntersect( int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4 )
		{
			float numera = ( ( x4 - x3 ) * ( y1 - y3 ) ) - ( ( y4 - y3 ) * ( x1 - x3 ) );
			float numerb = ( ( x2 - x1 ) * ( y1 - y3 ) ) - ( ( y2 - y1 ) * ( x1 - x3 ) );
			float denom = ( ( y4 - y3 ) * ( x2 - x1 ) ) - ( ( x4 - x3 ) * ( y2 - y1 ) );

			if ( denom == 0.0f )
			{
				// the lines are parallel or coincident
				return false;
			}

			float ua = numera / denom;
			float ub = numerb / denom;

			bool uaIsValid = ua >= 0.0f && ua <= 1.0f;
			bool ubIsValid = ub >= 0.0f && ub <= 1.0f;

			if ( !uaIsValid || !ubIsValid )
				return false;

			return true;
		}
		#endregion

		#region 2D image management

		/// <summary>
		/// Sets the current viewport the graphics instance will use
		/// </summary>
		/// <param name="x">x origin of the viewport</param>
		/// <param name="y">y origin of the viewport</param>
		/// <param name="width">width of the viewport</param>
		/// <param name="height">height of the viewport</param>
		public static void SetViewport( int x, int y, int width, int height )
		{
			// Affects only images and text queued after the call.
			gmViewPort.X = x;
			gmViewPort.Y = y;
			gmViewPort.Width = width;
			gmViewPort.Height = height;
		}


		/// <summary>
		/// Copys an area of pixels from the src_buffer to the dest_buffer
		/// </summary>
		/// <param name="src_x">x position of the source pixels</param>
		/// <param name="src_y">y position of the source pixels</param>
		/// <param name="src_width">width of the source pixels</param>
		/// <param name="src_height">height of the source pixels</param>
		/// <param name="dest_x">x position of the destination pixels</param>
		/// <param name="dest_y">y position of the destination pixels</param>
		public static void CopyRect( int src_x, int src_y, int src_width, int src_height, int dest_x, int dest_y )
		{
			CopyRect( src_x, src_y, src_width, src_height, dest_x, dest_y, 0, 0 );
		}


		/// <summary>
		/// Copys an area of pixels from the src_buffer to the dest_buffer
		/// </summary>
		/// <param name="src_x">x position of the source pixels</param>
		/// <param name="src_y">y position of the source pixels</param>
		/// <param name="src_width">width of the source pixels</param>
		/// <param name="src_height">height of the source pixels</param>
		/// <param name="dest_x">x position of the destination pixels</param>
		/// <param name="dest_y">y position of the destination pixels</param>
		/// <param name="src_buffer">where to get the src pixels from - 0=frontbuffer, 1=backbuffer, 2=onwards only for fbo</param>
		public static void CopyRect( int src_x, int src_y, int src_width, int src_height, int dest_x, int dest_y, int src_buffer )
		{
			CopyRect( src_x, src_y, src_width, src_height, dest_x, dest_y, src_buffer, 0 );
		}


		/// <summary>
		/// Copys an area of pixels from the src_buffer to the dest_buffer
		/// </summary>
		/// <param name="src_x">x position of the source pixels</param>
		/// <param name="src_y">y position of the source pixels</param>
		/// <param name="src_width">width of the source pixels</param>
		/// <param name="src_height">height of the source pixels</param>
		/// <param name="dest_x">x position of the destination pixels</param>
		/// <param name="dest_y">y position of the destination pixels</param>
		/// <param name="src_buffer">where to get the src pixels from - 0=frontbuffer, 1=backbuffer, 2=onwards only for fbo</param>
		/// <param name="dest_buffer">where to put the dest pixels from - 0=frontbuffer, 1=backbuffer, 2=onwards only for fbo</param>
		public static void CopyRect( int src_x, int src_y, int src_width, int src_height, int dest_x, int dest_y, int src_buffer, int dest_buffer )
		{
		}


		/// <summary>
		/// Quickly reads a pixel from the frontbuffer
		/// </summary>
		/// <param name="x">x position of the pixel</param>
		/// <param name="y">y position of the pixel</param>
		/// <returns>colour of the pixel</returns>
		public static int ReadPixelFast( int x, int y )
		{
			return ReadPixelFast( x, y, 0 );
		}


		/// <summary>
		/// Quickly reads a pixel from the frontbuffer
		/// </summary>
		/// <param name="x">x position of the pixel</param>
		/// <param name="y">y position of the pixel</param>
		/// <param name="buffer">buffer to read the pixel from - 0=frontbuffer, 1=backbuffer, 2=onward off screen buffers</param>
		/// <returns>pixels colour</returns>
		public static int ReadPixelFast( int x, int y, int buffer )
		{
			return 0;
		}


		/// <summary>
		/// Quickly writes a pixel to the frontbuffer
		/// </summary>
		/// <param name="x">x position of the pixel</param>
		/// <param name="y">y position of the pixel</param>
		/// <param name="rgb">colour to wrtie to the pixel</param>
		public static void WritePixelFast( int x, int y, int rgb )
		{
		}
		#endregion

		#region 2D Text

		/// <summary>
		/// Prints text using the current color at the current penposition
		/// </summary>
		/// <param name="txt">the string to draw</param>
		public void Print( string txt )
		{
			// Draws at once in its own SpriteBatch, outside the queue, so it paints before
			// anything RenderWorld draws later in the frame. The pen then moves down one line.
			gmSpriteBatch.Begin();
			gmSpriteBatch.DrawString( BraroVia.gmFont, txt, gvPrintPos, gmDrawColor );
			gmSpriteBatch.End();

			gvPrintPos.Y += BraroVia.gmFont.LineSpacing;
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="txt">string to draw</param>
		/// <param name="x">x pos to draw the text</param>
		/// <param name="y">y pos to draw the text</param>
		/// <param name="centerX">whether or not to center in x</param>
		/// <param name="centerY">wether or not to center in y</param>
		public static void DrawText( ref string txt, int x, int y, bool centerX, bool centerY )
		{
			Text( new Vector2( x, y ), ref txt, centerX, centerY );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="txt">string to draw</param>
		/// <param name="x">x pos to draw the text</param>
		/// <param name="y">y pos to draw the text</param>
		/// <param name="centerX">whether or not to center in x</param>
		public static void DrawText( ref string txt, int x, int y, bool centerX )
		{
			Text( new Vector2( x, y ), ref txt, centerX, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="txt">string to draw</param>
		/// <param name="x">x pos to draw the text</param>
		/// <param name="y">y pos to draw the text</param>
		public static void DrawText( ref string txt, int x, int y )
		{
			Text( new Vector2( x, y ), ref txt, false, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="txt">>string to draw</param>
		/// <param name="pos">Vector2 variable attached to position in the x and y axis</param>
		public static void DrawText( ref string txt, Vector2 pos )
		{
			Text( pos, ref txt, false, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="x">x pos to draw the text</param>
		/// <param name="y">y pos to draw the text</param>
		/// <param name="txt">string to draw</param>
		/// <param name="centerX">whether or not to center in x</param>
		public static void Text( int x, int y, string txt, bool centerX )
		{
			Text( new Vector2( x, y ), ref txt, centerX, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="x">x pos to draw the text</param>
		/// <param name="y">y pos to draw the text</param>
		/// <param name="txt">string to draw</param>
		/// <param name="centerX">whether or not to center in x</param>
		/// <param name="centerY">whether or not to center in y</param>
		public static void Text( int x, int y, string txt, bool centerX, bool centerY )
		{
			Text( new Vector2( x, y ), ref txt, centerX, centerY );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="x">x pos to draw the text</param>
		/// <param name="y">y pos to draw the text</param>
		/// <param name="txt">string to draw</param>
		public static void Text( int x, int y, string txt )
		{
			Text( new Vector2( x, y ), ref txt, false, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="pos">Vector2 variable attached to position in the x and y axis</param>
		/// <param name="txt">string to draw</param>
		public static void Text( Vector2 pos, string txt )
		{
			Text( pos, ref txt, false, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="pos">Vector2 variable attached to position in the x and y axis</param>
		/// <param name="txt">string to draw</param>
		/// <param name="centerX">whether or not to center in x</param>
		public static void Text( Vector2 pos, string txt, bool centerX )
		{
			Text( pos, ref txt, centerX, false );
		}


		/// <summary>
		/// Draw's text to the screen using the current font and color
		/// </summary>
		/// <param name="pos">Vector2 variable attached to position in the x and y axis</param>
		/// <param name="txt">string to draw</param>
		/// <param name="centerX">whether or not to center in x</param>
		/// <param name="centerY">whether or not to center in y</param>
		public static void Text( Vector2 pos, ref string txt, bool centerX, bool centerY )
		{
			updateCurrentState( DrawObjectTypes.Text, false );

			int index = DrawObject.CurrentIndex;

			// Centring subtracts half the measured size, then the position is truncated to whole
			// pixels. A string 20 pixels wide centred at x 100 starts at 90, and 90.5 becomes 90.
			Vector2 size = BraroVia.gmFont.MeasureString( txt );
			Vector2 centreOffset = Vector2.Zero;

			if ( centerX )
				centreOffset.X = size.X / 2f;

			if ( centerY )
				centreOffset.Y = size.Y / 2f;

			pos -= centreOffset;
			pos.X = (int)pos.X;
			pos.Y = (int)pos.Y;

			text2D t = new text2D( BraroVia.gmFont, txt, pos, gmDrawColor, gmBlendMode, gmViewPort );

			maDrawObjectBuffer[index].Add( ref t );

			mDrawQueue.Enqueue( maDrawObjectBuffer[index] );
		}
		#endregion

		#region double buffering

		/// <summary>
		/// Swaps the draw buffers
		/// </summary>
		/// <param name="sync">0 = return immediately after the swap, 1 = only after the display is finished redrawing</param>
		public static void Flip( int sync )
		{
		}


		public static int RenderWorld( GameTime time )
		{
			return RenderWorld( time, 1f );
		}


		/// <summary>
		/// Call once per frame, after all draw calls. It flushes the pending primitive, draws the
		/// queue, then disposes images passed to FreeImage. Returns the number of queued entries,
		/// counted after the flush.
		/// </summary>
		public static int RenderWorld( GameTime time, float tween )
		{
			// Forces the pending point, line or poly object into the queue so it is counted and
			// drawn.
			updateCurrentState( DrawObjectTypes.None, true );

			int objectsDrawed = mDrawQueue.Count;

			Joy.update( (int)time.ElapsedGameTime.TotalMilliseconds );

			Audio.update();
	
			// Device state for the primitive pass. There is no depth test, and culling is off, so
			// the winding of triangles added by the shape functions does not matter.
			gmGraphics.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
			gmGraphics.GraphicsDevice.DepthStencilState = DepthStencilState.None;
			gmGraphics.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

			if ( mDrawQueue.Count != 0 )
				draw2DGraphics();

			// Disposal waits until after drawing, so an image freed during the frame still serves
			// draws already queued.
			garbageCollectImages();

			return objectsDrawed;
		}


		/// <summary>
		/// Diagnostic count, reset at the start of each draw2DGraphics call.
		/// </summary>
		static int stateChangeCount = 0;

		// The blend of each BlendModes member: Not_Set and Solid keep the sprite batch's alpha blend,
		// Mask is One/Zero (MonoGame has no alpha test), Alpha SourceAlpha/InverseSourceAlpha,
		// Additive SourceAlpha/One, Multiply DestinationColor/Zero, Overlay DestinationColor/SourceColor,
		// Subtract is XNA's BlendFunction.Subtract: the source (times SourceAlpha) less the destination.
		static BlendState[] blendStates =
		{
			BlendState.NonPremultiplied, BlendState.NonPremultiplied, BlendState.NonPremultiplied, BlendState.Opaque, BlendState.Additive,
			new BlendState { ColorSourceBlend = Blend.DestinationColor, AlphaSourceBlend = Blend.DestinationColor, ColorDestinationBlend = Blend.Zero, AlphaDestinationBlend = Blend.Zero },
			new BlendState { ColorSourceBlend = Blend.DestinationColor, AlphaSourceBlend = Blend.DestinationColor, ColorDestinationBlend = Blend.SourceColor, AlphaDestinationBlend = Blend.SourceColor },
			new BlendState { ColorBlendFunction = BlendFunction.Subtract, AlphaBlendFunction = BlendFunction.Subtract, ColorSourceBlend = Blend.SourceAlpha, AlphaSourceBlend = Blend.SourceAlpha, ColorDestinationBlend = Blend.One, AlphaDestinationBlend = Blend.One }
		};

		/// <summary>
		/// Number of SpriteBatch.Begin calls in the last draw2DGraphics call.
		/// </summary>
		static int spriteBatchCount = 0;


		/// <summary>
		/// Replays the queue in order. Images and text share one open SpriteBatch. It is begun when
		/// a run of sprite entries starts or the sprite blend mode changes, and ended when the run
		/// stops. Points, lines and polys draw straight to the device between batches. Expects a
		/// non-empty queue, since it peeks the first entry.
		/// </summary>
		private static void draw2DGraphics()
		{
			DrawObject drawObject;
			DrawObjectTypes type;

			imageObject io = null;
			PointObject po;
			LineObject lo;
			PolyObject pgo;
			text2D text;
			
			stateChangeCount = 0;
			spriteBatchCount = 0;

			// True until the first entry has opened its run.
			bool started = true;

			bool doEndSprite;

			//peek next object in queue
			DrawObjectTypes primType = mDrawQueue.Peek().DrawObjectType;

			updateCurrentState( DrawObjectTypes.None, true );

			BlendModes currentBlendMode = Graphics.BlendModes.Not_Set;
			BlendModes currentBlendModeCache = Graphics.BlendModes.Not_Set;

			while ( mDrawQueue.Count > 0 )
			{
				drawObject = mDrawQueue.Dequeue();
				type = drawObject.DrawObjectType;

				doEndSprite = false;

				// A new run starts on the first entry or when the entry type changes. Switching
				// between Image and Text keeps the current batch open, since both draw through
				// gmSpriteBatch.
				if ( type != primType || started )
				{
					if ( type != Graphics.DrawObjectTypes.Image || primType != Graphics.DrawObjectTypes.Text )
					{
						if ( type != Graphics.DrawObjectTypes.Text || primType != Graphics.DrawObjectTypes.Image )
						{
							// On the first entry nothing is open yet. endDrawBatch only ends
							// something for Image and Text, so leaving a primitive run ends
							// nothing.
							if ( !started )
								endDrawBatch( primType );

							// Once set, a SpriteBatch is begun below before the next image or text
							// is drawn.
							doEndSprite = true;
							started = false;
						}
					}
				}

				//Render an image/text
				if ( type == Graphics.DrawObjectTypes.Image || type == Graphics.DrawObjectTypes.Text )
				{
					if ( type == Graphics.DrawObjectTypes.Image )
					{
						io = drawObject.Image;
						currentBlendMode = io.BlendMode;
					}
					else
					{
						text = drawObject.Text.Value;
						currentBlendMode = text.blendMode;
					}

					//check if the blend modes have changed - theb we need to begin/end the spritebatch
					if ( currentBlendMode != currentBlendModeCache && currentBlendModeCache != Graphics.BlendModes.Not_Set )
					{
						endDrawBatch( primType );

						doEndSprite = true;
					}
			
					if ( doEndSprite )
					{
						// blendStates is indexed by the BlendModes value. spriteDrawMatrix is read
						// here, at draw time, so every image and text entry uses the matrix in
						// effect when RenderWorld runs.
						gmSpriteBatch.Begin( gmSpriteSortMode, blendStates[(int)currentBlendMode], null, DepthStencilState.None, RasterizerState.CullNone, null, spriteDrawMatrix );
						spriteBatchCount++;
					}
					
					if ( type == Graphics.DrawObjectTypes.Image )
					{
						// Records the image's mode in currentBlendModeCache whenever a batch has
						// just begun or the run changed, so later blend comparisons are made
						// against it.
						if ( type != primType || doEndSprite )
							setBlendMode( io.BlendMode, ref currentBlendModeCache, true );

						io.Draw( ref gmSpriteBatch );
					}
					else
					{
						text = drawObject.Text.Value;
						gmSpriteBatch.DrawString( text.font, text.txt, text.pos, text.color );
					}
				}
				else
				{
					switch ( type )
					{
						case Graphics.DrawObjectTypes.Point:
							po = drawObject.Point;
							// Primitives set the device blend state before drawing. Solid and
							// Not_Set leave whatever state the device already has.
							setBlendMode( po.BlendMode, ref currentBlendModeCache, false );
							po.Draw();
							break;
						case Graphics.DrawObjectTypes.Line:
							lo = drawObject.Line;
							setBlendMode( lo.BlendMode, ref currentBlendModeCache, false );
							lo.Draw();
							break;
						case Graphics.DrawObjectTypes.Poly:
							pgo = drawObject.Poly;
							setBlendMode( pgo.BlendMode, ref currentBlendModeCache, false );
							pgo.Draw();
							break;
					}
				}

				// The last entry closes its own batch, since no later type change will.
				if ( mDrawQueue.Count == 0 )
				{
					endDrawBatch( type );
				}

				primType = type;
			}

			// Clears the change tracking so the first draw call of the next frame starts a new
			// batch object.
			gmBlendMode = Graphics.BlendModes.Not_Set;
			gmBlendModeCache = Graphics.BlendModes.Not_Set;

			gmPrimitive = Graphics.DrawObjectTypes.None;
			gmPrimitiveCache = Graphics.DrawObjectTypes.None;

			currentLineObject = null;
			currentPolyObject = null;

			// Every queued entry has been drawn, so both pools can be reused from slot 0.
			DrawObject.Reset();
			imageObject.Reset();
		}


		/// <summary>
		/// Applies blendMode to the device when it differs from the cache, when nothing is cached,
		/// or when SetModeOverride is set. The cache is updated in every case. Not_Set and Solid
		/// have no case here, so they never change the device state.
		/// </summary>
		private static void setBlendMode( Graphics.BlendModes blendMode, ref Graphics.BlendModes blendModeCache, bool SetModeOverride )
		{
			if( blendMode != blendModeCache || blendModeCache == Graphics.BlendModes.Not_Set || SetModeOverride )
			{
				stateChangeCount++;

				switch( blendMode )
				{
					case Graphics.BlendModes.Mask:
					case Graphics.BlendModes.Alpha:
					case Graphics.BlendModes.Additive:
					case Graphics.BlendModes.Multiply:
					case Graphics.BlendModes.Overlay:
					case Graphics.BlendModes.Subtract:
						gmGraphics.GraphicsDevice.BlendState = blendStates[(int)blendMode];
						break;
				}
			}

			blendModeCache = blendMode;
		}


		/// <summary>
		/// Only Image and Text entries draw inside an open SpriteBatch. Other types have nothing to
		/// end.
		/// </summary>
		private static void endDrawBatch( Graphics.DrawObjectTypes objectType )
		{
			switch ( objectType )
			{
				case Graphics.DrawObjectTypes.Text:
					gmSpriteBatch.End();
					break;
				case Graphics.DrawObjectTypes.Image:
					gmSpriteBatch.End();
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
