/*
 * Five enemy kinds of the game are defined here as nested classes of the game, and each one
 * follows the same pattern. A static Create plays a spawn sound panned by the enemy's offset from
 * the player, builds the instance and appends it to that kind's global list. Per-frame Update
 * first spends the move delay, then moves the enemy, bounces it off the playfield edges, caps its
 * speed and tests distance to the player. An enemy leaves play only by removing itself from its
 * list. Atomic forces also share a static count, so the force is handed to the destination atom
 * only when the last one in flight lands.
 */
using System;
using System.IO;
using System.Collections.Generic;

using GarveNo;
using Microsoft.Xna.Framework;

namespace AtomHex
{
public partial class Atomhex : Microsoft.Xna.Framework.Game{
	
	/// <summary>
	/// A pickup that flies from one big atom to another; while any are in flight, inFlight counts
	/// them across all instances.
	/// </summary>
	public class enemy_atomic_force
	{
		public float x;
		public float y;
		public float dx;
		public float dy;
		public float r;
		public bool killer;

		public int move;
		public enemy_bigatom dest;
		public enemy_bigatom src;
		public static int inFlight;
		public int frozen;

		public static enemy_atomic_force Create( float x, float y, int freeze, enemy_bigatom fromAtom, enemy_bigatom toAtom )
		{
			return Create( x, y, freeze, 0, fromAtom, toAtom );
		}

		/// <summary>
		/// The birth sound plays only when none are in flight, so a burst created together makes
		/// one sound. Pan is the horizontal offset over the playfield width; volume drops by at
		/// most about a tenth per axis. For example, a spawn half a playfield to the right gives
		/// pan 0.5 and a horizontal volume factor of 0.95.
		/// </summary>
		public static enemy_atomic_force Create( float x, float y, int freeze, int close, enemy_bigatom fromAtom, enemy_bigatom toAtom )
		{
			float pan; float vol;
			if( inFlight == 0 )
			{
				pan = ( x - px ) / PLAYFIELDW;
				vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( atomic_force_born_snd, 1.0f, pan, vol );
			}
	
			enemy_atomic_force res = new enemy_atomic_force();
			res.x = x;
			res.y = y;
			res.r = BraroVia.Rand(0,359);
			res.dest = toAtom;
			res.src = fromAtom;
			res.dx = 0;
			res.dy = 0;
			// move is the number of frames to wait before flying, and while it counts down the
			// force is neither moved nor drawn.
			res.move = freeze;
			inFlight++;

			enemy_atomic_force_list.AddLast( res );

			return res;
		}

		/// <summary>
		/// On the last waiting frame (move == 1) the position snaps to the source atom's current
		/// spot, so the flight starts where that atom is now, not where it was at creation. The
		/// frame on which move reaches 0 still returns early.
		/// </summary>
		public void Update()
		{
			float dist; float tx; float ty;
			int killing = 0;
			if( move > 0 )
			{
				if( move == 1 ) // just made
				{
					this.x = src.x;
					this.y = src.y;
				}
				move--;
				return;
			}
			this.r++;
			x+=dx; y+=dy;
			// Bounce: the velocity component is forced to point inward and one extra step is
			// taken, so the force cannot stay stuck past the 8-pixel margin.
			if( x < 8 ) { dx = Math.Abs(dx); x+=dx; } else if( x > PLAYFIELDW-8 ) { dx = -Math.Abs(dx); x+=dx; }
			if( y < 8 ) { dy = Math.Abs(dy); y+=dy; } else if( y > PLAYFIELDH-8 ) { dy = -Math.Abs(dy); y+=dy; }

			// Toward steers by adding 12 per frame toward the destination; reaching within 64
			// counts as arrival.
			if( Toward( dest.x, dest.y ) )
			{
				killing = 1; // made it!
			}
			// The speed cap is applied after steering, so the 12-unit push mostly turns the force
			// rather than speeding it up without limit.
			float d = (float)(Math.Sqrt(dx*dx + dy*dy));
			if( d > speed_enemy_atomic_force )
			{
				dx = (dx/d) * speed_enemy_atomic_force;
				dy = (dy/d) * speed_enemy_atomic_force;
			}
			tx = x - px;
			ty = y - py;
			dist = tx*tx+ty*ty;
			// A squared distance under 1280 means within about 35.8 pixels. Catching a force gives
			// the player bonus and a message instead of harming them.
			if( dist < 1280 ) // hits the player
			{
				killing = 1;
				Message_type.CreateMessage( ref ksTriCatch, x, y - 8, MESSAGE_FONT_SITUATION, 60, 0, 5.0f );
				float pan = ( x - px ) / PLAYFIELDW;
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( tricatch_snd, 1.0f, pan, vol );
				gwbonus += 3;
			}
			// Arrival and catch share this path. Only when the count returns to zero is the force
			// transferred: the destination keeps it if it still has strength, otherwise
			// enemy_bigatom.AssignForce is called, and the source always loses it.
			if( killing == 1 )
			{
				enemy_atomic_force_list.Remove( this );
				inFlight--;
				if( inFlight == 0 )
				{
					if( dest.strength > 0 )
					{
						dest.hasforce = true;
					}
					else
					{
						enemy_bigatom.AssignForce();
					}
					src.hasforce = false;
				}
			}
		}

