/*
 * Runs three enemy types in the Atomhex game (chasers, quarks and pods) and part of a fourth, the
 * divider. Each type has a static Create that builds an instance with a random heading and speed
 * and appends it to its own shared list, a per-frame Update, Kill overloads that either damage the
 * enemy or remove it from that list, and Draw methods. Every Update first waits out the `move`
 * spawn delay and then handles `frozen`. After that it moves, keeps the enemy inside the
 * playfield, caps its speed and tests distance to the player at px, py. Sound pan and volume
 * always come from the enemy's offset from the player. A pod whose germinate flag is set creates a
 * divider and carries it along. FindPod picks a random idle pod for that.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveNo;
using Microsoft.Xna.Framework.Input.Touch;
namespace AtomHex
{
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// A chaser is driven by the `act` state machine. In state 0 it steers at the player. State
        /// 3 is entered after it reaches an unshielded player, and it heads for a corner. State 1
        /// spins a web toward tx, ty. State 2 retreats toward a random corner before going back to
        /// state 0. `acttime` is the countdown for states 1 to 3.
        /// </summary>
        public class enemy_chaser
        {
            public float x;
            public float y;
            public float dx;
            public float dy;
            public float r;
            public bool killer;
            /// <summary>
            /// Spawn delay in frames. While it is positive, Update does nothing else, and Draw
            /// scales the sprite up from small.
            /// </summary>
            public int move;

            /// <summary>
            /// Countdown after a non-lethal hit. While it is positive, turning runs at half rate
            /// and velocity is damped. Kill sets it to 100000000, which in practice keeps it active
            /// for the rest of the chaser's life.
            /// </summary>
            public int hit;
            public int rot;
            /// <summary>
            /// Pending turn steps. Each unfrozen frame moves rot by 4 (or 2 while hit) in the
            /// sign's direction and shrinks rotdir by 1 toward zero.
            /// </summary>
            public int rotdir;
            /// <summary>
            /// Frames left before the zap sound may play again.
            /// </summary>
            public int lastplayed;
            public float xrgt;
            public float yrgt;
            public float xlft;
            public float ylft;

            public int act;
            public int acttime;

            /// <summary>
            /// The chaser's current web node. It is null when no web is being spun.
            /// </summary>
            public le web;
            public float tx;
            public float ty;

            /// <summary>
            /// Frames left frozen. While frozen, Update skips steering and movement and keeps
            /// rotdir huge.
            /// </summary>
            public int frozen;
            public float spdx;
            public float spdy;

            public static void Create(float x, float y, int freeze)
            {
                Create(x, y, freeze, 0);
            }
            /// <summary>
            /// The `close` argument is not read. The first overload passes 0 for it.
            /// </summary>
            public static void Create(float x, float y, int freeze, int close)
            {
                // Pan is the horizontal offset from the player as a fraction of playfield width.
                // Volume drops by a tenth of each axis fraction. For example, a chaser half a
                // playfield width to the right gives pan 0.5 and a first volume factor of 0.95.
                float sp = (x - px) / PLAYFIELDW;
                float sv = (1.0f - Math.Abs(sp) / 10.0f) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10.0f);
                PlaySound2(chaser_born_snd, 1.0f, sp, sv);

                int i;
                float d;
                enemy_chaser aec = new enemy_chaser();
                aec.move = freeze;
                aec.x = x;
                aec.y = y;
                // The launch velocity has a random heading and a magnitude between 0.5 and 2.0
                // from Rnd.
                i = BraroVia.Rand(0, 359);
                d = BraroVia.Rnd(0.5f, 2.0f);
                aec.dx = BraroVia.Cos(i) * d;
                aec.dy = BraroVia.Sin(i) * d;
                // r is reused as a frame counter for trail spawning. rot starts at the same random
                // angle.
                aec.r = BraroVia.Rand(0, 359);
                aec.web = null;
                aec.act = 0;
                aec.acttime = 120;
                aec.rot = (int)aec.r;
                aec.hit = 0;
                // do a quick rotation 
                aec.rotdir = TurnToFace(aec.x, aec.y, aec.dx, aec.dy, PLAYFIELDW / 2, PLAYFIELDH / 2);
                // Any turn smaller than 16 steps is replaced by +16, so the spawn spin always
                // lasts at least 16 frames. A small negative turn such as -5 becomes a positive
                // one.
                if (Math.Abs(aec.rotdir) < 16) { aec.rotdir = 16; }
                enemy_chaser_list.AddLast(aec);
            }
            public void Update()
            {
                if (move > 0)
                {
                    move--; return;
                }

                float dist;
                float dlen;
                float xx, yy;

                
                // While frozen, the steering, sound, thrust, movement and trail code below is
                // skipped. The wall check, gem drag and speed cap still run.
                if (frozen == 0)
                {
                    // r cycles through 0..359 and serves only as a parity clock for the trail at
                    // the end of this block.
                    r = (r + 1) % 360;
                    switch (act)
                    {
                        case 0:
                            // Re-aiming is random, not every frame. The threshold is 95 minus
                            // speed_enemy_chaser*8, so faster chasers retarget more often. A speed
                            // of 1 gives a threshold of 87.
                            if (BraroVia.Rand(100) > (100 - 5) - speed_enemy_chaser * 8)
                            {
                                rotdir = TurnToFace(x, y, dx, dy, px, py);
                            }
                            break;
                        case 1:
                            if (BraroVia.Rand(100) > (100 - 5) - speed_enemy_chaser * 8)
                            {
                                rotdir = TurnToFace(x, y, dx, dy, tx, ty);
                            }
                            // acttime is decremented in the second switch, so this fires every 30
                            // frames while spinning. It picks a point about 30 frames ahead along
                            // the current velocity with up to 16 units of jitter, then calls
                            // SpinWeb, which also reads acttime.
                            if (acttime % 30 == 0)
                            {
                                tx = x + dx * 30 + BraroVia.Rand(-16, 16);
                                ty = y + dy * 30 + BraroVia.Rand(-16, 16);
                                SpinWeb();
                            }
                            break;
                        case 2:
                        // Fleeing and retreating chasers re-aim at tx, ty on most frames, so they
                        // keep closely on course.
                        case 3:
                            if (BraroVia.Rand(100) > 30)
                            {
                                rotdir = TurnToFace(x, y, dx, dy, tx, ty);
                            }
                            break;

                    }
                    if (rotdir != 0)
                    {
                        // A chaser that has been hit turns at half rate, 2 units per step instead
                        // of 4.
                        if (hit > 0)
                        {
                            rot += 2 * Math.Sign(rotdir);
                        }
                        else { rot += 4 * Math.Sign(rotdir); }
                        rotdir -= Math.Sign(rotdir);
                    }
                    // The zap sound plays only in state 0, once the chaser is not turning and the
                    // cooldown has expired. The cooldown is then set to 50 to 150 frames.
                    if ((rotdir == 0) && (lastplayed == 0) && (act == 0))
                    {
                        lastplayed = BraroVia.Rand(50, 150);
                        float pan = (x - px) / PLAYFIELDW;
                        float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate

                        PlaySound2(chaser_zap_snd, 1.0f, pan, v);
                    }
                    if (lastplayed > 0) { lastplayed--; }
                    if (act != 1)
                    {
                        // When nearly aligned (fewer than 20 turn steps left), it thrusts 2 units
                        // along rot. While turning hard, the velocity is instead scaled by 0.265 +
                        // speed_enemy_chaser/20, which slows it through the turn.
                        if (Math.Abs(rotdir) < 20)
                        {
                            dx += BraroVia.Cos(rot) * 2;
                            dy += BraroVia.Sin(rot) * 2;
                        }
                        else
                        {
                            dx = (dx + BraroVia.Cos(rot)) * (0.265f + speed_enemy_chaser / 20);
                            dy = (dy + BraroVia.Sin(rot)) * (0.265f + speed_enemy_chaser / 20);
                        }
                        if (hit > 0)
                        {
                            hit--;
                            dx *= 0.9f;
                            dy *= 0.9f;
                        }

                    }
                    else
                    { // hold off moving while web is being spun
                        dx *= 0.9f;
                        dy *= 0.9f;
                        if (hit > 0)
                        {
                            hit--;
                        }
                        else
                        {
                            // Only a small thrust of 1/8 is applied, so the web anchor points stay
                            // close together.
                            dx += BraroVia.Cos(rot) / 8;
                            dy += BraroVia.Sin(rot) / 8;
                        }
                    }

                    x += dx;
                    y += dy;

                    // A trail puff is dropped two velocity steps behind on every even r, and only
                    // when the chaser moves faster than 0.1 on an axis.
                    if (r % 2 == 0 && (Math.Abs(dx) > 0.1f || Math.Abs(dy) > 0.1f))
                    {
                        trail.Create(x - dx * 2, y - dy * 2, 100, 180, 60, 0, 0);
                    }
                }
                else
                {
                    frozen--;
                    if (frozen == 0)
                    {
                        // On the last frozen frame the huge spin value is replaced by a real turn
                        // toward tx, ty.
                        rotdir = TurnToFace(x, y, dx, dy, tx, ty);
                    }
                    else
                    {
                        rotdir = 100000000; // keep spinning whilst frozen
                    }
                }

                //bounce off the walls
                if (x < 16)
                {
                    // The wall response steps back by the current velocity instead of reflecting
                    // it. dx and dy stay unchanged, and later steering turns the chaser away.
                    x -= dx; y -= dy;
                }
                else if (x > PLAYFIELDW - 16)
                {
                    x -= dx; y -= dy;
                }
                if (y < 16)
                {
                    x -= dx; y -= dy;
                }
                else if (y > PLAYFIELDH - 16)
                {
                    x -= dx; y -= dy;
                }

                // Any gem within about 33.9 units, the square root of 1152, has its velocity
                // overwritten with the chaser's, so the chaser drags nearby gems along.
                foreach (gem a_gem in gem_list)
                {
                    xx = a_gem.x - x;
                    yy = a_gem.y - y;
                    dist = xx * xx + yy * yy;
                    if (dist < 1152)
                    { // 16^2*2
                        a_gem.dx = dx;
                        a_gem.dy = dy;
                    }
                }

                // The speed is capped to speed_enemy_chaser and the direction is kept. For
                // example, with dx 3, dy 4 and a cap of 2, the length is 5 and the result is 1.2,
                // 1.6.
                dist = (float)Math.Sqrt(dx * dx + dy * dy);
                if (dist > speed_enemy_chaser)
                {
                    dx = (dx / dist) * speed_enemy_chaser;
                    dy = (dy / dist) * speed_enemy_chaser;
                }


                switch (act)
                {
                    case 0:
                        xx = x - px;
                        yy = y - py;
                        dist = xx * xx + yy * yy;
                        // Contact range is about 45.3 units, the square root of 2048, measured
                        // from the player at px, py.
                        if (dist < 2048)
                        { // 32^2*2
                            if (player_shield == 0)
                            {
                                
                                if (mbRumbleEnabled)
                                {
                                    Joy.Rumble(rumbleStyle_karkataSteal, currentPlayer());
                                }

                                act = 3;
                                // The flee countdown shrinks as CHASER_WEB_TIME grows and is
                                // floored at 5. For example, a web time of 300 would give 0, which
                                // becomes 5.
                                acttime = 75 - CHASER_WEB_TIME / 4;

                                if (acttime < 5) { acttime = 5; }
                                // These targets are overwritten four lines below. The later ones,
                                // inset 64 instead of 100, are the ones used.
                                tx = 100 + BraroVia.Rand(0, 1) * (PLAYFIELDW - 200);
                                ty = 100 + BraroVia.Rand(0, 1) * (PLAYFIELDH - 200);
                                shooterfrozen = CHASER_FREEZE_TIME;
                                Message_type.CreateMessage(ref ksGotcha, x, (y - 8), MESSAGE_FONT_SITUATION, 60, 0, 5.0f);
                                screenflashcol = 8;
                                screenflash = 4;
                                // For Rand results of 0 and 1, each axis gives 64 or the far edge
                                // minus 64, so the target is one of the four inset corners.
                                tx = 64 + BraroVia.Rand(0, 1) * (PLAYFIELDW - 128);
                                ty = 64 + BraroVia.Rand(0, 1) * (PLAYFIELDH - 128);
                                rotdir = TurnToFace(x, y, dx, dy, tx, ty);
                                dlen = (x - px) / PLAYFIELDW;
                                dist = (1.0f - Math.Abs(dlen) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                                PlaySound2(chaser_steal_snd, 1.0f, dlen, dist);
                                // Update ends here, so the speed and state logic for this frame is
                                // not revisited after the switch to state 3.
                                return;
                            }
                            else
                            {
                                // A shielded player repels the chaser into retreat instead.
                                act = 2;
                                acttime = CHASER_RETREAT_TIME;
                                // find a new random location to head toward
                                tx = 64 + BraroVia.Rand(0, 1) * (PLAYFIELDW - 128);
                                ty = 64 + BraroVia.Rand(0, 1) * (PLAYFIELDH - 128);
                            }
                        }
                        break;
                    case 1:
                        if (frozen == 0)
                        {
                            acttime--;
                            // When fewer than 30 frames remain, the chaser stops spinning. The
                            // last SpinWeb call, made at acttime 30, has already released the web
                            // because acttime was no longer above 30.
                            if (acttime < 30)
                            {
                                act = 2;
                                acttime = CHASER_RETREAT_TIME;
                                // find a new random location to head toward
                                tx = 64 + BraroVia.Rand(0, 1) * (PLAYFIELDW - 128);
                                ty = 64 + BraroVia.Rand(0, 1) * (PLAYFIELDH - 128);
                            }
                        }
                        break;

                    case 2:
                        if (frozen == 0)
                        {
                            acttime--;
                            // After the retreat, the chaser returns to hunting with acttime
                            // cleared.
                            if (acttime <= 0) { act = 0; acttime = 0; }
                        }
                        break;
                    case 3:
                        if (frozen == 0)
                        {
                            acttime--;
                            // The web timer is nudged so the first SpinWeb (acttime%30 == 0) comes
                            // within a few frames. For example, a web time of 300 has remainder 0,
                            // so it becomes 329 and the first spin happens 29 frames later, at
                            // 300.
                            if (acttime <= 0) { act = 1; acttime = CHASER_WEB_TIME; if ((acttime % 30) < 26) { acttime += 29; } }
                        }
                        break;
                }
            }

            /// <summary>
            /// Each call extends the web by creating a node with le.Create at the chaser's offset
            /// point and linking it with le.Attach to the current one. The new node becomes current
            /// while acttime is above 30. At 30 or below, held is cleared on both nodes and the
            /// reference is dropped. If the current node's strength is 0 or less, it is released
            /// and the chaser stops extending the web. A new web starts only while more than 60
            /// frames remain.
            /// </summary>
            public void SpinWeb()
            {
                le new_web;
                if (web != null)
                {
                    new_web = le.Create(x - spdx, y - spdy, 10);
                    if (web.strength > 0)
                    {
                        le.Attach(new_web, web);
                        if (acttime > 30)
                        {
                            web.held = 0;
                            web = new_web;
                        }
                        else
                        {
                            web.held = 0;
                            web = null;
                            new_web.held = 0;
                        }
                    }
                    else
                    {
                        web.held = 0;
                        web = null;
                    }
                }
                else
                {
                    if (acttime > 60)
                    {
                        web = le.Create(x - spdx, y - spdy, 10);
                    }
                }
            }


            public void Kill()
            {
                Kill(true);
            }

            public void Kill(bool points)
            {
                Kill(points, false);
            }

            /// <summary>
            /// A lit call has no effect. A call without points removes the chaser silently. With
            /// points, the chaser dies only when it is out of state 0 or turning hard (more than 35
            /// steps). A frozen chaser's rotdir of 100000000 qualifies. Otherwise it is knocked
            /// into the hit state.
            /// </summary>
            public void Kill(bool points, bool lit)
            {
                if (lit) { return; }
                if (points)
                {
                    int i;
                    // This test decides lethality. A chaser steering straight at the player in
                    // state 0 only bounces.
                    if (act != 0 || Math.Abs(rotdir) > 35)
                    {
                        if (web != null)
                        {
                            web.held = 0;
                            // Before the reference is dropped, the node is released. A two-node
                            // chain gets its bond's die set to 30, and a node with no links is
                            // killed outright.
                            if ((web.le_tail != null) && (web.le_tail.le_tail == null))
                            {
                                web.bond.die = 30;
                            }
                            if ((web.le_head == null) && (web.le_tail == null))
                            {
                                web.Kill(false, 0, 0);
                            }
                        }
                        web = null;
                        score.IncScore(x, y, POINTS_CHASER);
                        float pan = (x - px) / PLAYFIELDW;
                        float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                        PlaySound2(chaser_killed_snd, 1.0f, pan, v);

                        // The loop creates 16 sparks, fired from the current rotation.
                        for (i = 0; i <= 15; i++)
                        {
                            part.Create(x, y, CHASERSPARK, 100, 250, 64, rot);
                        }
                        enemy_chaser_list.Remove(this);
                    }
                    else
                    { // hit and bounced
                        // Because hit decrements by one per frame, this value in practice never
                        // expires. The chaser keeps turning at half rate and damping, and the zap
                        // overlay in Draw, which needs hit below 10, stops appearing.
                        hit = 100000000;
                        float pan = (x - px) / PLAYFIELDW;
                        float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                        PlaySound2(chaser_hit_snd, 1.0f, pan, v);

                        for (i = 0; i <= 7; i++)
                        {
                            part.Create(x, y, CHASERSPARK, 250, 64, 250, rot);
                        }
                    }
                }
                else
                {
                    enemy_chaser_list.Remove(this);
                }
            }

            public void Draw()
            {
                Graphics.SetColor(255, 255, 255);
                Graphics.SetAlpha(1.0f);
                Graphics.SetBlend(Graphics.BlendModes.Alpha);

                if (move > 0)
                {
                    float sc;
                    // The scale grows as the spawn delay runs out. For example, move 5 draws at
                    // half size.
                    sc = (1 - move / 10f);
                    Graphics.SetScale(sc, sc);
                }
                else
                {
                    Graphics.SetScale(1, 1);
                }
                // The sprite is rotated 45 more than the heading. One of four frames is picked at
                // random each draw.
                Graphics.SetRotation(rot + 45);
                Graphics.DrawImage(ref chaser_imgs, virtualCameraPos(x - gxoff, y - gyoff), BraroVia.Rand(0, 3));
                if (act == 0)
                {
                    // In state 0 the zap overlay flickers, showing on most frames, and only if the
                    // chaser has not been hit.
                    if (BraroVia.Rand(0, 100) > 25 && hit < 10)
                    {
                        Graphics.DrawImage(ref chaser_zap_imgs, virtualCameraPos(x - gxoff, y - gyoff), BraroVia.Rand(0, 3));
                    }
                }
                Graphics.SetRotation(0);
            }

            public void DrawWeb()
            {
                if (web != null)
                {
                    Graphics.SetColor((byte)rcol, (byte)gcol, (byte)bcol);
                    // The line runs from the same offset point SpinWeb uses to the current web
                    // node.
                    Graphics.DrawLine(virtualCameraPos(x - spdx - gxoff, y - spdy - gyoff), virtualCameraPos(web.x - gxoff, web.y - gyoff));
                }
            }
        }




        /// <summary>
        /// A quark has six petals, one per colhit slot. It dies only when all six have been struck,
        /// with totcolhit counting them.
        /// </summary>
        public class enemy_quark
        {
            public int[] colhit = new int[6];
            public float x;
            public float y;
            public float dx;
            public float dy;
            public float r;
            public bool killer;
            public int move;


            public int rot;
            public int rotdir;
            public int frozen;

            /// <summary>
            /// Frames to rest in the non-spinning branch before spinning up again.
            /// </summary>
            public int pausetime;

            public int totcolhit;

            public static void Create(float x, float y, int freeze)
            {
                Create(x, y, freeze, 0);
            }
            /// <summary>
            /// The spawn point is passed by reference to SafeXY along with the player's position,
            /// so the quark may appear somewhere other than the requested point. `close` is not
            /// read.
            /// </summary>
            public static void Create(float x, float y, int freeze, int close)
            {
                SafeXY(ref x, ref y, (int)px, (int)py, 16, 1);

                int i;
                float d;
                enemy_quark aeq = new enemy_quark();
                aeq.move = freeze;
                aeq.x = x;
                aeq.y = y;
                aeq.pausetime = 60;
                i = BraroVia.Rand(0, 359);
                d = BraroVia.Rnd(0.5f, 2.0f);
                aeq.dx = BraroVia.Cos(i) * d;
                aeq.dy = BraroVia.Sin(i) * d;
                aeq.r = BraroVia.Rand(0, 359);
                // The quark starts spinning at 16 with a spin-up rate of 1 per frame.
                aeq.rot = 16;
                aeq.rotdir = 1;
                for (i = 0; i <= 5; i++) { aeq.colhit[i] = 0; }
                aeq.totcolhit = 0;
                enemy_quark_list.AddLast(aeq);
            }

            public void Update()
            {
                if (move > 0)
                {
                    move--; return;
                }
                // While rotdir is positive, spin climbs by rotdir each frame up to a cap of 64.
                // The else branch coasts instead: velocity loses 9% per frame and spin winds down
                // by 1. After 60 frames, spin-up restarts.
                if (rotdir > 0)
                { // animate rotational momentum
                    rot += rotdir;
                    if (Math.Abs(rot) > 64)
                    {
                        rot = 64;
                    }
                }
                else
                {
                    dx *= 0.91f;
                    dy *= 0.91f;
                    rot -= Math.Sign(rot);
                    if (Math.Abs(rot) < 1)
                    {
                        rot = 0;
                    }
                    pausetime--;
                    if (pausetime <= 0)
                    {
                        pausetime = 60;
                        rotdir = 1;
                    }

                }


                if (frozen == 0)
                {
                    // The angle advances by rot/4 using integer division. At full spin of 64 this
                    // is 16 per frame, and at 18 it is 4.
                    r = (r + rot / 4) % 360;
                    x += dx;
                    y += dy;
                }
                else
                {
                    frozen--;
                }

                //bounce off the walls
                if (x < 20f)
                {
                    // Velocity is forced to point away from the wall, with at least 0.5, and the
                    // quark steps out the same frame.
                    dx = Math.Abs(dx);
                    if (dx == 0) { dx = 0.5f; }
                    x += dx; // to avoid nonsense cases where quark slides along it and then "slowly" escapes
                }
                else if (x > PLAYFIELDW - 20)
                {
                    dx = -Math.Abs(dx);
                    if (dx == 0) { dx = -0.5f; }
                    x += dx;
                }
                if (y < 20f)
                {
                    dy = Math.Abs(dy);
                    if (dy == 0) { dy = 0.5f; }
                    y += dy;
                }
                else if (y > PLAYFIELDH - 20)
                {
                    dy = -Math.Abs(dy);
                    if (dy == 0) { dy = -0.5f; }
                    y += dy;
                }

                float dist;
                float xx = x - hub.x;
                float yy = y - hub.y;
                dist = xx * xx + yy * yy;
                // Within 60 units of the hub, velocity is reversed and tripled. The speed cap
                // below then trims it back.
                if (dist < 3600.0f)
                { // if it's too close to core, try and move away
                    dx = -dx * 3;
                    dy = -dy * 3;
                }
                // The quark homes on the player only at full spin, adding 1/12 unit per frame
                // toward them.
                if (rot == 64)
                {
                    Toward(px, py);
                }

                // Quarks closer than about 56.6 units, the square root of 3200, push apart by 2
                // units per axis.
                foreach (enemy_quark itm in enemy_quark_list)
                {
                    if (itm != this)
                    {
                        xx = itm.x - x;
                        yy = itm.y - y;
                        dist = xx * xx + yy * yy;
                        if (dist < 3200.0)
                        {
                            dx -= Math.Sign(xx) * 2;
                            dy -= Math.Sign(yy) * 2;
                        }
                    }
                }

                dist = (float)Math.Sqrt(dx * dx + dy * dy);
                if (dist > speed_enemy_quark)
                {
                    dx = (dx / dist) * speed_enemy_quark;
                    dy = (dy / dist) * speed_enemy_quark;
                }

                xx = x - px;
                yy = y - py;
                dist = xx * xx + yy * yy;
                // The kill radius is about 35.8 units. killer is true only during the KillPlayer
                // call. If that call returns true, the quark is removed.
                if (dist < 1280)
                { // 16^2*5
                    killer = true;
                    if (KillPlayer())
                    {
                        enemy_quark_list.Remove(this);
                        return;
                    }
                    killer = false;
                }

            }
            /// <summary>
            /// The nudge is a unit vector toward the point divided by 12. A zero distance is
            /// skipped to avoid dividing by zero.
            /// </summary>
            public void Toward(float xx, float yy)
            {
                float rx = xx - x;
                float ry = yy - y;
                float dist = (float)Math.Sqrt(rx * rx + ry * ry);
                if (dist > 0)
                {
                    dx += (rx / dist) / 12;
                    dy += (ry / dist) / 12;
                }
            }

            public void Kill(int sc, float vx, float vy)
            {
                Kill(true, sc, vx, vy);
            }

            /// <summary>
            /// sc from 0 to 5 targets that one petal. Any other value loops over all six. Each
            /// newly struck petal scores and bursts in its own colour. Already-struck petals give a
            /// knockback of v/40 and grey sparks. sc 6 returns after the first newly struck petal,
            /// so it strips just the lowest remaining one unless that was the last. The final petal
            /// awards POINTS_QUARK_ALL in place of the petal score and removes the quark.
            /// </summary>
            public void Kill(bool points, int sc, float vx, float vy)
            {
                int cf; int ct;
                if (points)
                {
                    if (sc < 0 || sc > 5)
                    {
                        cf = 0;
                        ct = 5;
                    }
                    else { cf = sc; ct = sc; }
                    for (int i = cf; i <= ct; i++)
                    {
                        if (colhit[i] == 0)
                        {
                            colhit[i] = 1;
                            totcolhit++;
                            if (totcolhit == 6)
                            {
                                score.IncScore(x, y, POINTS_QUARK_ALL + survival_bonus * 7);

                                float pan = (x - px) / PLAYFIELDW;
                                float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                                PlaySound2(quark_killed_snd, 1.0f, pan, v);

                                // This spark loop reuses i and leaves it at 16, so the outer petal
                                // loop ends once the quark is removed.
                                for (i = 0; i <= 15; i++)
                                {
                                    part.Create(x, y, QUARKSPARK, 255, 255, 255);
                                }
                                enemy_quark_list.Remove(this);
                            }
                            else if (totcolhit < 6)
                            {
                                score.IncScore(x, y, POINTS_QUARK_PETAL + survival_bonus * 5);

                                float pan = (x - px) / PLAYFIELDW;
                                float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                                // The pitch rises with each petal lost. The first gives 0.95 and
                                // the fifth gives 1.75.
                                float freq = 0.75f + totcolhit / 5.0f;
                                PlaySound2(quark_lose_petal_snd, freq, pan, v);
                                // i is the petal index, so the burst matches the colour of the
                                // petal just lost.
                                CreateBurst(i);
                                if (sc == 6)
                                {
                                    return;
                                }
                            }

                        }
                        else
                        { // relatively lifeless impact
                            dx -= vx / 40f;
                            dy -= vy / 40f;
                            float pan = (x - px) / PLAYFIELDW;
                            float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                            PlaySound2(quark_hit_snd, 1.0f, pan, v);

                            for (int j = 0; j <= 7; j++)
                            {
                                part.Create(x, y, QUARKSPARK, 100, 100, 100);
                            }
                        }
                    }
                }
                else
                {
                    enemy_quark_list.Remove(this);
                }
            }

            public void CreateBurst(int scol)
            {
                int gr; int gg; int gb;
                // SetRGB turns the petal index into the burst colour.
                SetRGB(scol, out gr, out gg, out gb);
                for (int i = 0; i <= 15; i++)
                {
                    part.Create(x, y, QUARKSPARK, gr, gg, gb);
                }

            }

            public void DrawOval()
            {
                Graphics.SetColor(64, 64, 64);
                Graphics.SetOrigin(0, 0);
                Graphics.SetBlend(Graphics.BlendModes.Alpha);
                Graphics.SetScale(1, 1);
                Graphics.SetAlpha(0.5f);
                // The top-left corner is offset by 32, so the 64×64 oval is centred on the quark
                // at half alpha.
                Vector2 ctr = virtualCameraPos(x - gxoff - 32, y - gyoff - 32);
                Graphics.DrawOval(ctr.X, ctr.Y, 64, 64, true, 0, 16);
            }

            public void DrawPetals()
            {
                Graphics.SetRotation(r);
                Graphics.SetColor(175, 175, 175);
                Graphics.DrawImage(ref grayquark_img, virtualCameraPos(x - gxoff, y - gyoff));
                Graphics.SetAlpha(1.0f);
                Graphics.SetColor(255, 255, 255);
                // Only petals not yet struck are drawn. Frame i of quark_petals_imgs pairs with
                // colhit[i] in Kill.
                for (int i = 0; i <= 5; i++)
                {
                    if (colhit[i] == 0)
                    {
                        Graphics.DrawImage(ref quark_petals_imgs, virtualCameraPos(x - gxoff, y - gyoff), i);
                    }
                }
                Graphics.SetRotation(0);
            }
        }

        /// <summary>
        /// A pod takes four hits. germinate is 0 while idle, 1 once a divider has been requested,
        /// and 2 while it carries one.
        /// </summary>
        public class enemy_pod
        {
            public float x;
            public float y;
            public float dx;
            public float dy;
            public float r;
            public bool killer;
            public int move;

            public float strength;
            public int frozen;

            public int germinate;
            public enemy_divider div;

            /// <summary>
            /// The pod is returned so callers can keep it. On first play it advances the tutorial
            /// and attaches tutorial item 6 to it.
            /// </summary>
            public static enemy_pod Create(float x, float y, int freeze)
            {
                float xp = (x - px) / PLAYFIELDW;
                float v = (1.0f - Math.Abs(xp) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                PlaySound2(pod_born_snd, 1.0f, xp, v);

                
                enemy_pod pd = new enemy_pod();
                pd.x = x;
                pd.y = y;
                pd.germinate = 0;
                pd.r = BraroVia.Rand(0, 359);
                int i = BraroVia.Rand(0, 359);
                float d = BraroVia.Rnd(0.25f, 1.0f);
                pd.dx = BraroVia.Cos(i) * d;
                pd.dy = BraroVia.Sin(i) * d;
                pd.strength = 4;
                pd.div = null;
                pd.move = freeze;
                enemy_pod_list.AddLast(pd);
                if (mbFirstPlay) { miFirstPlayStage = 5; Tutorial.Attach(6, pd); }
                return pd;
            }

            /// <summary>
            /// The search starts at a random position n and returns the first idle pod from there
            /// on. Earlier pods are never considered. For example, with n of 3 and pod 3 busy, pod
            /// 4 is returned if idle. It returns null with tx, ty at 0 when none is found.
            /// </summary>
            public static enemy_pod FindPod(out float tx, out float ty)
            {
                tx = 0; ty = 0;
                int n = BraroVia.Rand(1, enemy_pod_list.Count);
                foreach (enemy_pod itm in enemy_pod_list)
                {
                    n--;
                    if ((n <= 0) && (itm.germinate == 0))
                    {
                        tx = itm.x;
                        ty = itm.y;
                        return itm;
                    }
                }
                return null;
            }

            public void Update()
            {
                if (move > 0)
                {
                    move--; return;
                }
                // A request made through germinate 1 is turned into a divider at the pod's
                // position, with freeze 10, size 16 and a random rotation. germinate goes to 2 so
                // only one is created.
                if (germinate == 1)
                {
                    germinate = 2;
                    div = enemy_divider.Create(x, y, 10, 16, BraroVia.Rand(360), null);
                }

                float dist;
                float dist1;
                if (frozen == 0)
                {
                    // The speed cap applies before moving here, unlike the chaser and quark, which
                    // cap after.
                    dist = (float)Math.Sqrt(dx * dx + dy * dy);
                    if (dist > speed_pod)
                    {
                        dx = (dx / dist) * speed_pod;
                        dy = (dy / dist) * speed_pod;
                    }

                    this.r++;
                    x += dx;
                    y += dy;

                    if (div != null)
                    {
                        // A living divider is pinned to the pod. Once it reports dead, the pod
                        // forgets it and becomes idle again for FindPod.
                        if (div.dead == 0)
                        {
                            div.x = x;
                            div.y = y;
                        }
                        else
                        {
                            div = null;
                            germinate = 0;
                        }
                    }
                }
                else
                {
                    frozen--;
                }

                // The pod reflects off a 16-unit margin and steps back inside the same frame.
                if (x <= 16)
                {
                    dx = Math.Abs(dx); x += dx;
                }
                else if (x > PLAYFIELDW - 16)
                {
                    dx = -Math.Abs(dx); x += dx;
                }
                if (y <= 16)
                {
                    dy = Math.Abs(dy); y += dy;
                }
                else if (y > PLAYFIELDH - 16)
                {
                    dy = -Math.Abs(dy); y += dy;
                }

                foreach (enemy_pod itm in enemy_pod_list)
                {
                    if (itm != this)
                    {
                        dist = itm.x - x;
                        dist1 = itm.y - y;
                        // Pods within about 28.3 units push apart by 1 unit per axis.
                        if ((dist * dist + dist1 * dist1) < 800)
                        { // 20^2*2
                            dx -= Math.Sign(dist);
                            dy -= Math.Sign(dist1);
                        }
                    }
                }
                dist = x - px;
                dist1 = y - py;
                // On contact within 24 units, the same KillPlayer handshake as the quark is used.
                if ((dist * dist + dist1 * dist1) < 24 * 24)
                { // 24^2
                    killer = true;
                    if (KillPlayer())
                    {
                        enemy_pod_list.Remove(this);
                        return;
                    }
                    killer = false;
                }
            }

            public void Kill(float vx, float vy)
            {
                Kill(true, vx, vy, false);
            }

            public void Kill(bool points, float vx, float vy)
            {
                Kill(points, vx, vy, false);
            }
            /// <summary>
            /// Each hit removes 1 strength, and frc removes 12 more, so a forced hit always kills.
            /// The death sound, sparks and removal happen even when points is false. Only the score
            /// depends on it.
            /// </summary>
            public void Kill(bool points, float vx, float vy, bool frc)
            {
                strength -= 1;
                if (frc) { strength -= 12; }
                if (strength <= 0)
                {
                    if (points)
                    {
                        score.IncScore(x, y, POINTS_POD);
                    }
                    float pan = (x - px) / PLAYFIELDW;
                    float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                    PlaySound2(pod_killed_snd, 1.0f, pan, v);

                    for (int i = 0; i <= 31; i++)
                    {
                        part.Create(x, y, PODSPARK, rcol, gcol, bcol, r);
                    }

                    enemy_pod_list.Remove(this);
                    if (mbFirstPlay)
                    {
                        // The tutorial stage advances only after the red-shots message, and the
                        // counter is switched on either way.
                        if (mbRedShotsMessageDone) { miFirstPlayStage++; } // we want red message to have been seen/killed before counting this pod's death
                        mbTutorialCounterActive = true;
                    }
                }
                else
                {
                    // Pitch falls as strength drops. After the first hit, strength 3 gives 0.875.
                    // Knockback is v/16.
                    float freq = 0.5f + strength / 8;
                    float pan = (x - px) / PLAYFIELDW;
                    float v = (1.0f - Math.Abs(pan) / 10) * (1.0f - Math.Abs(y - py) / PLAYFIELDH / 10); // attenuate
                    PlaySound2(pod_hit_snd, freq, pan, v);
                    dx -= vx / 16;
                    dy -= vy / 16;
                    for (int i = 0; i <= 2; i++)
                    {
                        part.Create(x, y, PODSPARK, prcol, pgcol, pbcol, r);
                    }
                }
            }

            public void Draw()
            {
                int idx;
                Graphics.SetOrigin(0, 0);
                Graphics.SetAlpha(1);
                if (move > 0)
                {
                    float sc;
                    sc = (1 - move / 10f);
                    Graphics.SetScale(sc, sc);
                }
                else
                {
                    Graphics.SetScale(1, 1);
                }
                // The frame index counts hits taken. Strength 4 gives frame 0 and strength 1 gives
                // frame 3. The index is floored at 0.
                idx = 4 - (int)strength;
                if (idx < 0) { idx = 0; }
                Graphics.SetBlend(Graphics.BlendModes.Alpha);
                Graphics.SetRotation(r);
                // Colours are lifted toward grey. For example, a component of 255 gives 64 + 191 =
                // 255, and 0 gives 64. The core uses the rcol set and the shell uses the prcol
                // set.
                Graphics.SetColor((byte)(64 + rcol * 3 / 4), (byte)(64 + gcol * 3 / 4), (byte)(64 + bcol * 3 / 4));
                Graphics.DrawImage(ref pod_center_imgs, virtualCameraPos(x - gxoff, y - gyoff), idx);
                Graphics.SetColor((byte)(64 + prcol * 3 / 4), (byte)(64 + pgcol * 3 / 4), (byte)(64 + pbcol * 3 / 4));
                Graphics.DrawImage(ref pod_imgs, virtualCameraPos(x - gxoff, y - gyoff), idx);
                Graphics.SetRotation(0);
            }
        }
        public partial class enemy_divider
        {
            public float x;
            public float y;
            public float dx;
            public float dy;
            public float r;
            public bool killer;
            public int move;

            public int sz;
            public float targetx;
            public float targety;
            public int dir;
            public enemy_divider anchor;

            public enemy_divider leaf;
            public int spawn;
            public float rot;
            public float srot;


            public int frozen;
            /// <summary>
            /// The pod treats any nonzero value as the divider being gone and releases it.
            /// </summary>
            public int dead;

            /// <summary>
            /// This overload forwards to the six-argument Create with null as the last argument.
            /// </summary>
            public static enemy_divider Create(float x, float y, int freeze, int size, int rot)
            {
                return Create(x, y, freeze, size, rot, null);
            }
        }
    }
}
