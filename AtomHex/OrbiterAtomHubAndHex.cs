/*
 * Runs per-frame behaviour, collisions and drawing for four enemy kinds that share the game's
 * static lists, the player position px/py and many static flags. Atoms drift, bounce off the
 * playfield edges and push away from the player. Two atoms that meet become a chaser, and an atom
 * that reaches an idle hex is absorbed into it. Each absorbed atom raises the hex's count, and
 * that count sets which enemy the hex later releases and how often. A sixth atom starts a sequence
 * that pulls the hex to the centre and, once the player comes near, replaces it with the static
 * hub and six big atoms. PrepCreateGems must run before CreateGems, because it seeds the counters
 * that CreateGems counts down.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using System.IO;
using GarveNo;


namespace AtomHex
{
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
#region generic_objects
        
        public partial class enemy_orbiter
        {
            /// <summary>
            /// Per-petal visibility flag: Draw only draws petals whose value is 1, and Kill clears
            /// the petal that was hit to 0.
            /// </summary>
            public int[] petal=new int[4];
            /// <summary>
            /// Laser attached to each petal, indexed the same way as petal; Kill drops these
            /// references when a petal or the whole orbiter dies.
            /// </summary>
            public Atomhex.laser[] ls=new Atomhex.laser[4];

            /// <summary>
            /// With points set, one petal (pet) is destroyed and strength drops by 1, or by 21 when
            /// force is non-zero. The orbiter is removed only once strength reaches zero or below.
            /// Without points it is removed at once, with no score, sound or sparks.
            /// </summary>
            public void Kill(bool points, int force, int pet)
            {
                if (points)
                {
                    strength -= 1;
                    petal[pet] = 0;
                    // A laser still running on this petal is cut down to at most 34 frames of
                    // duration, so it fades out instead of vanishing or lingering. The reference
                    // is then dropped on the next line.
                    if (ls[pet] != null && ls[pet].dur > 34)
                    {
                        ls[pet].dur = 34;
                    }
                    ls[pet] = null;
                    score.IncScore(x, y, POINTS_ORBITER);
                    
                    // A non-zero force takes 20 more strength on top of the single point already
                    // lost, which is normally enough to finish the orbiter in one hit.
                    if (force != 0)
                    {
                        strength -= 20;
                    }
                    if (strength <= 0)
                    {
                        float pan, vol;
                        // Stereo pan is the horizontal offset from the player as a fraction of the
                        // playfield width. Volume loses at most a tenth per axis: an offset of
                        // half the width gives pan 0.5 and a factor of 0.95.
                        pan = (x - px) / PLAYFIELDW;
                        vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                        PlaySound2(orbiter_hit_snd, 1f, pan, vol);
                        // The death burst spawns 16 sparks (j from 0 to 15), twice the 8 of a
                        // non-fatal hit.
                        for (int j = 0; j <= 15; j++)
                        {
                            part.Create(x, y, ORBSPARK, 64, 160, 200, 90f);
                        }

                        // The warning and laser sound channels are stopped and released before
                        // removal, so their loops do not keep playing after the orbiter is gone.
                        if (warn_chan != null)
                        {
                            if (GarveNo.Audio.ChannelPlaying(warn_chan))
                            {
                                GarveNo.Audio.StopChannel(warn_chan);
                            }

                            warn_chan = null;
                        }

                        if (laser_chan != null)
                        {
                            if (GarveNo.Audio.ChannelPlaying(laser_chan))
                            {
                                GarveNo.Audio.StopChannel(laser_chan);
                            }

                            laser_chan = null;
                        }
                        // All four petal lasers are dropped, not only the one that was hit.
                        for (int k = 0; k <= 3; k++)
                        {
                            ls[k] = null;
                        }
                        enemy_orbiter_list.Remove(this);
                    }
                    else
                    {
                        float pan, vol;
                        pan = (x - px) / PLAYFIELDW;
                        vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                        // Pitch rises with the strength that is left, for example 1 + 8/4 = 3 at
                        // strength 8, so the hit sound drops in pitch as the orbiter weakens.
                        PlaySound2(orbiter_hit_snd, 1f + strength / 4f, pan, vol);
                        for (int j = 0; j <= 7; j++)
                        {
                            part.Create(x, y, ORBSPARK, 64, 160, 200, 90f);
                        }

                    }

                }
                else
                {
                    enemy_orbiter_list.Remove(this);
                }
            }

            /// <summary>
            /// Draws each petal whose flag is 1 as the same image rotated in 90 degree steps, using
            /// an animation frame chosen from state.
            /// </summary>
            public void Draw()
            {
                GarveNo.Graphics.SetColor(byte.MaxValue, byte.MaxValue, byte.MaxValue);
                GarveNo.Graphics.SetOrigin(0f, 0f);
                GarveNo.Graphics.SetAlpha(1f);
                GarveNo.Graphics.SetScale(1f, 1f);
                GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);

                // Frame mapping from state: below 15 gives frame 15; 15 to 22 counts down as 22 -
                // state (state 20 gives frame 2); above 103 counts up as state - 104; anything in
                // between stays at frame 0.
                int frame = 0;
                if (state < 15)
                {
                    frame = 15;
                }
                else if (state < 23)
                {
                    frame = 22 - state;
                }
                else if (state > 103)
                {
                    frame = state - 104;
                }

                for (int j = 0; j <= 3; j++)
                {
                    if (petal[j] == 1)
                    {
                        GarveNo.Graphics.SetRotation(j * 90f);
                        GarveNo.Graphics.DrawImage(ref orbiter_imgs, virtualCameraPos(x - gxoff, y - gyoff), frame);
                    }
                }

                // Rotation is global drawing state, so it is reset here to keep later draws in the
                // frame unrotated.
                GarveNo.Graphics.SetRotation(0f);

            }
        }
        
        /// <summary>
        /// A small free-floating atom. It waits out its spawn delay, then moves and bounces, merges
        /// with other atoms into chasers, or is absorbed by a hex.
        /// </summary>
        public class enemy_atom
        {
            public float x;
            public float y;
            public float dx;
            public float dy;
            public float r;
            public bool killer;
            public int move;
            /// <summary>
            /// Frames left during which rotation and normal movement are skipped; Update counts it
            /// down by one each frame.
            /// </summary>
            public int frozen;
            
            public static enemy_atom Create(float x, float y, int freeze)
            {
                return Create(x, y, freeze, 0, 0);
            }

            public static enemy_atom Create(float x, float y, int freeze, int m)
            {
                return Create(x, y, freeze, m, 0);
            }

            /// <summary>
            /// With close equal to 0, SafeXY gets a distance of 160 from the player; any other
            /// value passes 40 and an extra argument of 1. The atom then starts with a random
            /// rotation and a random direction at a speed from 3 to 6, waits freeze frames and is
            /// appended to enemy_atom_list.
            /// </summary>
            public static enemy_atom Create(float x, float y, int freeze, int m, int close)
            {
                if (close == 0)
                {
                    SafeXY(ref x, ref y, (int)px, (int)py, 160);
                }
                else
                {
                    SafeXY(ref x, ref y, (int)px, (int)py,40, 1);
                }
                float pan, vol;
                pan = (x - px) / PLAYFIELDW;
                vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                PlaySound2(atom_born_snd, 1f, pan, vol);
                enemy_atom ea = new enemy_atom();

                ea.x = x;
                ea.y = y;
                ea.r = BraroVia.Rand(0, 359);
                int ang = BraroVia.Rand(0, 359);
                float distance = BraroVia.Rnd(3, 6);

                ea.dx = BraroVia.Cos(ang) * distance;
                ea.dy = BraroVia.Sin(ang) * distance;
                // The freeze argument becomes the move countdown, during which Update only draws a
                // plasma spot and never moves the atom.
                ea.move = freeze;
                enemy_atom_list.AddLast(ea);
                return ea;
            }

            /// <summary>
            /// Each frame the atom moves and bounces, then tries the hex, other atoms and the
            /// player in that order. Whichever of the first two succeeds ends the atom's life for
            /// this frame. Speed is clamped last.
            /// </summary>
            public void Update()
            {
                if (move > 0)
                {
                    // This is a little overkill, it's similar to the plasma code for the old AtomHex, but gives you more time to react at the start of the level
                    move -= 1;
                    MakePlasmaSpot((int)x, (int)y, 32, 32, 32);
                }
                else
                {
                    float partdx, partdy, distance;
                    bool done = false;

                    // While frozen, position and rotation stand still. The edge bounce below still
                    // runs and can still step the atom by dx or dy.
                    if (frozen == 0)
                    {
                        r += 1f;
                        x += dx;
                        y += dy;
                    }
                    else
                    {
                        frozen--;
                    }
                    
                    // Within 8 units of an edge, the velocity component is forced to point back
                    // inward and one step is taken. This is a sign flip rather than a negation, so
                    // an atom already heading inward is not sent back out.
                    if (x < 8)
                    {
                        dx = System.Math.Abs(dx);
                       x += dx;
                    }
                    else if (x > PLAYFIELDW - 8)
                    {
                        dx = -System.Math.Abs(dx);
                        x += dx;
                    }
                    if (y < 8)
                    {
                        dy = System.Math.Abs(dy);
                       y += dy;
                    }
                    else if (y > PLAYFIELDH - 8)
                    {
                        dy = -System.Math.Abs(dy);
                        y += dy;
                    }

                    // Blackhole returns true when this atom attached to a hex. The atom is then
                    // marked done, skips the atom-merging and player checks, and is removed
                    // further down.
                    done = Blackhole();
                    
                    if (!done)
                    {
                        for (LinkedListNode<enemy_atom> node = enemy_atom_list.First; node != null; node = node.Next)
                        {
                            enemy_atom ea = node.Value;

                            // 724 is a squared distance, so two atoms closer than about 27 units
                            // merge. The other atom is removed right away and a chaser spawns at
                            // their midpoint; this atom is removed below because done is set.
                            if (ea != this)
                            {
                                partdx = ea.x - x;
                                partdy = ea.y - y;
                                distance = (partdx * partdx) + (partdy * partdy);
                                if (distance < 724)
                                {
                                    done = true;
                                    enemy_atom_list.Remove(ea);
                                    enemy_chaser.Create(x + (partdx / 2), y + (partdy / 2), 5,0);
                                }
                            }
                        }
                    }
                    
                    if (!done)
                    {
                        partdx = x - px;
                        partdy = y - py;
                        distance = (partdx * partdx) + (partdy * partdy);
                        // 2048 is also a squared distance (about 45 units). Inside it the atom is
                        // pushed directly away from the player at 1.5 times speed_enemy_atom. The
                        // distance > 0 check avoids dividing by zero when both sit on the same
                        // point.
                        if (distance < 2048)
                        {

                            if (distance > 0)
                            {
                                distance = (float)Math.Sqrt(distance);
                                dx += partdx / distance * speed_enemy_atom * 1.5f;
                                dy += partdy / distance * speed_enemy_atom * 1.5f;
                            }

                            // Common bump sound
                            
                            float pan, vol;
                            pan = (x - px) / PLAYFIELDW;
                            vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                            PlaySound2(bump_snd, 1f, pan, vol);
                        }
                    }
                    if (done)
                    {
                        enemy_atom_list.Remove(this);
                    }
                    // The final clamp keeps speed at or below speed_enemy_atom, whatever pushes
                    // from the player or the hex were added this frame.
                    float mag = (float)Math.Sqrt(dx * dx + dy * dy);
                    if (mag > speed_enemy_atom)
                    {
                        dx = (dx / mag) * speed_enemy_atom;
                        dy = (dy / mag) * speed_enemy_atom;
                    }

                } // Stop the frame update if in the 'move' transition
            }

            //Try to merge with the hex, if in range
            public bool Blackhole()
            {
                // Only hexes with releasecounter equal to -1, meaning not in the middle of a
                // release cycle, and fewer than 6 atoms can attract. Nothing attracts at all once
                // a six-atom hex exists.
                bool retval = false;
                float partdx, partdy, distance, pan, vol;
                
                if (enemy_hex.wehave6 == 0)
                {
                    foreach (enemy_hex hx in enemy_hex_list)
                    {
                        if (hx.releasecounter == -1)
                        {
                            if (hx.num_atoms < 6)
                            {
                                //Don't try to attach if 6
                                partdx = hx.x - x;
                                partdy = hx.y - y;
                                // The 0.001 keeps the division defined when the atom sits exactly
                                // on the hex centre.
                                distance = (float)Math.Sqrt(partdx * partdx + partdy * partdy) + 0.001f;
                                if (distance < 200)
                                {
                                    // Within 200 units the pull per frame is 2 plus the hex's atom
                                    // count, so fuller hexes pull harder: a hex with 3 atoms adds
                                    // 5 units toward itself each frame before the speed clamp in
                                    // Update.
                                    dx += partdx / distance * (2 + hx.num_atoms);
                                    dy += partdy / distance * (2 + hx.num_atoms);
                                    // Within 56 units the atom is absorbed. The hex's count rises,
                                    // its strength is reset to 6 and its release schedule is set
                                    // from the new count.
                                    if (distance < 56)
                                    {
                                        pan = (x - px) / PLAYFIELDW;
                                        vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                                        PlaySound2(atom_attach_snd, 1f, pan, vol);
                                        hx.num_atoms++;
                                        hx.strength = 6;

                                        if (mbFirstPlay)
                                        {
                                            Tutorial.Attach(4, hx);
                                        }

                                        // The new count decides the release plan. With n atoms the
                                        // hex releases n enemies, each releasetime frames apart,
                                        // after an initial releasecounter wait. Both timings come
                                        // from the per-type constants, and the first case waits
                                        // longer in the tutorial.
                                        switch (hx.num_atoms)
                                        {
                                            case 1:
                                                hx.numtorelease = 1;
                                                hx.releasetime = POD_RELEASETIME;

                                                if (mbFirstPlay)
                                                {
                                                    hx.releasecounter = POD_RELEASECOUNTER_Tutorial;
                                                }
                                                else
                                                {
                                                    hx.releasecounter = POD_RELEASECOUNTER;
                                                }
                                                
                                                break;
                                            case 2:
                                                hx.numtorelease = 2;
                                                hx.releasetime = BM_RELEASETIME;
                                                hx.releasecounter = BM_RELEASECOUNTER;
                                                break;
                                            case 3:
                                                hx.numtorelease = 3;
                                                hx.releasetime = EXPLODER_RELEASETIME;
                                                hx.releasecounter = EXPLODER_RELEASECOUNTER;
                                                break;
                                            case 4:
                                                hx.numtorelease = 4;
                                                hx.releasetime = ORBITER_RELEASETIME;
                                                hx.releasecounter = ORBITER_RELEASECOUNTER;
                                                break;
                                            case 5:
                                                hx.numtorelease = 5;
                                                hx.releasetime = SPINAKER_RELEASETIME;
                                                hx.releasecounter = SPINAKER_RELEASECOUNTER;
                                                break;
                                            // The sixth atom starts the merge sequence. The player
                                            // is parked off-screen at x = -100, and the point they
                                            // return to after 64 frames is stored. That point sits
                                            // 24 units inside the edge, on the player's side of
                                            // the hex along each axis. For example, a player above
                                            // the hex (py < hx.y) returns at y = 24.
                                            case 6:
                                                enemy_hex.wehave6 = 1;
                                                enemy_hex.centertime = 64;
                                                enemy_hex.playerstarty = (PLAYFIELDH / 2) + (Math.Sign(py - hx.y) * ((PLAYFIELDH / 2) - 24));
                                                enemy_hex.playerstartx = (PLAYFIELDW / 2) + (Math.Sign(px - hx.x) * ((PLAYFIELDW / 2) - 24));
                                                px = -100;
                                                py = SCREENH / 2;
                                                PlaySound2(subatomic_snd, 1f, 0f, 1f);

                                                // Eight copies of the same message are queued, with
                                                // the sixth argument varying between copies.
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 30, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 50, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 68, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 84, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 98, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 110, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 64, 3f);
                                                Message_type.CreateMessage(ref ksSubAtomic, SCREENW / 2, SCREENH / 2 + 100, MESSAGE_FONT_SITUATION, 60, 128, 3f);
                                                // Lasers and their bonds are cleared so none carry
                                                // over into the merge sequence.
                                                laser_list.Clear();
                                                lebond_list.Clear();
                                                break;
                                            default:
                                                break;
                                        }
                                        // The break leaves the foreach after the first absorbing
                                        // hex, so an atom can attach to only one hex per call.
                                        retval = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return retval;
            }

            /// <summary>
            /// Adds a fixed pull of 4 units per frame toward (xx, yy), but only when closer than
            /// range1. The 0.001 avoids a zero divisor.
            /// </summary>
            public void Toward(float xx, float yy, int range1)
            {
                float partdx, partdy, distance;
                partdx = xx - x;
                partdy = yy - y;
                distance = (float)Math.Sqrt((partdx * partdx) + (partdy * partdy)) + 0.001f;
                if (distance < range1)
                {
                    dx += partdx / distance * 4f;
                    dy += partdy / distance * 4f;
                }
            }

            /// <summary>
            /// Default kill awards points and plays the hit sound.
            /// </summary>
            public void Kill()
            {
                Kill(true);
            }

            //kill atom with or without points
            public void Kill(bool points)
            {

                if (points)     //normal
                {
                    // Score grows by 5 per survival bonus level: a bonus of 2 gives 5 + 10 = 15.
                    score.IncScore(x, y, 5 + (survival_bonus * 5));
                    float pan, vol;
                    pan = (x - px) / PLAYFIELDW;
                    vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                    // Pitch varies randomly between 0.9 and 1.1 so repeated atom deaths do not all
                    // sound the same.
                    PlaySound2(atom_hit_snd, BraroVia.Rnd(0.9f, 1.1f), pan, vol);
                }

                // Sixteen sparks fan out every 24 degrees starting from the atom's rotation r, so
                // the burst turns with the atom; the sparks are made whether or not points were
                // given.
                for (int j = 0; j <= 15; j++)
                {   //smalls
                    part.Create(x, y, ATOMSPARK, 160, 160, 160, j * 24 + r);
                }
                enemy_atom_list.Remove(this);
            }

            public void Draw()
            {
                GarveNo.Graphics.SetColor(250, 250, 250);
                GarveNo.Graphics.SetOrigin(0, 0);
                GarveNo.Graphics.SetAlpha(1);
                GarveNo.Graphics.SetScale(1, 1);
                GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
                GarveNo.Graphics.DrawImage(ref atom_small_img, virtualCameraPos(x - gxoff, y - gyoff));
                // The ring frame advances one step every two units of rotation and wraps at 32:
                // with r = 70 the frame is 35 % 32 = 3.
                GarveNo.Graphics.DrawImage(ref rings_imgs, virtualCameraPos(x - gxoff, y - gyoff), (int)((r / 2) % 32));
            }
        }

        /// <summary>
        /// The single hub of the subatomic phase. All of its state is static, so there is only one
        /// hub at a time, and the hex's merge code sets its fields directly.
        /// </summary>
        public class hub
        {
            public static int frozen =0;
            /// <summary>
            /// Rotation in degrees. Hit and CreateGems wrap it into 0 to 359, and col is derived
            /// from it in 60 degree bands.
            /// </summary>
            public static float r;
            /// <summary>
            /// Colour band 0 to 5 taken from r / 60; it also selects the shot colour when the hub
            /// is hit.
            /// </summary>
            public static int col;
            public static float x;
            public static float y; //smooth position
            public static float dx;
            public static float dy; //smooth velocity
            /// <summary>
            /// Spawn countdown in frames, which Draw uses to grow the hub's scale from 0 to 1 over
            /// 60 frames.
            /// </summary>
            public static int move;//move setting
            /// <summary>
            /// Zero while the hub can be hit. PrepCreateGems and CreateGems run while it is
            /// non-zero, and CreateGems sets it to 2 once all gems are out.
            /// </summary>
            public static int creatinggems = 0;
            public static int cnt;
            public static int gemcount;
            public static int gemon;
            public static int gemdelay;

            /// <summary>
            /// Moves the hub, keeps it inside a margin that depends on whether big atoms remain,
            /// gives it a random new heading when it slows below 1, and pushes it away from the
            /// player on contact.
            /// </summary>
            public static void Update()
            {
                if (move > 0)
                {
                    move -= 1;
                }
                // The hub is kept at least 190 units from every edge while any big atom is alive,
                // and only 24 once none are left.
                int dim = 190;
                if (enemy_bigatom.numatoms == 0)
                {
                    dim = 24;
                }

                if (frozen == 0)
                {
                    x += dx;
                    y += dy;
                }
                else
                {
                    frozen -= 1;
                }
                // Plasma is emitted every frame, even while the hub is frozen.
                CreateBurstPlasma(x, y, col);
                if (x < dim)
                {
                     dx = System.Math.Abs(dx); x += dx;
                }else if (x > PLAYFIELDW - dim)
                { 
                    dx = -System.Math.Abs(dx);
                    x += dx;
                }
                if (y < dim)
                {
                     dy = System.Math.Abs(dy); y += dy;
                }else if (y > PLAYFIELDH - dim)
                { 
                    dy = -System.Math.Abs(dy);
                    y += dy;
                }
                // Speed is capped at 4 before the low-speed check, so the check below sees the
                // capped value.
                float mag = (float)Math.Sqrt(dx * dx + dy * dy);
                if (mag > 4f)
                {
                    dx = (dx / mag) * 4f;
                    dy = (dy / mag) * 4f;
                }
                int ang;
                float spd;
                // A hub slower than 1 gets a random heading. Its speed rises with gwbonus and with
                // subatomiccount (each 100 adds 1) above a base of 0.5, capped at 4.
                if (mag < 1)
                {
                    ang = BraroVia.Rand(360);
                    spd = 0.5f + (gwbonus / 15) + ((float)subatomiccount / 100);
                    if (spd > 4f)
                    {
                        spd = 4f;
                    }
                    dx = BraroVia.Cos(ang) * spd;
                    dy = BraroVia.Sin(ang) * spd;
                
                }
                // A small per-frame drag, so the hub slowly loses speed until the restart above
                // kicks in.
                dx *= 0.999f;
                dy *= 0.999f;
                float partdx = x - px;
                float partdy = y - py;
                float distance = (partdx * partdx) + (partdy * partdy);
                // 1216 is a squared distance, about 35 units. Inside it the hub is shoved 4 units
                // per frame away from the player and the bump sound plays, centred rather than
                // panned.
                if (distance < 1216)
                {
                    if (distance > 0)
                    {
                        distance = (float)Math.Sqrt(distance);
                        dx += partdx / distance * 4f;
                        dy += partdy / distance * 4f;
                    }
                    PlaySound2(bump_snd, 1f, 0f, 1f);
                }

            }

            /// <summary>
            /// Applies a shot's impulse to the hub and turns it 5 degrees. If that carries it into
            /// a new 60 degree band, the player's shot colour switches to match. The parameters
            /// shadow the static fields, which is why those are written through the class name.
            /// </summary>
            public static void Hit(float dx, float dy)
            {
                if (creatinggems == 0)
                {
                    // Only a third of the impact velocity is passed on, then speed is capped at 4
                    // as in Update.
                    Atomhex.hub.dx += dx / 3;
                    Atomhex.hub.dy += dy / 3;
                    float mag = (float)Math.Sqrt((Atomhex.hub.dx * Atomhex.hub.dx) + (Atomhex.hub.dy * Atomhex.hub.dy));
                    if (mag > 4f)
                    {
                        Atomhex.hub.dx = (Atomhex.hub.dx / mag) * 4f;
                        Atomhex.hub.dy = (Atomhex.hub.dy / mag) * 4f;
                    }
                    r += 5f;
                    if (r > 359f)
                    {
                        r = 0f;
                    }
                    // Bands: 0 to 59 degrees is col 0 and so on up to col 5. For example, r = 125
                    // gives col 2.
                    col = (int) r / 60;
                    // On a band change the screen flashes in the new colour, lightning runs from
                    // the hub to the player and the change sound plays. Otherwise only the plain
                    // hit sound plays.
                    if (Atomhex.shot.shotcol != col)
                    {
                        Atomhex.shot.shotcol = col;
                        screenflashcol = col;
                        screenflash = 15;
                        lightning.Create(x, y, px, py, true);
                        Atomhex.shot.bombdazzle = 10;
                        PlaySound2(Atomhex.hub_change_snd, 1f, 0f, 1f);
                    }
                    else
                    {
                        PlaySound2(Atomhex.hub_hit_snd, 1f, 0f, 1f);
                    }
                }
            }

            /// <summary>
            /// Stops the hub and sets the gem schedule. There is one step per existing gem plus one
            /// more, and the 250-frame budget is shared among them: 4 gems give gemcount 5 and
            /// gemdelay 50, and no gems give 1 and 250.
            /// </summary>
            public static void PrepCreateGems()
            {
                Atomhex.hub.dx = 0;
                Atomhex.hub.dy = 0;
                gemcount = gem_list.Count + 1;
                gemon = 0;
                gemdelay = 250 / gemcount;
            }

            //create a gem in a free spot
            public static void CreateGems()
            {
                if (gemcount > 0)
                {
                    cnt += 1;
                    r += 5f;
                    if (r > 359f)
                    {
                        r = 0f;
                    }
                    col = (int)r / 60;
                    
                    // cnt must go above gemdelay, so each step takes gemdelay + 1 calls, and cnt
                    // is reset to 0 after each step.
                    if (cnt > gemdelay)
                    {
                        if (gemcount > 1)
                        {
                            foreach (gem gm in gem_list)
                            {
                                // Only the first hidden gem in the list is revealed per step. It
                                // is moved by SafeXY with a distance of 64 from the player, and
                                // lightning is drawn from the hub to its new position.
                                if (gm.hidden == 1)
                                {
                                    gm.hidden = 0;
                                    screenflashcol = gm.col;
                                    screenflash = 15;
                                    SafeXY(ref gm.x, ref gm.y, (int)px, (int)py, 64, 0);
                                    lightning.Create(x, y, gm.x, gm.y, false);
                                    shot.bombdazzle = 10;
                                    PlaySound2(Atomhex.hub_create_gem_snd, 1f, 0f, 1f);
                                    gemcount -= 1;
                                    gemon += 1;
                                    cnt = 0;
                                    break;
                                }
                            }
                        }
                        else
                        {   //create a hidden gem and play the create sound interval so it finish just before final creation
                            PlaySound2(Atomhex.hub_create_gem_snd, 1f, 0f, 1f);
                            // The new gem takes the hub's current colour band.
                            gem.Create(x, y, col);
                            gemcount -= 1;
                            gemon += 1;
                            cnt = 0;
                        }
                        
                    }
                }
                else
                {
                    creatinggems = 2;
                }

            }

            /// <summary>
            /// Draws the rotating hub in its band colour. Scale grows over the spawn countdown, or
            /// follows the remaining gem schedule while gems are being made.
            /// </summary>
            public static void Draw()
            {
                SetToCol(col);

                float transition;
                if (move > 0)
                {
                    // Grows linearly from 0 to 1 as move counts down from 60: move 30 gives scale
                    // 0.5.
                    transition = 1f - (move / 60f);
                }
                else
                {
                    transition = 1f;
                    
                }

                if (creatinggems > 0)
                {
                    // While making gems, scale follows the frames left in the schedule. gemdelay
                    // 50 with gemcount 5 gives 0.25 + 250/350, about 0.96, and the hub shrinks
                    // toward 0.25 as gemcount falls.
                    transition = 0.25f + (gemdelay * gemcount / 350f);
                }

                GarveNo.Graphics.SetScale(transition, transition);
                GarveNo.Graphics.SetOrigin(0, 0);
                GarveNo.Graphics.SetRotation(r);
                GarveNo.Graphics.SetAlpha(1);
                GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
                GarveNo.Graphics.DrawImage(ref big_hex_img, virtualCameraPos(x - gxoff, y - gyoff));
                // Scale, alpha and rotation are global drawing state and are reset so later draws
                // are not affected.
                GarveNo.Graphics.SetScale(1f, 1f);
                GarveNo.Graphics.SetAlpha(1f);
                GarveNo.Graphics.SetRotation(0);
            }
        }


        public partial class enemy_hex
        {
            public float x;
            public float y;
            public float dx;
            public float dy;
            public float r;
            /// <summary>
            /// The remaining instance fields hold per-hex motion, colour and release state; the
            /// static fields below are shared by every hex.
            /// </summary>
            public float sz;
            public bool killer;
            public int move;
            public int frozen;
            public int strength;
            /// <summary>
            /// Spin speed, with half of it added to r each frame. Spawned hexes start at 6, and the
            /// release code raises it back to 6 one step per frame. A hex converts to a gem once
            /// rate is zero while it is not a killer.
            /// </summary>
            public float rate;
            public int col;
            /// <summary>
            /// Atoms absorbed so far, from 0 to 6. It selects the enemy type released and how many.
            /// </summary>
            public int num_atoms;
            /// <summary>
            /// -1 means idle: the hex releases nothing and Blackhole may attach atoms to it. A
            /// positive value counts frames until the next release.
            /// </summary>
            public int releasecounter;
            /// <summary>
            /// Releases still to come. It is decremented before each release, and a negative result
            /// ends the cycle.
            /// </summary>
            public int numtorelease;
            public int releasetime;
            /// <summary>
            /// Last colour index handed out by PickColour, shared by every hex.
            /// </summary>
            public static int pcol;
            /// <summary>
            /// Frames left, set to 64 by the sixth atom's attach, before the parked player is put
            /// back at playerstartx and playerstarty.
            /// </summary>
            public static int centertime;
            public static int playerstartx;
            public static int playerstarty;

            /// <summary>
            /// Spawns a hex at least 160 units from the player with the next colour in the cycle.
            /// </summary>
            public static enemy_hex Create(float x, float y, float size, int freeze)
            {
                return Create(x, y, size, freeze, PickColour(), false);
            }
            public static enemy_hex Create(float x, float y, float size, int freeze, int col, bool close)
            {
                if (!close)
                {
                    // The non-close case passes 160 to SafeXY and the close case passes 40,
                    // matching the distances used for atoms.
                    SafeXY(ref x, ref y, (int)px, (int)py, 160, 0);
                }
                else
                {
                    SafeXY(ref x, ref y, (int)px, (int)py, 40, 1);
                }
                float pan, vol;
                pan = (x - px) / PLAYFIELDW;
                vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                PlaySound2(hex_born_snd, 1f, pan, vol);
                enemy_hex eh = new enemy_hex();
                eh.x = x;
                eh.y = y;
                // rate starts at 6 and releasecounter at -1, so a new hex spins at full speed and
                // is idle, ready to take atoms.
                eh.rate = 6;
                eh.releasecounter = -1;
                eh.r = BraroVia.Rand(0, 359);
                int ang = BraroVia.Rand(0, 359);
                // Hexes start much slower than atoms: a speed of 0.5 to 1.5 in a random direction.
                float distance = BraroVia.Rnd(0.5f, 1.5f);
                eh.dx = BraroVia.Cos(ang) * distance;
                eh.dy = BraroVia.Sin(ang) * distance;
                eh.move = freeze;
                eh.col = col;
                enemy_hex_list.AddLast(eh);
                return eh;
            }

            /// <summary>
            /// Hands out colours in order from 0 to maxhexcolours. The call after the last returns
            /// a random colour and sets pcol to -1, so the following call restarts at 0. With
            /// maxhexcolours 3 the sequence is 0, 1, 2, 3, random, 0, and so on.
            /// </summary>
            public static int PickColour()
            {
                pcol += 1;
                if (pcol > maxhexcolours)
                {
                    pcol = -1;// Pick a random one to start the cycle again
                    return BraroVia.Rand(0, maxhexcolours);
                }
                return pcol;

            }

            /// <summary>
            /// Each frame this emits plasma and counts down the spawn delay. It then runs the
            /// release cycle and the six-atom pull, bounces the hex inside the walls and handles
            /// the player. Touching the player either pushes the hex away or, with six atoms,
            /// starts the subatomic phase. Last comes the conversion to a gem.
            /// </summary>
            public void Update()
            {
                CreateBurstPlasma(x, y, col);
                if (move > 0)
                {
                    move -= 1;
                }
                else
                {
                    if (frozen == 0)
                    {
                        //Spawn atoms
                        if (releasecounter > 0)
                        {
                            // After a release-cycle start, rate climbs back to 6 one step per
                            // frame before the release counter resumes ticking.
                            if (rate < 6)
                            {
                                rate += 1;
                            }
                            else
                            {
                                releasecounter -= 1;
                                if (releasecounter == 0)
                                {
                                    // With numtorelease n, the hex spawns n enemies. For example,
                                    // for n = 1 the first zero drops it to 0, which is not
                                    // negative, so one enemy spawns and the counter restarts. The
                                    // next zero drops it to -1 and the hex goes idle.
                                    numtorelease -= 1;
                                    if (numtorelease >= 0)
                                    {
                                        releasecounter = releasetime;
                                        // The enemy type follows the atom count: 1 is a pod, 2 a
                                        // barrier maker, 3 an exploder, 4 an orbiter and 5 a
                                        // spinaker.
                                        switch (num_atoms)
                                        {
                                            case 1:
                                                if (mbFirstPlay)
                                                {
                                                    Microsoft.Xna.Framework.Vector2 vTutAtom = new Microsoft.Xna.Framework.Vector2(tutAtom.x, tutAtom.y);
                                                    Microsoft.Xna.Framework.Vector2 vBetween = new Microsoft.Xna.Framework.Vector2(px, py) - vTutAtom;
                                                    
                                                    // In the tutorial, the pod only comes out once the
                                                    // player is more than 200 units from the tutorial
                                                    // atom or has already been warned three times. Until
                                                    // then each attempt shows a tutorial step and
                                                    // restarts a single-release cycle.
                                                    if (vBetween.Length() > 200 || miMoveBackWarnings > 2)
                                                    {
                                                        //The atom didn't make it to the hex or this is too much of a bad idea
                                                        enemy_pod.Create(x, y, 10);
                                                    }
                                                    else
                                                    {
                                                        // Warning counts of 0 and 1 attach tutorial steps 5
                                                        // and 3 to the tutorial hex. A count of 2 shows
                                                        // nothing but still delays the release once more.
                                                        switch (miMoveBackWarnings)
                                                        {
                                                            case 0:
                                                                Tutorial.Attach(5, tutHex);
                                                                break;
                                                            case 1:
                                                                Tutorial.Attach(3, tutHex);
                                                                break;
                                                        }

                                                        releasecounter = POD_RELEASECOUNTER_Tutorial;
                                                        numtorelease = 1;
                                                        miMoveBackWarnings += 1;
                                                    }
                                                }
                                                else
                                                {
                                                    enemy_pod.Create(x, y, 10);
                                                }
                                                
                                                break;
                                            case 2:
                                                enemy_barriermaker.Create(x, y, 10);
                                                break;
                                            case 3:
                                                enemy_exploder.Create(x, y, 10);
                                                break;
                                            case 4:
                                                enemy_orbiter.Create(x, y, 10);
                                                break;
                                            case 5:
                                                enemy_spinaker.Create(x, y, 10, 0, BraroVia.Rand(0, 360), 0);
                                                break;
                                            default:
                                                break;

                                        }
                                    }
                                    else
                                    {
                                        releasecounter = -1;
                                    }
                                }
                            }
                        }



                        // Rotation and movement only advance when the hex is not frozen, as with
                        // atoms.
                        r += rate / 2;
                        x += dx;
                        y += dy;
                    }
                    else
                    {
                        frozen -= 1;
                    }
                    //Make mighy hex
                    if (num_atoms == 6)
                    {
                        // A full hex drifts toward a point 100 units above the playfield centre at
                        // 1/12 unit per frame of added velocity.
                        Toward(PLAYFIELDW / 2, PLAYFIELDH / 2 - 100);
                        if (centertime > 0)
                        {
                            centertime -= 1;
                            // When the countdown ends, the player parked off-screen by Blackhole
                            // is placed at the stored return point, and the pulled-in sound plays
                            // from the hex's side.
                            if (centertime == 0)
                            {
                                px = playerstartx;
                                py = playerstarty;
                                float pan, vol;
                                pan = (x - px) / PLAYFIELDW;
                                vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                                PlaySound2(pulledin_snd, 1f, pan, vol);
                            }
                        }
                    }
                    // Walls are 24 units in. As with atoms, the velocity sign is forced inward
                    // rather than negated.
                    if (x < 24)
                    {
                        dx = System.Math.Abs(dx); x += dx;
                    }else if (x > PLAYFIELDW - 24)
                    { 
                        dx = -System.Math.Abs(dx);
                        x += dx;
                    }
                    if (y < 24)
                    {
                        dy = System.Math.Abs(dy); y += dy;
                    }else if (y > PLAYFIELDH - 24)
                    { 
                        dy = -System.Math.Abs(dy);
                        y += dy;
                    }
                    // The speed cap is skipped while centertime is still counting, so the pull
                    // toward the centre can push a full hex past speed_enemy_hex.
                    if (centertime == 0)
                    {
                        float mag = (float)Math.Sqrt(dx * dx + dy * dy);
                        if (mag > speed_enemy_hex)
                        {
                            dx = (dx / mag) * speed_enemy_hex;
                            dy = (dy / mag) * speed_enemy_hex;
                        }
                    }
                    dx *= 0.999f;
                    dy *= 0.999f;
                    float partdx = x - px;
                    float partdy = y - py;
                    float distance = (partdx * partdx) + (partdy * partdy);
                    // The contact range is a squared distance that grows by 4 per atom, so fuller
                    // hexes touch the player slightly sooner.
                    if (distance < 2048 + (num_atoms * 4))
                    {
                        if (num_atoms < 6)
                        {
                            if (distance > 0)
                            {
                                distance = (float)Math.Sqrt(distance);
                                dx += partdx / distance * (speed_enemy_hex);
                                dy += partdy / distance * (speed_enemy_hex);
                            }

                            //Common bump sound
                            
                            float pan, vol;
                            pan = (x - px) / PLAYFIELDW;
                            vol = ((1f - Math.Abs(pan) / 10)) * (1f - Math.Abs(y - py) / PLAYFIELDH / 10f);
                            PlaySound2(bump_snd, 1f, pan, vol);
                        }
                        else
                        {
                            // A full hex touched by the player starts the subatomic phase. The hex
                            // is placed at the centre point, the hub takes its position and
                            // velocity with a random jitter of up to 1 per axis, and the hub gets
                            // 30 frames of freeze and grow-in.
                            enemy_bigatom.numatoms = 0;
                            enemy_bigatom.rainbowawarded = 0;
                            x = PLAYFIELDW / 2;
                            y = PLAYFIELDH / 2 - 100;
                            hub.x = x;
                            hub.y = y;
                            hub.dx = dx + BraroVia.Rnd(-1, 1);
                            hub.dy = dy + BraroVia.Rnd(-1, 1);
                            hub.frozen =30;
                            hub.move = 30;
                            // Setting r to col * 60 puts the hub at the start of the hex's colour
                            // band, so the hub's own col works out to the same value.
                            hub.r = col * 60;
                            hub.col = col;
                            hub.creatinggems = 0;
                            // Six big atoms are created (q from 0 to 5) and all are frozen for 20
                            // frames. This includes any already in enemy_bigatom_list.
                            for (int q = 0; q <= 5; q++)
                            {
                                enemy_bigatom.Create(q);
                            }
                            foreach (enemy_bigatom bat in enemy_bigatom_list)
                            {
                                bat.frozen = 20;
                            }
                            enemy_bigatom.col = col;
                            subatomic = true;
                            GC.Collect();
                            subatomiccount = 0;
                            hscale = 1.5f;
                            // The player gets 180 frames of shield and is recentred, and shots,
                            // lightning and lasers are cleared so the phase starts empty.
                            player_shield = 180;
                            CenterPlayer(true);
                            shot_list.Clear();
                            lightning_list.Clear();
                            laser_list.Clear();
                            lebond_list.Clear();

                            if (gem.lost == 0)
                            {
                                Atomhex.ach_type.Achieve(ACH_SUBNOHEXLOST);
                            }

                            if (gem.collected == 0)
                            {
                                Atomhex.ach_type.Achieve(ACH_SUBNOHEXCOLLECTED);
                            }

                            // The checks are nested, so a gcount under 3000 earns all three
                            // achievements and one under 15000 earns only the first.
                            if (gcount < 15000)
                            {
                                Atomhex.ach_type.Achieve(ACH_SUB5MIN);
                                if (gcount < 9000)
                                {
                                    Atomhex.ach_type.Achieve(ACH_SUB3MIN);
                                    if (gcount < 3000)
                                    {
                                        Atomhex.ach_type.Achieve(ACH_SUB1MIN);
                                    }
                                }
                            }
                            
                        }
                    }
                    else
                    {
                        // The killer flag is cleared whenever the player is outside the contact
                        // range.
                        killer = false;
                    }
                    // The hex turns into a gem once its spin has stopped and it is not flagged as
                    // a killer. With colorchangehex set, the player's shot colour also switches to
                    // the hex's colour, with a flash and lightning to the player.
                    if (rate == 0 && !killer)
                    {
                        ConvertToGem();
                        CreateBurst();
                        if (colorchangehex && shot.shotcol != col)
                        {
                            shot.shotcol = col;
                            screenflashcol = col;
                            screenflash = 15;
                            lightning.Create(x, y, px, py, true);
                            shot.bombdazzle = 10;
                        }
                    }
                } // Stop the frame update if in the 'move' transition

            }

            //Gravitate towards a specific point
            public void Toward(float xx, float yy)
            {
                float partdx, partdy, distance;
                partdx = xx - x;
                partdy = yy - y;
                distance = (float)Math.Sqrt(partdx * partdx + partdy * partdy);
                if (distance > 8)
                {
                    dx += partdx / distance / 12f;
                    dy += partdy / distance / 12f;
                }
            }
        }
    }
    
    #endregion

}