		/// <summary>
		/// Returns true without changing velocity once within 64 of the target point.
		/// </summary>
		public bool Toward( float xx, float yy )
		{
			float tx = xx - x;
			float ty = yy - y;
			float d = (float)(Math.Sqrt(tx*tx+ty*ty));
			if( d > 64 )
			{
				dx = dx + (tx/d) * 12.0f;
				dy = dy + (ty/d) * 12.0f;
				return false;
			}
			return true;
		}

		public void Draw()
		{
			if( move > 0 ) { return; }
			Graphics.SetColor( 55, 255, 55 );
			Graphics.SetOrigin( 0, 0 );
			Graphics.SetAlpha(1.0f);
			Graphics.SetScale(1.0f,1.0f);
			Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetRotation( r*16 );
			Graphics.DrawImage(ref atomic_force_img, virtualCameraPos(x-gxoff,y-gyoff));
			Graphics.SetRotation( 0.0f );
		}
	}

	/// <summary>
	/// A crystal that flies straight at the player and freezes them on contact. hit is the number
	/// of shots it can still absorb (starts at 3). fadeout counts down a shrinking exit.
	/// </summary>
	public class enemy_freeze
	{
		public float x;
		public float y;
		public float dx;
		public float dy;
		public float r;
		public bool killer;

		public int move;
		public int hit;
		public float odx;
		public float ody;
		public int frozen;
		public int fadeout;
	
		public static enemy_freeze Create( float x, float y, int freeze )
		{
			return Create( x, y, freeze, 0 );
		}

		/// <summary>
		/// Velocity is aimed at the player's position at spawn time with speed 6 and never
		/// re-aimed. The 0.001 keeps the division finite when spawned exactly on the player.
		/// </summary>
		public static enemy_freeze Create( float x, float y, int freeze, int close )
		{
			float pan = ( x - px ) / PLAYFIELDW;
			float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( freeze_born_snd, 1.0f, pan, vol );

			enemy_freeze res = new enemy_freeze();
			res.x = x;
			res.y = y;
			res.hit = 3;
			res.fadeout = 0;
			res.r = BraroVia.Rand(0,359);
			float tx = px - x;
			float ty = py - y;
			float d = (float)(Math.Sqrt(tx*tx+ty*ty))+0.001f;
			res.dx = tx/d * 6.0f;
			res.dy = ty/d * 6.0f;
			res.odx = res.dx;
			res.ody = res.dy;
			res.move = freeze;
			enemy_freeze_list.AddLast( res );

			return res;
		}

