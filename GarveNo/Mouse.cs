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
        static MouseState mouseState;
        static Vector3 gvMousePosition;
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

                gvMousePositionCache.X = (float)mouseState.X;
                gvMousePositionCache.Y = (float)mouseState.Y;
            }
            else
            {
                gvMousePositionCache = gvMousePosition;
            }

            gvMousePosition.X = (float)mouseState.X;
            gvMousePosition.Y = (float)mouseState.Y;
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
			int liX = 0;
			return liX;
		}

		public static int Y()
		{
			return Y(false);
		}

		public static int Y(bool global)
		{
			int liY = 0;
			return liY;
		}

		public static int Z()
		{
			int liZ = 0;
			return liZ;
		}

		public static int XSpeed()
		{
			int liXSpeed = 0;
			return liXSpeed;
		}

		public static int YSpeed()
		{
			int liYSpeed = 0;
			return liYSpeed;
		}

		public static int ZSpeed()
		{
			int liZSpeed = 0;
			return liZSpeed;
		}

        public static void Move(int x, int y)
        {
            MoveMouse(x, y, false);
        }

        public static void MoveMouse(int x, int y, bool global)
        {
            updateMouse();
            Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y);
        }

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
