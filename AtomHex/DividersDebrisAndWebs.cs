using System;
using System.Collections.Generic;

using GarveNo;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AtomHex
{
	public partial class Atomhex : Microsoft.Xna.Framework.Game
	{
		public partial class enemy_divider
		{
			/// <summary>
			/// Spin direction for a root divider: each unfrozen frame it is added to rot and
			/// occasionally flipped in sign, so a root wobbles back and forth instead of turning
			/// steadily one way.
			/// </summary>
			public float drift = 1;
			
			/// <summary>
			/// Builds a divider and appends it to enemy_divider_list; when parent is given, the new
			/// divider becomes the parent's leaf and orbits it, so a chain of dividers forms one
			/// link per call.
			/// </summary>
			public static enemy_divider Create (float x, float y, int freeze, int size,  int rot, enemy_divider parent)
			{
				// Adjusts x and y by reference against the player's position before anything else
				// uses them, so the spawn sound, the stored position and the orbit target all use
				// the adjusted point.
				SafeXY (ref x, ref y, (int)px, (int)py, 10, 0);
				// Smaller dividers give a larger value: size 16 gives 1.0, size 8 gives 1.5 and
				// size 0 gives 2.0.
				float sc = 1.0f + (16 - size) / 16f;
				// Horizontal offset from the player as a fraction of the playfield width; the next
				// line fades the value toward 0.9 as the offset grows on either axis, e.g. sx =
				// 0.5 with equal y gives 0.95 * 1.0 = 0.95.
				float sx = (x - px) / PLAYFIELDW;
				float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
				PlaySound2 (divider_born_snd, sc, sx, stereo);
				enemy_divider d = new enemy_divider ();
				d.x = x;
				d.y = y;
				d.dx = 0;
				d.dy = 0;
				d.sz = size;
				d.r = rot;
				d.srot = rot;
				d.drift = 1;
				// Countdown to spawning a child one size smaller, e.g. size 9 spawns after 3
				// unfrozen frames; sizes 0 to 2 give 0, which Update decrements straight to -1, so
				// those never spawn.
				d.spawn = size/3;
				d.dir = 0;
				d.anchor = parent;
				if (parent != null) parent.leaf = d;
				float offset = 2.5f + d.sz;
				d.targetx = x + BraroVia.Cos (d.rot) * offset;
				d.targety = y + BraroVia.Sin (d.rot) * offset;
				d.move = freeze;
				enemy_divider_list.AddLast (d);
				return d;
			}
			
			public void Update ()
			{
				// move is a spawn delay during which the divider neither moves, collides nor
				// counts down frozen.
				if (move > 0) {
					move--;
					return;
				}
				
				if (frozen == 0) {
					r++;
					spawn--;
					// Spawning happens only on the frame the countdown reaches exactly 0; it is
					// then pinned at -1 so it cannot fire again until growth sets it to 8.
					if (spawn == 0) {
						Create (x, y, 10, sz - 1, (int)srot, this);
						dx = 0; dy = 0;
					}
					if (spawn <= 0) spawn = -1;
				
					if (anchor == null) {
						if (BraroVia.Rand (100) > 96)
							drift = -drift;
						rot += drift;
					}
					x += dx;
					y += dy;
				
					// A child steers toward a point at distance 2.5 + sz from its anchor, at angle
					// srot plus the anchor's rotation, so the chain turns as the root spins;
					// children also copy 90% of the anchor's rotation.
					if (anchor != null) {
						float farness = 2.5f + sz;
						int targetx = (int)(anchor.x + BraroVia.Cos (srot + anchor.rot) * farness);
						int targety = (int)(anchor.y + BraroVia.Sin (srot + anchor.rot) * farness);
						rot = anchor.rot * 0.9f;
					
						float xdif = x - targetx;
						float ydif = y - targety;
						float dist = (float)Math.Sqrt (xdif * xdif + ydif * ydif);
						// Beyond 8 units the child accelerates toward the target by half a unit
						// per frame; within 8 it coasts and damps, which keeps it loosely hovering
						// near its slot.
						if (dist > 8) {
							dx -= xdif / dist / 2;
							dy -= ydif / dist / 2;
						} else {
							dx *= 0.95f;
							dy *= 0.95f;
						}
					} else {
						// Only a root with no child grows, one size step every DIVIDER_GROWTH_RATE
						// frames up to 16; killing its leaf clears leaf and lets growth resume.
						if (leaf == null && sz < 16) {
							if (gcount % DIVIDER_GROWTH_RATE == 0) {
								sz++;
								float sc = 1.0f + (16 - sz) / 16f;
								float sx = (x - px) / PLAYFIELDW;
								float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
								PlaySound2 (divider_grow_snd, sc, sx, stereo);
								// Reaching full size arms the spawn countdown, so 8 frames later a
								// size 15 child appears and growth stops because leaf is set.
								if (sz == 16) spawn = 8;
							}
						}
						dx *= 0.95f;
						dy *= 0.95f;
					}
				} else {
					frozen--;
				}
			
				// Within 16 units of an edge the velocity is turned to point inward and applied
				// once more, pushing the divider back out of the margin; this runs even while
				// moving is frozen.
				if (x < 16)
			{				dx = Math.Abs(dx);
				x += dx;
			}else if (x > PLAYFIELDW - 16)
			{
			 dx = -Math.Abs(dx);
				x += dx;
				}
			
				if (y < 16)
			{
				dy = Math.Abs(dy);
				y += dy;
			} else if (y > PLAYFIELDH - 16)
				{
				dy = -Math.Abs(dy);
				y += dy;
			}
			
				// Caps speed while keeping direction, e.g. dx 3, dy 4 has speed 5 and with a cap
				// of 2 becomes 1.2, 1.6.
				float spd = (float)Math.Sqrt (dx * dx + dy * dy);
				if (spd > speed_enemy_divider) {
					dx = dx / spd * speed_enemy_divider;
					dy = dy / spd * speed_enemy_divider;
				}
				float pxdif = x - px;
				float pydif = y - py;
				float pdist = pxdif * pxdif + pydif * pydif;
				// Hit radius grows with size: squared distance under 144 + sz*sz, so size 16 hits
				// within 20 units and size 0 within 12.
				if (pdist < 12 * 12 + sz * sz) {
					killer = true;
					// killer stays true only while KillPlayer runs; if that call returns true the
					// divider removes itself and stops, otherwise the flag is cleared again.
					if (KillPlayer ()) {
						enemy_divider_list.Remove (this);
						return;
					}
					killer = false;
				}
			}
			
			public void Kill ()
			{
				Kill (true);
			}
			
			public void Kill (bool points)
			{
				if (points) {
					// Unlinking both neighbours turns the child into a new root and lets the
					// anchor grow again.
					if (leaf != null) {
						leaf.anchor = null;
					}
					if (anchor != null) {
						anchor.leaf = null;
					}
					// Bigger dividers are worth fewer points, since size is subtracted from the
					// base value.
					score.IncScore (this.x, this.y, POINTS_DIVIDER - this.sz);
					float sc = 1.0f + (16 - sz) / 16f;
					float sx = (x - px) / PLAYFIELDW;
					float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
					PlaySound2 (divider_hit_snd, sc, sx, stereo);
				}
				// Nine sparks, spaced 120 apart starting from the current rotation.
				for (int i = 0; i <= 8; i++)
					part.Create (x, y, DIVSPARK, 80, 255, 100, i * 120 + r);
				enemy_divider_list.Remove (this);
			}
			
			public void Draw ()
			{
				
				Graphics.SetOrigin (0, 0);
				// A 17-step flash cycle advancing every 2 frames; the highlighted step depends on
				// size, so dividers of different sizes flash at different times.
				if (gcount / 2 % 17 == 17 - sz)
				Graphics.SetColor (220, 255, 220);
				else
					Graphics.SetColor (80, 255, 80);
				
				Graphics.SetAlpha (0.75f);
				// Drawn scale follows size: size 16 draws at 1.1 and size 0 at 0.3.
				Graphics.SetScale (0.3f + sz / 20f, 0.3f + sz / 20f);
				Graphics.SetBlend (Graphics.BlendModes.Alpha);
				Graphics.SetRotation (rot);
				Graphics.DrawImage (ref divider_img, virtualCameraPos (x - gxoff, y - gyoff));
				Graphics.SetScale (1, 1);
				Graphics.SetAlpha (1);
				Graphics.SetRotation (0);
			}
		}
		
		/// <summary>
		/// Drifting debris that starts fast, slows down, bounces off the edges and kills the player
		/// on contact.
		/// </summary>
		public class enemy_debris
		{
			public float x;
			public float y;
			public float dx;
			public float dy;
			public float r;
			public bool killer;
			public int move;
			public int frm;
			public int frozen;
			
			public static enemy_debris Create (float x, float y, int freeze, int rot)
			{
				return Create (x, y, freeze, false, rot);
			}
			
			/// <summary>
			/// close selects a different SafeXY call from the default one with 160, so debris can
			/// be placed nearer the player when asked.
			/// </summary>
			public static enemy_debris Create (float x, float y, int freeze, bool close, int rot)
			{
				if (!close)
					SafeXY (ref x, ref y, (int)px, (int)py, 160);
				else
					SafeXY (ref x, ref y, (int)px, (int)py, 4, 1);
				enemy_debris e = new enemy_debris ();
				e.x = x;
				e.y = y;
				e.r = rot;
				// Sin feeds dx and Cos feeds dy, the reverse of the divider's orbit math, so the
				// same angle points in a different direction here; initial speed is 6.
				e.dx = BraroVia.Sin (rot) * 6;
				e.dy = BraroVia.Cos (rot) * 6;
				e.frm = BraroVia.Rand (0, 1);
				e.move = freeze;
				enemy_debris_list.AddLast (e);
				return e;
			}
			
			public void Update ()
			{
				if (move > 0) {
					move--;
					return;
				}
				
				if (frozen == 0) {
					r++;
					x += dx;
					y += dy;
				} else {
					frozen--;
				}
				// Damping runs every frame, even while frozen, so frozen debris loses speed
				// without moving.
				dx *= 0.965f;
				dy *= 0.965f;
				if (BraroVia.Rand (100) > 90)
					BraroVia.Rand (0, 1);
				
				if (x < 16) {
					dx = Math.Abs (dx);
					x += dx;
				} else if (x > PLAYFIELDW - 16) {
					dx = -Math.Abs (dx);
					x += dx;
				}
				
				if (y < 16) {
					dy = Math.Abs (dy);
					y += dy;
				} else if (y > PLAYFIELDH - 16) {
					dy = -Math.Abs (dy);
					y += dy;
				}
				
				float spd = (float)Math.Sqrt (dx * dx + dy * dy);
				if (spd > speed_enemy_debris) {
					dx = dx / spd * speed_enemy_debris;
					dy = dy / spd * speed_enemy_debris;
				}
				float xdif = x - px;
				float ydif = y - py;
				float dist = xdif * xdif + ydif * ydif;
				// Contact radius is 16 units, compared in squared form to avoid a square root.
				if (dist < 16 * 16) {
					killer = true;
					if (KillPlayer ()) {
						enemy_debris_list.Remove (this);
						return;
					}
					killer = false;
				}
			}
			
			public void Kill ()
			{
				Kill (true);
			}
			
			public void Kill (bool points)
			{
				if (points) {
					score.IncScore (x, y, POINTS_DEBRIS);
					float sx = (x - px) / PLAYFIELDW;
					float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
					PlaySound2 (debris_hit_snd, 1, sx, stereo);
				}
				for (int i = 0; i <= 8; i++)
					part.Create (x, y, DEBSPARK, 240, 120, 32, i * 120 + r);
				enemy_debris_list.Remove (this);
			}
			
			public void Draw ()
			{
				Graphics.SetColor (230, 210, 210);
				Graphics.SetAlpha (1);
				Graphics.SetTransform (0, cameraScale_bg, cameraScale_bg);
				Graphics.SetBlend (Graphics.BlendModes.Alpha);
				// Frame index is (r / 3) % 90, so the spin animation advances one frame every 3
				// unfrozen updates and loops over 90 frames.
				Graphics.DrawImage (ref trispin_imgs, virtualCameraPos (x - gxoff, y - gyoff), (int)(r / 3) % 90);
				Graphics.SetColor (255, 255, 255);
				// For the second half of each 30-frame span the same frame is drawn again in white
				// over the tinted one.
				if (r / 3 % 30 > 15)
					Graphics.DrawImage (ref trispin_imgs, virtualCameraPos (x - gxoff, y - gyoff), (int)(r / 3) % 90);
				Graphics.SetScale (1, 1);
			}
		}
		
		/// <summary>
		/// A beam that shoots from a point toward one playfield edge and then retracts into that
		/// edge; x1/y1 always hold the smaller coordinate and x2/y2 the larger.
		/// </summary>
		public class laser
		{
			public float x1;
			public float x2;
			public float y1;
			public float y2;
			public float dur;
			public int dir; // 0 up, 1 right, 2 down, 3 left.
			public bool killer;
			public enemy_orbiter orb;
			
			public static laser Create (float x, float y, int d, enemy_orbiter porb)
			{
				laser l = new laser ();
				l.x1 = x; l.x2 = x;
				l.y1 = y; l.y2 = y;
				// Lifetime of 70 updates: 35 updates of growth (dur 69 down to 35), then
				// retraction until the trailing end reaches the wall.
				l.dir = d; l.dur = 70;
				l.orb = porb;
				laser_list.AddLast (l);
				return l;
			}
			
			public void Update ()
			{
				
				dur--;
				// While growing, only the leading end moves, 32 units per update, clamped to the
				// wall; a plasma spot is made at the tip each update.
				if (dur > 34) {
					switch (dir) {
						case 0:
							y1 -= 32;
							if (y1 <= 0)
								y1 = 0;
							MakePlasmaSpot ((int)x1, (int)y1, 128, 0, 0);
							break;
						case 1:
							x2 += 32;
							if (x2 >= PLAYFIELDW)
								x2 = PLAYFIELDW;
							MakePlasmaSpot ((int)x2, (int)y2, 128, 0, 0);
							break;
						case 2:
							y2 += 32;
							if (y2 >= PLAYFIELDH)
								y2 = PLAYFIELDH;
							MakePlasmaSpot ((int)x2, (int)y2, 128, 0, 0);
							break;
						case 3:
							x1 -= 32;
							if (x1 <= 0)
								x1 = 0;
							MakePlasmaSpot ((int)x1, (int)y1, 128, 0, 0);
							break;
					}
				} else
				switch (dir) {
					case 0:
						if (y1 > 0)
							y1 -= 32;
						if (y1 <= 0)
							y1 = 0;
						y2 -= 32;
						if (y2 <= 0)
							Kill ();
						break;
					case 1:
						if (x2 < PLAYFIELDW)
							x2 += 32;
						if (x2 >= PLAYFIELDW)
							x2 = PLAYFIELDW;
						x1 += 32;
						if (x1 >= PLAYFIELDW)
							Kill ();
						break;
					case 2:
						if (y2 < PLAYFIELDH)
							y2 += 32;
						if (y2 >= PLAYFIELDH)
							y2 = PLAYFIELDH;
						y1 += 32;
						if (y1 >= PLAYFIELDH)
							Kill ();
						break;
					case 3:
						if (x1 > 0)
							x1 -= 32;
						if (x1 <= 0)
							x1 = 0;
						x2 -= 32;
						if (x2 <= 0)
							Kill ();
						break;
				}
			}
			
			public void Kill ()
			{
				orb = null;
				laser_list.Remove (this);
			}
			
			/// <summary>
			/// Draws a yellow centre line with a red line one unit to each side, offset across the
			/// beam so it looks three pixels thick.
			/// </summary>
			public void DrawBond ()
			{
				Graphics.SetTransform (0, 1, 1);
			
				switch (dir) {
					case 1:
					case 3:
						Graphics.SetColor (255, 238, 32);
						Graphics.DrawLine (
		virtualCameraPos (x1 - gxoff, y1 - gyoff),
		virtualCameraPos (x2 - gxoff, y2 - gyoff), 
		false);
						Graphics.SetColor (238, 0, 0);
						Graphics.DrawLine (
		virtualCameraPos (x1 - gxoff, y1 - gyoff - 1),
		virtualCameraPos (x2 - gxoff, y2 - gyoff - 1), 
		false);
						Graphics.DrawLine (
		virtualCameraPos (x1 - gxoff, y1 - gyoff + 1),
		virtualCameraPos (x2 - gxoff, y2 - gyoff + 1), 
		false);
						break;
					case 0:
					case 2:
						Graphics.SetColor (255, 238, 32);
						Graphics.DrawLine (
		virtualCameraPos (x1 - gxoff, y1 - gyoff),
		virtualCameraPos (x2 - gxoff, y2 - gyoff), 
		false);
						Graphics.SetColor (238, 0, 0);
						Graphics.DrawLine (
		virtualCameraPos (x1 - gxoff - 1, y1 - gyoff),
		virtualCameraPos (x2 - gxoff - 1, y2 - gyoff), 
		false);
						Graphics.DrawLine (
		virtualCameraPos (x1 - gxoff + 1, y1 - gyoff),
		virtualCameraPos (x2 - gxoff + 1, y2 - gyoff), 
		false);
						break;
				}
			}
		}

		
		/// <summary>
		/// Visible link between two web joints; die is 0 while the link holds, and a positive value
		/// is a countdown to destroying both joints.
		/// </summary>
		public class lebond
		{
			public le head;
			public le tail;
			public int die;
			public bool killer;
			
			public static lebond Create (le h, le t)
			{
				lebond lb = new lebond();
				lb.head = h;
				lb.tail = t;
				lb.die = 0;
				lb.killer = false;
				lebond_list.AddLast (lb);
				return lb;
			}
			public void Kill ()
			{
				head = null;
				tail = null;
				lebond_list.Remove (this);
			}
			
			/// <summary>
			/// Decay advances inside drawing, so a dying bond lasts as many draw calls as die
			/// started with.
			/// </summary>
			public void DrawBond ()
			{
				Graphics.SetTransform (0, 1, 1);
				if (die == 0) {
					Graphics.SetColor (rcol, gcol, bcol);
					Graphics.DrawLine (
		 virtualCameraPos (head.x - gxoff, head.y - gyoff),
		 virtualCameraPos (tail.x - gxoff, tail.y - gyoff), 
		 false);
					return;
				}
				die--;
				// While dying the line cycles red, green, blue, changing colour every 2 calls.
				switch (die / 2 % 3) {
					case 0:
						Graphics.SetColor (255, 0, 0);
						break;
					case 1:
						Graphics.SetColor (0, 255, 0);
						break;
					case 2:
						Graphics.SetColor (0, 0, 255);
						break;
				}
				Graphics.DrawLine (
		  virtualCameraPos (head.x - gxoff, head.y - gyoff),
		  virtualCameraPos (tail.x - gxoff, tail.y - gyoff), 
		  false);
				// When the countdown ends, both endpoint joints leave le_list along with the bond.
				if (die <= 0) {
					le_list.Remove (head);
					le_list.Remove (tail);
					Kill ();
				}
			}
		}
		
		
		public class le
		{
			public float x;
			public float y;
			public float dx;
			public float dy;
			public float r;
			public bool killer;
			public le le_head;
			public le le_tail;
			public int move;
			public lebond bond;
			public float strength;
			public int frozen;
			public int chainlength;
			public int splittimer;
			public int id;
			public int held;

			/// <summary>
			/// Spawns a free web joint with a random heading, a speed between 0.25 and 1 and
			/// strength 1, marked as held.
			/// </summary>
			public static le Create (float x, float y, int freeze)
			{
				float sx = (x - px) / PLAYFIELDW;
				float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
				PlaySound2 (le_born_snd, 1, sx, stereo);

				le l = new le ();
				l.x = x;
				l.y = y;
				l.held = 1;
				l.r = BraroVia.Rand (0, 359);
				int dr = BraroVia.Rand (0, 359);
				float ds = BraroVia.Rnd (0.25f, 1f);
				l.dx = BraroVia.Cos (dr) * ds;
				l.dy = BraroVia.Sin (dr) * ds;
				l.le_head = null;
				l.le_tail = null;
				l.bond = null;
				l.strength = 1f;
				l.move = freeze;
				le_list.AddLast (l);
				return l;
			}

			public void Update ()
			{
				if (move > 0) {
					move--;
					return;
				}

				if (frozen == 0) {
					// The bond is stored on the head joint, so only the joint with a tail pulls; a
					// dying bond uses range 18 + die, which shrinks each frame and draws the pair
					// together.
					if (this.le_tail != null && this.bond != null) {
						if (this.bond.die > 0) {
							this.TowardPartner (this.le_tail.x, this.le_tail.y, 18 + this.bond.die);
						} else
						this.TowardPartner (this.le_tail.x, this.le_tail.y, MAXLEDISTANCE);
					}


					foreach (le i in le_list) {
						// Unlinked joints closer than 32 units push apart: this joint's velocity
						// is replaced by a unit vector away, and the other gets half that, away in
						// the opposite direction.
						if (i != this && i != this.le_head && i != this.le_tail) {
							float xdif = i.x - x;
							float ydif = i.y - y;
							float dist = (float)Math.Sqrt (xdif * xdif + ydif * ydif);
							if (dist < 32 && dist > 0) {
								dx = -xdif / dist;
								dy = -ydif / dist;
								i.dx = xdif / dist / 2; 
								i.dy = ydif / dist / 2;
							}
						}
					}


					// The speed cap is what limits the 32-unit impulses from TowardPartner to
					// speed_le.
					float spd = (float)Math.Sqrt (dx * dx + dy * dy);
					if (spd > speed_le) {
						dx = dx / spd * speed_le;
						dy = dy / spd * speed_le;
					}
					r += 2;
				
					x += dx;
					y += dy;
				} else {
					frozen--;
				}

				if (x <= 16) {
					dx = Math.Abs (dx);
					x += dx;
				} else if (x > PLAYFIELDW - 16) {
					dx = -Math.Abs (dx);
					x += dx;
				}
			
				if (y <= 16) {
					dy = Math.Abs (dy);
					y += dy;
				} else if (y > PLAYFIELDH - 16) {
					dy = -Math.Abs (dy);
					y += dy;
				}
			
				float pxdif = x - px;
				float pydif = y - py;
				float pdist = pxdif * pxdif + pydif * pydif;
				// Touching the player flags this joint and everything linked through le_head and
				// le_tail, so the whole web counts as the killer while KillPlayer runs.
				if (pdist < 24 * 24) {
					killer = true;
					MarkKiller ();
					if (KillPlayer ()) {
						le_list.Remove (this);
						return;
					}
					killer = false;
				}
			}
			/// <summary>
			/// Keeps the partner within the band from rng - 16 to rng: farther pulls toward it,
			/// closer pushes away, inside the band nothing changes; the 0.001 keeps the division
			/// finite when both points coincide.
			/// </summary>
			public void TowardPartner (float xx, float yy, float rng)
			{
				float xdif = xx - x;
				float ydif = yy - y;
				float dist = (float)Math.Sqrt (xdif * xdif + ydif * ydif)+0.001f;
				if (dist > rng) {
					dx += xdif / dist * 32;
					dy += ydif / dist * 32;
				} else if (dist < rng - 16) {
					dx -= xdif / dist * 32;
					dy -= ydif / dist * 32;
				}
			}
		
			/// <summary>
			/// Links tail behind head; the head owns the bond, and both joints get strength 4 so a
			/// linked joint survives one normal hit.
			/// </summary>
			public static void Attach (le head, le tail)
			{
				tail.le_head = head;
				head.le_tail = tail;
				head.strength = 4f;
				tail.strength = 4f;
				head.bond = lebond.Create (head, tail);
			}
		
			/// <summary>
			/// Cuts the web at this joint: a new unheld joint a takes over this joint's tail and
			/// bond, this joint keeps only its head, and both halves are pushed against the hit
			/// direction. Callers must ensure both le_head and le_tail are set.
			/// </summary>
			public void SplitWeb (float vx, float vy)
			{
				le a;

				a = le.Create (x, y, 10);
				a.held = 0;
				a.le_head = null;
				a.le_tail = this.le_tail;
				a.le_tail.le_head = a;
				a.bond = this.bond;
				this.bond.head = a;
				this.le_tail = null;
				dx -= vx / 8;
				dy -= vy / 8;
				a.dx = a.dx - vx / 8;
				a.dy = a.dy - vy / 8;
				// If either cut-off side is now a lone pair with nothing further attached (and, on
				// the head side, that head is not held), its bond starts a 30-frame death
				// countdown.
				if (this.le_head.le_head == null&&this.le_head.held==0) {
					this.le_head.bond.die = 30;
				} if (a.le_tail.le_tail == null) {
					a.bond.die = 30;
				}
			}

		
			public void MarkKiller ()
			{
				if (this.bond != null)
					this.bond.killer = true;
				// Walks the chain in both directions from this joint, flagging each joint and bond
				// along the way.
				for (le l = this.le_head; l != null; l = l.le_head) {
					l.killer = true;
					if (l.bond != null)
						l.bond.killer = true;
				}
				for (le l = this.le_tail; l != null; l = l.le_tail) {
					l.killer = true;
					if (l.bond != null)
						l.bond.killer = true;
				}
			}

			public void Kill (float vx, float vy)
			{
				Kill (true, vx, vy, false);
			}
			
			public void Kill (bool points, float vx, float vy)
			{
				Kill (points, vx, vy, false);
			}

			/// <summary>
			/// Every hit makes 3 particles; end joints, missing a link on either side, are knocked
			/// back by a twelfth of the hit velocity and play the hit sound.
			/// </summary>
			public void Kill (bool points, float vx, float vy, bool frc)
			{
				for (int i = 0; i <= 2; i++)
					part.Create (x, y, 0, rcol, gcol, bcol);
				if (le_head == null || le_tail == null) {
					dx -= vx / 12;
					dy -= vy / 12;
					float sx = (x - px) / PLAYFIELDW;
					float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
					PlaySound2 (le_hit_snd, 1, sx, stereo);
				}
				// only a joint linked on both sides loses strength
				if(this.le_tail!=null&&this.le_head!=null){
					// Each hit takes 2 strength, so a joint at 4 splits on the second hit; a hit
					// without points or with frc takes 22 in total, splitting at once.
					strength -= 2;
					if (!points || frc)
						strength -= 20f;
					if (strength <= 0) {
						SplitWeb (vx, vy);
						float sx = (x - px) / PLAYFIELDW;
						float stereo = (1.0f - Math.Abs (sx) / 10) * (1.0f - Math.Abs (y - py) / PLAYFIELDH / 10);
						PlaySound2 (le_killed_snd, 1, sx, stereo);
						for (int i = 0; i <= 31; i++)
							part.Create (x, y, JOINTSPARK, 255, 255, 0);
						if (points) {
							score.IncScore (x, y, POINTS_LEBOND);
						}
					}
				}
				// A joint linked on neither side simply disappears.
				if (le_head==null&&le_tail==null){
					strength=0;
					le_list.Remove(this);
				}
			}
			
			public void Draw ()
			{
				Graphics.SetOrigin (0, 0);
				Graphics.SetAlpha (1);
				if (this.move > 0) {
					// During the spawn delay the joint grows in: move 10 draws at scale 0, move 5
					// at 0.5.
					float scl = 1f - (this.move / 10f);
					Graphics.SetScale (scl, scl);
				} else
					Graphics.SetScale (cameraScale_bg, cameraScale_bg);
				Graphics.SetBlend (Graphics.BlendModes.Alpha);
				Graphics.SetColor (rcol, gcol, bcol);
				Graphics.DrawImage (ref particle_img, virtualCameraPos (x - gxoff, y - gyoff));
			}
		}
		
		
		public partial class gem
		{
			public float x;
			public float y;
			public float r;
			public int col;
			public bool gone;
			public float dx;
			public float dy;
			public float rot;
			public int hidden;
			
			/// <summary>
			/// Clears all gem collection statistics, including the 3-by-6 run colour grid used by
			/// AddRunCol.
			/// </summary>
			public static void ResetCounts ()
			{
				for (int i=0; i<=5; i++) {
					samecount[i] = 0;
					collectedrun[i] = 0;
				}
				lastcol = 0;
				collectedcount = 1;
				collected = 0;
				bestrun = 0;
				collecteddiff = 0;
				collecteddiffbest = 0;
				lost=0;
				for (int x=0; x<=2; x++) {
					for (int y=0; y<=5; y++) {
						runcol[x,y] = 0;
					}
				}
			}
			
			public static void Create (float x, float y, int col)
			{
				gem g = new gem ();
				g.x = x; g.y = y;
				g.dx = 0; g.dy = 0;
				g.hidden = 0;
				g.col = col;
				// Base rotation is 60 per colour, so colours 0 to 5 spread evenly around the
				// circle.
				g.rot = col * 60;
				g.r = BraroVia.Rand (0, 360);
				gem_list.AddLast (g);
				// Only during the first play, a tutorial hint is attached to the gem, with entry
				// 10 on first-play stage 7 and entry 12 otherwise.
				if (mbFirstPlay) {
					if (miFirstPlayStage == 7) {
						Tutorial.Attach (10, g);
					} else {
						Tutorial.Attach (12, g);
					}
				}
			}
			
			/// <summary>
			/// Marks colour c as seen for run tier n; once all six colours of that tier are marked,
			/// the matching achievement fires, tiers 0 to 4 giving the 3, 6, 9, 12 and 15 run
			/// achievements.
			/// </summary>
			public static void AddRunCol (int n, int c)
			{
				gem.runcol[n,c] = 1;
				int total = 0;
				for (int i=0; i<=5; i++) {
					if (gem.runcol[n,i] == 1) 
						total++;
				}
				if (total == 6) {
					switch (n) {
					case 0:
						ach_type.Achieve (ACH_3RUNALLHEXES);
						break;
					case 1:
						ach_type.Achieve (ACH_6RUNALLHEXES);
						break;
					case 2:
						ach_type.Achieve (ACH_9RUNALLHEXES);
						break;
					case 3:
						ach_type.Achieve (ACH_12RUNALLHEXES);
						break;
					case 4:
						ach_type.Achieve (ACH_15RUNALLHEXES);
						break;
					}
				}
			}
		}
	}
}
