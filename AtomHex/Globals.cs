/*
 * Static helpers on the partial game class: display text for scores, ranks and play time, 2D
 * geometry for drawing and collision, aiming, and a few packing and string utilities. Angles go
 * through BraroVia trig calls and are handled as degrees here (six 60-step vertices close the
 * hexagon, and TurnToFace wraps at 180 and 360). DrawHex and the virtualCameraPos overloads read
 * the shared virtualCamera and cameraScale fields, so those must be set before drawing.
 * SetupKeyTable fills keystring from the parallel key_dataName and key_dataCode arrays.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using GarveNo;
using Microsoft.Xna.Framework;

namespace AtomHex
{
    public partial class Atomhex : Game
    {
        /// <summary>
        /// Adds thousands separators by walking the digits right to left and prepending each one,
        /// with a comma before every third. For example, 1234567 becomes "1,234,567". Strings of
        /// three characters or fewer are returned unchanged.
        /// </summary>
        public static string GetBigString(long v)
        {
            string s = v.ToString();
            int l = s.Length;
            string outp = "";
            int cnt = 0;
            if (l > 3)
            {
                for (int i = 0; i <= (l - 1); i++)
                {
                    cnt++;
                    outp = s[(l - 1) - i] + outp;
                    // The index check stops a leading comma when the digit count is a multiple of
                    // three, so 123456 gives "123,456" and not ",123,456".
                    if (((cnt) % 3 == 0) && ((l - 1) - i != 0))
                    {
                        outp = "," + outp;
                    }
                }
            }
            else
            {
                outp = s;
            }
            return outp;
        }

        /// <summary>
        /// Takes a zero-based position and returns its one-based ordinal, so 0 gives "1st" and 10
        /// gives "11th". The explicit cases run up to 93, and 11, 12 and 13 fall to the default
        /// "th".
        /// </summary>
        public static string GetRank(int hs)
        {
            string ext;
            ext = (hs + 1).ToString();
            switch ((hs + 1))
            {
                case 1:
                case 21:
                case 31:
                case 41:
                case 51:
                case 61:
                case 71:
                case 81:
                case 91:
                    ext = ext + "st";
                    break;
                case 2:
                case 22:
                case 32:
                case 42:
                case 52:
                case 62:
                case 72:
                case 82:
                case 92:
                    ext = ext + "nd";
                    break;
                case 3:
                case 23:
                case 33:
                case 43:
                case 53:
                case 63:
                case 73:
                case 83:
                case 93:
                    ext = ext + "rd";
                    break;
                default:
                    ext = ext + "th";
                    break;
            }
            return ext;
        }

        /// <summary>
        /// Treats cnt as ticks at 50 per second and builds text from the whole hours and the
        /// leftover minutes and seconds, leaving out zero parts. For example, 186250 ticks is 3725
        /// seconds, which gives "1 hr, 2 mins, 5 secs". A count under 50 returns an empty string.
        /// </summary>
        public static string GetPlayTime(int cnt)
        {
            string txt = "";
            string hoursText = "", minutesText = "", secondsText = "";
            int seconds = cnt / 50;
            int minutes = seconds / 60;
            int hours = minutes / 60;
            if (hours > 0)
            {
                hoursText = hours.ToString() + " hr";
                if (hours > 1)
                {
                    hoursText = hoursText + "s";
                }

            }

            // Only a non-zero remainder produces text, so exactly 7200 seconds prints just "2
            // hrs".
            if ((minutes > 0) && (minutes % 60 > 0))
            {
                minutesText = (minutes % 60) + " min";
                if ((minutes % 60) != 1)
                {
                    minutesText = minutesText + "s";
                }

            }

            if ((seconds > 0) && (seconds % 60 > 0))
            {
                secondsText = (seconds % 60) + " sec";
                if ((seconds % 60) != 1)
                {
                    secondsText = secondsText + "s";
                }

            }

            // Joins whichever parts are non-empty with ", " in hours, minutes, seconds order.
            if (hoursText != "")
            {
                txt = hoursText;
                if (minutesText != "")
                {
                    txt = txt + ", " + minutesText;
                    if (secondsText != "")
                    {
                        txt = txt + ", " + secondsText;
                    }
                }
                else if (secondsText != "")
                {
                    txt = txt + ", " + secondsText;
                }

            }
            else if (minutesText != "")
            {
                txt = minutesText;
                if (secondsText != "")
                {
                    txt = txt + ", " + secondsText;
                }

            }
            else if (secondsText != "")
            {
                txt = secondsText;
            }

            return txt;
        }

        /// <summary>
        /// Maps a value linearly from one range to another. For example, 5 in 0..10 maps into
        /// 100..200 as 150. Inputs outside the source range extrapolate past the target ends. A
        /// zero-width source range divides by zero and gives infinity or NaN.
        /// </summary>
        public static float FitValueToRange(float InValue, float RangeIn_Start, float RangeIn_End, float RangeOut_Start, float RangeOut_End)
        {
            float RangeInSize, RangeOutSize;
            RangeInSize = RangeIn_End - RangeIn_Start;
            RangeOutSize = RangeOut_End - RangeOut_Start;
            float ReturnVal;
            ReturnVal = (((InValue - RangeIn_Start) / RangeInSize) * RangeOutSize) + RangeOut_Start;
            return ReturnVal;
        }

        /// <summary>
        /// Draws six edges, joining the vertex at angle sx*60 to the next one at a distance of
        /// radius*8. The radius also adds radius*8 to every angle, so larger hexagons are drawn
        /// rotated. The sixth edge ends at 360, which closes the shape.
        /// </summary>
        public static void DrawHex(float xCenter, float yCenter, int radius)
        {
            int sx;
            float bx, ex, by, ey;
            sx = 0;
            while (sx <= 5)
            {
                bx = xCenter
                           + BraroVia.Cos(((sx * 60) + radius * 8))
                           * radius * 8;
                by = yCenter
                          + BraroVia.Sin(((sx * 60) + radius * 8))
                          * radius * 8;
                ex = xCenter
                           + BraroVia.Cos((((sx + 1) * 60) + radius * 8))
                           * radius * 8;
                ey = yCenter
                          + BraroVia.Sin((((sx + 1) * 60) + radius * 8))
                          * radius * 8;
                // Both endpoints are offset by the virtual camera before drawing, so the inputs
                // are in world space.
                Graphics.DrawLine(virtualCameraPos(bx, by), virtualCameraPos(ex, ey));
                sx++;
            }

            return;
        }

        /// <summary>
        /// Rotates the point (xr, yr) about (xc, yc) by the given angle and writes the result back
        /// through the ref parameters.
        /// </summary>
        public static void TFormR(float xc, float yc, int angle, ref float xr, ref float yr)
        {
            float newx, newy;
            float tempx, tempy;

            tempx = xr - xc;
            tempy = yr - yc;
            // The standard rotation formulas. The temporaries are needed because both new
            // coordinates must use the original offsets, not one that has already been rotated.
            newx = (BraroVia.Cos(angle) * tempx - BraroVia.Sin(angle) * tempy);
            newy = (BraroVia.Sin(angle) * tempx + BraroVia.Cos(angle) * tempy);
            newx = xc + newx;
            newy = yc + newy;
            xr = newx;
            yr = newy;
        }

        /// <summary>
        /// Tests whether the point is inside the triangle by even-odd crossing. Each edge whose
        /// crossing with the point's horizontal line lies to the point's right flips the result, so
        /// an odd count means inside.
        /// </summary>
        public static bool PointInTri(float xo, float yo, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            bool c = false;
            // The half-open y test counts a vertex shared by two edges only once, and it rejects
            // horizontal edges before the division.
            if (((y1 <= yo) && (yo < y2)) || ((y2 <= yo) && (yo < y1)))
            {
                if ((y2 - y1) != 0)
                {
                    if ((xo < ((x2 - x1) * (yo - y1) / (y2 - y1) + x1)))
                    {
                        c = !c;
                    }
                }
            }
            if (((y1 <= yo) && (yo < y3)) || ((y3 <= yo) && (yo < y1)))
            {
                if ((y3 - y1) != 0)
                {
                    if ((xo < ((x3 - x1) * (yo - y1) / (y3 - y1) + x1)))
                    {
                        c = !c;
                    }
                }
            }
            if (((y2 <= yo) && (yo < y3)) || ((y3 <= yo) && (yo < y2)))
            {
                if ((y3 - y2) != 0)
                {
                    if ((xo < ((x3 - x2) * (yo - y2) / (y3 - y2) + x2)))
                    {
                        c = !c;
                    }
                }
            }


            return c;

        }

        public static float PointToPointDist(float x1, float y1, float x2, float y2)
        {
            float xs = x1 - x2;
            float ys = y1 - y2;
            return (float)Math.Sqrt((xs * xs) + (ys * ys));
        }

        /// <summary>
        /// Tests whether a segment comes within r of the point (px, py), for example a circle of
        /// radius r touching a line. A zero-length segment reduces to a point-to-point distance
        /// check.
        /// </summary>
        public static bool LineCollide2(float x1, float y1, float x2, float y2,
            float px, float py, float r)
        {

            // See http://www.gamedev.net/reference/articles/article1026.asp
            // Answer was on page 3 of the thread
            if ((x1 == x2) && (y1 == y2))
            {
                if (PointToPointDist(px, py, x1, y1) <= r)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            float dx = x2 - x1;
            float dy = y2 - y1;
            // t is the projection of the point onto the line, with 0 at the first end and 1 at the
            // second. Clamping t to 0..1 picks the nearest point on the segment. For example,
            // segment (0,0)-(10,0) with point (15,3) gives t=1.5, clamped to 1, nearest (10,0),
            // distance about 5.83.
            float t = ((px - x1) * (x2 - x1) + (py - y1) * (y2 - y1)) / (dx * dx + dy * dy);

            if (t < 0)
            {
                t = 0;
            }
            if (t > 1)
            {
                t = 1;
            }
            if (PointToPointDist(px, py, ((1 - t) * x1 + (t) * x2), (1 - t) * y1 + (t) * y2) <= r)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the signed angle from the heading (dx, dy) to the direction of the target (plx,
        /// ply), wrapped into -180..180 and truncated to whole units. For example, a target at 170
        /// with a heading of -170 gives 340, which wraps to -20.
        /// </summary>
        public static int TurnToFace(float x, float y, float dx, float dy, float plx, float ply)
        {
            float ang;
            float pang;
            int di;
            ang = BraroVia.ATan2(ply - y, plx - x);
            pang = BraroVia.ATan2(dy, dx);
            di = (int)(ang - pang);
            if (di >= 180)
            {
                di = 360 - di;
                di = -di;
            }
            else if (di <= -180)
            {
                di = di + 360;
            }
            // Differences under 6 count as already facing, which stops small corrections back and
            // forth.
            if (Math.Abs(di) < 6)
            {
                di = 0;
            }
            return di;
        }

        public static void SaveScreenshot(string f)
        {
            return;
        }

        /// <summary>
        /// Copies each name into keystring at its code, and stops after storing the entry whose
        /// code is 299. That entry must be present, or the loop runs past the arrays.
        /// </summary>
        public static void SetupKeyTable()
        {
            string n;
            int x;
            int c = 0; 
            do
            {
                n = key_dataName[c]; 
                x = key_dataCode[c++];
                keystring[x] = n;
            } while (x != 299);
        }

        public static void AppendErrorFile(string er)
        {

        }

        /// <summary>
        /// Packs the row into the high 16 bits and the order into the low 16 bits, then sets bit
        /// 31. For example, order 2 and row 5 give 0x80050002.
        /// </summary>
        public static long MAKEMUSICPOS(int order, int row)
        {
            long v = MakeLong(row, order);
            return 0x80000000L | v;
        }

        public static long MakeLong(int HiWord, int LoWord)
        {
            return (HiWord << 16) | (LoWord & 0xffff);
        }

        /// <summary>
        /// Reads two 16-bit values at offsets 0 and 2 of a newly created 4-byte bank and joins them
        /// as "major.minor".
        /// </summary>
        public static string BASS_GetStringVersion()
        {
            TBank v = Bank.Create(4);
            int major = Bank.PeekShort(v, 0);
            int minor = Bank.PeekShort(v, 2);
            return major + "." + minor;
        }

        /// <summary>
        /// Removes every &amp;, %, single quote and double quote character instead of escaping it.
        /// </summary>
        public static string esc(string t)
        {
            t = BraroVia.Replace(ref t, "&", "");
            t = BraroVia.Replace(ref t, "%", "");
            t = BraroVia.Replace(ref t, "'", "");
            t = BraroVia.Replace(ref t, "\"", "");
            return t;
        }

        public static Vector2 virtualCameraPos(Vector2 position)
        {
            return (virtualCameraPos(position.X, position.Y));
        }
        /// <summary>
        /// Adds the camera offset scaled by cameraScale. This is a translation only, so the point
        /// itself is not scaled.
        /// </summary>
        public static Vector2 virtualCameraPos(float x, float y)
        {
            Vector2 p = new Vector2(x, y);
            p += (virtualCamera * cameraScale);
            return p;
        }
    }
}
