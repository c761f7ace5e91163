/*
 * Loads the game's images and font, then draws text from a glyph strip, using a per-character
 * width table read from a text file. Each text routine maps a character to glyph index (code - 32)
 * and clamps out-of-range indexes to 0. It advances the pen by (width - 2) scaled by the size, and
 * resets the draw scale to 1 before returning. Variants add a two-colour highlight toggle,
 * numbered highlight colours, an underline, half-size drawing and decorated menu items. The colour
 * helpers map the SHOT_ constants to draw colours or RGB triples. Flip2 wraps the frame flip with
 * an error counter and a cheat-only pause. LoadImages must run first, because it fills font_imgs
 * and, through LoadFontWidths, charwidths.
 */
using System;
using Microsoft.Xna.Framework.Input;
using GarveNo;

namespace AtomHex
{
    public partial class Atomhex
    {
        /// <summary>
        /// Every listed image field is reset to null first, so one that fails to load stays null
        /// rather than keeping an older image. Failed loads are logged through LoadImage2 and
        /// LoadAnimImage2, and loading continues.
        /// </summary>
        public static void LoadImages()
        {
            string gfx_dir;

            // Set before any image loads, so it applies to all the images below.
            Graphics.SetMaskColor(0, 0, 0);

            icon_img = null;
            freeze_crystal_img = null;
            spinakerout_img = null;
            spinakercenter_img = null;
            big_hex_img = null;
            divider_img = null;
            chaser_imgs = null;
            blob_img = null;
            chaser_zap_imgs = null;
            arrows_imgs = null;
            award0_img = null;
            award1_img = null;
            award2_img = null;
            award3_img = null;
            award4_img = null;
            award5_img = null;
            yellowjacket_img = null;
            yellowjacket_stripes_imgs = null;
            wings_imgs = null;
            rings_imgs = null;
            trispin_imgs = null;
            exploderinner_img = null;
            exploderout_img = null;
            orbiter_imgs = null;
            pod_imgs = null;
            pod_center_imgs = null;
            atom_small_img = null;
            quark_petals_imgs = null;
            quark_img = null;
            grayquark_img = null;
            atomic_force_img = null;
            gem_img = null;
            gem_halo_img = null;
            player_img = null;
            shooter_img = null;
            shot_img = null;
            bonus_ring_img = null;
            hexshield_img = null;
            powerups_imgs = null;
            particle_img = null;
            logo_imgs = null;
            font_imgs = null;
            gfx_dir = "gfx/";

            // The font strip is loaded with AutoMidHandle off and every later image with it on, so
            // only the font keeps a different handle setting from the rest. The text routines
            // place each glyph at x plus a running offset.
            Graphics.AutoMidHandle(false);
            font_imgs = LoadAnimImage2(gfx_dir + "font", FONT_CHARSIZE, FONT_CHARSIZE, 0, FONT_CHARCOUNT);
            Graphics.AutoMidHandle(true);
            // The LoadAnimImage2 arguments are frame width, frame height, first frame and frame
            // count. This strip gives 90 frames of 32 by 32.
            trispin_imgs = LoadAnimImage2(gfx_dir + "trispins.PNG", 32, 32, 0, 90);
            logo_imgs = LoadAnimImage2(gfx_dir + "logo.PNG", 77, 82, 0, 2);
            icon_img = LoadImage2(gfx_dir + "icons.PNG");
            powerups_imgs = LoadAnimImage2(gfx_dir + "powerups.PNG", 64, 64, 0, 16);
            rings_imgs = LoadAnimImage2(gfx_dir + "rings32.PNG", 16, 16, 0, 32);
            arrows_imgs = LoadAnimImage2(gfx_dir + "arrows.PNG", 96, 96, 0, 4);
            award0_img = LoadImage2(gfx_dir + "award0.PNG");
            award1_img = LoadImage2(gfx_dir + "award1.PNG");
            award2_img = LoadImage2(gfx_dir + "award2.PNG");
            award3_img = LoadImage2(gfx_dir + "award3.PNG");
            award4_img = LoadImage2(gfx_dir + "award4.PNG");
            award5_img = LoadImage2(gfx_dir + "award5.PNG");
            freeze_crystal_img = LoadImage2(gfx_dir + "freeze_crystal.PNG");
            spinakercenter_img = LoadImage2(gfx_dir + "spinakercenter.PNG");
            spinakerout_img = LoadImage2(gfx_dir + "spinakerout.PNG");
            big_hex_img = LoadImage2(gfx_dir + "big_hex.PNG");
            divider_img = LoadImage2(gfx_dir + "div1.PNG");
            chaser_imgs = LoadAnimImage2(gfx_dir + "chaser2.PNG", 64, 64, 0, 4);
            chaser_zap_imgs = LoadAnimImage2(gfx_dir + "chaser_zap.PNG", 64, 64, 0, 4);
            yellowjacket_img = LoadImage2(gfx_dir + "yellowjacket.PNG");  
            yellowjacket_stripes_imgs = LoadAnimImage2(gfx_dir + "yellowjacket-stripes.PNG", 64, 64, 0, 4);
            wings_imgs = LoadAnimImage2(gfx_dir + "wings.PNG", 96, 63, 0, 4);
            blob_img = LoadImage2(gfx_dir + "backgroundhex.PNG");
            exploderinner_img = LoadImage2(gfx_dir + "exploderinner.PNG");
            exploderout_img = LoadImage2(gfx_dir + "exploderout.PNG");
            orbiter_imgs = LoadAnimImage2(gfx_dir + "orbiter.PNG", 64, 64, 0, 16);
            pod_imgs = LoadAnimImage2(gfx_dir + "pod.PNG", 48, 48, 0, 4);
            pod_center_imgs = LoadAnimImage2(gfx_dir + "pod_center.PNG", 48, 48, 0, 4);
            atom_small_img = LoadImage2(gfx_dir + "newatom2.PNG");
            quark_petals_imgs = LoadAnimImage2(gfx_dir + "quark_petals.PNG", 64, 64, 0, 6);
            quark_img = LoadImage2(gfx_dir + "quark.PNG");
            grayquark_img = LoadImage2(gfx_dir + "grayquark.PNG");
            atomic_force_img = LoadImage2(gfx_dir + "atomic_force.PNG");
            gem_img = LoadAnimImage2(gfx_dir + "gem.PNG", 32, 32, 0, 2);
            gem_halo_img = LoadImage2(gfx_dir + "gem_halo.PNG");
            player_img = LoadImage2(gfx_dir + "player.PNG");
            pshield_img = LoadImage2(gfx_dir + "pshield.PNG");
            shooter_img = LoadImage2(gfx_dir + "shooter.PNG");
            shot_img = LoadImage2(gfx_dir + "shot.PNG");
            bonus_ring_img = LoadImage2(gfx_dir + "bonus_ring.PNG");
            hexshield_img = LoadImage2(gfx_dir + "hexshield.PNG");
            particle_img = LoadImage2(gfx_dir + "particle3");
			shipTrail_img = LoadImage2(gfx_dir + "shipTrail");
			// These two go straight to Graphics.LoadImage, so a failure here is not written to the
			// error file.
			escapistLogo_img = Graphics.LoadImage("gfx//escapist_logo");
			escapistMan_img = Graphics.LoadImage("gfx//escapist_man");

            // Runs after the images, so charwidths is filled before any text is drawn.
            LoadFontWidths();
        }
        #region LoadGraphics
        public static Image LoadImage2(string f)
        {
            return LoadImage2(f, 0);
        }

