/*
 * Runs the per-frame gameplay for collectible gems and power-ups, which live as nested classes of
 * the game. gem.Update moves each gem and bounces it off the playfield edges. When a gem gets
 * close to the player it is collected: the static counters for total gems, same-color runs and
 * different-color streaks are updated, and these counters spawn power-ups and unlock achievements.
 * Power-ups created through powerup.MakePowerUp join pu_list, drift and home toward the player,
 * and on contact call PowerUp, which switches on kind to change shooter mode, shields, freezes,
 * bombs or multipliers. DrawCounts draws the same static counters as the HUD, and lightning.Create
 * queues a bolt in lightning_list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Linq;
using GarveNo;

namespace AtomHex
{
	public partial class Atomhex : Microsoft.Xna.Framework.Game
	{
		//
		// Gameplay
		//

		public partial class gem
		{
			// Detection of same-colored gem runs
			public static int[] samecount = new int[6];
			/// <summary>
			/// Color of the previously collected gem, compared against each new pickup to decide
			/// whether a same-color run continues; samecount holds the current run length per
			/// color, indexed 0 to 5.
			/// </summary>
			public static int lastcol = 0;


			/// <Summary>
			/// Maintenance and display of gem state
			/// </Summary>
			// Update state of a single gem. This is where they are removed.
			public void Update()
			{
				x += dx;
				y += dy;
				// r is both the rotation Draw applies and the clock for the halo pulse, so it
				// advances every frame.
				r += 1;

				// While notshooting is under 30 the gem loses 3% of its speed per frame; above 30
				// the attraction branch below takes over, and at exactly 30 neither applies.
				if (notshooting < 30)
				{
					dx *= .97f;
					dy *= .97f;
				}

				// Edge bounce with an 8-pixel margin: the velocity sign is forced inward and the
				// gem is stepped once more so it is back inside the playfield on the next check.
				if (x < 8)
				{
					dx = Math.Abs(dx);
					x += dx;
				}
				else if (x > PLAYFIELDW - 8)
				{
					dx = -Math.Abs(dx);
					x += dx;
				}

				if (y < 8)
				{
					dy = Math.Abs(dy);
					y += dy;
				}
				else if (y > PLAYFIELDH - 8)
				{
					dy = -Math.Abs(dy);
					y += dy;
				}

				CreateBurstPlasma(x, y, col);

				float pdx = x - px;
				float pdy = y - py;
				// d is the squared distance, so 800 means a pickup radius of about 28 pixels.
				float d = (pdx * pdx + pdy * pdy);
				if ( d < 800 )
				{
					// Check for first play
					if ( mbFirstPlay )
					{
						// During the first play the tutorial attaches only for stages 0 to 8, but
						// the stage counter keeps counting every pickup.
						if ( miFirstPlayStage < 9)
							Tutorial.Attach( 11, tutHex );

						miFirstPlayStage ++;
					}

					if ( mbRumbleEnabled )
						Joy.Rumble( rumbleStyle_collectHex, currentPlayer() );

					// if the shooter is currently frozen, thaw it
					if ( shooterfrozen > 0 )
					{
						// The flash is shown only when a freeze was active, but the freeze is
						// cleared on every pickup.
						screenflashcol = col;
						screenflash = 4 ;
					}

					shooterfrozen = 0;
					// The shot takes the gem's color and the different-color streak grows. When
					// the streak restarts at 1 after earlier pickups it is raised to 2, because
					// the previous gem is counted as its first member.
					if (shot.shotcol != col)
					{
						shot.shotcol = col;
						screenflashcol = col;
						screenflash = 4 ;
						collecteddiff ++;
						if ( collected > 0 && collecteddiff == 1)
							collecteddiff = 2;
						if ( collecteddiff > collecteddiffbest)
							collecteddiffbest = collecteddiff;
					}
					collected++;
                    // Every extralife-th gem spawns kind 0, an extra ship.
                    if (collected % extralife == 0)
                    {
                        powerup.MakePowerUp(0);
                    }
					// collectedcount starts at 1, so the thresholds are 6, 12, 18 gems and so on.
					// At 6 it becomes 2 (even) and a multiplier kind from Rand(9, 15) spawns; at
					// 12 it becomes 3 (odd) and Rand(4, 7) spawns. One gem per call keeps the
					// count and the threshold in step.
					if ( collected >= collectedcount * 6 )
					{
						collectedcount ++;
						if ( (collectedcount % 2 == 0) )
							powerup.MakePowerUp( BraroVia.Rand( 9, 15 ) );
						else 
							powerup.MakePowerUp( BraroVia.Rand( 4, 7 ) );
					}
					// Milestones test exact equality, so each fires once as collected passes it.
					if (collected == 100)
						ach_type.Achieve( ACH_100HEXES );
					if (collected == 200)
						ach_type.Achieve( ACH_200HEXES );
					if (collected == 300)
						ach_type.Achieve( ACH_300HEXES );
					if (collected == 400)
						ach_type.Achieve( ACH_400HEXES );
					if (collected == 1000)
						ach_type.Achieve( ACH_500HEXES );

					// First gem collected ?
					if ( collected == 1 )
						lastcol = -1;

					// check for same-colored run of gems
					if ( (lastcol == col) )
					{
						// A same-color pickup ends any different-color streak. collectedrun keeps
						// the best run per color and bestrun the best across all colors.
						collecteddiff = 0;
						samecount[col]++;
						if ( samecount[col] > collectedrun[col] )
						{
							collectedrun[col] = samecount[col];
							if ( collectedrun[col] > bestrun )
								bestrun = collectedrun[col];
						}
						if ( samecount[col] == 10 )
							ach_type.Achieve( ACH_10RUNHEXES );
						if ( samecount[col] == 15 )
							ach_type.Achieve( ACH_15RUNHEXES );
						if ( samecount[col] == 25 )
							ach_type.Achieve( ACH_25RUNHEXES );
						if ( samecount[col] == 35 )
							ach_type.Achieve( ACH_35RUNHEXES );
						if ( samecount[col] == 50 )
							ach_type.Achieve( ACH_50RUNHEXES );
						if ( samecount[col] == 75 )
							ach_type.Achieve( ACH_75RUNHEXES );
						// The reward table repeats every 32 gems of a run: a run of 34 gives rm 2
						// and spawns kind 8 again. AddRunCol is called with slots 0 to 4 at rm 3,
						// 6, 9, 12 and 15.
						int rm = (samecount[col]) % 32;
						if ( rm == 2)
							powerup.MakePowerUp( 8 );
						if ( rm == 3 )
						{
							powerup.MakePowerUp( 9 );
							AddRunCol( 0, col );
						}
						if ( rm == 4 )
							powerup.MakeshotPowerUp() ;
						if ( rm == 6 )
						{
							powerup.MakePowerUp( 10 );
							AddRunCol( 1, col );
						}
						if ( rm == 8 )
							powerup.MakePowerUp( 11 );
						if ( rm == 9 )
							AddRunCol( 2, col );
						if ( rm == 10 )
						{
							powerup.MakePowerUp( 12 );
							powerup.MakePowerUp( 4 );
						}
						
						if ( rm == 12 )
						{
							powerup.MakePowerUp( 13 );
							AddRunCol( 3, col );
						}
						if ( rm == 14 )
							powerup.MakePowerUp( 7 );
						if ( rm == 15 )
							AddRunCol( 4, col );
						if ( rm == 16 )
							powerup.MakePowerUp( 5 );

						if (rm == 18)
						{
							powerup.MakePowerUp(14);
							powerup.MakePowerUp(4);
						}
						if (rm == 20)
						{
							powerup.MakePowerUp(14);
							powerup.MakePowerUp(7);
						}
						if (rm == 22)
						{
							powerup.MakePowerUp(15);
							powerup.MakePowerUp(5);
						}
						if (rm == 24)
						{
							powerup.MakePowerUp(15);
							powerup.MakePowerUp(4);
						}
						if (rm == 26)
							powerup.MakePowerUp(7);
						if (rm == 28)
						{
							powerup.MakePowerUp(15);
							powerup.MakePowerUp(5);
						}
						if (rm == 30)
						{
							powerup.MakePowerUp(15);
							powerup.MakePowerUp(0);
						}
					}
					else
					{
						// A new color starts its run at 1, while the other colors keep their stale
						// samecount values; DrawCounts only highlights lastcol.
						lastcol = col;
						samecount[col] = 1;
						
						// A run of 1 can still set the per-color record when that color had none
						// yet.
						if ( samecount[col] > collectedrun[col] )
						{
							collectedrun[col] = samecount[col];
							if ( collectedrun[col] > bestrun )
								bestrun = collectedrun[col];
						}
						
						// Streak rewards are checked only on different-color pickups. At 99 the
						// streak resets to 0 so the ladder can be climbed again.
						if ( collecteddiff == 10 )
						{
							powerup.MakePowerUp( 11 );
							ach_type.Achieve( ACH_10DIFFHEXES );
						}
						if ( collecteddiff == 15 )
						{
							powerup.MakePowerUp( 11 );
							powerup.MakePowerUp( 6 );
							ach_type.Achieve( ACH_15DIFFHEXES );
						}
						if ( collecteddiff == 25 )
						{
							powerup.MakePowerUp( 12 );
							powerup.MakePowerUp( 5 );
							ach_type.Achieve( ACH_25DIFFHEXES );
						}
						if ( collecteddiff == 35 )
						{
							powerup.MakePowerUp( 14 );
							powerup.MakePowerUp( 4 );
							ach_type.Achieve( ACH_35DIFFHEXES );
						}
						if ( collecteddiff == 50 )
						{
							powerup.MakePowerUp( 9 );
							powerup.MakePowerUp( 10 );
							powerup.MakePowerUp( 7 );
							ach_type.Achieve( ACH_50DIFFHEXES );
						}
						if ( collecteddiff == 75 )
						{
							powerup.MakePowerUp( 10 );
							powerup.MakePowerUp( 11 );
							powerup.MakePowerUp( 0 );
							ach_type.Achieve( ACH_75DIFFHEXES );
						}
						if ( collecteddiff == 85 )
						{
							powerup.MakePowerUp( 9 );
							powerup.MakePowerUp( 10 );
							powerup.MakePowerUp( 0 );
						}
						if ( collecteddiff == 99 )
						{
							powerup.MakePowerUp( 15 );
							powerup.MakePowerUp( 15 );
							powerup.MakePowerUp( 0 );
							collecteddiff = 0;
						}
					}
					// Score grows with the square of the run. With survival_bonus 0 and a run of 3
					// it adds POINTS_GEM + 9; a new color gives POINTS_GEM + 1.
					score.IncScore(x, y, POINTS_GEM + (survival_bonus + samecount[col]) * (survival_bonus + samecount[col]));
					// av is the horizontal offset as a fraction of the playfield width and serves
					// as stereo pan. v drops at most 10% per axis for offsets within one playfield
					// size; PowerUp uses the same formula.
					float av = (x - px) / PLAYFIELDW;
					float dv1 = 1.0f - (Math.Abs(av) / 10.0f); 
					float dv2 = 1.0f - (Math.Abs(y - py) / PLAYFIELDH / 10.0f); 
					float v = dv1 * dv2;
					PlaySound2( (gem_pickup_snd), 1.0f, av, v);
					// Removal is deferred to the end of Update so the collected branch runs to
					// completion first.
					gone = true;
				}
				else if ( (notshooting > 30) && !mbFirstPlay )
				{
					// attracted to player
					Toward(px, py);
					// The speed cap depends on how far the gem's color is ahead of the shot color,
					// wrapped to 0 to 5. With col 1 and shotcol 4, delta is -3+6 = 3 and the cap
					// is 2.6; a matching color gets the fastest cap, 3.8, and delta 5 gets 1.8.
					float normme = (float)Math.Sqrt( dx * dx + dy * dy );
					float delta = col - shot.shotcol;
					if ( delta < 0 )
						delta += 6;
					float spdlim = 3.8f - delta * 0.4f ;
					if ( normme > spdlim )
					{
						dx = dx / normme * spdlim;
						dy = dy / normme * spdlim;
					}
				}

				if (gone)									
					gem_list.Remove(this); 

			}
			
			/// <summary>
			/// Adds a unit vector toward the point, scaled by f = 12 - notshooting/20 with a floor
			/// of 1.5. From the attraction branch notshooting exceeds 30, so f is below 10.5, and
			/// at notshooting 210 or more it is 1.5. Update then caps the speed, so large pulls
			/// mostly set the direction.
			/// </summary>
			public void Toward(float xx, float yy)
			{
				float dx = xx - x;
				float dy = yy - y;
				float d = (float)Math.Sqrt(dx * dx + dy * dy);
				if (d > 0)
				{
					float f = 12.0f - notshooting / 20f;
					if (f < 1.5f)
						f = 1.5f;
					this.dx += dx / d * f;
					this.dy += dy / d * f;
				}
			}

			/// <summary>
			/// Shots of another color push the gem, with the resulting speed capped at 2;
			/// same-color shots don't move it. A white shot also recolors the gem at random and
			/// plays a sound.
			/// </summary>
			public void Hit(float ddx, float ddy, int sc)
			{
				if (sc != col)
				{
					this.dx += ddx;
					this.dy += ddy;
					float l = (float)(Math.Sqrt(dx * dx + dy * dy));
					if (l > 2)
					{
						dx = dx / l * 2;
						dy = dy / l * 2;
					}
				}
				if (sc == SHOT_WHITE)
				{
					col = BraroVia.Rand(0, 5);
					PlaySound2(hub_change_snd, 1.0f, 0, 0.25f);
				}
			}

			/// <summary>
			/// Counts down from a random position r in gem_list and returns the first gem at or
			/// after it that isn't gone. It returns null, with tx, ty left at the screen center,
			/// when none remains from that position on.
			/// </summary>
			public static gem FindGem(out float tx, out float ty)
			{
				tx = SCREENW / 2;
				ty = SCREENH / 2;

				int r = BraroVia.Rand(1, gem_list.Count);
				foreach (gem h in gem_list)
				{ 
					r--;
					if ((r <= 0) && (!h.gone))
					{
						tx = h.x;
						ty = h.y;
						return h;
					}
				}
				return null;
			}

			private static string ksTotal = "Total";
			private static string ksRuns = "Runs";
			
			/// <summary>
			/// Draws the gem tinted by col and rotated by r. For the first 20 frames of every 64 a
			/// halo is drawn with alpha 0.25 + (20 - rr)/20, fading from 1.25 at rr 0 to 0.3 at rr
			/// 19. The shared graphics state is then reset for later draws.
			/// </summary>
			public void Draw()
			{
				Graphics.SetAlpha(1);
				Graphics.SetScale(1, 1);
				Graphics.SetRotation(r);
				Graphics.SetBlend(Graphics.BlendModes.Solid);
				SetToCol(col);
				Graphics.DrawImage(ref gem_img, virtualCameraPos(x - gxoff, y - gyoff), 1 );
				float rr = r % 64;
				if (rr < 20)
				{
					Graphics.SetAlpha(0.25f + (Math.Abs(10 - (rr - 10))) / 20);
					Graphics.DrawImage(ref gem_halo_img, virtualCameraPos(x - gxoff, y - gyoff));
				}

				Graphics.SetAlpha(1);
				Graphics.SetRotation(0);
				Graphics.SetScale(1, 1);
				Graphics.SetOrigin(0, 0);
			}

			
			/// <summary>
			/// Lays out the HUD relative to the playfield's right edge and windoffset, with one
			/// column per color spaced 30 pixels apart. The current run's color is drawn larger at
			/// scale 0.6.
			/// </summary>
			public static void DrawCounts()
			{
				Graphics.SetColor(32, 200, 32);
				FontText(ref ksTotal, SCREENW / 2 + PLAYFIELDW / 2 - 90 - 72, SCREENH - 30 - windoffset + 3 - 32, 0.4f);
				FontText(collected, SCREENW / 2 + PLAYFIELDW / 2 - 50 - 72, SCREENH - 30 - windoffset - 7.2f + 6 - 32, 0.6f);

				Graphics.SetColor(32, 200, 32);
				FontText(ref ksRuns, SCREENW / 2 + PLAYFIELDW / 2 - 330 - 40 - 72, SCREENH - 30 - windoffset + 3 - 32, 0.4f);

				for (int i = 0; i <= 5; i++)
				{
					SetToCol(i);
					float sc = 0.4f;
					if ((i == lastcol) && (samecount[i] > 0))
						sc = 0.6f;
					// samecount never exceeds collectedrun, so inequality means the current run is
					// below its record; it is then shown as current over best, split by
					// ksUnderScore.
					if ((samecount[i] != collectedrun[i]) && (i == lastcol) && (samecount[i] > 0))
					{
						FontText(samecount[i], SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + i * 30 - 72, SCREENH - 40 - windoffset - sc * 12 + 6 - 32, sc);
						FontText(ref ksUnderScore, SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + i * 30 - 2 - 72, SCREENH - 40 - windoffset - sc * 12 + 8 - 32, sc);
						FontText(collectedrun[i], SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + i * 30 - 72, SCREENH - 20 - windoffset - sc * 12 + 6 - 32, sc);
					}
					else if ( (sc == 0.6f) && (((gcount / 4) % 2) == 0) )
					{
						Graphics.SetColor(100,100,100);
						FontText(collectedrun[i], SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + i * 30 - 72, SCREENH - 30 - windoffset - sc * 12 + 6 - 32, sc);
						SetToCol(i);
						FontText(collectedrun[i], SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + i * 30 - 72, SCREENH - 30 - windoffset - sc * 12 + 6 - 32, sc);
					}
					else
					{
						FontText(collectedrun[i], SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + i * 30 - 72, SCREENH - 30 - windoffset - sc * 12 + 6 - 32, sc);
					}
				}
				// The different-color streak is shown in a column offset by 187.5. Its color
				// cycles through all six every 4 frames, and it uses the same current-over-best
				// layout as the runs.
				if (collecteddiff > 0)
				{
					int r = (gcount / 4) % 6;
					SetToCol(r);
					float sc = 0.6f;
					if (collecteddiff < collecteddiffbest)
					{
						FontText(collecteddiff, SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + 187.5f - 72, SCREENH - 40 - windoffset - sc * 12 + 6 - 32, sc);
						FontText(ref ksUnderScore, SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + 187.5f - 2 - 72, SCREENH - 40 - windoffset - sc * 12 + 8 - 32, sc);
						FontText(collecteddiffbest, SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + 187.5f - 72, SCREENH - 20 - windoffset - sc * 12 + 6 - 32, sc);
					}
					else
					{
						if((sc == 0.6f) && (((gcount / 4) % 2) == 0) )
						{
							FontText( collecteddiff, SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + 187.5f - 72, SCREENH - 30 - windoffset - sc * 12 + 6 - 32, sc);
						}
						FontText( collecteddiff, SCREENW / 2 + PLAYFIELDW / 2 - 280 - 40 + 187.5f - 72, SCREENH - 30 - windoffset - sc * 12 + 6 - 32, sc);
					}
				}
			}


			// Colors of gems in runs
			public static int[,] runcol = new int[5, 6];

			// Statistics
			public static int lost = 0;					// Number of gems destoryed
			/// <summary>
			/// Starts at 1 so the first power-up threshold in Update is 6 gems.
			/// </summary>
			public static int collectedcount = 1;
			public static int collected = 0; 			// Number of gems collected
			public static int[] collectedrun = new int[6];
			public static int collectedruncol = 0;
			public static int collecteddiff = 0; 			// Number of different successive gems collected
			public static int collecteddiffbest = 0; 			// Longest number of different successive gems collected
			public static int bestrun = 0;				// The largest number of same-colored gems collected so far
		}


		/// <Summary>
		/// Attributes of a Power Up drawn in the screen
		/// </Summary>
		/// <Summary>
		/// Power ups are valuable and desirable. Each has a style
		/// and can be collected.
		/// Kind 0: Extra Player (white triangle)
		/// Kind 1: Fast Shot (cyan arrows)
		/// Kind 2: 3-way Shot (cyan spokes)
		/// Kind 3: Ring shot (rainbow ring)
		/// Kind 4: Shield (green bullseye)
		/// Kind 5: Freeze (snowflake)
		/// Kind 6: Rainbow shot (rainbow star)
		/// Kind 7: Lightning (lightning blast)
		/// Kind 8+: 2X to 9X Multiplier.
		/// </Summary>
		public class powerup
		{
			public float x, y;				// Drawing location
			public float dx,dy;				// Deltas in each dimension
			public float r;					// Rotation
			public int kind;				// Attribute of the power up
			public int move;
			public int life;				// Amount of time in-game
			/// <summary>
			/// One flag each for the fast, split and triple bonuses earned by collecting a shot
			/// power-up while already in that mode; ResetCounts clears them.
			/// </summary>
			public static int[] pubon = new int[3];
			/// <summary>
			/// SHIELD matches case 4 in PowerUp.
			/// </summary>
			public enum T { SHIELD = 4 }			// kinds: see the switch in PowerUp

			public static void ResetCounts()
			{
				for (int i = 0; i <= 2; i++)
					pubon[i] = 0;
			}

			// Create a Power Up of some kind at a location
			public static void Create(float x, float y, int kind, int freeze)
			{
				if ( kind > 0 )
					PlaySound2( bonus_born_snd, 1.0f, 0, 1.0f );
				else
					PlaySound2( extraplayerborn_snd, 1.0f, 0, 1.0f );
				powerup pu = new powerup();
				pu.x = x;
				pu.y = y;
				pu.kind = kind;
				pu.life = 0;
				pu.r = BraroVia.Rand(0, 359);
				int ang = BraroVia.Rand(0, 359);
				float dx = BraroVia.Rnd(0.5f, 2);
				pu.dx = BraroVia.Cos(ang) * dx;
				pu.dy = BraroVia.Sin(ang) * dx;
				pu.move = freeze;
				pu_list.AddLast(pu);
			}

			public static void AddPUBon(int n)
			{
				pubon[n] = 1;
				int t = 0;
				for (int i = 0; i <= 2; i++)
				{
					if (pubon[i] == 1)
						t++;
				}
				if (t == 3)
					ach_type.Achieve( ACH_3POWERUPS );
			}


			// Create a normal power up at a random location
			public static void MakePowerUp()
			{
				MakePowerUp(-1);	
			}

			// Create a specific power up at a random location
			public static void MakePowerUp(int tp)
			{
				// Keeps spawns 250 pixels from the side edges and 150 from the top and bottom.
				int rx = BraroVia.Rand( 250, PLAYFIELDW -  250), ry = BraroVia.Rand(150, PLAYFIELDH - 150);                
				// A random kind starts at 1, so kind 0 appears only when asked for explicitly.
				int tt = BraroVia.Rand(1, 15);
				if (tp != -1)
					tt = tp;
				Create( rx, ry, tt, 2);
			}

			// Create a power up at a random location that won't interfere with the current shot pattern
			public static void MakeshotPowerUp()
			{
				int rx = BraroVia.Rand( 250, PLAYFIELDW -  250), ry = BraroVia.Rand(150, PLAYFIELDH - 150);                
				int tt;
				if ( shot_split )
					tt = 1 + BraroVia.Rand(0,1)*2;
				else if (numshots == 3)
					tt = BraroVia.Rand( 1, 2); 
				else
					tt = BraroVia.Rand( 2, 3);
				Create( rx, ry, tt, 2);
			}
			
			// Update the state of the power up, which could shift or move
			public void Update()
			{
				// While enemy_hex.wehave6 is 1 and subatomic is false, each power-up is pinned
				// above the playfield center and gets a new random velocity every frame. It
				// returns before the pickup test, so it can't be collected then.
				if ( (enemy_hex.wehave6 == 1) && (!subatomic) )
				{
					x = PLAYFIELDW /2 ;
					y = PLAYFIELDH / 2 - 100;
					float spd = BraroVia.Rnd(0.5f, 2);
					int ang = BraroVia.Rand(0, 359);
					this.dx = BraroVia.Cos(ang) * spd;
					this.dy = BraroVia.Sin(ang) * spd;
					return;
				}
				float pdx = x - px;
				float pdy = y - py;
				float d = pdx * pdx + pdy * pdy;

				// Pickup radius is 40 pixels, compared in squared form. The power-up applies its
				// effect and then removes itself.
				if ( d < 40 * 40 )
				{
					PowerUp();					
					pu_list.Remove(this);
					return;
				}

				// The move countdown holds the power-up still and also pauses life, so multiplier
				// decay waits too.
				if (move > 0)
				{
					move--;
					return;
				}
				
				life++;
				r += 1;
				x += dx;
				y += dy;
				if (x < 8)
				{
					dx = Math.Abs(dx);
					x += dx;
				}
				else if (x > PLAYFIELDW - 8)
				{
					dx = -Math.Abs(dx);
					x += dx;
				}

				if (y < 8)
				{
					dy = Math.Abs(dy);
					y += dy;
				}
				else if (y > PLAYFIELDH - 8)
				{
					dy = -Math.Abs(dy);
					y += dy;
				}

				// Homing happens only on frames where Rand(0, 100) exceeds 92. With range
				// PLAYFIELDW it pulls whenever the player is within one playfield width, and
				// otherwise damps the velocity.
				if (BraroVia.Rand(0, 100) > 92)
					Toward(px, py, PLAYFIELDW);
				// Multiplier kinds 9 to 15 lose one step every 360 frames of life and stop at 8
				// (2X).
				if ( (kind > 8) && ((life % 360) == 0) )
					kind--;
				// Speed is capped at 4; the 0.001 avoids dividing by zero when the power-up is at
				// rest.
				float normme = (float)Math.Sqrt(dx * dx + dy * dy) + 0.001f;
				if (normme > 4)
				{
					dx = dx / normme * 4;
					dy = dy / normme * 4;
				}
			}

			/// <summary>
			/// Adds a speed of 2 toward the target per call when it is within range; otherwise the
			/// velocity loses 10%.
			/// </summary>
			public void Toward(float xx, float yy, float range)
			{
				float dx2 = xx - x;
				float dy2 = yy - y;
				float d = (float)(Math.Sqrt(dx2 * dx2 + dy2 * dy2)) + 0.001f;

				if (d < range)
				{
					this.dx += dx2 / d * 2;
					this.dy += dy2 / d * 2;
				}
				else
				{
					this.dx *= 0.9f;
					this.dy *= 0.9f;
				}

			}

			public void Draw()
			{
				Graphics.SetOrigin(0, 0);
				Graphics.SetAlpha(1);
				Graphics.SetScale(1, 1);
				Graphics.SetRotation(0);
				Graphics.SetBlend(Graphics.BlendModes.Solid);
				Graphics.SetColor(255, 255, 255);
				// kind selects the frame in powerups_imgs. The ring around it turns by 6 per frame
				// of life.
				Graphics.DrawImage(ref powerups_imgs, virtualCameraPos(x - gxoff, y - gyoff), kind );
				Graphics.SetRotation(life * 6);
				Graphics.DrawImage(ref bonus_ring_img, virtualCameraPos(x - gxoff, y - gyoff));
				Graphics.SetRotation(0);
				Graphics.SetScale(1, 1);
				Graphics.SetOrigin(0, 0);
			}
		

			// Do something useful when you play collide with a power up.
			public void PowerUp()
			{
				float av = (x - px) / PLAYFIELDW;
				float dv1 = 1.0f - (Math.Abs(av) / 10.0f); 
				float dv2 = 1.0f - (Math.Abs(y - py) / PLAYFIELDH / 10.0f); 
				float v = dv1 * dv2;

				if ( mbRumbleEnabled )
				{
					if ( kind == 7 )
						Joy.Rumble( rumbleStyle_lightningBomb, currentPlayer() );
					else
						Joy.Rumble( rumbleStyle_collectPowerup, currentPlayer() );
				}

				switch (kind)
				{
					case 0: // Another ship
						// Achievements fire at exactly 6 and 11 ships.
						numplayers++;
						Message_type.CreateMessage(ref ksExtraShip, x, y - 8, MESSAGE_FONT_SHIP, 60, 0, 2.0f);
						PlaySound2(extra_life_snd, 1.0f, av, v);
						if (numplayers == 6)
							ach_type.Achieve( ACH_5FREEMEN );
						if (numplayers == 11)
							ach_type.Achieve( ACH_10FREEMEN );
						break;

					case 1: // Fast shot
						// The fast, split and triple modes each switch the other two off.
						// Collecting one while its mode is already active gives bonus points and
						// sets its pubon slot instead: 0 for fast, 1 for split, 2 for triple.
						if (shotspeed != 7)
						{
							shot_split = false;
							shotspeed = 7;
							numshots = 2;
							mess = ksFastShot;
							Message_type.CreateMessage(ref mess, SCREENW / 2, y - 8, MESSAGE_FONT_STATE, 60, 0, 2.0f);
							PlaySound2(shooter_fast_snd, 1.0f, av, v);
						}
						else
						{
							mess = ksFastBonus;
							Message_type.CreateMessage(ref mess, x , y - 8 - 16, MESSAGE_FONT_BIG, 60, 0, 2.0f);
							score.IncScore(x, y, POINTS_POWERUP_BONUS );
							AddPUBon(0);
						}
						break;

					case 2: // Split shot
						if (!shot_split)
						{
							shot_split = true;
							shotspeed = 3;
							numshots = 1;
							mess = ksSplitShot;
							Message_type.CreateMessage(ref mess, SCREENW / 2, y - 8, MESSAGE_FONT_STATE, 60, 0, 2.0f);
							PlaySound2(shooter_split_snd, 1.0f, av, v);
						}
						else
						{
							mess = ksSplitBonus;
							Message_type.CreateMessage(ref mess, x , y - 8 - 16, MESSAGE_FONT_BIG, 60, 0, 4.0f);
							score.IncScore(x, y, POINTS_POWERUP_BONUS );
							AddPUBon(1);
						}
						break;

					case 3: // Triple shot
						if (numshots != 3)
						{
							shot_split = false;
							shotspeed = 3;
							numshots = 3;
							mess = ksTripleShot;
							Message_type.CreateMessage(ref mess, SCREENW / 2, y - 8, MESSAGE_FONT_STATE, 60, 0, 2.0f);
							PlaySound2(shooter_trip_snd, 1.0f, av, v);
						}
						else
						{
							mess = ksTripleBonus;
							Message_type.CreateMessage(ref mess, x , y - 8 - 16, MESSAGE_FONT_BIG, 60, 0, 4.0f);
							score.IncScore(x, y, POINTS_POWERUP_BONUS );
							AddPUBon(2);
						}
						break;

					case 4: // Protective shield
						// Adds 20 * upgradetime, capped at twice that. With upgradetime 30 a
						// pickup adds 600, up to 1200; rainbow shots use the same rule.
						player_shield += 20 * upgradetime;
						if (player_shield > (20 * upgradetime) * 2)
							player_shield = (20 * upgradetime) * 2;
						mess = ksShield;
						Message_type.CreateMessage(ref mess, x, y - 8, MESSAGE_FONT_SITUATION, 60, 0, 4.0f);
						PlaySound2(shield_snd, 1.0f, av, v);
						break;

					case 5: // Freeze all enemies
						FreezeEmAll();
						mess = ksFreeze;
						Message_type.CreateMessage(ref mess, x, y - 8, MESSAGE_FONT_BIG, 60, 0, 4.0f);
						Message_type.CreateMessage(ref mess, x, y - 8, MESSAGE_FONT_SITUATION, 60, 30, 4.0f);
						break;

					case 6: // Rainbow shots
						rainbowshots += 20 * upgradetime;
						if (rainbowshots > (20 * upgradetime) * 2)
							rainbowshots = (20 * upgradetime) * 2;
						mess = ksRainbow;
						Message_type.CreateMessage(ref mess, x, y - 8, MESSAGE_FONT_SHIP, 60, 0, 4.0f);
						PlaySound2(rainbow_snd, 1.0f, av, v);
						break;

					case 7: // Lightning bombs
						shot.LightningBomb();
						mess = ksPlasma;
						Message_type.CreateMessage(ref mess, x, y - 8, MESSAGE_FONT_BIG, 60, 0, 4.0f);
						break;

					case 8: // 2X Multiplier
						// Multiplier cases only choose the text and call multiplier.Create(factor,
						// 80); the message and sound follow after the switch.
						mess = ks2X;
						multiplier.Create( 2, 80 );
						break;

					case 9: // 3X Multiplier
						mess = ks3X;
						multiplier.Create( 3, 80 );
						break;
					case 10: // 4X Multiplier
						mess = ks4X;
						multiplier.Create( 4, 80 );
						break;
					case 11: // 5X Multiplier
						mess = ks5X;
						multiplier.Create( 5, 80 );
						break;
					case 12: // 6X Multiplier
						mess = ks6X;
						multiplier.Create( 6, 80 );
						break;
					case 13: // 7X Multiplier
						mess = ks7X;
						multiplier.Create( 7, 80 );
						break;
					case 14: // 8X Multiplier
						mess = ks8X;
						multiplier.Create( 8, 80 );
						break;
					case 15: // 9X Multiplier
						mess = ks9X;
						multiplier.Create( 9, 80 );
						break;
				}

				// If we did the multiplier, then we need to announce the message
				if (kind > 7)
				{
					Message_type.CreateMessage(ref mess, x, y - 8, MESSAGE_FONT_BIG, 60, 0, 4.0f);
					// The second argument rises with kind: 1.05 for 2X (kind 8) up to 1.4 for 9X
					// (kind 15).
					PlaySound2(multiplier_pickup_snd, 1.0f + ((kind - 7f) / 20f), av, v);
				}
			}

		}

		// A lightning bolt that draws across the screen
		public partial class lightning
		{
			/// <summary>
			/// The target point (tx, ty) is stored as the start (xs, ys) and (x, y) as the end.
			/// Life is drawn by Rand(5, 20), and the bolt is appended to lightning_list.
			/// </summary>
			public static void Create( float x , float y, float tx, float ty, bool track )
			{
				lightning l = new lightning();
				l.track = track;
				l.xs = tx;
				l.ys = ty;
				l.xe = x;
				l.ye = y;
				l.life = BraroVia.Rand(5, 20);
				lightning_list.AddLast(l);
			}


			public float xs, xe, ys, ye;
			public bool track;
			public int life;
		}
	}
}
