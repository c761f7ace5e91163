/*
 * Handles hits and drawing for hex enemies, and runs two more enemy kinds: a barrier maker that
 * hunts gems and pods and then the player, and a ring of big atoms orbiting the hub. Each class
 * adds itself to or removes itself from a shared list (enemy_hex_list, gem_list,
 * enemy_barriermaker_list, enemy_bigatom_list). Big atoms also share static state: moleculerot
 * turns the whole ring, col cycles the ring colour and numatoms counts the atoms. Create raises
 * numatoms and Redistribute lowers it and re-spaces the remaining rays. Every sound is panned and
 * attenuated from the enemy's offset to the player at (px, py).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using GarveNo;
using System.IO;
using System.IO.IsolatedStorage;

namespace AtomHex
{
    public partial class Atomhex : Game
    {
		public partial class enemy_hex
		{
			/// <summary>
			/// Set back to 0 when a hex's atom count becomes 5.
			/// </summary>
			public static int wehave6 = 0;
			public static int[] Hexcounts = new int[6];
			/// <summary>
			/// The hex leaves enemy_hex_list and a gem of its colour takes its place. The
			/// achievement tests use equality, so a threshold only counts when this conversion
			/// brings the gem count to exactly that value, and only while the game is not in its
			/// dying state.
			/// </summary>
			public void ConvertToGem()
			{
				enemy_hex_list.Remove(this);
				gem.Create(x, y, col);

				int gemcount = gem_list.Count;

				if (!dying)
				{
					if (gemcount == 10)
					{
						ach_type.Achieve(ACH_10HEXESONSCREEN);
					}
					if (gemcount == 15)
					{
						ach_type.Achieve(ACH_15HEXESONSCREEN);
					}
					if (gemcount == 25)
					{
						ach_type.Achieve(ACH_25HEXESONSCREEN);
					}
					if (gemcount == 35)
					{
						ach_type.Achieve(ACH_35HEXESONSCREEN);
					}
					if (gemcount == 50)
					{
						ach_type.Achieve(ACH_50HEXESONSCREEN);
					}
					if (gemcount == 75)
					{
						ach_type.Achieve(ACH_75HEXESONSCREEN);
					}
				}

			}
			public void Kill(int scol)	// never called without points
			{
				Kill(true, scol);
			}
			/// <summary>
			/// With no atoms the hex is a bare shield: each hit costs 1 rate, or 11 from a rainbow
			/// shot (scol -1). With 1 to 5 atoms, only a shot of the hex's colour, a rainbow shot
			/// or a white shot does damage; each costs 1 strength (11 for rainbow), and at 0 an
			/// atom is lost and strength refills to 6. A hex with 6 atoms ignores hits. Passing
			/// points false skips the score, but the other effects still happen.
			/// </summary>
			public void Kill(bool points, int scol)
			{
				if (num_atoms == 0)		// shield
				{
					rate--;		// normal non-shield
					if (scol == -1)
					{
						rate -= 10;	// rainbow
					}
					// Rate is clamped to 0, so a rainbow hit on rate 5 (5-1-10 = -6) ends at 0.
					// Velocity is also cut by 20%.
					if (rate <= 0)
					{
						releasecounter = 0;
						rate = 0;
						dx *= 0.8f;
						dy *= 0.8f;
						// Pan is the horizontal offset as a fraction of the playfield width.
						// Volume loses a tenth of pan and a tenth of the vertical fraction.
						// Example: half a playfield to the right on the player's row gives pan 0.5
						// and vol (1-0.05)*1 = 0.95.
						float pan = (x - px) / PLAYFIELDW;
						float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
						PlaySound2(hex_killed_snd, 1, pan, vol);
						if (points == true)
						{
							score.IncScore(x, y, 10 + (survival_bonus * 10));
						}
					}
					else
					{
						float pan = (x - px) / PLAYFIELDW;
						float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
						PlaySound2(hex_hit_snd, 1, pan, vol);
					}
				}
				else
				{
					if (num_atoms < 6)
					{
						if (enemy_frozen > 0)
						{
							// While enemies are frozen, any shot counts as white, so its colour
							// never blocks damage.
							scol = SHOT_WHITE;
						}

						if ((scol == col) || (scol == -1) || (scol == SHOT_WHITE))
						{
							strength--;
							if (scol == -1)
							{
								strength -= 10;
							}
							if (strength <= 0)
							{
								releasecounter = 0;
								num_atoms--;
								if (num_atoms == 5)
								{
									wehave6 = 0; // attempt to find it again
								}
								// The next atom again takes 6 normal hits.
								strength = 6;
								if (points == true)
								{
									score.IncScore(x, y, POINTS_HEX_LOSE_ATOM + (survival_bonus * 5));
									float pan = (x - px) / PLAYFIELDW;
									float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
									PlaySound2(atom_hit_snd, 1, pan, vol);
								}
								// The burst plays even when points is false.
								CreateBurst();
							}
							else
							{
								float pan = (x - px) / PLAYFIELDW;
								float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
								PlaySound2(hex_hit_snd, 1, pan, vol);
							}
						}
						else // it failed
						{

							// On first play, a wrong-colour shot attaches tutorial message 7 to
							// this hex.
							if (mbFirstPlay)
							{
								Tutorial.Attach(7, this);
								mbRedShotsMessageDone = true;
							}
						}
					}
				}
			}
			public void CreateBurst()
			{
				int r, g, b;
				SetRGB(col, out r, out g, out b);
				// 16 sparks in the hex's colour (p runs from 0 to 15).
				for (int p = 0; p <= 15; p++)
				{
					part.Create(x, y, HEXSPARK, r, g, b);
				}
			}
			public void Draw()
			{
				// The scale grows with rate and has a floor of 0.5 when rate is 0.
				float scale = rate / 12 + 0.5f; // may go oversize
				Graphics.SetScale(scale, scale);
				Graphics.SetOrigin(0, 0);
				Graphics.SetRotation(0);


				if (num_atoms > 0)
				{
					SetToCol(col);
					Graphics.SetAlpha(1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE);
					Graphics.SetBlend(Graphics.BlendModes.Additive);
					Graphics.DrawImage(ref hexshield_img, virtualCameraPos(x - gxoff, y - gyoff));

					Graphics.SetScale(1, 1);
					Graphics.SetAlpha(1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE);
					// Atoms sit evenly on a circle whose radius grows with the count. Example: 3
					// atoms are 120 apart at distance 15+3*5 = 30.
					int rotSize = 360 / num_atoms;
					float distance = 15 + num_atoms * 5;
					if (rotSize == 360)
					{
						rotSize = 0;
					}
					for (int c = 0; c <= num_atoms - 1; c++)
					{
						// cr cycles from 0 to 23, and each atom is offset by 8. Atoms waiting to
						// be released (index below numtorelease) flash white during the upper half
						// of the cycle.
						float cr = (r / 2 + c * 8) % 24;	// we need a smoothish alternation function to flick the image, sometimes produces sharp effect
						if (c < numtorelease)
						{
							if (cr > 11)
							{
								Graphics.SetColor(250, 250, 250);
							}
							else
							{
								SetToCol(col, 0.8f);
							}
						}
						else
						{
							SetToCol(col);
						}
						Graphics.DrawImage(ref atom_small_img, virtualCameraPos(x - BraroVia.Cos(c * rotSize + r + 45) * distance - gxoff, y - BraroVia.Sin(c * rotSize + r + 45) * distance - gyoff));
						if (c < numtorelease)
						{
							// Atoms being released also get a pulsing overlay whose scale starts
							// at 0.25 and grows with r before wrapping.
							float releasescale = 0.25f + (r / 4 % 32 / 32);
							Graphics.SetScale(releasescale, releasescale);
							Graphics.DrawImage(ref atom_small_img, virtualCameraPos(x - BraroVia.Cos(c * rotSize + r + 45) * distance - gxoff, y - BraroVia.Sin(c * rotSize + r + 45) * distance - gyoff), 0);
							Graphics.SetScale(1, 1);
						}
						else
						{


							Graphics.DrawImage(ref rings_imgs, virtualCameraPos(x - BraroVia.Cos(c * rotSize + r + 45) * distance - gxoff, y - BraroVia.Sin(c * rotSize + r + 45) * distance - gyoff), (int)(r / 8 % 32));
						}
					}
					// A full six-atom hex also draws a hex outline whose argument falls from 60 as
					// r advances, then wraps.
					if (num_atoms == 6)
					{
						SetToCol(col);
						DrawHex(x - gxoff, y - gyoff, (int)(60 - r % 60));
					}
					// This colour is not used here; it carries into the gem drawn at the end, so
					// the gem shows white while atoms are being released.
					if (numtorelease > 0)
					{
						Graphics.SetColor(255, 255, 255);
					}
					else
					{
						SetToCol(col);
					}
				}
				else
				{
					// The bare shield flickers. flick is a triangle wave in r that is 0 when
					// r/4%32 equals 15, and each channel adds flick*128 to a quarter of the hex
					// colour, clamped to 255.
					float flick = Math.Abs(r / 4 % 32 - 15) / 15;
					int flr, flg, flb;
					SetRGB(col, out flr, out flg, out flb);
					float f1 = flr / 4 + flick * 128;
					if (f1 > 255)
					{
						f1 = 255;
					}
					float f2 = flg / 4 + flick * 128;
					if (f2 > 255)
					{
						f2 = 255;
					}
					float f3 = flb / 4 + flick * 128;
					if (f3 > 255)
					{
						f3 = 255;
					}
					Graphics.SetColor((byte)f1, (byte)f2, (byte)f3);
					Graphics.SetAlpha(0.9f * (1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE));
					Graphics.SetBlend(Graphics.BlendModes.Additive);
					Graphics.DrawImage(ref hexshield_img, virtualCameraPos(x - gxoff, y - gyoff));

					SetToCol(col);
				}

				// The gem is drawn last, on top, rotated by r and at unit scale.
				Graphics.SetRotation(r);
				Graphics.SetAlpha(1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE);
				Graphics.SetScale(1, 1);
				Graphics.DrawImage(ref gem_img, virtualCameraPos(x - gxoff, y - gyoff), 0);

				Graphics.SetRotation(0);
				Graphics.SetScale(1, 1);
			}
		}
		/// <summary>
		/// An enemy that drifts along a steering heading and reconsiders its goal every 33 frames.
		/// act 0 hunts gems, act 1 hunts pods and act 2 heads for the player. Eating a gem switches
		/// it to act 2, and pollinating a pod switches it to act 0.
		/// </summary>
		public class enemy_barriermaker
		{
			public float x, y, dx, dy, r;
			public bool killer = false;
			/// <summary>
			/// move counts spawn-delay frames. rot is the heading. rotdir holds the remaining turn
			/// steps, and its sign gives the direction.
			/// </summary>
			public int die, move, rot, rotdir;
			public int betimer;
			public float targetx, targety;
			public bool searching;
			public enemy_pod pd;
			public gem gm;
			/// <summary>
			/// Hits left; eating a gem or pollinating a pod restores it to 4.
			/// </summary>
			public int strength;
			public int frozen;
			public int act;
			public static enemy_barriermaker Create(float x, float y, int freeze)
			{
				return Create(x, y, freeze, 0);
			}
			/// <summary>
			/// The spawn heading is random, with an initial speed between 0.5 and 2 along it. The
			/// freeze argument becomes the spawn delay during which Update does nothing.
			/// </summary>
			public static enemy_barriermaker Create(float x, float y, int freeze, int close)
			{
				enemy_barriermaker i = new enemy_barriermaker();
				i.x = x;
				i.y = y;
				i.r = BraroVia.Rand(0, 360);
				i.move = freeze;
				i.die = 0;
				i.pd = null;
				i.gm = null;
				i.act = 0;
				i.betimer = 0;
				i.strength = 4;
				i.searching = false;
				float pan = (x - px) / PLAYFIELDW;
				float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
				PlaySound2(bm_born_snd, 1, pan, vol);
				i.rot = (int)(i.r);
				i.rotdir = BraroVia.Rand(-1, 1);

				float findist = BraroVia.Rnd(0.5f, 2f); // distance springs varying

				i.dx = BraroVia.Cos(i.rot) * findist;
				i.dy = BraroVia.Sin(i.rot) * findist;
				enemy_barriermaker_list.AddLast(i);
				return i;
			}
			public void Update()
			{

				// During the spawn delay there is no movement, no edge check and no player
				// collision.
				if (move > 0)
				{
					move--;
					return;
				}

				float ll;
				if (frozen == 0)
				{
					float ddx, ddy, distsq;

					r++;
					betimer++;

					// betimer counts up to 33, so a decision is made on one frame in 33.
					if (betimer > 32)
					{
						betimer = 0;

						switch (act) // 0 look for a gem, 1 look for a pod, 2 head for the player
						{
							case 0:
								// With no target, it looks for a gem. If none is found, a roll
								// over 75 moves it to pod hunting; otherwise it keeps trying.
								if (searching == false)
								{
									float gemx, gemy;
									gm = gem.FindGem(out gemx, out gemy);
									if (gm != null)
									{
										targetx = gemx;
										targety = gemy;
										searching = true;
									}
									else
									{
										if (BraroVia.Rand(100) <= 75)
										{
											// dunno
										}
										else
										{
											act = 1;
										}
									}
								}
								else
								{
									// The target follows the gem as it moves.
									if (gm != null)
									{
										targetx = gm.x;
										targety = gm.y;
									}

									ddx = x - targetx;
									ddy = y - targety;
									distsq = (ddx * ddx + ddy * ddy);
									// Squared distances avoid a square root: the gem is reached
									// within 48 px.
									if (distsq < 48*48)
									{
										// got one

										searching = false;
										if (gm != null)
										{
											// Only a gem not already claimed is eaten. It leaves
											// gem_list, gem.lost counts it, and the maker turns on
											// the player with pending turns cleared.
											if (gm.gone == false)
											{
												gm.gone = true;
												gem_list.Remove(gm);
												gm = null;
												gem.lost++;
												strength = 4;
												act = 2;

												float pan = (x - px) / PLAYFIELDW;
												float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
												float freq = BraroVia.Rnd(1f, 1.4f);
												PlaySound2(bm_eat_gem_snd, freq, pan, vol);
												
												rotdir = 0;
											}
											else
											{
												gm = null;
												// The gem was taken by something else, so the maker
												// picks again between gem and pod hunting.
												act = BraroVia.Rand(0, 1);
											}
										}
									}
									else
									{
										// dunno
									}
								}
								break;
							case 1:
								if (searching == false)
								{
									float podx, pody;
									pd = enemy_pod.FindPod(out podx, out pody);
									if (pd != null)
									{
										targetx = podx;
										targety = pody;
										searching = true;
									}
									else
									{
										if (BraroVia.Rand(100) <= 75)
										{
											// dunno
										}
										else
										{
											// No pod was found, so the maker switches to gems (0)
											// or the player (2).
											act = BraroVia.Rand(0, 1) * 2;
										}
									}
								}
								else
								{
									if (pd != null)
									{
										targetx = pd.x;
										targety = pd.y;
										// A pod whose strength has run out is dropped as a target.
										if (pd.strength <= 0)
										{
											searching = false;
											pd = null;

											if (BraroVia.Rand(100) <= 75)
											{
												// dunno
											}
											else
											{
												act = 0;
											}
										}
										else
										{
											ddx = x - targetx;
											ddy = y - targety;
											distsq = (ddx * ddx + ddy * ddy);
											if (distsq < 48 * 48)
											{
												// got one

												searching = false;
												// Only a pod that has not started germinating is
												// pollinated: it starts with strength 6 and the
												// maker goes back to gems.
												if (pd.germinate == 0)
												{
													pd.germinate = 1;
													pd.strength = 6;
													act = 0;
													pd = null;
													strength = 4;

													float pan = (x - px) / PLAYFIELDW;
													float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
													PlaySound2(bm_polinate_snd, 1, pan, vol);

													rotdir = 0;
												}
												else
												{
													pd = null;
													if (BraroVia.Rand(100) <= 75)
													{
														// dunno
													}
													else
													{
														act = 0;
													}
												}
											}
											else
											{
												// dunno
											}
										}
									}
								}
								break;
							case 2:
								// The target is the player's current position, or half the time
								// the midpoint between maker and player, fixed when the act
								// starts.
								if (searching == false)
								{
									targetx = px;
									targety = py;
									if (BraroVia.Rand(100) > 50)
									{
										targetx = (px + x) / 2;
										targety = (py + y) / 2;
									}
									searching = true;
								}
								else
								{
									ddx = x - targetx;
									ddy = y - targety;
									distsq = (ddx * ddx + ddy * ddy);
									// searching is only cleared within 32 px, but the act returns
									// to 0 on the next decision tick either way. If searching is
									// still set, case 0 then steers for the stored target with no
									// gem attached.
									if (distsq < 32*32)
									{
										searching = false; // resume previous agenda
									}
									act = 0; // for now
								}
								break;
						}
					}

					// Each frame rot steps by the speed in rotdir's direction, and rotdir moves
					// one toward 0. So |rotdir| is the number of frames spent turning.
					if (rotdir != 0)
					{
						rot += (int)(Math.Sign(rotdir) * speed_enemy_barriermaker);
						rotdir -= Math.Sign(rotdir);
					}

					if (searching == true)
					{
						// While searching, a roll over 80 re-aims at the target.
						if (BraroVia.Rand(100) > 80)
						{
							rotdir = TurnToFace(x, y, dx, dy, targetx, targety);
						}
					}

					// Thrust is added along rot, then the velocity is capped at
					// speed_enemy_barriermaker. Example: (3,4) has length 5, so with a cap of 2 it
					// becomes (1.2,1.6).
					dx += BraroVia.Cos(rot) * speed_enemy_barriermaker;
					dy += BraroVia.Sin(rot) * speed_enemy_barriermaker;
					ll = (float)Math.Sqrt(dx * dx + dy * dy);
					if (ll > speed_enemy_barriermaker)
					{
						dx = dx / ll * speed_enemy_barriermaker;
						dy = dy / ll * speed_enemy_barriermaker;
					}
					x += dx;
					y += dy;

					// A trail puff is left every other frame, six steps behind.
					if (r % 2 == 0)
					{
						trail.Create(x - dx * 6, y - dy * 6, 180, 180, 40, 0, 0);
					}
				}
				else
				{
					// While frozen it only counts down, but the edge and player checks below still
					// run.
					frozen--;
				}


				// Bouncing within 8 px of an edge also turns the heading by 90 so the maker does
				// not hug the wall.
				if (x < 8)
				{
					dx = Math.Abs(dx);
					x += dx;
					rot += 90;
				}
				else if (x > PLAYFIELDW - 8)
				{
					dx = -Math.Abs(dx);
					x += dx;
					rot += 90;
				}
				if (y < 8)
				{
					dy = Math.Abs(dy);
					y += dy;
					rot += 90;
				}
				else if (y > PLAYFIELDH - 8)
				{
					dy = -Math.Abs(dy);
					y += dy;
					rot += 90;
				}

				float dx2, dy2, distsq2;

				// Check for player hit
				dx2 = this.x - px;
				dy2 = this.y - py;
				distsq2 = (dx2 * dx2 + dy2 * dy2);
				// killer marks this enemy while KillPlayer runs. The maker is removed only if
				// KillPlayer returns true; otherwise the flag is cleared.
				if (distsq2 < 24 * 24)
				{
					killer = true;
					pd = null;
					gm = null;
					if (KillPlayer() == true)
					{
						enemy_barriermaker_list.Remove(this);
					}
					else
					{
						killer = false;
					}
				}

			}
			public void Kill()
			{
				Kill(true, 0);
			}
			public void Kill(bool points)
			{
				Kill(points, 0);
			}
			/// <summary>
			/// Nothing happens when points is false. A non-zero force takes 21 at once, which is
			/// enough to destroy a full-strength maker.
			/// </summary>
			public void Kill(bool points, int force)
			{
				if (points)
				{
					strength--;
					if (force != 0)
					{
						strength -= 20;
					}
					if (strength <= 0)
					{
						pd = null;
						gm = null;
						score.IncScore(x, y, POINTS_BARRIERMAKER);

						float pan = (x - px) / PLAYFIELDW;
						float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
						PlaySound2(bm_killed_snd, 1, pan, vol);

						for (int d = 0; d <= 31; d++)
						{
							part.Create(x, y, BMSPARK, 240, 180, 64);
						}
						enemy_barriermaker_list.Remove(this);
					}
					else
					{
						// The hit sound pitch rises with the remaining strength: 3 gives about
						// 1.17 and 1 gives about 1.06.
						float freq = 1 + (float)(strength) / 18;
						float pan = (x - px) / PLAYFIELDW;
						float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
						PlaySound2(bm_hit_snd, freq, pan, vol);

						for (int d = 0; d <= 7; d++)
						{
							part.Create(x, y, BMSPARK, 240, 100, 10);
						}
					}
				}
			}

			public void Draw()
			{
				// The sprite faces along the velocity, with 270 added to align the image.
				int rr = (int)BraroVia.ATan2(dy, dx) + 270;
				Graphics.SetOrigin(0, 0);
				if (move > 0)
				{
					// The maker grows in during the spawn delay: move 5 draws at scale 0.5.
					float sc = 1 - (float)(move) / 10;
					Graphics.SetScale(sc, sc);
				}
				else
				{
					Graphics.SetScale(1, 1);
				}
				Graphics.SetAlpha(1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE);
				Graphics.SetRotation(rr);

				Graphics.SetColor(255, 255, 255);
				Graphics.SetBlend(Graphics.BlendModes.Additive);
				if (strength > 0)
				{
					// The stripe frame is 4 - strength: frame 0 at full strength and frame 3 with
					// one hit left.
					Graphics.DrawImage(ref yellowjacket_stripes_imgs, virtualCameraPos(x - gxoff, y - gyoff), 4 - strength);
				}
				Graphics.DrawImage(ref yellowjacket_img, virtualCameraPos(x - gxoff, y - gyoff));
				// The wing frame runs 3,2,1,0,1,2 as r advances.
				int fr = (int)Math.Abs(r % 6 - 3);
				Graphics.SetAlpha(0.5f * (1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE));
				Graphics.DrawImage(ref wings_imgs, virtualCameraPos(x - gxoff, y - gyoff), fr);

				Graphics.SetRotation(0);
			}
		}
		/// <summary>
		/// Atoms placed 100 px from the hub at multiples of 60, each steering toward its slot 240
		/// px out on a shared rotating ring. The atom holding hasforce fires atomic forces at
		/// another atom.
		/// </summary>
		public class enemy_bigatom
		{
			public float x, y, dx, dy, r;
			public bool killer = false;
			public int move;
			public int strength;
			/// <summary>
			/// The angle of the whole ring, shared by all atoms and kept in [0,360).
			/// </summary>
			public static float moleculerot;
			public static int numatoms;
			/// <summary>
			/// This atom's slot angle on the ring; Redistribute shifts it when an atom leaves.
			/// </summary>
			public float ray;
			public bool hasforce;
			/// <summary>
			/// Recomputed by every Update from gcount, so the ring colour steps through 6 values,
			/// changing every 8 frames.
			/// </summary>
			public static int col;
			/// <summary>
			/// Remaining calls to Toward that use the slow, clamped approach.
			/// </summary>
			public static int scatter = 0;
			public static int state;
			public int frozen;
			public static int rainbowawarded = 0;

			public static void RotateAtoms(float rt)
			{
				moleculerot = (moleculerot + rt) % 360;
			}
			/// <summary>
			/// Ray index 0 gets the force. The atom starts drifting at a right angle to its ray at
			/// half speed, with 36 hits and a 30-frame spawn delay. Each call resets the shared
			/// ring rotation and state.
			/// </summary>
			public static enemy_bigatom Create(float rayIndex)	// ray
			{
				enemy_bigatom i = new enemy_bigatom();

				i.x = hub.x + BraroVia.Cos(rayIndex * 60) * 100;
				i.y = hub.y + BraroVia.Sin(rayIndex * 60) * 100;
				i.r = rayIndex * 60;
				i.ray = i.r;
				i.hasforce = false;

				if (rayIndex == 0)
				{
					i.hasforce = true;
				}
				i.strength = 36;
				i.dx = BraroVia.Cos(rayIndex * 60 + 90) * speed_enemy_bigatom/2;
				i.dy = BraroVia.Sin(rayIndex * 60 + 90) * speed_enemy_bigatom/2;
				i.move = 30;
				state = 0;

				numatoms++;

				enemy_bigatom_list.AddLast(i);
				moleculerot = 0;

				return i;
			}
			public void Update()
			{

				
				float aura = 1;

				if (move > 0)
				{
					move--;
					return;
				}

				float ll;
				bool gonealready = false;

				// Every updating atom increments the shared counter, so it grows by the atom count
				// each frame.
				state++;
				col = (gcount / 8) % 6;

				// Frozen atoms spin at half rate but keep drifting. aura ramps from 0 to 1 as
				// frozen counts down (60 gives 0, 30 gives 0.5); it scales the speed cap and
				// blocks firing until it reaches 1.
				if (frozen == 0)
				{
					r += 2;
					x += dx;
					y += dy;
				}
				else
				{
					frozen--;
					r++;
					x += dx;
					y += dy;
					aura = 1 - (float)(frozen) / 60;
				}
				// bouncy edges

				if (x < 90)
				{
					dx = Math.Abs(dx);
					x += dx;
				}
				else if (x > PLAYFIELDW - 90)
				{
					dx = -Math.Abs(dx);
					x += dx;
				}
				if (y < 90)
				{
					dy = Math.Abs(dy);
					y += dy;
				}
				else if (y > PLAYFIELDH - 90)
				{
					dy = -Math.Abs(dy);
					y += dy;
				}

				// Pulls the atom toward its slot on the rotating ring, 240 px from the hub.
				Toward(
					hub.x + BraroVia.Cos(moleculerot + ray) * 240,
					hub.y + BraroVia.Sin(moleculerot + ray) * 240
				);

				// bounce off other atoms, similar to the flags

				float dd, ddx, ddy;
				foreach (enemy_bigatom nu in enemy_bigatom_list)
				{
					if (nu != this)
					{
						ddx = nu.x - x;
						ddy = nu.y - y;
						dd = ((ddx * ddx + ddy * ddy));
						// 8192 is about 90.5 px squared. Each nearby atom pushes 1 unit per axis
						// away from itself.
						if (dd < 8192)
						{
							dx -= Math.Sign(ddx);
							dy -= Math.Sign(ddy);
						}
					}
				}

				// speed check

				ll = (float)Math.Sqrt(dx * dx + dy * dy);
				if (ll > speed_enemy_bigatom * aura)
				{
					dx = dx / ll * speed_enemy_bigatom * aura;
					dy = dy / ll * speed_enemy_bigatom * aura;
				}

				// force

				if ((numatoms > 1) && (hasforce == true) && (aura >= 1))
				{
					// A new volley only starts when no force is in flight. Counting down from a
					// random position finds a target; if the count lands on this atom, the next
					// atom in the list is taken. Four forces leave, with offsets 0, 8, 16 and 24.
					if (enemy_atomic_force.inFlight == 0)
					{
						int strike = BraroVia.Rand(1, numatoms);
						foreach (enemy_bigatom to in enemy_bigatom_list)
						{
							strike--;
							if ((strike <= 0) && (to != this))
							{
								for (int w = 0; w <= 3; w++)
								{
									enemy_atomic_force.Create(x, y, w * 8, 1, this, to);
								}
								break;
							}
						}
					}
				}

				// Check for player hit
				ddx = this.x - px;
				ddy = this.y - py;
				float dist = (ddx * ddx + ddy * ddy);
				// The hit radius is the root of 90² + 16², about 91.4 px.
				if (dist < 90 * 90 + 16 * 16)
				{
					killer = true;
					if (KillPlayer() == false)
					{
						killer = false;
					}
					else
					{
						gonealready = true; // for killed, ray atoms touching player but not dying
					}
				}

				// An atom that killed the player leaves the ring, and the others close the gap.
				if (gonealready == true)
				{
					enemy_bigatom_list.Remove(this);
					Redistribute();
				}
			}
			/// <summary>
			/// Normally the atom moves 1/12 of the gap each call, so a 120 px gap gives a 10 px
			/// step. During scatter, each axis of the gap is clamped to 12, so the step is at most
			/// 1 px per axis. scatter is shared, so each atom's call uses one unit of it.
			/// </summary>
			public void Toward(float xx, float yy)
			{
				float[] delta = { 0, 0 };
				float length;
				delta[0] = xx - x;
				delta[1] = yy - y;
				length = (float)Math.Sqrt(delta[0] * delta[0] + delta[1] * delta[1]);

				if (length > 0)
				{
					if (scatter == 0)
					{
						x += delta[0] / 12;
						y += delta[1] / 12;
					}
					else
					{
						scatter--;
						if (Math.Abs(delta[0]) > 12)
						{
							delta[0] = 12 * Math.Sign(delta[0]);
						}
						if (Math.Abs(delta[1]) > 12)
						{
							delta[1] = 12 * Math.Sign(delta[1]);
						}
						x += delta[0] / 12;
						y += delta[1] / 12;
					}
				}
			}
			public void Kill()
			{
				Kill(true);
			}
			/// <summary>
			/// With points, each hit costs 1, and death happens only when strength reaches exactly
			/// 0. Without points, strength drops by 64 silently. Redistribute runs while this atom
			/// is still listed, and its own entry is skipped by the nu != this checks.
			/// </summary>
			public void Kill(bool points)
			{
				if (points)
				{
					strength--;
					if (strength == 0)
					{
						score.IncScore(x, y, POINTS_BIGATOM);

						float pan = (x - px) / PLAYFIELDW;
						float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
						PlaySound2(bigatom_killed_snd, 1, pan, vol);
					
						for (int j = 0; j <= 2; j++)
						{
							enemy_quark.Create(x, y, 2, 1);
						}

						Redistribute();

						// numatoms is already reduced here. An odd number remaining drops a
						// power-up from 4 upward; rolling 6 marks the rainbow as given, and the
						// last atom forces 6 if it was never given. An even number remaining drops
						// one from 10 upward.
						switch (numatoms)
						{
							case 1:
							case 3:
							case 5:
								int bonus = BraroVia.Rand(4, 7);
								if (bonus == 6)
								{
									rainbowawarded = 1;
								}
								if (numatoms == 1 && rainbowawarded == 0)
								{
									bonus = 6;
								}
								powerup.Create(x, y, bonus, 2);
								break;
							case 0:
							case 2:
							case 4:
								powerup.Create(x, y, BraroVia.Rand(10, 12), 2);
								break;
						}

						for (int j = 0; j <= 31; j++)
						{
							int rr, gg, bb;
							SetRGB(col, out rr, out gg, out bb);
							// The 32 sparks fan out 24 apart, starting at the atom's spin angle.
							part.Create(x, y, BATOMSPARK, rr, gg, bb, j * 24 + this.r);
						}
					}
					else
					{

						float pan = (x - px) / PLAYFIELDW;
						float vol = (1 - Math.Abs(pan / 10)) * (1 - Math.Abs(y - py) / PLAYFIELDH / 10);
						PlaySound2(bigatom_hit_snd, 1, pan, vol);

						for (int j = 0; j <= 15; j++)
						{
							int rr, gg, bb;
							SetRGB(gcount / 8 % 6, out rr, out gg, out bb);
							part.Create(x, y, BATOMSPARK, rr, gg, bb, j * 24 + this.r);
						}
					}
				}
				else
				{
					strength -= 64;
				}
				if (strength <= 0)
				{
					enemy_bigatom_list.Remove(this);
				}
			}
			/// <summary>
			/// Each remaining atom moves toward the freed slot by an amount that makes the spacing
			/// even again. Example, 6 to 5 with the removed atom at 0: 60→36, 120→108, 240→252,
			/// 300→324 and 180 stays, giving 72 spacing. From 5 to 4, the same rule turns 72
			/// spacing into 90.
			/// </summary>
			public void Redistribute()
			{
				int newr = 0;
				numatoms--;
				if (numatoms > 1)
				{
					int restoredforce = 0;
					int dr;
					foreach (enemy_bigatom nu in enemy_bigatom_list)
					{
						if (nu != this)
						{
							// dr is brought into (-180,180) so the shortest way round decides the
							// direction. The atom directly opposite (|dr| 180) is already in
							// place.
							dr = (int)(ray - nu.ray);
							if (Math.Abs(dr) != 180)
							{
								if (dr >= 180)
								{
									dr = -(360 - dr);
								}
								else
								{
									if (dr <= -180)
									{
										dr = dr + 360;
									}
								}

								switch (numatoms)
								{
									case 5:
										newr = 12;
										if (Math.Abs(dr) == 60)
										{
											newr = 24; // one might be sibling, has to be in posn 0
										}
										break;
									case 4:
										newr = 9;
										if (Math.Abs(dr) == 72)
										{
											newr = 27; // one might be sibling, has to be in posn 0
										}
										break;
									case 3:
										newr = 30;
										break;
									case 2:
										newr = 30;
										break;
								}
								// Adding 720 before the modulo keeps the result in [0,360).
								nu.ray = (nu.ray + Math.Sign(dr) * newr + 360 * 2) % 360;
							}
							if (nu.hasforce == true)
							{
								restoredforce = 1;
							}
						}
					}
					// If no remaining atom holds the force, the first one with strength left takes
					// it.
					if (restoredforce == 0)
					{
						foreach (enemy_bigatom nu in enemy_bigatom_list)
						{
							if (nu != this)
							{
								if (nu.strength > 0)
								{
									nu.hasforce = true;
									break;
								}
							}
						}
					}
				}
			}
			/// <summary>
			/// Leaves exactly one holder, the first listed atom with strength left, but only when
			/// at least two atoms exist.
			/// </summary>
			public static void AssignForce()
			{
				if (enemy_bigatom_list.Count > 1)
				{
					foreach (enemy_bigatom nu in enemy_bigatom_list)
					{
						nu.hasforce = false;
					}
					foreach (enemy_bigatom nu in enemy_bigatom_list)
					{
						if (nu.strength > 0)
						{
							nu.hasforce = true;
							break;
						}
					}
				}
			}
			public void DrawOval()
			{
				int rr, gg, bb;
				SetRGB(Atomhex.hub.col, out rr, out gg, out bb);

				// A lightened hub colour: half of each channel plus 120.
				Graphics.SetColor((byte)(rr/2 + 120), (byte)(gg/2 + 120), (byte)(bb/2 + 120));
				Graphics.SetOrigin(0, 0);
				Graphics.SetBlend(Graphics.BlendModes.Additive);
				float sc;
				if (move > 0)
				{
					// Grows in over the spawn delay: move 30 gives scale 0.5.
					sc = 1 - (float)(move) / 60;
				}
				else
				{
					sc = 1;
				}

				// The position is shifted by the scaled radius so the 128 px circle is centred on
				// the atom.
				Vector2 p = virtualCameraPos(x - gxoff - sc * 64, y - gyoff - sc * 64);
				Graphics.SetAlpha(0.5f);

				Graphics.SetScale(1, 1);
				Graphics.DrawOval(p.X, p.Y, 128 * sc, 128 * sc, true, 0, 24); 
			}
			public void DrawQuarks()
			{
				int rr, gg, bb;
				SetRGB(Atomhex.hub.col, out rr, out gg, out bb);

				Graphics.SetColor((byte)(rr/2+64), (byte)(gg/2+64), (byte)(bb/2+64));
				Graphics.SetOrigin(0, 0);
				Graphics.SetBlend(Graphics.BlendModes.Additive);
				float sc;
				if (move > 0)
				{
					sc = 1 - (float)(move) / 60;
				}
				else
				{
					sc = 1;
				}

				Graphics.SetAlpha(0.5f * (1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE));
				Graphics.SetScale(sc, sc);

				// Three quarks orbit 32 px out at angles 64 apart, each sprite spinning four times
				// as fast as r.
				for (int i = 0; i <= 2; i++)
				{
					Graphics.SetRotation(r * 4 + i * 360 / 3);
					Graphics.DrawImage(ref quark_img, virtualCameraPos(x - gxoff + BraroVia.Cos(r + i * 64) * 32 * sc, y - gyoff + BraroVia.Sin(r + i * 64) * 32 * sc));
				}

				Graphics.SetRotation(0);
				Graphics.SetScale(1, 1);
				Graphics.SetAlpha(1 - megafreeze / ENEMYMEGAFREEZE_TIMING_PERFADE);
			}
		}		
	}
}