        /// <summary>
        /// The int argument is not used. On failure it logs the path and still returns null, so
        /// callers receive null.
        /// </summary>
        public static Image LoadImage2(string f, int l)
        {
            Image rim = Graphics.LoadImage(f);
            if (rim == null)
            {
                AppendErrorFile("Error loading image: " + f);
            }

            return rim;
        }

        /// <summary>
        /// Frame sizes are cast to int, which drops any fraction, so 63.9 becomes 63.
        /// </summary>
        public static Image LoadAnimImage2(string f, float w, float h, float s, int c)
        {
            Image rim = Graphics.LoadAnimImage(f, (int)w, (int)h, (int)s, c);
            if (rim == null)
            {
                AppendErrorFile("Error loading anim image: " + f);
            }

            return rim;
        }

        /// <summary>
        /// Fills charwidths with 30, then overwrites entries in order from index 0, one entry per
        /// non-null line of gfx\fontwidths.txt. Entry j matches glyph j, which is character code j
        /// + 32. Entries after the last line keep 30. If the file is missing, the error is logged
        /// and all entries stay 30.
        /// </summary>
        public static void LoadFontWidths()
        {
            int i;
            int j = 0;
            TStream f;

            for (i = 0; i <= 255; i++)
            {
                charwidths[i] = 30;
            }

            f = BraroVia.ReadFile("gfx\\fontwidths.txt", true);
            if (f != null)
            {
                while (!BraroVia.Eof(f))
                {
                    string l = BraroVia.ReadLine(f);

                    if (l != null)
                    {
                        string seekPoint = ";";
                        // Anything after a semicolon is ignored. For the line "24;x", Instr
                        // returns 3 and Mid(l, 1, 2) gives "24". A line with no semicolon is
                        // converted whole, and a non-numeric value makes Convert.ToInt32 throw.
                        int commentIndex = BraroVia.Instr(ref l, ref seekPoint);
                        if (commentIndex > 0)
                        {
                            string word = BraroVia.Mid(ref l, 1, commentIndex - 1);
                            charwidths[j] = Convert.ToInt32(word);
                        }
                        else
                        {
                            charwidths[j] = Convert.ToInt32(l);
                        }
                        // Only non-null lines advance j, so a null line does not leave a gap in
                        // the table.
                        j++;
                    }
                }
            }
            else
            {
                AppendErrorFile("Error loading gfx\\fontwidths.txt");
            }

            if (f != null)
            {
                BraroVia.CloseFile(f);
            }

        }
        #endregion
        #region Draw Text