		public void Update()
		{
			if( move > 0 )
			{
				move--;
				return;
			}

			float dist; float tx; float ty;
			int killing = 0;

			if( frozen == 0 )
			{
				// Spin rate is hit+1, so a fresh crystal turns 4 per frame and slows as it takes
				// hits.
				r += hit+1;
				x += dx;
				y += dy;
			}
			else
			{
				frozen--;
			}
			// fadeout keeps counting even while frozen; the crystal is removed on the frame it
			// reaches zero.
			if( fadeout > 0 )
			{
				fadeout--;
				if( fadeout == 0 )
				{
					killing = 1;
				}
			}
			// Unlike the other enemies, a crystal that drifts within 12 pixels of any edge is
			// removed instead of bouncing.
			if( x < 12 )
			{
				killing = 1;
			}
			else if( x > PLAYFIELDW-12 )
			{
				killing = 1;
			}
			if( y < 12 )
			{
				killing = 1;
			}
			else if( y > PLAYFIELDH-12 )
			{
				killing = 1;
			}

			tx = x - px;
			ty = y - py;
			dist = tx*tx+ty*ty;
			if( dist < (24*24) ) // hits the player
			{
				if( mbRumbleEnabled ) { Joy.Rumble(rumbleStyle_hitByPax, currentPlayer()); }
				// Contact freezes the player for FREEZE_CRYSTAL_DURATION and consumes the crystal.
				freeze_speed = FREEZE_CRYSTAL_DURATION;
				killing = 1;
				PlaySound2( player_freeze_snd, 1.0f, 0.0f, 1.0f );
			}
			if( killing == 1 )
			{
				enemy_freeze_list.Remove( this );
			}
		}

		public void Kill(float sdx, float sdy)
		{
			Kill( sdx, sdy, 0 );
		}

		/// <summary>
		/// light == -1 starts a 35-frame fade and stops the crystal without scoring; an already
		/// running fade is not restarted. A frozen crystal breaks on any hit, with a random pitch
		/// from 1.5 to 2.5.
		/// </summary>
		public void Kill(float sdx, float sdy, int light)
		{
			bool block = false;
	
			if( light == -1 )
			{
				if( fadeout==0)
				{
					fadeout = 35;
				}
				dx=0;
				dy=0;
			}
			else if( frozen > 0 )
			{
				block = true;

				float pan = ( x - px ) / PLAYFIELDW;
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( freeze_killed_snd, BraroVia.Rnd(1.5f,2.5f), pan, vol );
			}
			else
			{
			// The shot pushes the crystal by 8/(hit+1): double force at hit 3, eight times at hit
			// 0. The fourth hit drives hit below 0 and breaks it.
			dx += sdx * 8 / (hit+1);
			dy += sdy * 8 / (hit+1);
			hit--;
			if( hit < 0 )
			{
				block = true;

				float pan = ( x - px ) / PLAYFIELDW;
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( freeze_killed_snd, 2.5f, pan, vol );
			}
			else
			{
				float pan = ( x - px ) / PLAYFIELDW;
				// Pitch rises as hits accumulate: after the first hit, hit is 2 and the pitch is
				// 2.5 - 2/3 ≈ 1.83.
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( freeze_killed_snd, (2.5f - hit/3.0f), pan, vol );
			}
			}
			if( block )
			{
				score.IncScore(x,y,POINTS_FREEZE);
				// Four sparks go out 90 apart, offset by the crystal's spin so the burst matches
				// its drawn orientation.
				for( int a = 0; a <= 3; a++ )
				{
					part.Create( x, y, FREEZESPARK, 32, 128, 250, (a * 90) + r * 2 + 45 );
				}
	
				enemy_freeze_list.Remove( this );
			}
		}

