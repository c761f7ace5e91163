/*
 * Builds and animates a plasma colour background drawn as a staggered grid of tinted blobs, and
 * draws the first two pages of a ten-page how-to-play screen. MakePlasma fills the sine/cosine
 * tables and a 4096-entry palette. PlasmaBack samples them at the current wave phases into the
 * rgb_r/rgb_g/rgb_b cell grids. DrawPsych2 diffuses those grids, advances the phases and draws one
 * blob per cell. MakePlasmaFull, MakePlasmaSpot and CreateBurstPlasma add colour to the same
 * grids. SetupHowTo resets the page, selection and counter, then ShowHowTo runs each frame,
 * picking a page by howToPlayPage and passing howToCounter in to drive its animations.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GarveNo;

namespace AtomHex
{
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Randomises the plasma: a table frequency, per-wave phase steps and start phases, plus
        /// three independent colour ramps that are packed into mrgb.
        /// </summary>
        public static void MakePlasma()
        {

            int x, n, i, j;
            bool bdir = false;
            int col;
            int colinc = 0;
            // Frequency multiplier for both tables; a larger scale gives more waves across the
            // 1024 entries.
            float scale = BraroVia.Rand(30, 140);

            wave1inc = BraroVia.Rand(1, 3);
            wave2inc = BraroVia.Rand(1, 3);
            wave3inc = BraroVia.Rand(1, 3);

            for (x = 0; x <= 511; x++)
            {
                // Values lie in 0..512, since the cosine in -1..1 is scaled by 256 and offset by
                // 256; for example x=0 gives 1*256+256 = 512.
                cosinus[x] = (int)(BraroVia.Cos((float)(scale * Math.PI * x) / 256.0f) * 256.0f + 256.0f);
                // Mirroring the first half into the second makes the 1024-entry table symmetric,
                // so indices masked with & 1023 wrap without a jump at the end.
                cosinus[1023 - x] = cosinus[x];
                sinus[x] = (int)(BraroVia.Sin((float)(scale * Math.PI * x) / 256.0f) * 256.0f + 256.0f);
                sinus[1023 - x] = sinus[x];
            }

            // Clear the pallete

            for (x = 0; x <= 4095; x++)
            {
                colr[x] = 0;
                colg[x] = 0;
                colb[x] = 0;
            }

            // Calculate the colours

            for (n = 0; n <= 2; n++)
            {
                // Each channel starts its ramp at a random palette index, so red, green and blue
                // peaks fall in different places.
                i = BraroVia.Rand(0, 4095);
                col = 0;
                for (j = 0; j < 4096; j++)
                {
                    // Every 256 entries the ramp picks a new random on/off direction and a new
                    // step, the product of two Rand(1,2) draws.
                    if (j % 256 == 0)
                    {
                        bdir = System.Convert.ToBoolean(BraroVia.Rand(0, 1));
                        colinc = BraroVia.Rand(1, 2) * BraroVia.Rand(1, 2);
                        // If the channel has already reached a random threshold (64 times a
                        // product of two draws), the new step is forced downward.
                        if (col >= 64 * BraroVia.Rand(1, 2) * BraroVia.Rand(1, 2))
                            colinc = -System.Math.Abs(colinc);
                    }

                    switch (n)
                    {
                        case 0:
                            colr[i] = col;
                            break;

                        case 1:
                            colg[i] = col;
                            break;

                        case 2:
                            colb[i] = col;
                            break;

                        default:
                            break;
                    }
                    // The write position wraps around the 4096-entry ring, so a ramp that starts
                    // near the end continues at index 0.
                    i = (i + 1) % 4096;

                    // Force a cyclical pattern

                    if (j > 4064)
                    {
                        // For the last 31 entries (j 4065..4095) the value falls by 8 a step, up
                        // to 248 in total, pulling it back toward the 0 it started at so the ring
                        // joins smoothly.
                        colinc = -8;
                        bdir = true;
                    }
                    // When bdir is false the value holds steady for the whole 256-entry block.
                    if (bdir) col += colinc;

                    // Check for overflow/underflow

                    if (col > 255)
                    {
                        // Clamping and flipping the step's sign makes the ramp bounce between 0
                        // and 255 rather than wrap.
                        col = 255;
                        colinc = -System.Math.Abs(colinc);
                    }
                    if (col < 0)
                    {
                        col = 0;
                        colinc = System.Math.Abs(colinc);
                    }
                }
            }
            // Allocate colours

            for (x = 0; x <= 4095; x++)
                mrgb[x] = (colr[x] * 65536 + colg[x] * 256 + colb[x]) & 16777215;

            // Random start phases, so the pattern differs each time MakePlasma runs.
            wave1 = BraroVia.Rand(0, 500);
            wave2 = BraroVia.Rand(0, 500);
            wave3 = BraroVia.Rand(0, 500);

        }


        /// <summary>
        /// Clears the screen, reseeds the grids from the plasma at screen size, then draws them.
        /// PlasmaBack runs first so DrawPsych2 diffuses freshly sampled values.
        /// </summary>
        private static void DrawHexBackground()
        {
            Graphics.Cls();
            PlasmaBack(1);
            DrawPsych2(2f, 2f, 1, 0);
        }

        /// <summary>
        /// These overloads fill in defaults (levr 2, levl 2, sc 0, col -1, scl 1) and forward to
        /// the five-argument version.
        /// </summary>
        public static void DrawPsych2()
        {
            DrawPsych2(2, 2, 0, -1);
        }

        public static void DrawPsych2(float levr)
        {
            DrawPsych2(levr, 2, 0, -1);
        }

        public static void DrawPsych2(float levr, float levl)
        {
            DrawPsych2(levr, levl, 0, -1);
        }

        public static void DrawPsych2(float levr, float levl, int sc)
        {
            DrawPsych2(levr, levl, sc, -1);
        }

        public static void DrawPsych2(float levr, float levl, int sc, int col)
        {
            DrawPsych2(levr, levl, sc, col, 1);
        }


		/// <summary>
		/// Runs one frame of the background: advances the wave phases, blurs the colour grids,
		/// fades their borders, draws a blob per cell additively and sometimes drops a random
		/// coloured spot into the grid.
		/// </summary>
		public static void DrawPsych2( float levr, float levl, int sc, int col, float scl)
		{
			
			// virtualCameraPos below maps positions using the background camera scale; the object
			// scale is restored at the end.
			cameraScale=cameraScale_bg;
			
			
            // The phases move by a constant step plus a small level term; for example levr=2048
            // adds exactly 1 extra to wave1 per frame.
            wave1 = wave1 + levr / 2048 + wave1inc;
            wave2 = wave2 + levl / 2048 + wave2inc;
            wave3 += wave3inc;
            sc = 1;

            // The variables

            float x, y, sum;
            // img_offset_x shifts the whole blob grid 138 pixels horizontally.
            int cx, cy, gx, gy, dx, dy, rowoff, img_offset_x=138;

            // Set the size

            if (sc == 0)
            {
                dx = PLAYFIELDW;
                dy = PLAYFIELDH;
            }
            else
            {
                // Draw area is 76% of the screen width and 90% of its height.
                dx = (int)(SCREENW * 0.76);
                dy = (int)(SCREENH * 0.9);
            }

            // Grid bounds: the blur covers interior cells 1..23 by 1..18, and row/column 0 and the
            // cells at cx/cy are only faded by the edge loops.
            cx = 24;
            cy = 19;

            // Plasma effect (expand one toward)

            for (gy = 1; gy < cy; gy++)
            {
                for (gx = 1; gx < cx; gx++)
                {
                    // Red
                    sum = 0;
                    // Sums the four neighbours of this cell for the blur.
                    sum += rgb_r[gy - 1, gx];
                    sum += rgb_r[gy, gx - 1];
                    sum += rgb_r[gy, gx + 1];
                    sum += rgb_r[gy + 1, gx];
                    sum /= 16;
                    // The new value is 0.75 of itself plus a quarter of the neighbour average, so
                    // the weights total 1; a flat field of 100 stays at 75+25 = 100. Cells update
                    // in place, so later cells read neighbours that were already updated this
                    // frame.
                    rgb_r[gy, gx] = rgb_r[gy, gx] * 0.75f + sum;
                    // Floor of 8 keeps every interior cell faintly lit.
                    if (rgb_r[gy, gx] < 8)
                        rgb_r[gy, gx] = 8;

                    // Green
                    sum = 0;
                    sum += rgb_g[gy - 1, gx];
                    sum += rgb_g[gy, gx - 1];
                    sum += rgb_g[gy, gx + 1];
                    sum += rgb_g[gy + 1, gx];
                    sum /= 16;
                    rgb_g[gy, gx] = rgb_g[gy, gx] * 0.75f + sum;
                    if (rgb_g[gy, gx] < 8)
                        rgb_g[gy, gx] = 8;

                    // Blue
                    sum = 0;
                    sum += rgb_b[gy - 1, gx];
                    sum += rgb_b[gy, gx - 1];
                    sum += rgb_b[gy, gx + 1];
                    sum += rgb_b[gy + 1, gx];
                    sum /= 16;
                    rgb_b[gy, gx] = rgb_b[gy, gx] * 0.75f + sum;
                    if (rgb_b[gy, gx] < 8)
                        rgb_b[gy, gx] = 8;
                }
            }


            // Force the edges
            for (gy = 0; gy <= cy; gy++)
            {
                // Border cells lose 2% a frame (200 becomes 196), so their light fades unless it
                // is refreshed.
                rgb_r[gy, 0] *= 0.98f;
                rgb_g[gy, 0] *= 0.98f;
                rgb_b[gy, 0] *= 0.98f;
                rgb_r[gy, cx] *= 0.98f;
                rgb_g[gy, cx] *= 0.98f;
                rgb_b[gy, cx] *= 0.98f;
            }
            for (gx = 0; gx <= cx; gx++)
            {
                rgb_r[0, gx] *= 0.98f;
                rgb_g[0, gx] *= 0.98f;
                rgb_b[0, gx] *= 0.98f;
                rgb_r[cy, gx] *= 0.98f;
                rgb_g[cy, gx] *= 0.98f;
                rgb_b[cy, gx] *= 0.98f;
            }


            // Additive blending at half alpha makes overlapping blobs add up and brighten.
            Graphics.SetBlend(Graphics.BlendModes.Additive);
            	
        	Graphics.SetAlpha(0.5f);
			Graphics.SetScale(scl, scl);

            // The offset

            y = 0;
            // Loop limits run 288 pixels wider and 192 taller than the area, so partly visible
            // cells at the edges are still covered.
            float xmax = dx + 256 + 32;
            float ymax = dy + 192;
            
            // Cell size scales with scl; at scl=1 cells are 64x48, half a cell is 32, and inc is
            // 96, which is two rows.
            int cellW=(int)(64*scl);
            int cellH=(int)(48*scl);
            int halfCellW=(int)(32*scl);
            
            // The row starts two cells to the left.
            int xrow=cellW*2;
            
            int inc=(int)(96*scl);
            
            float yoffset=gyoff+inc;

            while (y < ymax)
            {
                // Offset each second row

                if (y % inc == 0)
                    rowoff = -halfCellW + img_offset_x;
                else
                    rowoff = img_offset_x;


                // X Loop
				x = 0;
            	float yy=(y-yoffset);
            	
            	// Grid row index for this screen row; the colour lookup uses it as the second
            	// array index.
            	int ga=(int)(y/cellH);
            	Vector2 xy;
                while (x < xmax)
                {
                	xy = virtualCameraPos(x - gxoff+ rowoff-xrow, yy);
                	// Cells that map fully off screen are skipped but x still advances, so column
                	// indices stay aligned.
                	if(xy.X>SCREENW || xy.Y>SCREENH || xy.X<-cellW || xy.Y<-cellH){
                			x+=cellW;
                	}else{
                		// Column index from the unshifted x, so the stagger changes only the drawn
                		// position and not which cell is sampled.
                		gx=(int)(x/cellW);
	                	Graphics.SetColor((byte)(rgb_r[gx, ga]), (byte)(rgb_g[gx, ga]), (byte)(rgb_b[gx, ga]));
		           		Graphics.DrawImage(ref blob_img, xy);
	                     x+=cellW;
                	}
                }

                y += cellH;
            }

            Graphics.SetScale(1, 1);
            
            
            // When BraroVia.Rnd(100) exceeds 75 this frame, a spot of colour col is written into a
            // random cell, and the blur then spreads it.
            if (BraroVia.Rnd(100) > 75)
            {
            	// Both indices start at 4 and reach cx and cy at most, since -2 + 2 cancels.
            	int x1 = BraroVia.Rand(4,  cx - 2 + 2);
                int y1 = BraroVia.Rand(4,  cy - 2 + 2);

                int rr, gg, bb;
				
            	SetRGB(col, out rr, out gg, out bb);
            	
            	rgb_r[x1, y1] = rr;
            	rgb_g[x1, y1] = gg;
            	rgb_b[x1, y1] = bb;
            }
            cameraScale=cameraScale_objects;
		}



        /// <summary>
        /// Default form: adds colour to the grid rather than overwriting it.
        /// </summary>
        public static void MakePlasmaFull(int rr, int gg, int bb)
        {
            MakePlasmaFull(rr, gg, bb,false);
        }


		
        /// <summary>
        /// Applies one colour to every cell over a grid sized for the playfield plus a 4-cell
        /// margin.
        /// </summary>
        public static void MakePlasmaFull(int rr, int gg, int bb, bool force)
        {
            int x, y, cx, cy, dx, dy;

            dx = PLAYFIELDW;
            dy = PLAYFIELDH;

            cx = dx / 64 + 4;
            cy = dy / 48 + 4;

            // With force, each cell becomes exactly rr/gg/bb, whatever its sign.
            if (force)
            {
                // Add the bright spots
                for (y = 0; y <= cy; y++)
                {
                    for (x = 0; x <= cx; x++)
                    {
                        rgb_r[y, x] = rr;
                        rgb_g[y, x] = gg;
                        rgb_b[y, x] = bb;
                    }
                }
            }
            else
            {


                // Add the bright spots
                for (y = 0; y <= cy; y++)
                {
                    for (x = 0; x <= cx; x++)
                    {
                        // A positive channel is added and capped at 255 (200 plus 100 gives 255).
                        // A zero or negative one instead scales the cell by 0.75 and truncates, so
                        // 10 becomes 7.
                        if (rr > 0)
                        {
                            rgb_r[y, x] += rr;
                            if (rgb_r[y, x] > 255)
                                rgb_r[y, x] = 255;
                        }
                        else
                            rgb_r[y, x] = (int)(rgb_r[y, x] * 0.75f);

                        if (gg > 0)
                        {
                            rgb_g[y, x] += gg;
                            if (rgb_g[y, x] > 255)
                                rgb_g[y, x] = 255;
                        }
                        else
                            rgb_g[y, x] = (int)(rgb_g[y, x] * 0.75f);

                        if (bb > 0)
                        {
                            rgb_b[y, x] += bb;
                            if (rgb_b[y, x] > 255)
                                rgb_b[y, x] = 255;
                        }
                        else
                            rgb_b[y, x] = (int)(rgb_b[y, x] * 0.75f);
                    }
                }
            }
        }

        /// <summary>
        /// Scale-1 form of MakePlasmaSpot.
        /// </summary>
        public static void MakePlasmaSpot(int sx, int sy, int r, int g, int b)
        {
            MakePlasmaSpot(sx, sy, r, g, b, 1);
        }

		/// <summary>
		/// Converts a pixel position to a grid cell and adds the colour there, capping each channel
		/// at 255.
		/// </summary>
		public static void MakePlasmaSpot(int sx, int sy, int r, int g, int b, float scl)
        {
            // Rounds to the nearest 64*scl-wide column; at scl=1, sx=100 gives int(132/64 + 2) - 2
            // = 2. The +2 inside the cast keeps the truncation away from zero for slightly
            // negative positions.
            int x = (int)((sx + 32*scl) / (64*scl) + 2) - 2;
            // Row keeps a +2 offset; at scl=1, sy=100 gives int(124/48 + 2) = 4.
            int y = (int)((sy + 24*scl) / (48*scl) + 2);
            // Only the column is clamped at zero.
            if (x < 0)
                x = 0;
            rgb_r[x, y] += r;
            rgb_g[x, y] += g;
            rgb_b[x, y] += b;
            
            if (rgb_r[x, y] > 255) rgb_r[x, y] = 255;
            if (rgb_g[x, y] > 255) rgb_g[x, y] = 255;
            if (rgb_b[x, y] > 255) rgb_b[x, y] = 255;
        }


        public static void PlasmaBack()
        {
            PlasmaBack(0);
        }

        /// <summary>
        /// Samples the plasma into the colour grids at one sample per 64x48 pixel cell; sc=0 uses
        /// the playfield size and anything else uses the screen size.
        /// </summary>
        public static void PlasmaBack(int sc)
        {
            int a, gx, gy, c;

            // Phases are truncated to ints for table lookups.
            int w = (int)wave1;
            int e = (int)wave2;
            int d = (int)wave3;

            int cx;
            int cy;
            if (sc == 0)
            {
                cx = PLAYFIELDW;
                cy = PLAYFIELDH;
            }
            else
            {
                cx = SCREENW;
                cy = SCREENH;
            }
            
            for (gy = 0; gy <= cy + 192; gy += 48)
            {
            	// The row term depends only on gy, so it is computed once per row; & 1023 wraps
            	// the index into the table even when a phase is negative.
            	c = cosinus[(gy / 4 + e / 2) & 1023] + sinus[(gy / 4 + d / 2) & 1023];
                for (gx = 0; gx <= (cx + 256); gx += 64)
                {
                    // Four table values of 0..512 add up to at most 2048, and & 4095 keeps the
                    // result inside the palette.
                    a = (sinus[(gx / 4 + w / 2) & 1023] + sinus[(gx / 4 + gy / 4) & 1023] + c) & 4095;
					// (gx+32)/64 rounds to the nearest cell (gx=64 gives 1), and >> 1 halves the
					// palette value to 0..127, so seeded cells start at half brightness.
					rgb_r[((gx + 32) / 64), ((gy + 24) / 48)] = colr[a] >> 1;
                    rgb_g[((gx + 32) / 64), ((gy + 24) / 48)] = colg[a] >> 1;
                    rgb_b[((gx + 32) / 64), ((gy + 24) / 48)] = colb[a] >> 1;
                }
            }
        }

        /// <summary>
        /// Scale-1 form of CreateBurstPlasma.
        /// </summary>
        public static void CreateBurstPlasma(float x, float y, int col)
        {
            CreateBurstPlasma(x, y, col, 1);
        }


        /// <summary>
        /// Picks a colour by index (0..5; any other index gives white) and adds a quarter of it as
        /// a plasma spot at x, y.
        /// </summary>
        public static void CreateBurstPlasma(float x, float y, int col, float scl)
        {

            int r, g, b;

            switch (col)
            {
                case 0:
                    r = 255;
                    g = 32;
                    b = 32;
                    break;

                case 1:
                    r = 255;
                    g = 255;
                    b = 32;
                    break;

                case 2:
                    r = 32;
                    g = 255;
                    b = 32;
                    break;

                case 3:
                    r = 32;
                    g = 255;
                    b = 255;
                    break;

                case 4:
                    r = 32;
                    g = 32;
                    b = 255;
                    break;

                case 5:
                    r = 255;
                    g = 32;
                    b = 255;
                    break;
                default:
                    r = 255;
                    g = 255;
                    b = 255;
                    break;
            }

            // >> 2 quarters each channel, so 255 adds 63 and 32 adds 8.
            MakePlasmaSpot((int)x, (int)y, r >> 2, g >> 2, b >> 2, scl);
        }



        /// <summary>
        /// Fills the status message and trial-licence lookup strings; UnSetStrings blanks the same
        /// set.
        /// </summary>
        public static void SetStrings()
        {
            es_invalidmac = "Error: Invalid Mac Address - ";
			es_notreg="Not registered.";
			es_regpending="Pending.";
			es_reg="Registered.";
			es_macmismatch="Mac address does not match file.";
			es_invalidemail="Invalid email address.";

            trial_licence_end_installed = "SYSTEM\\Setup\\AllowStart\\Installed";
            trial_licence_registry = "SYSTEM\\GAMES\\RALMELIA\\ATOMHEX\\InstallInfo";
            trial_key_name = "Trial";
			trial_file_name="";
        }



        /// <summary>
        /// Resets every string SetStrings assigns back to empty.
        /// </summary>
        public static void UnSetStrings()
        {
            es_invalidmac = "";
			es_notreg="";
			es_regpending="";
			es_reg="";
			es_macmismatch="";
			es_invalidemail="";

            trial_licence_end_installed = "";
            trial_licence_registry = "";
            trial_key_name = "";
			trial_file_name="";

        }




        /// <summary>
        /// Opens the how-to screen on the first page with Next selected and the counter at 0; the
        /// state change makes ShowHowTo run.
        /// </summary>
        private static void SetupHowTo(){
            bombtime=20;
			sel=1;
			oldsel=1;
			howToPlayPage=0;
			GameState = gameState.howToPlay;
			howToCounter=0;
			
		}


        /// <summary>
        /// Per-frame handler for the how-to screen: draws the background, the current page and the
        /// Previous/Next/Done items, then moves between pages on accept.
        /// </summary>
        public static void ShowHowTo()
        {
        	
        	DrawHexBackground();
			Draw_MenuButtonA(ref msSelectA,SCREENW-220, SCREENH-140);
            Draw_MenuButtonB(ref msSelectB, SCREENW - 220, SCREENH - 100);
			
			CycleColours();
			CycleColours();
			
			// Pages 0..9 map to ten drawers; index 3 uses DrawPage3b, so the drawer names do not
			// match the displayed page numbers.
			switch(howToPlayPage){
				case 0:
					DrawPage1(howToCounter);
					break;
				case 1:
					DrawPage2(howToCounter);
					break;
				case 2:
					DrawPage3(howToCounter);
					break;
				case 3:
					DrawPage3b(howToCounter);
					break;
				case 4:
					DrawPage4(howToCounter);
					break;
				case 5:
					DrawPage5(howToCounter);
					break;
				case 6:
					DrawPage6(howToCounter);
					break;
				case 7:
					DrawPage7(howToCounter);
					break;
				case 8:
					DrawPage8(howToCounter);
					break;
				case 9:
					DrawPage9(howToCounter);
					break;
			}

            bool bAccepted;
			
			// Page 0 has no Previous, so sel is lowered by one around the two-option call and
			// restored afterwards, mapping Next/Done onto that call's range.
			if(howToPlayPage==0){
				sel-=1;
				bAccepted = DoMenuJoyX(2);
				sel+=1;
			}else if(howToPlayPage==9){
				bAccepted = DoMenuJoyX(2);
			
				if(oldsel!=sel && sel==1){
					if(oldsel==0){
						sel=2;
					}else{
						sel=0;
					}
				}
			}else{
				bAccepted = DoMenuJoyX(3);
			}
			
			// Each item is highlighted when sel matches its slot: 0 Previous, 1 Next, 2 Done.
			if(howToPlayPage>0){
				MenuItem(SCREENW / 2 - 230, SCREENH / 2 + 260, ref ksPrevious, sel == 0);
			}
             if (howToPlayPage < 9)
                MenuItem(SCREENW / 2 - 20, SCREENH / 2 + 260, ref ksNext, sel == 1);
            MenuItem(SCREENW / 2 + 120, SCREENH / 2 + 260, ref ksDone, sel == 2);
			
			
			string stxt;
			Graphics.SetColor(255, 255, 0);
			// Shows the page as 1-based, out of a fixed 10.
			stxt="Page "+(howToPlayPage+1)+" of 10";
			FontText(ref stxt, SCREENW-220, 40, 0.5f);
			
			// Frame counter that drives the page animations; a page change resets it, so each
			// page's animation starts over.
			howToCounter++;
			
            if (bAccepted)
            {
                switch (sel)
                {
                    case 0:
                        // Previous stops at page 0, and on reaching it the selection moves to Next
                        // because Previous is no longer shown.
                        howToPlayPage--;
                        if (howToPlayPage < 0)
						{
							howToPlayPage=0;
						}
						howToCounter=0;
						if(howToPlayPage==0)
						{
							sel=1;
						}
                        break;
                    case 1:
                        // Next stops at page 9, and on the last page the selection moves to Done.
                        howToPlayPage++;
                        if (howToPlayPage > 9)
						{
							howToPlayPage=9;
						}
						howToCounter=0;
						if(howToPlayPage==9)
						{
							sel=2;
						}else{
							sel=1;
						}
                        break;
                    case 2:
                        // Done and the B button both set sel and oldsel to 3 before returning to
                        // the title.
                        sel = 3;
                        oldsel=3;
                        SetupTitle();


                        break;
                }
                bombtime = 20;
            }
            
            if (Joy.Hit(Buttons.B, currentPlayer()))
            {
				sel = 3;
                oldsel=3;
                SetupTitle();
            }


        }


		/// <summary>
		/// Draws the first rules page: text lines, then animated sprites with labels whose motion
		/// and colour come from count.
		/// </summary>
		public static void DrawPage1(int count)
        {
			
            int x=SCREENW / 2 - 380;
            Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetAlpha(1);
			Graphics.SetScale(1,1);
			
			 Graphics.SetColor(255, 255, 0);
			 FontText(ref ksHowToPlay[0],x, SCREENH / 2 - 300,1);
			 
			 
            Graphics.SetColor(255, 255, 255);
            FontTextH(ref ksHowToPlay[1],x + 90, SCREENH / 2 - 250, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay[2],x + 90, SCREENH / 2 - 225, 0.75f,rcol,gcol,bcol);
            FontText(ref ksHowToPlay[3],x, SCREENH / 2 - 125, 0.75f);
            FontTextH(ref ksHowToPlay[4], x, SCREENH / 2 - 100, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay[5],x, SCREENH / 2 - 50, 0.75f,rcol,gcol,bcol);
            FontText(ref ksHowToPlay[6], x, SCREENH / 2 - 25, 0.75f);
            FontText(ref ksHowToPlay[7], x, SCREENH / 2 , 0.75f);
            FontText(ref ksHowToPlay[8],x, SCREENH / 2 + 50, 0.75f);
            FontTextH(ref ksHowToPlay[9],x, SCREENH / 2 + 75, 0.75f,rcol,gcol,bcol);
            FontText(ref ksHowToPlay[10],x, SCREENH / 2 + 125, 0.75f);
            FontText(ref ksHowToPlay[11],x, SCREENH / 2 + 150, 0.75f);
            FontTextH(ref ksHowToPlay[12],x, SCREENH / 2 + 175, 0.75f,rcol,gcol,bcol);
            
            Graphics.SetColor(255,255,255);
            				
            // The player sprite sways back and forth, rotation following Sin(count) * 360.
            Graphics.SetRotation(BraroVia.Sin(count) * 360);
            Graphics.DrawImage(ref player_img, x + 40, SCREENH / 2 - 220);

            // The shooter's colour steps through 6 settings, changing every 80 frames.
            SetToCol(count / 80 % 6);
            Graphics.DrawImage(ref shooter_img, x + 40, SCREENH / 2 - 220);

			
			
            Graphics.SetTransform(0, 1,1);
            // Labels use the cycling colours in rotated order (green, blue, red).
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksNaus, x + 20, SCREENH / 2 - 180,0.4f);
            Graphics.SetColor(250,250,250);
            Graphics.SetTransform(0, 1,1);
            Graphics.DrawImage(ref atom_small_img, x + 190, SCREENH / 2 - 175);
            // Ring frame advances every 2 frames and loops through 32 frames.
            Graphics.DrawImage(ref rings_imgs, x + 190, SCREENH / 2 - 175, count/2 % 32);
			
			
			
            Graphics.SetTransform(0, 1,1);
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksAtom, x + 170, SCREENH / 2 - 145,0.4f);

            //Gem
            Graphics.SetRotation(count);

            SetToCol(count / 60 % 6);
            Graphics.DrawImage(ref gem_img, x + 390, SCREENH / 2 - 170, 1);

            // The halo shows for the first 20 frames of each 64-frame cycle. Its alpha is 0.25 +
            // |20 - gemCount|/20, so gemCount 0 gives 1.25, 10 gives 0.75 and 19 gives 0.3.
            float gemCount = count % 64;

            if (gemCount < 20)
            {
                Graphics.SetAlpha(0.25f + Math.Abs(10 - (gemCount - 10)) / 20);
                Graphics.DrawImage(ref gem_halo_img, x + 390, SCREENH / 2 - 170);
            }
            Graphics.SetAlpha(1f);
			
			
            Graphics.SetTransform(0, 1,1);
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksHex, x + 375, SCREENH / 2 - 145,0.4f);
			

            Graphics.SetTransform(0, 1,1);


            // Pulse factor from a 128-frame cycle: count 0 gives 15/15 = 1 and count 60 gives 0.
            // Integer division makes it step every 4 frames, and it reaches 16/15 at the top.
            float shldc = Math.Abs((count / 4) % 32 - 15) / 15.0f;

            int shldr, shldg, shldb;
            SetRGB(count / 128 % 6, out shldr, out shldg, out shldb);

            float shieldR;

            // Each shield channel is a quarter of the cycling colour plus up to 128 from the
            // pulse, capped at 255 before the byte cast so it cannot wrap.
            shieldR = shldr / 4.0f + shldc * 128;
            if (shieldR > 255)
                shieldR = 255;
            float shieldG;
            shieldG = shldg / 4.0f + shldc * 128;
            if (shieldG > 255)
                shieldG = 255;
            float shieldB;
            shieldB = shldb / 4.0f + shldc * 128;
            if (shieldB > 255)
                shieldB = 255;

            Graphics.SetColor((byte)shieldR, (byte)shieldG, (byte)shieldB);
            Graphics.SetAlpha(0.9f);
            Graphics.DrawImage(ref hexshield_img, x + 490, SCREENH / 2 - 20);

            SetToCol(count / 128 % 6);

            Graphics.SetAlpha(1f);
            Graphics.SetRotation(count);
            Graphics.DrawImage(ref gem_img, x + 490, SCREENH / 2 - 20);

            Graphics.SetTransform(0, 1,1);
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksShieldedHex, x + 440, SCREENH / 2 + 15,0.4f);


        }


		/// <summary>
		/// Draws the second rules page: text lines, then an atom, an animated chaser with an
		/// occasional zap, and a bobbing web of four linked particles.
		/// </summary>
		public static void DrawPage2(int count)
        {
        	int x=SCREENW / 2 - 380;
            Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetAlpha(1);
			Graphics.SetScale(1,1);
			
			 Graphics.SetColor(255, 255, 0);
			 FontText(ref ksHowToPlay2[0],x, SCREENH / 2 - 300,1);
			 
			 // Indent for the last four text lines.
			 int tabwidth=100;
            Graphics.SetColor(255, 255, 255);
            FontTextH(ref ksHowToPlay2[1],x + 100, SCREENH / 2 - 250, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[2],x + 100,SCREENH / 2 - 225, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[3],x,SCREENH / 2 - 175, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[4], x, SCREENH / 2 - 150, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[5],x,SCREENH / 2 - 100, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[6], x, SCREENH / 2 - 75, 0.75f,rcol,gcol,bcol);
            FontText(ref ksHowToPlay2[7], x, SCREENH / 2 -50, 0.75f);
            FontTextH(ref ksHowToPlay2[8], x, SCREENH / 2 , 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[9],x, SCREENH / 2 + 25, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[10],x + tabwidth, SCREENH / 2 + 50, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[11],x + tabwidth, SCREENH / 2 + 75, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[12],x + tabwidth, SCREENH / 2 + 125, 0.75f,rcol,gcol,bcol);
            FontTextH(ref ksHowToPlay2[13],x + tabwidth, SCREENH / 2 + 150, 0.75f,rcol,gcol,bcol);
            
            // Atom
            Graphics.SetColor(250,250,250);
			Graphics.SetTransform(0, 1,1);
            Graphics.DrawImage(ref atom_small_img, x + 40, SCREENH / 2 - 230);
            Graphics.DrawImage(ref rings_imgs, x + 40, SCREENH / 2 - 230, count/2 % 32);
             Graphics.SetTransform(0, 1,1);
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksAtom, x + 20, SCREENH /2 - 200,0.4f);
            
            // Chaser
            Graphics.SetColor(255,255,255);
			Graphics.SetTransform(BraroVia.Sin(count / 2) * 360,1,1);
            // |(count/8) % 6 - 3| walks 3,2,1,0,1,2, so the chaser frames ping-pong between 0 and
            // 3 and change every 8 frames.
            Graphics.DrawImage(ref chaser_imgs, x + 440, SCREENH / 2 - 160, Math.Abs((count / 8) % 6 - 3));
			
			// Zap!
            if (Math.Abs(BraroVia.Sin(count) * 90 - 20f) < 20f)
                Graphics.DrawImage(ref chaser_zap_imgs, x + 440, SCREENH / 2 - 160,(int)BraroVia.Rnd(0,3));
			
			
			
            Graphics.SetTransform(0,1,1);
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksKarkata, x + 400, SCREENH / 2 - 120, 0.5f);
            
            
			
            CycleColours();


			// Weird animationlines
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
			// Particles are drawn at the background camera scale and the lines at scale 1. Each of
			// the four particles bobs up to 20 pixels with its own phase.
			Graphics.SetTransform(0 , cameraScale_bg,cameraScale_bg);
            Graphics.DrawImage(ref particle_img, x + 350, SCREENH / 2 + 60 + BraroVia.Sin(count) * 20f);
            Graphics.DrawImage(ref particle_img, x + 400, SCREENH / 2 + 60 + BraroVia.Sin(count * 1.5f) * 20f);
            Graphics.DrawImage(ref particle_img, x + 450, SCREENH / 2 + 60 + BraroVia.Cos(count / 2 + 90) * 20f);
            Graphics.DrawImage(ref particle_img, x + 500, SCREENH / 2 + 60 + BraroVia.Sin(count + 90) * 20f);
			Graphics.SetTransform(0 , 1,1);
            // Each line uses the same offset expressions as the two particles it joins, so the
            // lines stay attached as they bob.
            Graphics.DrawLine(x + 350, SCREENH / 2 + 60 + BraroVia.Sin(count) * 20f,x + 400, SCREENH / 2 + 60 + BraroVia.Sin(count * 1.5f) * 20f);
            Graphics.DrawLine(x + 400, SCREENH / 2 + 60 + BraroVia.Sin(count * 1.5f) * 20f,x + 450, SCREENH / 2 + 60 + BraroVia.Cos(count / 2 + 90) * 20f);
            Graphics.DrawLine(x + 450, SCREENH / 2 + 60 + BraroVia.Cos(count / 2 + 90) * 20f,x + 500, SCREENH / 2 + 60 + BraroVia.Sin(count + 90) * 20f);

			Graphics.SetTransform(0 , 1,1);
            Graphics.SetColor((byte)(gcol), (byte)(bcol), (byte)(rcol));
            FontText(ref ksWeb, x + 410, SCREENH / 2 + 80, 0.5f);
        }

    }
}