        public static void FontText(ref string m, float x, float y)
        {
			FontText(ref m, x, y, 1);
		}

		/// <summary>
		/// The scale applies to both glyph size and spacing. With a width of 30 and sz 1.5, the pen
		/// moves (30 - 2) * 1.5 = 42 pixels. The cast to int drops the fraction on each glyph, so
		/// long strings can come out a few pixels narrower than FontTextWidth * sz.
		/// </summary>
		public static void FontText(ref string m, float x, float y, float sz)
		{
			int j = 0;

			Graphics.SetScale(sz, sz);
			for (int i = 0; i <= m.Length-1; i++)
			{
				int k = m[i] - 32;
				// Characters below code 32 or past the strip fall back to glyph 0, so any
				// character can be drawn without indexing outside font_imgs.
				if (k < 0 || k >= FONT_CHARCOUNT)
					k = 0;
				Graphics.DrawImage(ref font_imgs, x + j, y, k);
				j +=(int)((charwidths[k] - 2) * sz);
			}
			Graphics.SetScale(1, 1);
		}

        public static void FontText(int m, float x, float y)
        {
            FontText(m, x, y, 1);
        }

        /// <summary>
        /// Draws a number without building a string. NumberString holds the characters of number,
        /// and each GetDigit value is used like a character code, so 32 is subtracted to get the
        /// glyph index as in the string version.
        /// </summary>
        public static void FontText(int number, float x, float y, float sz)
        {
            int j = 0;
            int i, k;

            Graphics.SetScale(sz, sz);

            //Pulling this out of the .string.  This seems like a faster method of doing the same math.
            NumberString.NumberToArray(number);
            int length = NumberString.Length;

            for (i = 0; i <= length-1; i++)
            {
                int digit = NumberString.GetDigit(i);
                k = digit - 32;
                Graphics.DrawImage(ref font_imgs, x + j, y, k);
                j += (int)((charwidths[k] - 2) * sz);
            }

            Graphics.SetScale(1, 1);
        }
        #endregion
        public static void DrawString(ref string m, float x, float y, float sz)
        {
            DrawString(ref m, x, y, sz, 0);
        }

