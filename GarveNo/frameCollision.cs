/*
 * Builds collision data for one frame from its packed pixel ints: an opacity mask for each pixel
 * and a list of hull points. The hull points either come from a supplied list in texture-page
 * coordinates, filtered to this frame's cell and shifted to frame-local coordinates, or are found
 * by marking each opaque pixel that lies on the frame border or next to a transparent pixel.
 * noAlpha records whether the resulting hull is empty.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarveNo
{
    public class frameCollision
    {
        /// <summary>
        /// A pixel counts as solid only when its alpha is above this value, so alphas 0 to 5 are
        /// treated as empty.
        /// </summary>
        private const int alphaTolerance = 5;

        public List<Point> hull;
        /// <summary>
        /// Indexed [x, y]; true where the pixel is solid.
        /// </summary>
        public bool[,] maskMap;

        private bool noAlpha;

        public frameCollision(int frame, ref int[] bits, int width, int height, Point[] preMadeHull, int frameCountX, Point originalSize)
        {
            hull = new List<Point>();
            maskMap = new bool[width, height];

            #region Creating our maskMap and collision data

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // bits is row-major, so pixel (x, y) is at x + y * width; masking the top byte
                    // and shifting it right by 24 gives the alpha, from 0 to 255.
                    maskMap[x, y] = ((bits[x + (y * width)] & 0xFF000000) >> 24) > alphaTolerance;
                }
            }

            #region if we have preMadeHull data..
            if (preMadeHull != null)
            {
                // If we have pre set hull data then we need to use it as-is, without any correction for our texture width
                // to do this we need to calculate our X and Y of our frame. Done by (frameNumber % Number of frames on X axis) * frame width 

                Rectangle frameData = new Rectangle((frame % frameCountX) * width, (frame / frameCountX) * height, width, height);

                for (int i = 0; i < preMadeHull.Length; i++)
                {
                    if (preMadeHull[i].X >= frameData.X && preMadeHull[i].X < frameData.X + frameData.Width && //If the hull point we have is inside X boundries of our frame
                        preMadeHull[i].Y >= frameData.Y && preMadeHull[i].Y < frameData.Y + frameData.Height) //If the hull point we have is inside Y boundries of our frame
                    {
                        Point p = preMadeHull[i];
                        p.X = p.X - frameData.X;
                        p.Y = p.Y - frameData.Y;
                        hull.Add(p);
                    }
                }
            }
            #endregion
            else
            {
                #region if no predefined hull then work out the hull ourselves..
                // Pixels are scanned column by column, so hull points come out in scan order
                // rather than as an ordered outline.
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        if ((((bits[x + y * width] & 0xFF000000) >> 24)) > alphaTolerance)
                        {
                            bool isEdgeOfSprite = false;

                            if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                            {
                                if ((((bits[x + y * width]) & 0xFF000000) >> 24) > alphaTolerance)
                                    isEdgeOfSprite = true;
                            }

                            // An opaque pixel is an edge if any of its eight neighbours is at or
                            // below the tolerance; after the first neighbour check, later checks
                            // are skipped once one has matched.
                            if (x < width - 1 && (((bits[(x + 1) + y * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;
                            if (!isEdgeOfSprite && x > 0 && (((bits[(x - 1) + y * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;
                            if (!isEdgeOfSprite && y > 0 && (((bits[x + (y - 1) * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;
                            if (!isEdgeOfSprite && y < height - 1 && (((bits[x + (y + 1) * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;

                            //Diag edges..
                            if (!isEdgeOfSprite && x > 0 && y < height - 1 && (((bits[(x - 1) + (y+1) * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;
                            if (!isEdgeOfSprite && x < width - 1 && y < height - 1 && (((bits[(x + 1) + (y + 1) * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;
                            if (!isEdgeOfSprite && x > 0 && y > 0 && (((bits[(x - 1) + (y - 1) * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;
                            if (!isEdgeOfSprite && x < width && y > 0 && (((bits[(x + 1) + (y - 1) * width]) & 0xFF000000) >> 24) <= alphaTolerance)
                                isEdgeOfSprite = true;

                            Point newP = new Point(x, y);
                            if (isEdgeOfSprite && !hull.Contains(newP))
                                hull.Add(newP);
                        }
                    }
                }
                #endregion
            }

            // noAlpha is true when no hull point was found, as for a fully transparent frame or a
            // supplied hull with no points in this cell.
            if (hull.Count == 0)
                noAlpha = true;
            else
                noAlpha = false;
            #endregion
        }

        /// <summary>
        /// Shares the source's hull list and mask array rather than copying them, so changes made
        /// through either object are seen by both.
        /// </summary>
        public frameCollision(frameCollision pFrame)
        {
            hull = pFrame.hull;
            maskMap = pFrame.maskMap;
            noAlpha = pFrame.noAlpha;
        }
    }
}