		public void Draw()
		{
			// Colour alternates every 4 units of spin, giving a flicker whose rate follows the
			// spin rate.
			if( r % 8 < 4 )
			{
				Graphics.SetColor( 55, 55, 255 );
			}
			else
			{
				Graphics.SetColor( 55, 255, 255 );
			}
			Graphics.SetOrigin( 0, 0 );
			Graphics.SetAlpha(1.0f);
			if( fadeout > 0 )
			{
				// While fading, the scale shrinks from 0.775 at fadeout 35 toward 0.265 at fadeout
				// 1.
				float s = 0.25f+fadeout*0.015f;
				Graphics.SetScale( s, s );
			}
			else
			{
				Graphics.SetScale( 1.0f, 1.0f );
			}
			Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetRotation( r*3 );
			Graphics.DrawImage(ref freeze_crystal_img, virtualCameraPos(x-gxoff,y-gyoff));
			Graphics.SetRotation( 0.0f );
			Graphics.SetScale( 1.0f, 1.0f );
		}
	}

	/// <summary>
	/// A bouncing spinner; sz 0 is the large kind that splits once, sz 1 the small kind it spawns.
	/// </summary>
	public class enemy_spinaker
	{
		public float x;
		public float y;
		public float dx;
		public float dy;
		public float r;
		public bool killer;

		public int move;
		public int splittimer;
		public int sz;
		public int frozen;

		public static enemy_spinaker Create( float x, float y, int freeze )
		{
			return Create( x, y, freeze, 0, 0.0f, 0 );
		}

		public static enemy_spinaker Create( float x, float y, int freeze, int close )
		{
			return Create( x, y, freeze, close, 0.0f, 0 );
		}

		public static enemy_spinaker Create( float x, float y, int freeze, int close, float ang )
		{
			return Create( x, y, freeze, close, ang, 0 );
		}

		/// <summary>
		/// Only size 0 gets a split timer, so small spinakers never split. Heading is ang at a
		/// random speed of 2 to 3.
		/// </summary>
		public static enemy_spinaker Create( float x, float y, int freeze, int close, float ang, int size )
		{
			float pan = ( x - px ) / PLAYFIELDW;
			float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( spinaker_born_snd, 1.0f, pan, vol );

			enemy_spinaker res = new enemy_spinaker();
			res.x = x;
			res.y = y;
			res.r = 90.0f;
			res.sz = size;
			if (size == 0) { res.splittimer = SPINAKER_SPLIT_TIME; }
			float d = BraroVia.Rnd(2.0f,3.0f);
			res.dx = BraroVia.Cos(ang)*d;
			res.dy = BraroVia.Sin(ang)*d;
			res.move = freeze;
			enemy_spinaker_list.AddLast( res );

			return res;
		}

		public void Update()
		{
			if( move > 0 )
			{
				move--;
				return;
			}
	
			float a,tx,ty,d;
			
			if( frozen == 0 )
			{
				r++;
				x+=dx; y+=dy;
				if( x < 8 ) { dx = Math.Abs(dx); x+=dx; } else if( x > PLAYFIELDW-8 ) { dx = -Math.Abs(dx); x+=dx; }
				if( y < 8 ) { dy = Math.Abs(dy); y+=dy; } else if( y > PLAYFIELDH-8 ) { dy = -Math.Abs(dy); y+=dy; }
				// When the timer expires, four small spinakers are spawned at 72-unit steps from
				// the current heading. The parent itself remains, so the five directions are
				// evenly spaced around a full turn. Each child waits 2 frames before moving.
				if( splittimer > 0 )
				{
					splittimer--;
					if( splittimer == 0 )
					{
						float ak = BraroVia.ATan2(dy,dx);
						for( int t = 1; t <= 4; t++ )
						{
							const float d_angle = 72.0f;
							enemy_spinaker.Create( x, y, 2, 0, ak + t * d_angle, 1 );
						}
						float pan = ( x - px ) / PLAYFIELDW;
						float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( spinaker_explode_snd, 1.0f, pan, vol );
					}
				}
				// Separation: any other spinaker within about 28.3 pixels (squared distance 800)
				// pushes this one away by one unit per axis, and a spark appears at the midpoint
				// between them.
				foreach( enemy_spinaker s in enemy_spinaker_list )
				{
					if( s!=this )
					{
						ty = s.y-y;
						tx = s.x-x;
						a = tx*tx+ty*ty;
						if( a < 800 ) 
						{
							dx -= System.Math.Sign(tx);
							dy -= System.Math.Sign(ty);
							// blocking flash, if two are close
							if( r % 30 > 15 )
							{
								part.Create( x+tx/2, y+ty/2, SPINSPARK, 250, 32, 250, r );
							}
							else
							{
								part.Create( x+tx/2, y+ty/2, SPINSPARK, 250, 250, 32, r );
							}
						}
					}
				}
			}
			else //  frozen
			{
				frozen--;
			}
	
			// The speed cap also runs while frozen, so velocity stays bounded even though no
			// movement occurs.
			d = (float)(Math.Sqrt(dx*dx + dy*dy));
			if( d > speed_enemy_spinaker )
			{
				dx = (dx/d) * speed_enemy_spinaker;
				dy = (dy/d) * speed_enemy_spinaker;
			}
	
			tx = x - px;
			ty = y - py;
			a = tx*tx+ty*ty;
			if( a < (24.0f*24.0f) ) // hits the player
			{
				// killer is true only for the duration of the KillPlayer call. If the player dies,
				// the spinaker is removed; otherwise the flag is cleared.
				killer = true;
				if( KillPlayer() )
				{
					enemy_spinaker_list.Remove( this );
					return;
				}
				killer = false;
			}
		}