        /// <summary>
        /// sz and sz2 are halved, so sz 2 draws glyphs at their normal size. sz2 sets the vertical
        /// scale and defaults to sz when passed as 0. Spacing uses sz / 2 only, so sz2 stretches
        /// glyph height without changing the advance.
        /// </summary>
        public static void DrawString(ref string m, float x, float y, float sz, float sz2)
        {
            if (sz2 == 0) sz2 = sz;
            Graphics.SetScale(sz / 2, sz2 / 2);
            int i, k;
			int l = m.Length;

            int j = 0;
            for (i = 0; i <= l-1; i++)
            {
                k = m[i] - 32;
                if (k < 0 || k >= FONT_CHARCOUNT)
                    k = 0;
                Graphics.DrawImage(ref font_imgs, x + j, y, k);
                j += (int)((charwidths[k] - 2) * sz / 2);
            }
            Graphics.SetScale(1, 1);
        }

        public static void FontTextH(ref string m, float x, float y, int rh, int gh, int bh)
        {
            FontTextH(ref m, x, y, 1, rh, gh, bh);
        }

        /// <summary>
        /// The character with glyph index 62 acts as a toggle. It is not drawn and does not move
        /// the pen. The first toggle switches to the rh, gh, bh colour, and the next restores the
        /// colour that was current on entry. If the string ends inside a highlight, the highlight
        /// colour is left set.
        /// </summary>
        public static void FontTextH(ref string m, float x, float y, float sz, int rh, int gh, int bh)
        {
			int r, g, b;
			Graphics.GetColor(out r, out g, out b);
			int k;
            int j = 0;
            bool inHighlight = false;

            Graphics.SetScale(sz, sz);
            for (int i = 0; i <= m.Length-1; i++)
            {
                k = m[i] - 32;
                if (k < 0 || k >= FONT_CHARCOUNT)
                    k = 0;
                if (k == 62)
                {
                    inHighlight = !inHighlight;
                    if (inHighlight)
                    {
						Graphics.SetColor((byte)rh, (byte)gh, (byte)bh);
                    }
                    else
                    {
						Graphics.SetColor((byte)r, (byte)g, (byte)b);
                    }
                }
                else
                {
                    Graphics.DrawImage(ref font_imgs, x + j, y, k);
                    j += (int)((charwidths[k] - 2) * sz);
                }
            }
            Graphics.SetScale(1, 1);
        }
        #region MenuText
        public static void FontTextC(string m, float x, float y, int firstCol)
        {
            FontTextC(m, x, y, 1, firstCol);
        }

        /// <summary>
        /// Works like FontTextH, but each highlighted section gets its own colour from SetToCol.
        /// The first section uses firstCol, and later sections count from 0. With firstCol 3, the
        /// sections get colours 3, 0, 1, 2 and so on, because curHighlightColor starts at -1 and is
        /// increased after each use.
        /// </summary>
        public static void FontTextC(string m, float x, float y, float sz, int firstCol)
        {
            int r, g, b;
            Graphics.GetColor(out r, out g, out b);
            int k;
            int curHighlightColor = -1;
            int j = 0;
            bool inHighlight = false;

            Graphics.SetScale(sz, sz);
            for (int ii = 0; ii <= m.Length-1; ii++)
            {
                k = m[ii] - 32;
                if (k < 0 || k >= FONT_CHARCOUNT)
                    k = 0;
                if (k == 62)
                {
                    inHighlight = !inHighlight;
                    if (inHighlight)
                    {
                        if (curHighlightColor > -1)
                        {
                            SetToCol(curHighlightColor);
                        }
                        else
                        {
                            SetToCol(firstCol);
                        }
                        curHighlightColor++;
                    }
                    else
                    {
                        Graphics.SetColor((byte)r, (byte)g, (byte)b);
                    }
                }
                else
                {
                    Graphics.DrawImage(ref font_imgs, x + j, y, k);
                    j += (int)((charwidths[k] - 2) * sz);
                }
            }
            Graphics.SetScale(1, 1);            
        }

