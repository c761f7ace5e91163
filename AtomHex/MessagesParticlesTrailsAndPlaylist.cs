/*
 * Runs per-frame effects and background services for the game. These are timed on-screen messages
 * that animate by style, a fixed particle pool reused in round-robin order, and a ring of fading
 * ship-trail sprites. It also holds a music playlist built from a directory tree and played
 * through Bass channels, and it loads saved player records from fixed-size binary blocks. The
 * particle and trail pools must be filled by their CreateAll methods before any Create call,
 * because Create only overwrites existing array slots. Music state is static and shared by every
 * playlist method: the channel handle, the playing and paused flags and the current node.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;


namespace AtomHex
{
	public partial class Atomhex : Game
	{
		public partial class Message_type
		{
			/// <summary>
			/// Walks the message list once per frame under additive blending. A message whose delay
			/// d is above zero only counts down. After that it is drawn in its style each frame and
			/// loses one life, and it is removed at zero. The next node is taken before the body
			/// runs, so removing the current message does not break the walk.
			/// </summary>
			public static void UpdateDrawMessages()
			{
				GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
				GarveNo.Graphics.SetAlpha(0.75f);
				GarveNo.Graphics.SetColor((byte)Atomhex.bcol, (byte)Atomhex.rcol, (byte)Atomhex.gcol);
				LinkedListNode<Message_type> node = Atomhex.message_type_list.First;
				while (node != null)
				{
					LinkedListNode<Message_type> next = node.Next;
					Message_type msg = node.Value;
					if (msg.d > 0)
					{
						msg.d--;
					}
					else
					{
						switch (msg.style)
						{
							case Atomhex.MESSAGE_FONT_STATE:
								Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f, msg.y, msg.sz);
								break;
							case Atomhex.MESSAGE_FONT_SITUATION:
								// sz grows by 0.5 per frame, so the text starts large and shrinks
								// toward y. For example, at sz 16 the scale is (30-16)/2 = 7, the
								// y offset is 140 and alpha is 0.8-16/32 = 0.3.
								msg.sz += 0.5f;
								GarveNo.Graphics.SetAlpha(0.8f - msg.sz / 32f);
								Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f * ((30f - msg.sz) / 4f), msg.y - (30f - msg.sz) * 10f, (30f - msg.sz) / 2f, (30f - msg.sz) / 2f);
								break;
							case Atomhex.MESSAGE_FONT_BIG:
								// Grows by 0.2 per frame, rising by sz*10 while the x term keeps
								// it centred at scale sz/2.
								msg.sz += 0.2f;
								GarveNo.Graphics.SetAlpha(0.8f - msg.sz / 32f);
								Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f * msg.sz / 2f, msg.y - msg.sz * 10f, msg.sz);
								break;
							case 3:
								// Scrolls in from the right edge at 16 pixels per frame while
								// alpha drops 0.01 per frame; cnt 30 gives alpha 0.5.
								msg.cnt++;
								GarveNo.Graphics.SetAlpha(0.8f - msg.cnt / 60f * 0.6f);
								Atomhex.DrawString(ref msg.m, Atomhex.SCREENW - msg.cnt * 16f, msg.y, 4f, 4f);
								break;
							case 4:
								GarveNo.Graphics.SetAlpha(0.8f - msg.cnt / 60f * 0.6f);
								// Holds at scale 6, 30 pixels above y, for cnt up to 30. It then
								// widens while its vertical scale (61-cnt)/5 shrinks to zero at
								// cnt 61; cnt 41 gives x-scale 8.5 and y-scale 4. At cnt 31 both
								// branches place it at y-30, so there is no jump.
								if (msg.cnt <= 30f)
								{
									Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f * 3f, msg.y - 30, 6f, 6f);
								}
								else
								{
									Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f * (3f + (msg.cnt - 31f) / 6f), msg.y - 61 + msg.cnt, 6f + (msg.cnt - 31f) / 4f, (61f - msg.cnt) / 5f);
								}
								msg.cnt++;
								break;
							case Atomhex.MESSAGE_FONT_SHIP:
								// The x-scale Cos(sz*8)*8 swings between -8 and 8 as sz grows by
								// 0.25, and alpha 0.8-sz/16 reaches zero at sz 12.8.
								msg.sz += 0.25f;
								GarveNo.Graphics.SetAlpha(0.8f - msg.sz / 16f);
								Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f * msg.sz / 2f, msg.y - msg.sz * 10f / 2f, GarveNo.BraroVia.Cos(msg.sz * 8f) * 8f, 4f);
								break;
							case 6:
								// Drawn at x with no centring, unlike the other styles.
								Atomhex.DrawString(ref msg.m, msg.x, msg.y, msg.sz);
								break;
							case 7:
								// Centred like the state style, but at half alpha.
								GarveNo.Graphics.SetAlpha(0.5f);
								Atomhex.DrawString(ref msg.m, msg.x - msg.w / 2f, msg.y, msg.sz);
								break;
						}
						// Life only counts frames after the delay has run out.
						msg.life--;
						if (msg.life <= 0)
						{
							Atomhex.message_type_list.Remove(msg);
						}
					}
					node = next;
				}
			}
		}

		public class gfxmode
		{
			public int w;
			public int h;
			public string desc;
			public string s;
		}

		/// <summary>
		/// One slot of the fixed particle pool. active is the remaining lifetime in frames, and a
		/// slot is drawn and updated only while it is above zero. index is the next slot Create
		/// overwrites.
		/// </summary>
		public class part
		{
			public float x;
			public float y;
			public float dx;
			public float dy;
			public float r;
			public float g;
			public float b;
			public int active;
			private static int index;

			/// <summary>
			/// Fills partarray with new objects and also appends each one to part_list, then starts
			/// allocation at slot 0.
			/// </summary>
			public static void CreateAll()
			{
				for (int i = 0; i < Atomhex.MAXPARTICLES; i++)
				{
					Atomhex.partarray[i] = new part();
					Atomhex.part_list.AddLast(Atomhex.partarray[i]);
				}
				index = 0;
			}

			/// <summary>
			/// The overloads default rot to 0 and sz to 1.
			/// </summary>
			public static void Create(float x, float y, int typ, int r, int g, int b)
			{
				Create(x, y, typ, r, g, b, 0f, 1);
			}

			public static void Create(float x, float y, int typ, int r, int g, int b, float rot)
			{
				Create(x, y, typ, r, g, b, rot, 1);
			}

			/// <summary>
			/// Takes the next slot whether or not it is still active, wrapping at MAXPARTICLES, so
			/// when the pool is full the oldest particles are reused.
			/// </summary>
			public static void Create(float x, float y, int typ, int r, int g, int b, float rot, int sz)
			{
				part p = Atomhex.partarray[index++];
				if (index == Atomhex.MAXPARTICLES)
				{
					index = 0;
				}
				p.x = x;
				p.y = y;
				p.r = r;
				p.g = g;
				p.b = b;
				// Lifetime is drawn between particlelife-20 and particlelife frames.
				p.active = GarveNo.BraroVia.Rand(Atomhex.particlelife - 20, Atomhex.particlelife);

				int angle = 0;
				float speed = 0f;
				bool known = true;
				// typ 0 picks any direction, 1 uses rot exactly, and 2 uses rot at fixed speed 8.
				// Types 3 to 8 pick one of 3 to 8 spokes spaced 120, 90, 72, 60, 51 or 45 apart,
				// offset by rot.
				switch (typ)
				{
					case 0:
						angle = GarveNo.BraroVia.Rand(0, 359);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 1:
						angle = (int)rot;
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 2:
						angle = (int)rot;
						speed = 8f;
						break;
					case 3:
						angle = (int)(120 * GarveNo.BraroVia.Rand(0, 2) + rot);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 4:
						angle = (int)(90 * GarveNo.BraroVia.Rand(0, 3) + rot);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 5:
						angle = (int)(72 * GarveNo.BraroVia.Rand(0, 4) + rot);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 6:
						angle = (int)(60 * GarveNo.BraroVia.Rand(0, 5) + rot);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 7:
						angle = (int)(51 * GarveNo.BraroVia.Rand(0, 6) + rot);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					case 8:
						angle = (int)(45 * GarveNo.BraroVia.Rand(0, 7) + rot);
						speed = GarveNo.BraroVia.Rnd(3f, 10f);
						break;
					default:
						known = false;
						System.Diagnostics.Debugger.Break();
						break;
				}
				if (known)
				{
					p.dx = GarveNo.BraroVia.Cos(angle) * speed;
					p.dy = GarveNo.BraroVia.Sin(angle) * speed;
				}
				// Velocity is doubled after the direction is set, so a typ 2 particle moves 16 per
				// frame at first. The start is then pushed out by sz velocity steps; sz 2 with dx
				// 16 starts 32 right of x.
				p.dx = p.dx * 2f;
				p.dy = p.dy * 2f;
				p.x += p.dx * sz;
				p.y += p.dy * sz;
			}

			/// <summary>
			/// Same motion as Update, but it bounces off the screen bounds instead of the
			/// playfield, and it truncates colour channels to whole numbers when fading.
			/// </summary>
			public void UpdateWide()
			{
				if (active <= 0)
				{
					return;
				}
				x += dx;
				y += dy;
				// Within dx of an edge, the velocity component is pointed inward and the particle
				// is pushed back by twice that amount, reflecting it. The other three edges mirror
				// this.
				if (x <= dx)
				{
					dx = Math.Abs(dx);
					x += dx * 2f;
				}
				if (x > Atomhex.SCREENW - 1 - dx)
				{
					dx = -Math.Abs(dx);
					x += dx * 2f;
				}
				if (y <= dy)
				{
					dy = Math.Abs(dy);
					y += dy * 2f;
				}
				if (y > Atomhex.SCREENH - 1 - dy)
				{
					dy = -Math.Abs(dy);
					y += dy * 2f;
				}
				// Speed decays geometrically by particledecay each frame.
				dx *= Atomhex.particledecay;
				dy *= Atomhex.particledecay;
				active--;
				// Fades 20% per frame in the last 10 frames and 3% per frame in the ten frames
				// before those.
				if (active < 10)
				{
					r = (int)(r * 0.8f);
					g = (int)(g * 0.8f);
					b = (int)(b * 0.8f);
				}
				else if (active < 20)
				{
					r = (int)(r * 0.97f);
					g = (int)(g * 0.97f);
					b = (int)(b * 0.97f);
				}
				else if (active > 200)
				{
					// Lifetimes above 200 are clamped, but only on frames where active is at least
					// 20.
					active = 200;
				}
			}

			/// <summary>
			/// Per-frame step inside the playfield bounds; it does nothing for a particle whose
			/// lifetime has run out.
			/// </summary>
			public void Update()
			{
				if (active <= 0)
				{
					return;
				}
				x += dx;
				y += dy;
				if (x <= dx)
				{
					dx = Math.Abs(dx);
					x += dx * 2f;
				}
				if (x > Atomhex.PLAYFIELDW - 1 - dx)
				{
					dx = -Math.Abs(dx);
					x += dx * 2f;
				}
				if (y <= dy)
				{
					dy = Math.Abs(dy);
					y += dy * 2f;
				}
				if (y > Atomhex.PLAYFIELDH - 1 - dy)
				{
					dy = -Math.Abs(dy);
					y += dy * 2f;
				}
				dx *= Atomhex.particledecay;
				dy *= Atomhex.particledecay;
				active--;
				if (active < 10)
				{
					r *= 0.8f;
					g *= 0.8f;
					b *= 0.8f;
				}
				else if (active < 20)
				{
					r *= 0.97f;
					g *= 0.97f;
					b *= 0.97f;
				}
				else if (active > 200)
				{
					active = 200;
				}
			}

			/// <summary>
			/// Brightens each active particle by 25%, capped at 255. It rotates the sprite to the
			/// direction of travel and stretches it by speed times cameraScale_distantBG, so fast
			/// particles draw as streaks. Positions are shifted by gxoff/gyoff and mapped through
			/// virtualCameraPos, one velocity step ahead.
			/// </summary>
			public static void DrawParticles()
			{
				GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
				GarveNo.Graphics.SetTransform(0f, 0.5f, 0.5f);
				GarveNo.Graphics.SetAlpha(1f);
				for (int i = 0; i < Atomhex.MAXPARTICLES; i++)
				{
					part p = Atomhex.partarray[i];
					if (p.active > 0)
					{
						float red = p.r * 1.25f;
						if (red > 255f)
						{
							red = 255f;
						}
						float green = p.g * 1.25f;
						if (green > 255f)
						{
							green = 255f;
						}
						float blue = p.b * 1.25f;
						if (blue > 255f)
						{
							blue = 255f;
						}
						GarveNo.Graphics.SetColor((byte)red, (byte)green, (byte)blue);
						float angle = GarveNo.BraroVia.ATan(p.dy / p.dx);
						float screenX = p.x - Atomhex.gxoff;
						float screenY = p.y - Atomhex.gyoff;
						GarveNo.Graphics.SetTransform(angle, (float)Math.Sqrt(p.dx * p.dx + p.dy * p.dy) * cameraScale_distantBG, cameraScale_bg);
						GarveNo.Graphics.DrawImage(ref Atomhex.particle_img, Atomhex.virtualCameraPos(screenX + p.dx, screenY + p.dy));
					}
				}
				// Restores the identity transform so later drawing is not stretched.
				GarveNo.Graphics.SetTransform(0f, 1f, 1f);
			}

			public static void UpdateParticles()
			{
				UpdateParticles(false);
			}

			/// <summary>
			/// wide selects the screen-edge bounce of UpdateWide instead of the playfield bounce.
			/// </summary>
			public static void UpdateParticles(bool wide)
			{
				for (int i = 0; i < Atomhex.MAXPARTICLES; i++)
				{
					part p = Atomhex.partarray[i];
					if (p.active > 0)
					{
						if (wide)
						{
							p.UpdateWide();
						}
						else
						{
							p.Update();
						}
					}
				}
			}

			/// <summary>
			/// Bursts particles of typ 0 from one point in one random colour whose channels are
			/// each a multiple of 64. Style 1 puts the point 16 pixels inside a random screen edge,
			/// and style 2 uses the screen centre. Any other style picks a random point at least
			/// 100 from the sides and 50 from the top and bottom.
			/// </summary>
			public static void CreateFireWorks(int style)
			{
				int red = GarveNo.BraroVia.Rand(0, 3) * 64;
				int green = GarveNo.BraroVia.Rand(0, 3) * 64;
				int blue = GarveNo.BraroVia.Rand(0, 3) * 64;
				int fx, fy;
				if (style == 1)
				{
					if (GarveNo.BraroVia.Rand(0, 1) == 1)
					{
						fx = GarveNo.BraroVia.Rand(100, Atomhex.SCREENW - 100);
						fy = 16;
						if (GarveNo.BraroVia.Rand(0, 1) == 1)
						{
							fy = Atomhex.SCREENH - 16;
						}
					}
					else
					{
						fy = GarveNo.BraroVia.Rand(50, Atomhex.SCREENH - 50);
						fx = 16;
						if (GarveNo.BraroVia.Rand(0, 1) == 1)
						{
							fx = Atomhex.SCREENW - 16;
						}
					}
				}
				else if (style == 2)
				{
					fx = Atomhex.SCREENW / 2;
					fy = Atomhex.SCREENH / 2;
				}
				else
				{
					fx = GarveNo.BraroVia.Rand(100, Atomhex.SCREENW - 100);
					fy = GarveNo.BraroVia.Rand(50, Atomhex.SCREENH - 50);
				}
				// The inclusive bound gives 63 particles per burst.
				for (int i = 0; i <= 62; i++)
				{
					Create(fx, fy, 0, red, green, blue);
				}
			}

			/// <summary>
			/// Zeroes every slot so none is drawn or updated, and restarts allocation at slot 0.
			/// part_list is left untouched.
			/// </summary>
			public static void ResetAll()
			{
				for (int i = 0; i < Atomhex.MAXPARTICLES; i++)
				{
					part p = Atomhex.partarray[i];
					p.x = 0f;
					p.y = 0f;
					p.r = 0f;
					p.g = 0f;
					p.b = 0f;
					p.active = 0;
					p.dx = 0f;
					p.dy = 0f;
				}
				index = 0;
			}
		}

		/// <summary>
		/// trailarray is a ring of reusable sprites indexed by trailIndex, and trail_list holds the
		/// trails that are currently live for drawing and updating.
		/// </summary>
		public class trail
		{
			public float x;
			public float y;
			public float r;
			public float g;
			public float b;
			public float dx;
			public float dy;
			public int active;

			public static void CreateAll()
			{
				for (int i = 0; i < Atomhex.MAXTRAILS; i++)
				{
					Atomhex.trailarray[i] = new trail();
				}
				Atomhex.trailIndex = 0;
			}

			/// <summary>
			/// Each new trail is put at the front of trail_list, lives 40 updates and moves at 1.25
			/// times the given velocity. trailIndex then wraps at MAXTRAILS.
			/// </summary>
			public static void Create(float x, float y, int r, int g, int b, float dx, float dy)
			{
				trail t = Atomhex.trailarray[Atomhex.trailIndex];
				t.x = x;
				t.y = y;
				t.dx = dx * 1.25f;
				t.dy = dy * 1.25f;
				t.r = r;
				t.g = g;
				t.b = b;
				t.active = 40;
				Atomhex.trail_list.AddFirst(t);
				Atomhex.trailIndex++;
				if (Atomhex.trailIndex == Atomhex.MAXTRAILS)
				{
					Atomhex.trailIndex = 0;
				}
			}

			/// <summary>
			/// Colour fades 7% per update, so after 40 updates about 5% of the starting value
			/// remains. The trail leaves the list when active reaches exactly zero.
			/// </summary>
			public void Update()
			{
				active--;
				r *= 0.93f;
				g *= 0.93f;
				b *= 0.93f;
				x += dx;
				y += dy;
				dx *= 0.999f;
				dy *= 0.999f;
				if (active == 0)
				{
					Atomhex.trail_list.Remove(this);
				}
			}

			/// <summary>
			/// Draws every live trail at double scale and 35% additive alpha, then restores alpha
			/// and scale for later drawing.
			/// </summary>
			public static void DrawTrail()
			{
				GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
				GarveNo.Graphics.SetScale(2f, 2f);
				GarveNo.Graphics.SetAlpha(0.35f);
				foreach (trail t in Atomhex.trail_list)
				{
					GarveNo.Graphics.SetColor((byte)t.r, (byte)t.g, (byte)t.b);
					GarveNo.Graphics.DrawImage(ref Atomhex.shipTrail_img, Atomhex.virtualCameraPos(t.x - Atomhex.gxoff, t.y - Atomhex.gyoff));
				}
				GarveNo.Graphics.SetAlpha(1f);
				GarveNo.Graphics.SetScale(1f, 1f);
			}

			public static void UpdateTrail()
			{
				LinkedListNode<trail> node = Atomhex.trail_list.First;
				while (node != null)
				{
					// Taken before Update, which may remove the current node from the list.
					LinkedListNode<trail> next = node.Next;
					node.Value.Update();
					node = next;
				}
			}
		}

		/// <summary>
		/// An entry holds a full file path and a printable name. The static mc is the single Bass
		/// channel handle, with 0 meaning nothing is loaded. numsongs counts matching files seen by
		/// directory scans, including ones already listed.
		/// </summary>
		public class playlist_type
		{
			public string filename;
			public string displayname;
			public static int mc;
			public static bool playing;
			public static bool paused;
			public static LinkedListNode<playlist_type> pl = null;
			public static int numsongs = 0;

			/// <summary>
			/// Stores the full path and replaces each character of the display name whose code is
			/// below 32 or above 128 with a space.
			/// </summary>
			public static void Create(string fn, string dn)
			{
				playlist_type entry = new playlist_type();
				entry.filename = Path.GetFullPath(fn);
				string display = "";
				for (int i = 0; i < dn.Length; i++)
				{
					string ch = GarveNo.BraroVia.Mid(ref dn, i + 1, 1);
					int code = GarveNo.BraroVia.Asc(ref ch);
					if (code < 32 || code > 128)
					{
						display += " ";
					}
					else
					{
						display += dn[i];
					}
				}
				entry.displayname = display;
				Atomhex.playlist_type_list.AddLast(entry);
			}

			/// <summary>
			/// Scans dir recursively, descending into entries of FileType 2. Other files are listed
			/// when their lowercased last four characters occur in filefilter, and the display name
			/// drops those four characters. A ReadDir result of 0 leaves the playlist unchanged.
			/// </summary>
			public static void CreatePlaylistFromDir(string dir)
			{
				int dirHandle = GarveNo.BraroVia.ReadDir(dir);
				if (dirHandle == 0)
				{
					return;
				}
				string file = GarveNo.BraroVia.NextFile(dirHandle);
				while (file != "")
				{
					string path = string.Concat(dir, "\\", file);
					int type = GarveNo.BraroVia.FileType(path);
					string name;
					if (file.Length > 4)
					{
						name = GarveNo.BraroVia.Mid(ref file, 1, file.Length - 4);
					}
					else
					{
						name = file;
					}
					// Skipping these entries keeps the recursion from revisiting the same or
					// parent directory.
					if (file != "." && file != "..")
					{
						if (type == 2)
						{
							CreatePlaylistFromDir(path);
						}
						else
						{
							string ext = GarveNo.BraroVia.Right(ref file, 4).ToLower();
							if (GarveNo.BraroVia.Instr(ref Atomhex.filefilter, ref ext, 1) != 0)
							{
								numsongs++;
								if (!InPlaylist(Path.GetFullPath(path)))
								{
									Create(path, name);
								}
							}
						}
					}
					file = GarveNo.BraroVia.NextFile(dirHandle);
				}
				GarveNo.BraroVia.CloseDir(dirHandle);
			}

			/// <summary>
			/// Linear search by exact string match of full paths; Create stores full paths, so
			/// callers pass one too.
			/// </summary>
			public static bool InPlaylist(string f)
			{
				foreach (playlist_type entry in Atomhex.playlist_type_list)
				{
					if (entry.filename == f)
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Also frees Bass, which is why LoadSong calls Bass.Init again for every song.
			/// </summary>
			public static void StopMusic()
			{
				if (mc != 0)
				{
					Bass.ChannelStop(mc);
					mc = 0;
					playing = false;
					paused = false;
					Bass.Free();
				}
			}

			public static void SetVolume(float vol)
			{
				if (mc != 0)
				{
					// vol is scaled by 100, so 0.5 sets 50.
					Bass.ChannelSetAttributes(mc, -1, 100f * vol, -1);
				}
			}

			public static void FadeOutMusic(float vol)
			{
				if (mc != 0)
				{
					// The fade factor multiplies game_music_vol; 0.8 and 0.5 give a setting of 40.
					Bass.ChannelSetAttributes(mc, -1, 100f * Atomhex.game_music_vol * vol, -1);
				}
			}

			public static void PauseMusic()
			{
				// The flags make repeated pause or resume calls do nothing.
				if (playing && !paused)
				{
					Bass.ChannelPause(mc);
					paused = true;
				}
			}

			public static void ResumeMusic()
			{
				if (playing && paused)
				{
					Bass.ChannelPlay(mc, 0);
					paused = false;
				}
			}

			/// <summary>
			/// Advances pl and wraps to the first entry at the end or when unset. pl stays null if
			/// the list is empty.
			/// </summary>
			public static void SkipToNextSong()
			{
				if (pl != null)
				{
					pl = pl.Next;
				}
				if (pl == null && Atomhex.playlist_type_list.Count != 0)
				{
					pl = Atomhex.playlist_type_list.First;
				}
			}

			public static int IsSongPlaying()
			{
				if (playing && mc != 0 && Bass.ChannelIsActive(mc) != 0)
				{
					return 1;
				}
				return 0;
			}

			/// <summary>
			/// Stops any current song first and then advances, so the first call plays the first
			/// entry.
			/// </summary>
			public static void StartPlaying()
			{
				if (playing)
				{
					StopMusic();
				}
				SkipToNextSong();
				LoadSong();
			}

			/// <summary>
			/// When pl is null this only advances pl, and a later call loads the song. A missing
			/// file returns without changing the music state. Bass.Init is tried up to three times,
			/// with Bass freed between tries, before giving up.
			/// </summary>
			public static void LoadSong()
			{
				if (pl == null)
				{
					SkipToNextSong();
					return;
				}
				playlist_type song = pl.Value;
				if (GarveNo.BraroVia.FileType(song.filename) == 0)
				{
					return;
				}
				int initialised = 0;
				for (int attempt = 0; attempt < 3; attempt++)
				{
					initialised = Bass.Init(1, 44100, 0, 0, 0);
					if (initialised != 0)
					{
						break;
					}
					Bass.Free();
				}
				if (initialised == 0)
				{
					mc = 0;
					playing = false;
					return;
				}
				// Load attempts go in order: stream, WMA stream, then module with looping. The
				// first nonzero handle wins.
				mc = Bass.StreamCreateFile(0, song.filename, 0, 0, Atomhex.BASS_MP3_SETPOS);
				if (mc == 0)
				{
					mc = Bass.WMA_StreamCreateFile(0, song.filename, 0, 0, Atomhex.BASS_MP3_SETPOS);
				}
				if (mc == 0)
				{
					mc = Bass.MusicLoad(0, song.filename, 0, 0, Atomhex.BASS_MUSIC_RAMPS | Atomhex.BASS_MUSIC_LOOP | Atomhex.BASS_MUSIC_CALCLEN, 0);
				}
				if (mc == 0)
				{
					Atomhex.AppendErrorFile("Could not load song: " + song.filename);
					return;
				}
				Bass.ChannelPlay(mc, 0);
				// Volume is applied after play starts, from game_music_vol.
				Bass.ChannelSetAttributes(mc, -1, 100f * Atomhex.game_music_vol, -1);
				playing = true;
				paused = false;
			}
		}

		/// <summary>
		/// Record of four axes (x1, y1, x2, y2), each with an id and three float settings, plus
		/// optionbutton.
		/// </summary>
		public class bbjoypad
		{
			public int x1id;
			public int y1id;
			public int x2id;
			public int y2id;
			public float x1scale;
			public float y1scale;
			public float x2scale;
			public float y2scale;
			public float x1center;
			public float y1center;
			public float x2center;
			public float y2center;
			public float x1dz;
			public float y1dz;
			public float x2dz;
			public float y2dz;
			public int optionbutton;
		}

		public partial class player_type
		{
			public string name;
			public string id;
			public int webid;
			public int webuploaded;
			public int numachs;
			public int numachsuploaded;

			/// <summary>
			/// Reads count bytes of outbuff from offset as characters and drops any byte of value
			/// 255, so such bytes never appear in the text.
			/// </summary>
			private static string ReadBufferString(int offset, int count)
			{
				string text = "";
				for (int i = 0; i < count; i++)
				{
					byte value = GarveNo.Bank.PeekByte(Atomhex.outbuff, offset + i);
					if (value < 255)
					{
						text += (char)value;
					}
				}
				return text;
			}

			/// <summary>
			/// Reads players.dat from the storage container in 600-byte records, after MemCardCheck
			/// has set up the container. Each record holds a 20-byte name, an 8-byte id and two
			/// shorts. Then come three 134-byte mode blocks and a 50-byte date, a short and an int,
			/// 490 bytes in all, with the rest of the record unread.
			/// </summary>
			public static void ReadPlayerIDs()
			{
				Atomhex.MemCardCheck();
				if (Atomhex.gmContainer == null)
				{
					return;
				}
				string path = Path.Combine(Atomhex.gmContainer.Path, "players.dat");
				GarveNo.TStream stream = GarveNo.BraroVia.OpenFile(path);
				// When resetAllData is set, no record is read, but the stream is still closed
				// below.
				if (stream != null && !Atomhex.resetAllData)
				{
					while (!GarveNo.BraroVia.Eof(stream))
					{
						// A short read skips the record.
						if (GarveNo.Bank.Read(Atomhex.outbuff, stream, 0, 600) != 600)
						{
							continue;
						}
						int offset = 0;
						string playerName = ReadBufferString(offset, 20);
						offset += 20;
						string playerId = ReadBufferString(offset, 8);
						offset += 8;
						int achievements = GarveNo.Bank.PeekShort(Atomhex.outbuff, offset);
						offset += 2;
						int achievementsUploaded = GarveNo.Bank.PeekShort(Atomhex.outbuff, offset);
						offset += 2;
						// A record whose name already exists is skipped, so the first record for a
						// name wins.
						if (GetPlayer(playerName) != null)
						{
							continue;
						}
						player_type player = Create(playerName, playerId);
						player.numachs = achievements;
						player.numachsuploaded = achievementsUploaded;
						for (int mode = 0; mode <= 2; mode++)
						{
							player.scores_long[mode] = GarveNo.Bank.PeekLong(Atomhex.outbuff, offset);
							player.scores_string[mode] = Atomhex.GetBigString(player.scores_long[mode]);
							offset += 8;
							player.playtimes_int[mode] = GarveNo.Bank.PeekInt(Atomhex.outbuff, offset);
							player.playtimes_string[mode] = Atomhex.GetPlayTime(player.playtimes_int[mode]);
							offset += 4;
							player.gemstot[mode] = GarveNo.Bank.PeekShort(Atomhex.outbuff, offset);
							offset += 2;
							for (int gem = 0; gem <= 5; gem++)
							{
								player.gemsrun[mode, gem] = GarveNo.Bank.PeekShort(Atomhex.outbuff, offset);
								offset += 2;
							}
							player.scoresetting[mode] = ReadBufferString(offset, 50);
							offset += 50;
							player.clocktime[mode] = ReadBufferString(offset, 50);
							offset += 50;
							// The web id is stored as a long and truncated to int.
							player.scores_webID[mode] = (int)GarveNo.Bank.PeekLong(Atomhex.outbuff, offset);
							offset += 8;
						}
						player.webuploadeddate = ReadBufferString(offset, 50);
						offset += 50;
						player.webuploaded = GarveNo.Bank.PeekShort(Atomhex.outbuff, offset);
						offset += 2;
						player.webid = GarveNo.Bank.PeekInt(Atomhex.outbuff, offset);
					}
				}
				else
				{
					Atomhex.AppendErrorFile("Could not read player data file.");
				}
				if (stream != null)
				{
					GarveNo.BraroVia.CloseFile(stream);
				}
			}
		}
	}
}