		public void Kill()
		{
			Kill( 1 );
		}

		/// <summary>
		/// Only points == 1 scores and plays the hit sound; any other value removes the spinaker
		/// quietly. Sixteen sparks are emitted either way, coloured by the current phase of r.
		/// </summary>
		public void Kill(int points)
		{
			if( points == 1 )
			{
				if( sz == 1 )
				{
					score.IncScore(x,y,POINTS_SPINAKER_SMALL);
				}
				else 
				{
					score.IncScore(x,y,POINTS_SPINAKER_BIG);
				}
				float pan = ( x - px ) / PLAYFIELDW;
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( spinaker_hit_snd, 1.0f, pan, vol );
			}
			if( r % 30 > 15 )
			{
				for( int a = 0; a <= 15; a++ )
				{
					part.Create( x, y, SPINSPARK, 250, 32, 250, r );
				}
			}
			else
			{
				for( int a = 0; a <= 15; a++ )
				{
					part.Create( x, y, SPINSPARK, 250, 250, 32, r );
				}
			}

			enemy_spinaker_list.Remove( this );
		}

		public void Draw()
		{
			if( move > 0 )
			{
				// During the spawn delay the sprite grows in; for example move 2 gives a scale of
				// 0.8. The small size overrides this with a fixed 0.6.
				float s = 1.0f - move / 10.0f;
				Graphics.SetScale( s, s );
			}
			else
			{
				Graphics.SetScale( 1.0f, 1.0f );
			}
			if( sz == 1 )
			{
				Graphics.SetScale( 0.6f, 0.6f );
			}
			Graphics.SetOrigin( 0, 0 );
			Graphics.SetAlpha(1.0f);
			Graphics.SetRotation( -r*16 );
			Graphics.SetBlend(Graphics.BlendModes.Additive);
			if( r % 16 > 7 )
			{
				Graphics.SetColor( 250, 32, 250 );
				Graphics.DrawImage(ref spinakerout_img, virtualCameraPos(x-gxoff,y-gyoff));
				Graphics.SetColor( 250, 250, 32 );
				Graphics.DrawImage(ref spinakercenter_img, virtualCameraPos(x-gxoff,y-gyoff));
			}
			else
			{
				Graphics.SetColor( 250, 250, 32 );
				Graphics.DrawImage(ref spinakerout_img, virtualCameraPos(x-gxoff,y-gyoff));
				Graphics.SetColor( 250, 32, 250 );
				Graphics.DrawImage(ref spinakercenter_img, virtualCameraPos(x-gxoff,y-gyoff));
			}
			// Resets rotation and scale so later draws start from a neutral transform.
			Graphics.SetTransform(0.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// An enemy that circles the player at a set range and pops into debris. distp is that range
	/// (70), and cw (0 or 1) selects the circling direction.
	/// </summary>
	public class enemy_exploder
	{
		public float x;
		public float y;
		public float dx;
		public float dy;
		public float r;
		public bool killer;

		public int move;
		public int distp;
		public float cw;
		public int frozen;

		public static enemy_exploder Create( float x, float y, int freeze )
		{
			return Create( x, y, freeze, 0 );
		}

		public static enemy_exploder Create( float x, float y, int freeze, int close )
		{
			float pan = ( x - px ) / PLAYFIELDW;
			float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( exploder_born_snd, 1.0f, pan, vol );

			enemy_exploder res = new enemy_exploder();
			res.x = x;
			res.y = y;
			// cw starts as either 0 or 1 and flips on every wall bounce, so a bounce reverses the
			// circling direction.
			res.cw = BraroVia.Rand(0,1);
			res.distp = 70;
			res.r = BraroVia.Rand(0,359);
			int a = BraroVia.Rand(0,359);
			float d = BraroVia.Rnd(.25f,1.0f);
			res.dx = BraroVia.Cos(a)*d;
			res.dy = BraroVia.Sin(a)*d;
			res.move = freeze;
			enemy_exploder_list.AddLast( res );

			return res;
		}

		private float[] tri = { 0, -10, 8, 6, -8, 6 };

		public void Update()
		{
			float dist; float tx; float ty;
			bool killing = false;
			if( move > 0 )
			{
				move--;
				return;
			}
			
			// Edge bounces below still run while frozen, even though the position is not advanced.
			if( frozen == 0)
			{
				r++;
				x+=dx; y+=dy;
			}
			else //  frozen
			{
				frozen--;
			}
			if( x < 8 )
			{
				dx = Math.Abs(dx); x+=dx;
				cw = 1.0f - cw;
			}
			else if( x > PLAYFIELDW-8 )
			{
				dx = -Math.Abs(dx); x+=dx;
				cw = 1.0f - cw;
			}
			if( y < 8 )
			{
				dy = Math.Abs(dy); y+=dy;
				cw = 1.0f - cw;
			}
			else if( y > PLAYFIELDH-8 )
			{
				dy = -Math.Abs(dy); y+=dy;
				cw = 1.0f - cw;
			}

			// Steering runs every frame; the speed cap then limits the accumulated pushes.
			Toward( px, py, distp );
			float d = (float)(Math.Sqrt(dx*dx + dy*dy));
			if( d > speed_enemy_exploder )
			{
				dx = (dx/d) * speed_enemy_exploder;
				dy = (dy/d) * speed_enemy_exploder;
			}

			tx = x - px;
			ty = y - py;
			dist = tx*tx+ty*ty;
			if( dist < (24*24) ) // hits the player
			{
				killer = true;
				if( KillPlayer() )
				{
					killing = true;
				}
				else
				{
					killer = false;
				}
			}
			// Any approach within distp (squared distance 4900) pops the exploder into three
			// debris pieces 120 apart. The !killing test skips the pop when contact has already
			// killed the player.
			if( dist < distp*distp && !killing ) 
			{
				// pop!
				for( int a = 0; a <= 2; a++ )
				{
					enemy_debris.Create( x, y, 2, true, (int)(a * 120 + r) );
				}
				float pan = ( x - px ) / PLAYFIELDW;
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( exploder_pop2_snd, 1.0f, pan, vol );
				killing = true;
			}
			if( killing )
			{
				enemy_exploder_list.Remove( this );
			}
		}

		/// <summary>
		/// Three bands around range1: beyond it, push 4 toward the target; closer than range1-10,
		/// push 4 away; between them, push 2 along the perpendicular. For range 70 the band is 60
		/// to 70, and cw == 1 uses the (ty, -tx) perpendicular while 0 uses the opposite one.
		/// </summary>
		public void Toward( float xx, float yy, int range1 )
		{
			float tx = xx - x;
			float ty = yy - y;
			float d = (float)(Math.Sqrt(tx*tx+ty*ty))+0.001f;
			if (d > range1)
			{
				dx = dx + (tx/d) * 4.0f;
				dy = dy + (ty/d) * 4.0f;
			}
			else if (d < range1-10)
			{
				dx = dx - (tx/d) * 4.0f;
				dy = dy - (ty/d) * 4.0f;
			}
			else
			{
				if( cw == 1 )
				{
					dx = dx + (ty/d) * 2.0f;
					dy = dy - (tx/d) * 2.0f;
				}
				else
				{
					dx = dx - (ty/d) * 2.0f;
					dy = dy + (tx/d) * 2.0f;
				}
			}
		}

		public void Kill()
		{
			Kill( true, 0 );
		}

		public void Kill(bool points)
		{
			Kill( points, 0 );
		}

		/// <summary>
		/// With points, the exploder scores and emits six sparks; without, it is only removed.
		/// </summary>
		public void Kill(bool points, int force)
		{
			if( points )
			{
				score.IncScore(x,y,POINTS_EXPLODER);
				float pan = ( x - px ) / PLAYFIELDW;
				float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( exploder_pop_snd, 1.0f, pan, vol );
				for( int a = 0; a <= 5; a++ )
				{
					part.Create( x, y, EXPSPARK, 200, 100, 80 );
				}
			}
			enemy_exploder_list.Remove( this );
		}

		public void Draw()
		{
			Graphics.SetOrigin( 0, 0 );
			Graphics.SetAlpha(1.0f);
			Graphics.SetScale( 1.0f, 1.0f );
			Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetRotation( r*4 );
			Graphics.SetColor( 235, 135, 0 );
			Graphics.DrawImage(ref exploderout_img, virtualCameraPos(x-gxoff,y-gyoff));
			// The inner part flashes between pale and orange on a 30-step cycle of r/2.
			if( r/2 % 30 > 15 )
			{
				Graphics.SetColor( 240, 200, 200 );
			}
			else
			{
				Graphics.SetColor( 235, 135, 0 );
			}
			Graphics.DrawImage(ref exploderinner_img, virtualCameraPos(x-gxoff,y-gyoff));
			Graphics.SetRotation( 0.0f );
		}
	}

	public partial class enemy_orbiter
	{
		public float x;
		public float y;
		public float dx;
		public float dy;
		public float r;
		public bool killer;

		public int move;
		public int state;
		public int counter;
		public int strength;
		public int frozen;

		public GarveNo.Audio.Channel warn_chan;
		public GarveNo.Audio.Channel laser_chan;

		public static enemy_orbiter Create( float x, float y, int freeze )
		{
			float pan = ( x - px ) / PLAYFIELDW;
			float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); PlaySound2( orbiter_born_snd, 1.0f, pan, vol );

			enemy_orbiter res = new enemy_orbiter();
			res.x = x;
			res.y = y;
			res.state = 0;
			res.counter = 0;
			// Each petal is marked present and its laser slot in ls is emptied; warn_chan and
			// laser_chan hold the sounds started later in the cycle.
			res.strength = 4;
			res.petal[0] = 1;
			res.petal[1] = 1;
			res.petal[2] = 1;
			res.petal[3] = 1;
			res.ls[0] = null;
			res.ls[1] = null;
			res.ls[2] = null;
			res.ls[3] = null;
			res.r = BraroVia.Rand(0,359);
			int a = BraroVia.Rand(0,359);
			float d = BraroVia.Rnd(0.5f,2.5f);
			res.dx = BraroVia.Cos(a)*d;
			res.dy = BraroVia.Sin(a)*d;
			res.move = freeze;
			res.warn_chan = null;
			res.laser_chan = null;
			enemy_orbiter_list.AddLast( res );

			return res;
		}

		public void Update()
		{
			float dist; float tx; float ty;
			if( move > 0 )
			{
				move--;
				return;
			}
		
			if( frozen == 0 )
			{
				r++;
				counter++;
				if (state < 70) 
				{
					x+=dx; y+=dy;
				}
				// state advances once every 3 unfrozen frames, so a full cycle of 120 steps takes
				// at least 360 frames. The orbiter moves only while state is below 70.
				if( counter > 2 )
				{
					counter = 0;
					state++;
					// Below state 5, the step is undone whenever BraroVia.Rand(100) exceeds 30, so
					// the idle start lasts a random time.
					if( state < 5 && (BraroVia.Rand(100)>30) )
					{
						state--; // just rotate
					}
					// At 120 the cycle restarts, and the laser references from the previous volley
					// are dropped.
					if( state == 120 )
					{
						state = 0;
						for( int i = 0; i <= 3; i++ )
						{
							ls[i] = null;
						}
					}
					for( int i = 0; i <= 3; i++ )
					{
						// Petal i drops a crystal at state 5 + 6i, i.e. at states 5, 11, 17 and
						// 23, each after a 2-frame delay.
						if( petal[i] == 1 && state == (5+(i*6)) )
						{
							enemy_freeze.Create( x, y, 2, 1 );
						}
					}
					if( state == 73 )
					{
						float pan = ( x - px ) / PLAYFIELDW;
						warn_chan = PlaySound2( laser_warning_snd, 1.0f, pan, 1.0f ); 
					}
					// The warning sound plays at state 73, 15 steps (45 frames) before the lasers.
					// Each laser is created with its petal index and this orbiter.
					if( state == 88 )
					{
						float pan = ( x - px ) / PLAYFIELDW;
						float vol = ( 1.0f - Math.Abs( pan ) / 10.0f ) * ( 1.0f - Math.Abs( y - py ) / PLAYFIELDH / 10.0f ); laser_chan = PlaySound2( laser_snd, 1.0f, pan, vol );
						for( int i = 0; i <= 3; i++ )
						{
							if( petal[i] == 1 )
							{
								ls[i] = laser.Create( x, y, i, this );
							}
						}
					}
				}
			}
			else //  frozen
			{
				frozen--;
			}
	
			if( x < 8 )
			{
				dx = Math.Abs(dx); x+=dx;
			}
			else if( x > PLAYFIELDW-8 )
			{
				dx = -Math.Abs(dx); x+=dx;
			}
			if( y < 8 )
			{
				dy = Math.Abs(dy); y+=dy;
			}
			else if( y > PLAYFIELDH-8 )
			{
				dy = -Math.Abs(dy); y+=dy;
			}
			float d = (float)(Math.Sqrt(dx*dx + dy*dy));
			if( d > speed_enemy_orbiter )
			{
				dx = (dx/d) * speed_enemy_orbiter;
				dy = (dy/d) * speed_enemy_orbiter;
			}
			
			tx = x - px;
			ty = y - py;
			dist = tx*tx+ty*ty;
			// A coarse check (within about 33.9 pixels) is done first. Then each present petal is
			// tested: the math equals the player being within 16 of (x - petalDx, y - petalDy), so
			// petal 0 sits 16 above the centre and petal 1 sits 16 to the right. The body alone
			// never kills.
			if( dist < 1152 ) // hits the player
			{
				for( int i = 0; i <= 3; i++ )
				{
					if( petal[i] == 1 )
					{
						float petalDx = 0; float petalDy = 0;
						switch( i )
						{
							case 0: petalDy = 16; break;
							case 1: petalDx = -16; break;
							case 2: petalDy = -16; break;
							case 3: petalDx = 16; break;
						}
						tx = px+petalDx-x;
						ty = py+petalDy-y;
						dist = tx*tx+ty*ty;
						if( dist < (16*16) ) // hits the player
						{
							killer = true;
						}
					}
				}
				if( killer )
				{
					if( KillPlayer() )
					{
						enemy_orbiter_list.Remove( this );
						return;
					}
					else
					{
						killer = false;
					}
				}
			}
		}

		/// <summary>
		/// Both overloads forward to the three-argument Kill with 0 as the middle argument.
		/// </summary>
		public void Kill(int pet)
		{
			Kill( true, 0, pet );
		}

		public void Kill(bool points, int pet)
		{
			Kill( points, 0, pet );
		}
	}
}
}