        public static void FontTextU(ref string m, float x, float y)
        {
            FontTextU(ref m, x, y, 1);
        }

        /// <summary>
        /// The underline uses FontTextWidth * sz, which can differ by a few pixels from the drawn
        /// advance because the drawn advance is truncated per glyph. The two lines sit one pixel
        /// apart, making a 2-pixel underline. Its vertical offset uses FONT_CHARSIZE without
        /// scaling by sz.
        /// </summary>
        public static void FontTextU(ref string m, float x, float y, float sz)
        {
            int w = (int)(FontTextWidth(ref m) * sz);
            FontText(ref m, x, y, sz);
            Graphics.DrawLine(x + 1, y + FONT_CHARSIZE + 2, x + w, y + FONT_CHARSIZE + 2);
            Graphics.DrawLine(x + 1, y + 1 + FONT_CHARSIZE + 2, x + w, y + 1 + FONT_CHARSIZE + 2);
        }

        /// <summary>
        /// Returns the unscaled width with the same clamping and spacing as FontText. Callers
        /// multiply it by the size themselves, as FontTextU does.
        /// </summary>
        public static int FontTextWidth(ref string m)
        {
            int k;
            int j = 0;

            for (int i = 0; i <= m.Length-1; i++)
            {
                k = m[i] - 32;
                if (k < 0 || k >= FONT_CHARCOUNT)
                    k = 0;
                j += charwidths[k] - 2;
            }
            return j;
        }

        /// <summary>
        /// When highlighted, hexshield_img is stretched horizontally by w / 44, centred on the text
        /// and half a character down, and drawn behind red text. Otherwise the text is drawn in
        /// green.
        /// </summary>
        public static void MenuItemOld(float x, float y, string s, bool hi)
        {

			if (hi)
			{
				Graphics.SetColor(180, 25, 25);
				int w = FontTextWidth(ref s);
				Graphics.SetScale(w / 44.0f, 1);
				Graphics.DrawImage(ref hexshield_img, x + w / 2, y + FONT_CHARSIZE / 2);
				Graphics.SetScale(1, 1);
				Graphics.SetColor(250, 32, 32);
				FontText(ref s, x, y);
			}
			else
			{
				Graphics.SetColor(32, 250, 32);
				FontText(ref s, x, y);
			}
		}

        /// <summary>
        /// When highlighted, (w / FONT_CHARSIZE) + 1 crystal images are scattered on the edges of a
        /// box around the text, each with a random rotation and a random scale from 0.3 to 1. Their
        /// colour cycles through three shades of cyan. They are drawn before the text, so the text
        /// sits on top. An item that is not highlighted is drawn in red.
        /// </summary>
        public static void MenuItem(float x, float y, ref string s, bool hi)
        {
            if (hi)
            {
                int w = FontTextWidth(ref s) + FONT_CHARSIZE / 2;
                for (int i = 0; i <= (w / FONT_CHARSIZE); i++)
                {
                    int ii = i % 3;
                    Graphics.SetColor(25, (byte)(200 + ii * 25), (byte)(200 + ii * 25));
                    int xo, yo;
                    // One random number picks both the edge and the position along it. With w =
                    // 100, rn = 150 places a crystal on the top edge at xo 50, rn = 80 puts it on
                    // the bottom edge at xo 80, and rn = 230 gives xrng 30, so it goes on the left
                    // side at yo 30.
                    int rn = BraroVia.Rand(0, (w + FONT_CHARSIZE) * 2);
                    int xrng = rn - w * 2;
                    if (xrng > 0)
                    {
                        if (xrng > 31)
                        {
                            yo = xrng - 31;
                            xo = w;
                        }
                        else
                        {
                            yo = xrng;
                            xo = 0;
                        }
                    }
                    else if (rn > w)
                    {
                        yo = 0;
                        xo = rn - w;
                    }
                    else
                    {
                        yo = 32;
                        xo = rn;
                    }
                    float sz = BraroVia.Rnd(0.3f, 1);
                    Graphics.SetTransform(BraroVia.Rand(0, 360), sz, sz);
					Graphics.DrawImage(ref freeze_crystal_img, x + xo - 6, y + yo);
                }
                // Resets the random rotation and scale so the text and later draws are not
                // transformed.
                Graphics.SetTransform(0, 1, 1);
                Graphics.SetColor(32, 250, 250);
                FontText(ref s, x, y);
    
            }
            else
            {
                Graphics.SetColor(250, 16, 16);
                FontText(ref s, x, y);
            }
        }
        #endregion
        #region Color procedures
        public static void SetToCol(int col)
        {
            SetToCol(col, 1);
        }

