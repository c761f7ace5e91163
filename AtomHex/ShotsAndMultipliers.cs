/*
 * Runs the per-frame game objects for floating score text, the score multiplier, player shots and
 * the lightning bomb, all kept in shared static linked lists (score_list, multiplier_list,
 * shot_list, lightning_list) that each update pass walks and prunes. Score popups and multipliers
 * count their life down once per update and drop out at zero; the multiplier pass also rebuilds
 * the product shown on screen and awards multiplier achievements. Each shot moves in two half
 * steps per update, tests itself against the enemy lists by squared distance, and removes itself
 * on a hit or at a wall, or splits into two children. LightningBomb kills enemies near the player
 * at px/py and sets bombdazzle, and later draw calls run BombEffects until that counter reaches
 * zero and the bolts are cleared.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GarveNo;
using Microsoft.Xna.Framework.Audio;

namespace AtomHex {
	public partial class Atomhex : Game
	{
		public partial class score {
			public int x;
			public int y;
			public string s;
			public int life;
			public float w;
			
			static long mlOldbestscore;
			static int tim;
			static string msSc;
			static string msRank;
			static int miHs;
			static string msPlaytime;
			static int miGmt;
			static string msSettings;
			static string msClockt;
			static string msStr1;
			static string msStr2;
			static string msStr3;
			static int miLstr1;
			static int miLstr2;
			static int miLstr3;
			static string msAchs;
			static string msAchstot;
			static int miLachstot;
			static int miAw;
			static int miLachs;
			static float mfPnamew;
			static string msPersonalbest;
			static int miPersonalbestw;
		
			static int miCnt;
			
			public static void Create(string s, float x, float y) {
				Create(s, x, y, 0);
			}
			/// <summary>
			/// life is counted in update calls, so l raises it in steps of 20 (l = 2 gives 80). w
			/// is half the string length from integer division ("12345" gives 2), and DrawPoints
			/// uses it to centre the text.
			/// </summary>
			public static void Create(string s, float x, float y, int l) {
				score ns = new score();
				ns.w = s.Length/2;
				ns.x = (int)x;
				ns.y = (int)y;
				ns.s = s;
				ns.life = 40+l*20;
				score_list.AddLast(ns);
			}
			/// <summary>
			/// The next node is saved before any removal, so removing the current node does not cut
			/// the walk short.
			/// </summary>
			public static void UpdatePoints() {
				LinkedListNode<score> zn;
				for (LinkedListNode<score> z = score_list.First; z != null; z = zn) {
					zn = z.Next;
					z.Value.life--;
					if (z.Value.life <= 0) {
						score_list.Remove(z);
					}
				}
			}
			/// <summary>
			/// ss runs from about 2.67 for a fresh popup (life 40) down to 1 as it ages, so the
			/// text shrinks, fades from alpha 0.67 toward 0.25 and moves toward smaller y as -25 +
			/// ss*16 falls.
			/// </summary>
			public static void DrawPoints() {
				Graphics.SetBlend(Graphics.BlendModes.Multiply);
				Graphics.SetScale(1f, 1f);
				Graphics.SetAlpha(1f);
				foreach(score o in score_list) {
					float ss = 1 + o.life / 24.0f;
					float tw = o.w * ss;
					Graphics.SetAlpha(ss / 4);
					Graphics.SetColor((byte)gcol, (byte)bcol, (byte)rcol);
					// Subtracting tw, the half width scaled by ss, keeps the text roughly centred
					// on its x.
					DrawString(ref o.s, o.x - gxoff - tw, o.y - gyoff - 25.0f + ss * 16, ss);
				}
				Graphics.SetAlpha(1f);
			}
			/// <summary>
			/// Both limits come from the table column for startingdifficulty: row 0 is taken as the
			/// high score and row 3 as the lowest listed score, and both text flags are marked
			/// dirty with their strings set back to "0".
			/// </summary>
			public static void ResetScore() {
				lowesthiscore = scores_long[3,startingdifficulty];
				hiscore = scores_long[0,startingdifficulty];
				pscore = 0;
				scoredirtyflag = 1;
				scorestring = "0";
				hiscoredirtyflag = 1;
				hiscorestring = "0";
			}
			/// <summary>
			/// Forwards to the four-argument overload with the final flag set to true.
			/// </summary>
			public static void IncScore(float x, float y, int amt) {
				IncScore(x, y, amt, true);
			}
		}
		
		/// <summary>
		/// Each entry adds a factor to the score multiplier, and the factors of all live entries
		/// are multiplied into totalval.
		/// </summary>
		public class multiplier {
			public int val;
			public int life;
			public int rate;
			public static int totalval;
			/// <summary>
			/// The first decay comes after l+46 updates, then val drops by one every rate+1
			/// updates. Example: v = 3, l = 10 starts with life 55, drops to 2 on update 56, then
			/// reaches 1 and is removed 11 updates later.
			/// </summary>
			public static void Create(int v, int l) {
				multiplier nm = new multiplier();
				nm.val = v;
				nm.life = l+40+5;
				nm.rate = l;
				multiplier_list.AddLast(nm);
			}
			/// <summary>
			/// i starts at 1, the neutral product, so an empty list gives totalval 1.
			/// </summary>
			public static void UpdateMultipliers() {
				int i = 1;
				LinkedListNode<multiplier> zn;
				for (LinkedListNode<multiplier> z = multiplier_list.First; z != null; z = zn) {
					zn = z.Next;
					multiplier m = z.Value;
					m.life--;
					if (m.life < 0) {
						m.val--;
						// An entry that decays to 1 or below is removed rather than kept, because
						// a factor of 1 would add nothing.
						if (m.val <= 1) {
							multiplier_list.Remove(m);
						} else {
							m.life = m.rate;
							// Multiplying stops once i reaches 10000, and this also keeps the int
							// from growing without bound. One step can still overshoot (5000 * 3 =
							// 15000), which the clamp below corrects.
							if (i < 10000)
								i *= m.val;
						}
					} else {
						if (i < 10000)
							i *= m.val;
					}
				}
				if (i > 10000)
					i = 10000;
				totalval = i;
				// The checks are nested, so reaching a higher tier also awards every lower one.
				// They run on each update while the product holds, so Achieve is called again and
				// again. Only a product clamped to exactly 10000 earns ACH_10000X.
				if (i > 10) {
					ach_type.Achieve(ACH_10X);
					if (i > 100) {
						ach_type.Achieve(ACH_100X);
						if (i > 500) {
							ach_type.Achieve(ACH_500X);
							if (i > 1000) {
								ach_type.Achieve(ACH_1000X);
								if (i > 5000) {
									ach_type.Achieve(ACH_5000X);
									if (i == 10000) {
										ach_type.Achieve(ACH_10000X);
									}
								}
							}
						}
					}
				}
			}
			public static void Draw() {
				// A product of 1 means no bonus, so nothing is drawn.
				if (totalval > 1) {
					string s = totalval + "X";
					FontText(ref s, (SCREENW/2) - (PLAYFIELDW / 2) + 20 + 72, SCREENH - 40 - windoffset - 32);
				}
			}
			/// <summary>
			/// Sets totalval to 1 at once instead of waiting for the next UpdateMultipliers pass.
			/// </summary>
			public static void Reset() {
				multiplier_list.Clear();
				totalval = 1;
			}
		}
		public class shot {
			/// <summary>
			/// Each Range is compared against a squared distance, so it is a squared radius. For
			/// example, gem_Range 265 means a hit within about 16.3 units.
			/// </summary>
			private const int enemy_bigatom_Range = 4105;

			private const int enemy_quark_Range = 1033;

			private const int hub_Range = 3145;

			private const int gem_Range = 265;

			private const int enemy_hex_Range = 333;

			private const int enemy_spinaker_Range = 409;

			private const int enemy_exploder_Range = 333;

			private const int enemy_pod_Range = 333;

			private const int enemy_divider_Range = 109;

			private const int enemy_debris_Range = 178;

			private const int enemy_orbiter_Range = 409;

			private const int petal_Range = 225;

			private const int enemy_atom_Range = 153;

			private const int le_Range = 109;

			private const int enemy_barriermaker_Range = 333;

			private const int enemy_chaser_Range = 585;

			private const int enemy_freeze_Range = 265;
			/// <summary>
			/// Colour index given to new shots when Create is called with col -1.
			/// </summary>
			public static int shotcol;

			/// <summary>
			/// Starts at a random value and goes up by one each Update. For rainbow shots (scol 6),
			/// rnb / 4 % 6 moves to the next of six colours every 4 updates.
			/// </summary>
			public int rnb;
			
			public static int rbcol;
			
			public float x;
			public float y;
			public float dx;
			public float dy;
			public float sp;
			public int scol;
			/// <summary>
			/// Generation count for splitting. Children inherit the count of the split that made
			/// them, and a shot splits only while the new count stays below 4.
			/// </summary>
			public int splitcount;
			/// <summary>
			/// Set to -1000 when splitting is off at creation, so if shot_split is turned on later,
			/// this shot waits about 1010 updates before its first split.
			/// </summary>
			public int splittimer;
			
			public static void Create(float x, float y, float xd, float yd, float sp) {
				Create(x,y,xd,yd,sp,0,-1);
			}
			public static void Create(float x, float y, float xd, float yd, float sp, int split) {
				Create(x,y,xd,yd,sp,split,-1);
			}
			public static void Create(float x, float y, float xd, float yd, float sp, int split, int col) {
				// Past 500 live shots, the request is dropped without any notice.
				if(shot_list.Count < 500) {	
					shot ns = new shot();
					ns.x = x;
					ns.y = y;
					ns.sp = sp;
					ns.dx = xd;
					ns.dy = yd;
					ns.rnb = BraroVia.Rand(360);
					if(col == -1) {
						ns.scol = shotcol;
					} else {
						ns.scol = col;
					}
					// Rainbow mode overrides both the col argument and shotcol.
					if (rainbowshots > 0) {
						ns.scol = 6;
					}
					ns.splitcount = split;
					if(shot_split) {
						ns.splittimer = 0;
					} else {
						ns.splittimer = -1000;
					}
					shot_list.AddLast(ns);
				}
			}
			public void Update() {
				bool collision = false;
				rnb++;
				// Two half steps per update mean collisions are tested at half the travel
				// distance, so fast shots are less likely to skip past small targets.
				for(int i = 0; i <= 1; i++) {
					x += dx/2f;
					y += dy/2f;
					if (x < 0 || x > PLAYFIELDW-1) {
						// On leaving the field the shot is pushed back by a whole velocity step,
						// which is where the wall sparks appear.
						x -= dx;
						collision = true;
					}
					if (y < 0 || y > PLAYFIELDH-1) {
						y -= dy;
						collision = true;
					}
					// After a wall hit, enemy tests are skipped for this step.
					if (!collision)
						collision = CheckCollisions();
					float len = (float)Math.Sqrt(dx * dx + dy * dy);
					// Sets a minimum speed of sp/2. Example: sp = 10 with (0, 2) becomes (0, 5),
					// while (3, 4) already has length 5 and is left alone. A zero vector is left
					// as is to avoid dividing by zero.
					if (len < sp/2f && len > 0) {
						dx = dx / len * sp/2f;
						dy = dy / len * sp/2f;
					}
					if (collision) {
						int col = scol;
						// Rainbow shots pick their spark colour from the same rnb cycle used when
						// drawing.
						if (scol == 6) {
							col = rnb / 4 % 6;
						}
						int rr;
						int rg;
						int rb;
						switch (col) {
							case 0:
								rr = 255; rg = 32; rb = 32;
							break;
							case 2:
								rr = 32; rg = 255; rb = 32;
							break;
							case 4:
								rr = 32; rg = 32; rb = 255;
							break;
							case 1:
								rr = 255; rg = 255; rb = 32;
							break;
							case 5:
								rr = 255; rg = 32; rb = 255;
							break;
							case 3:
								rr = 32; rg = 255; rb = 255;
							break;
							default:
								rr = 255; rg = 255; rb = 255;
							break;
						}
						for (int j = 0; j <= 2; j++) {
							part.Create(x, y, shotSPARK, rr, rg, rb);
						}
						shot_list.Remove(this);
						// shotpx is the shot's horizontal offset from the player as a fraction of
						// the field width and serves as the pan. Each axis lowers the volume by at
						// most a tenth, so a shot a full field width away plays at about 0.9.
						float shotpx = (x-px)/PLAYFIELDW;
						float vol = (1f - Math.Abs(shotpx) / 10f) * (1f - Math.Abs(y - py) / PLAYFIELDH/10f);
						PlaySound2(shot_hit_wall_snd, 1f, shotpx, vol);
						// Leaving the loop skips the second half step, because the shot is already
						// gone.
						break;
					}
				}
				// Splitting runs only for a shot that survived this update.
				if (!collision) {
					if (shot_split) {
						splittimer++;
						// The timer resets after reaching 10, so a shot splits every 10 updates.
						if(splittimer > 9) {
							splittimer = 0;
							splitcount++;
							if(splitcount < 4) {
								float newshotdx = dx;
								float newshotdy = dy;
								// The two children are turned by +/-(8 - splitcount*1.75), cut to
								// an int: 6 for the first split, 4 for the second and 2 for the
								// third. One shot can therefore become at most 8, within the 500
								// cap.
								TFormR(0f, 0f, (int)(8f - splitcount * 1.75f), ref newshotdx, ref newshotdy);
								Create(x, y, newshotdx, newshotdy, sp, splitcount, scol);
								newshotdx = dx;
								newshotdy = dy;
								TFormR(0f, 0f, (int)(-8f + splitcount * 1.75f), ref newshotdx, ref newshotdy);
								Create(x, y, newshotdx, newshotdy, sp, splitcount, scol);
								// The parent is replaced by its two children. Once the count
								// reaches 4 it stops splitting but keeps flying.
								shot_list.Remove(this);
							}
						}
					}
				}
			}
			/// <summary>
			/// The first target found within range is hit and true is returned, so one shot affects
			/// at most one object. The list order sets the priority.
			/// </summary>
			public bool CheckCollisions() {
				float distx;
				float disty;
				float sqr;
				int petalIndex;
				float petalx;
				float petaly;
				// Subatomic mode checks only big atoms, quarks, the hub and gems, then returns
				// false.
				if(subatomic) {
					foreach(enemy_bigatom b in enemy_bigatom_list) {
						distx = this.x - b.x;
						disty = this.y - b.y;
						sqr = distx * distx + disty * disty;
						if (sqr < enemy_bigatom_Range) {
							b.Kill(true);
							return true;
						}
					}
					foreach(enemy_quark b in enemy_quark_list) {
						distx = this.x - b.x;
						disty = this.y - b.y;
						sqr = distx * distx + disty * disty;
						if (sqr < enemy_quark_Range) {
							b.Kill(true, scol, -dx * 5, -dy * 5);
							return true;
						}
					}
					distx = this.x - hub.x;
					disty = this.y - hub.y;
					sqr = distx * distx + disty * disty;
					if (sqr < hub_Range) {
						// The hub is pushed along the shot's travel, while several enemy kills
						// below get the reversed velocity.
						hub.Hit(dx * 4, dy * 4);
						return true;
					}
					// Subatomic gems count only while the hub is creating gems and only when not
					// hidden.
					if (hub.creatinggems > 0) {
						foreach(gem b in gem_list) {
							distx = this.x - b.x;
							disty = this.y - b.y;
							sqr = distx * distx + disty * disty;
							if (sqr < gem_Range) {
								if (b.hidden == 0) {
									b.Hit(dx, dy, scol);
									return true;
								}
							}
						}
					}
				return false;
				}
				foreach (enemy_hex b in enemy_hex_list) {
						distx = this.x - b.x;
						disty = this.y - b.y;
						sqr = distx * distx + disty * disty;
						// The radius grows with the hex's atom count: num_atoms = 5 adds 25 to the
						// squared range.
						if (sqr < enemy_hex_Range + (b.num_atoms*b.num_atoms)) {
							b.Kill(true, scol);
							return true;
						}
				}
				foreach(enemy_spinaker b in enemy_spinaker_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					// Larger spinakers get a smaller squared range, 20 less per unit of sz.
					if (sqr < enemy_spinaker_Range-(b.sz*20)) {
						b.Kill();
						return true;
					}
				}
				foreach(enemy_exploder b in enemy_exploder_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_exploder_Range) {
						b.Kill();
						return true;
					}
				}
				foreach(enemy_pod b in enemy_pod_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_pod_Range) {
						b.Kill(true, -dx * 4, -dy * 4);
						return true;
					}
				}
				foreach(enemy_divider b in enemy_divider_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_divider_Range) {
						b.Kill();
						return true;
					}
				}
				foreach(enemy_debris b in enemy_debris_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_debris_Range) {
						b.Kill();
						return true;
					}
				}
				foreach(enemy_orbiter b in enemy_orbiter_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					// The wide orbiter range is only a first filter. A hit also needs the shot to
					// be near a present petal (petal[i] == 1).
					if (sqr < enemy_orbiter_Range) {
						for (petalIndex = 0; petalIndex <= 3; petalIndex++) {
							if (b.petal[petalIndex] == 1) {
								petalx = 0;
								petaly = 0;
								switch (petalIndex) {
									case 0:
										petaly = 16;
									break;
									case 1:
										petalx = -16;
									break;
									case 2:
										petaly = -16;
									break;
									case 3:
										petalx = 16;
									break;
								}
								// Adding the offset to the shot is the same as testing a petal
								// centred at the orbiter minus that offset. For example, petal 0
								// sits 16 units toward smaller y.
								distx = this.x + petalx - b.x;
								disty = this.y + petaly - b.y;
								sqr = distx * distx + disty * disty;
								if (sqr < petal_Range) {
									b.Kill(true, 0, petalIndex);
									return true;
								}
							}
						}
					}
				}
				foreach(enemy_atom b in enemy_atom_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_atom_Range) {
						b.Kill();
						return true;
					}
				}
				foreach(le b in le_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < le_Range) {
						b.Kill(true, -dx * 5, -dy * 5);
						return true;
					}
				}
				foreach (enemy_barriermaker b in enemy_barriermaker_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_barriermaker_Range) {
						b.Kill();
						return true;
					}
				}
				foreach (enemy_chaser b in enemy_chaser_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_chaser_Range) {
						b.Kill();
						return true;
					}
				}
				// In normal mode the gem test has no hidden or creatinggems condition.
				foreach(gem b in gem_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < gem_Range) {
						b.Hit(dx, dy, scol);
						return true;
					}
				}
				foreach(enemy_freeze b in enemy_freeze_list) {
					distx = this.x - b.x;
					disty = this.y - b.y;
					sqr = distx * distx + disty * disty;
					if (sqr < enemy_freeze_Range) {
						// The freeze enemy gets the shot's unit direction.
						float len = (float)Math.Sqrt(dx * dx + dy * dy);
						b.Kill(dx/len, dy/len);
						return true;
					}
				}
				return false;
			}
			public static void DrawAllshots() {
				Graphics.SetOrigin(0,0);
				Graphics.SetScale(1,1);
				Graphics.SetBlend(Graphics.BlendModes.Multiply);
				Graphics.SetAlpha(1f);
				foreach(shot s in shot_list) {
					// Frozen enemies outside subatomic mode turn ordinary shots white, but the
					// rainbow check after it still wins.
					int col = s.scol;
					if (enemy_frozen > 0 && !subatomic)
						col = SHOT_WHITE;
					if (s.scol == 6) {
						col = (s.rnb / 4) % 6;
					}
					SetToCol(col);
					// 90 is added to the heading from ATan2 to line shot_img up with the direction
					// of travel.
					float angle = BraroVia.ATan2(s.dy, s.dx) + 90;
					Graphics.SetRotation(angle);
					Graphics.DrawImage(ref shot_img, virtualCameraPos(s.x-gxoff, s.y-gyoff));
				}
				// Alpha and rotation are reset so that later draws are not tilted.
				Graphics.SetAlpha(1f);
				Graphics.SetRotation(0f);
			}
			/// <summary>
			/// Number of draw calls left in the bomb effect. LightningBomb sets it to 20, and
			/// BombEffects counts it down.
			/// </summary>
			public static int bombdazzle = 0;

			public static void DrawAllshotsLightning() {
				if (bombdazzle > 0)
					BombEffects();
			}
			/// <summary>
			/// The radius is a quarter of the playfield diagonal. Example: 800 x 600 gives 40000 +
			/// 22500 = 62500, so enemies within 250 units of the player are hit.
			/// </summary>
			public static void LightningBomb() {
				int killed = 0;
				float xdif;
				float ydif;
				float distsq;
				float check = PLAYFIELDW / 4 * PLAYFIELDW / 4 + PLAYFIELDH / 4 * PLAYFIELDH / 4;
				if(!subatomic) {
					LinkedListNode<enemy_freeze> freezeNode;
					LinkedListNode<enemy_freeze> freezeNext;
					enemy_freeze freeze;
					for (freezeNode = enemy_freeze_list.First; freezeNode != null; freezeNode = freezeNext) {
						// Next is read before Kill, so the walk goes on even if the node leaves
						// its list.
						freezeNext = freezeNode.Next;
						freeze = freezeNode.Value;
						xdif = px - freeze.x;
						ydif = py - freeze.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							freeze.Kill(0, 0, -1);
							lightning.Create(freeze.x, freeze.y, px, py, true);
							killed++;
						}
					}
					LinkedListNode<enemy_hex> hexNode;
					LinkedListNode<enemy_hex> hexNext;
					enemy_hex hex;
					for (hexNode = enemy_hex_list.First; hexNode != null; hexNode = hexNext) {
						hexNext = hexNode.Next;
						hex = hexNode.Value;
						xdif = px - hex.x;
						ydif = py - hex.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							hex.Kill(true, -1);
							lightning.Create(hex.x, hex.y, px, py, true);
							killed++;
						}
					}
					LinkedListNode<enemy_spinaker> spinakerNode = enemy_spinaker_list.First;
					LinkedListNode<enemy_spinaker> spinakerNext;
					enemy_spinaker spinaker;
					for (; spinakerNode != null; spinakerNode = spinakerNext) {
						spinakerNext = spinakerNode.Next;
						spinaker = spinakerNode.Value;
						xdif = px - spinaker.x;
						ydif = py - spinaker.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							spinaker.Kill(1);
							lightning.Create(spinaker.x, spinaker.y, px, py, true);
							killed++;
						}
					}
					LinkedListNode<enemy_exploder> exploderNode = enemy_exploder_list.First;
					LinkedListNode<enemy_exploder> exploderNext;
					enemy_exploder exploder;
					while (exploderNode != null) {
						exploderNext = exploderNode.Next;
						exploder = exploderNode.Value;
						xdif = px - exploder.x;
						ydif = py - exploder.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							exploder.Kill(true, -1);
							lightning.Create(exploder.x, exploder.y, px, py, true);
							killed++;
						}
						exploderNode = exploderNext;
					}
					LinkedListNode<enemy_orbiter> orbiterNode;
					LinkedListNode<enemy_orbiter> orbiterNext;
					enemy_orbiter orbiter;
					for (orbiterNode = enemy_orbiter_list.First; orbiterNode != null; orbiterNode = orbiterNext) {
						orbiterNext = orbiterNode.Next;
						orbiter = orbiterNode.Value;
						xdif = px - orbiter.x;
						ydif = py - orbiter.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							orbiter.Kill(true, -1, 0);
							lightning.Create(orbiter.x, orbiter.y, px, py, true);
							killed++;
						}
					}
					LinkedListNode<enemy_atom> atomNode;
					LinkedListNode<enemy_atom> atomNext;
					enemy_atom atom;
					for (atomNode = enemy_atom_list.First; atomNode != null; atomNode = atomNext) {
						atomNext = atomNode.Next;
						atom = atomNode.Value;
						xdif = px - atom.x;
						ydif = py - atom.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							atom.Kill();
							lightning.Create(atom.x, atom.y, px, py, true);
							killed++;
						}
					}
					LinkedListNode<le> jointNode = le_list.First;
					while (jointNode != null) {
						LinkedListNode<le> jointNext = jointNode.Next;
						le joint = jointNode.Value;
						xdif = px - joint.x;
						ydif = py - joint.y;
						distsq = xdif * xdif + ydif * ydif;
						if (distsq < check) {
							joint.Kill(true, 0, 0, true);
							lightning.Create(joint.x, joint.y, px, py, true);
							killed++;
						}
						jointNode = jointNext;
					}
					{
						LinkedListNode<enemy_barriermaker> barriermakerNode = enemy_barriermaker_list.First;
						LinkedListNode<enemy_barriermaker> barriermakerNext;
						enemy_barriermaker barriermaker;
						for (; barriermakerNode != null; barriermakerNode = barriermakerNext) {
							barriermakerNext = barriermakerNode.Next;
							barriermaker = barriermakerNode.Value;
							xdif = px - barriermaker.x;
							ydif = py - barriermaker.y;
							distsq = xdif * xdif + ydif * ydif;
							if (distsq < check) {
								barriermaker.Kill(true, -1);
								lightning.Create(barriermaker.x, barriermaker.y, px, py, true);
								killed++;
							}
						}
					}
					{
						LinkedListNode<enemy_divider> dividerNode = enemy_divider_list.First;
						LinkedListNode<enemy_divider> dividerNext;
						enemy_divider divider;
						for (; dividerNode != null; dividerNode = dividerNext) {
							dividerNext = dividerNode.Next;
							divider = dividerNode.Value;
							xdif = px - divider.x;
							ydif = py - divider.y;
							distsq = xdif * xdif + ydif * ydif;
							if (distsq < check) {
								divider.Kill(true);
								lightning.Create(divider.x, divider.y, px, py, true);
								killed++;
							}
						}
					}
					{
						LinkedListNode<enemy_debris> debrisNode = enemy_debris_list.First;
						LinkedListNode<enemy_debris> debrisNext;
						enemy_debris debris;
						for (; debrisNode != null; debrisNode = debrisNext) {
							debrisNext = debrisNode.Next;
							debris = debrisNode.Value;
							xdif = px - debris.x;
							ydif = py - debris.y;
							distsq = xdif * xdif + ydif * ydif;
							if (distsq < check) {
								debris.Kill();
								lightning.Create(debris.x, debris.y, px, py, true);
								killed++;
							}
						}
					}
					{
						LinkedListNode<enemy_pod> podNode = enemy_pod_list.First;
						LinkedListNode<enemy_pod> podNext;
						enemy_pod pod;
						for (; podNode != null; podNode = podNext) {
							podNext = podNode.Next;
							pod = podNode.Value;
							xdif = px - pod.x;
							ydif = py - pod.y;
							distsq = xdif * xdif + ydif * ydif;
							if (distsq < check) {
								pod.Kill(true, 0, 0, true);
								lightning.Create(pod.x, pod.y, px, py, true);
								killed++;
							}
						}
					}
					{
						LinkedListNode<enemy_chaser> chaserNode = enemy_chaser_list.First;
						LinkedListNode<enemy_chaser> chaserNext;
						enemy_chaser chaser;
						for (; chaserNode != null; chaserNode = chaserNext) {
							chaserNext = chaserNode.Next;
							chaser = chaserNode.Value;
							xdif = px - chaser.x;
							ydif = py - chaser.y;
							distsq = xdif * xdif + ydif * ydif;
							if (distsq < check) {
								chaser.Kill(false, true);
								lightning.Create(chaser.x, chaser.y, px, py, true);
								// Chasers subtract from the count. If that drops below 1, the
								// count is forced to 1 and ACH_KARKATA is awarded: with 0 kills
								// before a chaser the count goes to -1 and then back to 1, and
								// with 3 kills one chaser leaves 2.
								killed--;
								if (killed < 1) {
									killed = 1;
									ach_type.Achieve(ACH_KARKATA);
								}
							}
						}
					}
				} else {
					{
						LinkedListNode<enemy_quark> quarkNode = enemy_quark_list.First;
						LinkedListNode<enemy_quark> quarkNext;
						enemy_quark quark;
						for (; quarkNode != null; quarkNode = quarkNext) {
							quarkNext = quarkNode.Next;
							quark = quarkNode.Value;
							xdif = px - quark.x;
							ydif = py - quark.y;
							distsq = xdif * xdif + ydif * ydif;
							if (distsq < check) {
								quark.Kill(true, -1, 0, 0);
								lightning.Create(quark.x, quark.y, px, py, true);
								killed++;
							}
						}
					}
				}
				bombdazzle = 20;
				// Any counted kill plays the bomb sound and gives a shield timer of 65.
				if (killed > 0) {
					PlaySound2(plasma_bomb_snd);
					player_shield = 65;
				}
				// With fewer than two kills, a shield powerup appears 60 to 200 units from the
				// ship at a random angle, moved by SafeXY and marked by a bolt. With one kill the
				// player gets both the shield and the powerup.
				if (killed < 2) {
					float distfromship = BraroVia.Rand(60,200);
					int angfromship = BraroVia.Rand(0,360);
					float nsx = px + BraroVia.Cos(angfromship) * distfromship;
					float nsy = py + BraroVia.Sin(angfromship) * distfromship;
					SafeXY(ref nsx, ref nsy, (int)px, (int)py, 2);
					lightning.Create(nsx, nsy, px, py, true);
					powerup.Create(nsx, nsy, (int)powerup.T.SHIELD, 10);
				}
			}
			/// <summary>
			/// Each call draws the bolts and counts down once, and the bolt list is cleared when
			/// the count reaches 0.
			/// </summary>
			public static void BombEffects() {
				bombdazzle--;
				lightning.DrawAll();
				if (bombdazzle == 0) {
					lightning_list.Clear();
				}
			}
		}

		public partial class lightning {
			public static void DrawAll() {
				// The colour depends on bombdazzle: at 20 it is (120, 40, 255), and it moves
				// toward (200, 200, 255) as the effect runs out.
				Graphics.SetColor((byte)(200 - shot.bombdazzle * 4), (byte)(200 - shot.bombdazzle * 8), 255);
				LinkedListNode<lightning> zn;
				for (LinkedListNode<lightning> z = lightning_list.First; z != null; z = zn) {
					zn = z.Next;
					lightning l = z.Value;
					// Bolts age once per draw call and are removed once life is no longer
					// positive.
					l.life--;
					if (l.life > 0) {
						// Tracking bolts keep their start fixed to the player's current position.
						if (l.track) {
							l.xs = px;
							l.ys = py;
						}
						// The path is split into eighths from start to end. Point 1 is not
						// jittered, and later points move up to 16 units on each axis.
						float xis = (l.xs - l.xe)/8;
						float yis = (l.ys - l.ye)/8;
						float psx = l.xs;
						float psy = l.ys;
						float npx = l.xs - xis;
						float npy = l.ys - yis;
						// Six segments go through points 1 to 6, each with a plasma spot at its
						// start. The last line below then runs from point 6 straight to the end.
						for (int i = 2; i <= 7; i++) {
							MakePlasmaSpot((int)psx, (int)psy, 100, 10, 100, hscale);
							Graphics.DrawLine(psx - gxoff, psy - gyoff, npx - gxoff, npy - gyoff);
							psx = npx;
							psy = npy;
							npx = l.xs - xis * i + BraroVia.Rand(-16,16);
							npy = l.ys - yis * i + BraroVia.Rand(-16,16);
						}
						Graphics.DrawLine(psx - gxoff, psy - gyoff, l.xe - gxoff, l.ye - gyoff);
					} else {
						lightning_list.Remove(l);
					}
				}
			}
		}
	}
}
