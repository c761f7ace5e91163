/*
 * Wraps the XNA mouse in static members that keep a snapshot of the mouse state taken by
 * updateMouse, along with the current and previous positions. updateMouse must run once per frame
 * before Down is called, because Down reads only the stored snapshot.
 */
#region Using Directives

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Graphics;

#endregion

/// <summary>
/// Implement Mouse Control.
/// </summary>
namespace GarveNo
{

    public static class Mouse
    {
        /// <summary>
        /// Snapshot from the last updateMouse call; button queries read this rather than the live
        /// device.
        /// </summary>
        static MouseState mouseState;
        static Vector3 gvMousePosition;
        /// <summary>
        /// Position from the previous update; on the first update it is set to the current
        /// position, so there is no jump from the origin.
        /// </summary>
        static Vector3 gvMousePositionCache;
        static bool gbMouseStartFrame;

        static internal void Init()
        {
            ShowPointer();
            gbMouseStartFrame = true;
        }

        static internal void updateMouse()
        {
            mouseState = Microsoft.Xna.Framework.Input.Mouse.GetState();

            if (gbMouseStartFrame)
            {
                gbMouseStartFrame = false;

                gvMousePositionCache.X = mouseState.X;
                gvMousePositionCache.Y = mouseState.Y;
            }
            else
            {
                gvMousePositionCache = gvMousePosition;
            }

            gvMousePosition.X = mouseState.X;
            gvMousePosition.Y = mouseState.Y;
            // Z holds the cumulative scroll wheel value reported by XNA.
            gvMousePosition.Z = mouseState.ScrollWheelValue;
        }

        public static void HidePointer()
        {
            BraroVia.gmGame.IsMouseVisible = false; 
        }

        public static void ShowPointer()
        {
			BraroVia.gmGame.IsMouseVisible = true;
        }

		public static int X()
		{
			return X(false);
		}

		public static int X(bool global)
		{
			return 0;
		}

		public static int Y()
		{
			return Y(false);
		}

		public static int Y(bool global)
		{
			return 0;
		}

		public static int Z()
		{
			return 0;
		}

		public static int XSpeed()
		{
			return 0;
		}

		public static int YSpeed()
		{
			return 0;
		}

		public static int ZSpeed()
		{
			return 0;
		}

        public static void Move(int x, int y)
        {
            MoveMouse(x, y, false);
        }

        public static void MoveMouse(int x, int y, bool global)
        {
            // The state snapshot is taken before SetPosition moves the pointer.
            updateMouse();
            Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y);
        }

        /// <summary>
        /// Buttons 1, 2 and 3 map to left, right and middle, and any other number returns false.
        /// Convert.ToBoolean turns ButtonState.Pressed (1) into true and Released (0) into false.
        /// </summary>
        public static bool Down(int button)
        {
            bool lbButtonDown = false;

            switch (button)
            {
                case 1:
                    lbButtonDown = Convert.ToBoolean(mouseState.LeftButton);
                    break;
                case 2:
                    lbButtonDown = Convert.ToBoolean(mouseState.RightButton);
                    break;
                case 3:
                    lbButtonDown = Convert.ToBoolean(mouseState.MiddleButton);
                    break;
            }

            return lbButtonDown;
        }

        public static bool Hit(int button)
        {
            return false;
        }
	}
}