        /// <summary>
        /// per scales the intensity, so per 0.5 gives red 127 for SHOT_RED. Blue keeps a fixed 50
        /// in red and green and scales 210 for blue. A col value that matches no case leaves the
        /// current colour unchanged.
        /// </summary>
        public static void SetToCol(int col, float per)
        {
            switch (col)
            {
                case SHOT_RED:
                    Graphics.SetColor((byte)(255 * per), 0, 0);
                    break;
                case SHOT_GREEN:
                    Graphics.SetColor(0, (byte)(255 * per), 0);
                    break;
                case SHOT_BLUE:
                    Graphics.SetColor(50, 50, (byte)(210 * per));
                    break;
                case SHOT_YELLOW:
                    Graphics.SetColor((byte)(255 * per), (byte)(255 * per), 0);
                    break;
                case SHOT_PURPLE:
                    Graphics.SetColor((byte)(255 * per), 0, (byte)(255 * per));
                    break;
                case SHOT_CYAN:
                    Graphics.SetColor(0, (byte)(255 * per), (byte)(255 * per));
                    break;
                case SHOT_WHITE:
                    Graphics.SetColor((byte)(255 * per), (byte)(255 * per), (byte)(255 * per));
                    break;
            }
        }

        /// <summary>
        /// Returns full-intensity triples with 32 in place of 0. Any value that is not listed,
        /// including SHOT_WHITE, gives 255, 255, 255, and every path assigns all three outputs.
        /// </summary>
        public static void SetRGB(int col, out int r, out int g, out int b)
        {
            switch (col)
            {
                case SHOT_RED:
                    r = 255; g = 32; b = 32;
                    break;
                case SHOT_GREEN:
                    r = 32; g = 255; b = 32;
                    break;
                case SHOT_BLUE:
                    r = 32; g = 32; b = 255;
                    break;
                case SHOT_YELLOW:
                    r = 255; g = 255; b = 32;
                    break;
                case SHOT_PURPLE:
                    r = 255; g = 32; b = 255;
                    break;
                case SHOT_CYAN:
                    r = 32; g = 255; b = 255;
                    break;
                default:
                    r = 255; g = 255; b = 255;
                    break;
            }
        }

        #endregion

        public static void Flip2()
        {
            Flip2(-1);
        }

        /// <summary>
        /// While AbortGame is positive, each frame adds a random 0 to 3, truncated to int, and once
        /// it passes 750 the current error message is appended on every later frame. The default
        /// sync of -1 is passed unchanged to Graphics.Flip.
        /// </summary>
        public static void Flip2(int sync)
        {
            Key.Hit(Keys.F12);

            if (AbortGame > 0)
            {
                AbortGame += (int)BraroVia.Rnd(0, 3);
                if (AbortGame > 750)
                {
                    AppendErrorFile(errormessages[errornumber]);
                }
            }

            Graphics.Flip(sync);

            // With cheat on and Scroll Lock held, execution stays in this loop after the flip
            // until Space is hit, with no further frames drawn.
            if ((cheat) && (Key.Down(Keys.Scroll)))
            {
                bool display = true;

                while (display)
                {
                    if (Key.Hit(Keys.Space))
                    {
                        display = false;
                    }
                }
            }
        }
    }
}
