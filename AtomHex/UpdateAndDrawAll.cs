/*
 * Runs the per-tick game update and the full-frame draw for the Atomhex game class, and holds a
 * set of helpers: the elapsed-time display, player drawing, spawn-point placement, the
 * graphics-mode table, playfield fitting, initial graphics setup and sound loading. UpdateAll and
 * DrawAll share static state: the same mode flags (subatomic, dying, enemy_hex.wehave6,
 * hub.creatinggems) choose which entity lists are stepped and which are drawn. The shown code does
 * not call UpdateAll from DrawAll. DrawAll also advances messages and the tutorial, because it
 * calls their UpdateAll and UpdateDrawMessages.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GarveNo;

namespace AtomHex
{
    public partial class Atomhex : Microsoft.Xna.Framework.Game
	{
        /// <summary>
        /// Steps the whole game by one tick. Colours, score, trail and particles always advance;
        /// the rest depends on mode. When not dying, the screen flash and multipliers update first.
        /// Then either the normal lists run (all of them, or only the six-atom hexes and powerups
        /// while wehave6 is set) or the subatomic lists run. cnt only throttles particles: they
        /// update when cnt is 0 or even, so an odd cnt skips them for that call.
        /// </summary>
        public static void UpdateAll(int cnt)
        {
            // The previous colour is saved only on even gcount, so prcol/pgcol/pbcol trail the
            // current colour by one or two ticks.
            if (gcount % 2 == 0)
            {
                prcol = Atomhex.rcol;
                pgcol = Atomhex.gcol;
                pbcol = Atomhex.bcol;
            }
            // The colours are cycled twice per tick, so they advance two steps each call.
            Atomhex.CycleColours();
            Atomhex.CycleColours();
            Atomhex.score.UpdatePoints();
            Atomhex.trail.UpdateTrail();
            if (cnt == 0)
            {
                Atomhex.part.UpdateParticles();
            }
            else if (cnt % 2 == 0)
            {
                Atomhex.part.UpdateParticles();
            }
            if (!Atomhex.dying)
            {
                // screenflash counts down by one per tick, and screenflashcol picks the tint of
                // the full-screen plasma for each remaining tick; values with no case draw
                // nothing.
                if (Atomhex.screenflash > 0)
                {
                    Atomhex.screenflash--;
                    int flash = 32;
                    switch (Atomhex.screenflashcol)
                    {
                        case 0:
                            Atomhex.MakePlasmaFull(flash, 0, 0);
                            break;
                        case 1:
                            Atomhex.MakePlasmaFull(flash, flash, 0);
                            break;
                        case 2:
                            Atomhex.MakePlasmaFull(0, flash, 0);
                            break;
                        case 3:
                            Atomhex.MakePlasmaFull(0, flash, flash);
                            break;
                        case 4:
                            Atomhex.MakePlasmaFull(0, 0, flash);
                            break;
                        case 5:
                            Atomhex.MakePlasmaFull(flash, 0, flash);
                            break;
                        case 7:
                            // Case 7 only lights when screenflash % 60 is 41 to 59, so it gives
                            // dim grey pulses 19 ticks out of every 60.
                            if (Atomhex.screenflash % 60 > 40)
                            {
                                Atomhex.MakePlasmaFull(flash / 4, flash / 4, flash / 4);
                            }
                            break;
                        case 8:
                            Atomhex.MakePlasmaFull(0, 0, 0);
                            break;
                        case 9:
                            {
                                int red;
                                int green;
                                int blue;
                                // Case 9 steps the colour index 0..5 every 6 ticks over a 36-tick
                                // cycle and shows it for 4 of each 6 ticks. For example,
                                // screenflash 20 gives 20 % 36 / 6 = 3 and 20 % 6 = 2, so colour 3
                                // is drawn at quarter strength.
                                Atomhex.SetRGB(Atomhex.screenflash % 36 / 6, out red, out green, out blue);
                                if (Atomhex.screenflash % 6 < 4)
                                {
                                    Atomhex.MakePlasmaFull(red / 4, (green / 4), blue / 4);
                                }
                                else
                                {
                                    Atomhex.MakePlasmaFull(0, 0, 0);
                                }
                                break;
                            }
                    }
                }
                
                Atomhex.multiplier.UpdateMultipliers();
                if (!Atomhex.subatomic)
                {
                    // While wehave6 is 0, every normal list is stepped in this fixed order;
                    // otherwise only powerups and the hexes with num_atoms == 6 move.
                    if (Atomhex.enemy_hex.wehave6 == 0)
                    {
						{
							var node = enemy_pod_list.First;
							while (node != null) {
								// Next is read before Update so the walk can go on even if Update
								// removes its own node from the list. The same pattern is used in
								// every loop below.
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = gem_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_freeze_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_spinaker_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_exploder_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_orbiter_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_atom_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_chaser_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_barriermaker_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_divider_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_debris_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_hex_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = le_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = laser_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = pu_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = shot_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

                    }
                    else
                    {
						{
							var node = pu_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_hex_list.First;
							while (node != null) {
								var next = node.Next;
								// Hexes without all six atoms are passed over here, so they stay
								// still while wehave6 is set.
								if (node.Value.num_atoms == 6){
									var value = node.Value;
									value.Update();
								}
								node = next;
							}
						}
                    }
                }
                else
                {
                    Atomhex.hub.Update();

						{
							var node = enemy_quark_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

						{
							var node = enemy_bigatom_list.First;
							while (node != null) {
								var next = node.Next;
								var value = node.Value;
								value.Update();
								node = next;
							}
						}

                    if (Atomhex.enemy_frozen == 0)
                    {
                        // The big atom's rotation is held while enemy_frozen is nonzero.
                        Atomhex.enemy_bigatom.RotateAtoms(0.75f);
                    }

                    {
						var node = enemy_atomic_force_list.First;
						while (node != null) {
							var next = node.Next;
							var value = node.Value;
							value.Update();
							node = next;
						}
                    }

                    if (Atomhex.subatomic)
                    {
                        LinkedListNode<gem> node, next;
                        // creatinggems acts as a phase flag: 0 means the subatomic fight is
                        // running, 1 means gems are being created, and 2 ends the subatomic stage.
                        if (Atomhex.hub.creatinggems == 0)
                        {
                            // subatomiccount counts ticks spent in the fight; it is used below for
                            // the time achievements.
                            subatomiccount++;
							// The stage is cleared once both quark and big-atom lists are empty
							// while the player is alive. This block then runs once, because it
							// sets creatinggems to 1.
							if (enemy_quark_list.Count == 0 && enemy_bigatom_list.Count==0 && !Atomhex.dying)
                            {
                                // The last gem colour drives both the shot colour and the 4-tick
                                // flash tint, through the screenflashcol switch above.
                                shot.shotcol = gem.lastcol;
                                screenflashcol = gem.lastcol;
                                screenflash = 4;
                                RemoveAll(true);
                                hscale = 1f;
                                MakePlasmaFull(0, 0, 0, true);
                                // Gems are hidden before PrepCreateGems; the creation phase only
                                // updates and draws gems whose hidden is 0.
                                foreach(gem gem in gem_list) {
                                	gem.hidden = 1;
                                }
                                hub.creatinggems = 1;
                                hub.PrepCreateGems();
                                PlaySound2(molecular_snd, 1f, 0f, 1f);
                                Atomhex.enemy_frozen = 0;
                                releasecounter = 0;
                                // The thresholds are nested, so a count under 1000 awards all
                                // three achievements, and one between 2000 and 2999 awards only
                                // the first.
                                if (subatomiccount < 3000)
                                {
									ach_type.Achieve(ACH_SUB60SECS);
                                    if (subatomiccount < 2000)
                                    {
										ach_type.Achieve(ACH_SUB40SECS);
                                        if (subatomiccount < 1000)
                                        {
											ach_type.Achieve(ACH_SUB20SECS);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // CreateGems is called every tick during the creation phase until it
                            // moves creatinggems to 2.
                            hub.CreateGems();
                            for (node = gem_list.First; node != null; node = next) {
                                next = node.Next;
                                if (node.Value.hidden == 0) {
                                    node.Value.Update();
                                }
                            }
                            // Leaving the stage clears subatomic, wehave6 and creatinggems
                            // together, so the next tick runs the normal list branch again.
                            if (hub.creatinggems == 2)
                            {
                                System.GC.Collect();
                                subatomic = false;
                                enemy_hex.wehave6 = 0;
                                hub.creatinggems = 0;
                                // A pending gwbonus shows two sets of three messages and adds 60
                                // per bonus point to both shot_back and shot_side. For example,
                                // gwbonus 2 adds 120 to each; it is then zeroed so it applies
                                // once.
                                if (gwbonus > 0)
                                {
                                    Atomhex.Message_type.CreateMessage(ref ksGridWars, Atomhex.SCREENW / 2 - 210, Atomhex.SCREENH / 2 - 150, MESSAGE_FONT_STATE, 90, 0, 7f);
                                    Atomhex.Message_type.CreateMessage(ref ksGluons, Atomhex.SCREENW / 2 - 200, Atomhex.SCREENH / 2 + 50 - 100, MESSAGE_FONT_STATE, 90, 10, 7f);
                                    Atomhex.Message_type.CreateMessage(ref ksMultishot, Atomhex.SCREENW / 2 - 190, Atomhex.SCREENH / 2 + 150 - 100, MESSAGE_FONT_STATE, 90, 20, 7f);
                                    Atomhex.Message_type.CreateMessage(ref ksGridWars, Atomhex.SCREENW / 2, Atomhex.SCREENH / 2 -  75, MESSAGE_FONT_BIG, 60, 35, 4f);
                                    Atomhex.Message_type.CreateMessage(ref ksGluons, Atomhex.SCREENW / 2, Atomhex.SCREENH / 2 + 25, MESSAGE_FONT_BIG, 60, 50, 4f);
                                    Atomhex.Message_type.CreateMessage(ref ksMultishot, Atomhex.SCREENW / 2, Atomhex.SCREENH / 2 + 125, MESSAGE_FONT_BIG, 60, 70, 4f);
                                    shot_back += 60*gwbonus;
                                    shot_side += 60*gwbonus;
                                    gwbonus = 0;
                                    Atomhex.PlaySound2(Atomhex.gwbonus_snd, 1f, 0f, 1f);
                                }
                            }
                        }
                    }

					{
						var node = pu_list.First;
						while (node != null) {
							var next = node.Next;
							var value = node.Value;
							value.Update();
							node = next;
						}
                    }

					var node2 = shot_list.First;
					while (node2 != null) {
						var next = node2.Next;
						var value = node2.Value;
						value.Update();
						node2 = next;
					}
                }
            }
        }

        /// <summary>
        /// Draws one frame with additive blending. It draws effects first, then the entity lists
        /// for the current mode, then the HUD, messages, tutorial, player and shots, and last the
        /// webs and bonds. Every list is walked with foreach, so no Draw call here may add to or
        /// remove from the list being walked, or the enumerator throws.
        /// </summary>
        public static void DrawAll()
        {
            GarveNo.Graphics.SetBlend(Graphics.BlendModes.Additive);
            GarveNo.Graphics.SetScale(1f, 1f);
            GarveNo.Graphics.SetAlpha(1f);
            GarveNo.Graphics.SetOrigin(0f, 0f);
            Atomhex.score.DrawPoints();
            // Scale and alpha are set again because DrawPoints may have changed the shared
            // graphics state.
            GarveNo.Graphics.SetScale(1f, 1f);
            GarveNo.Graphics.SetAlpha(1f);
            Atomhex.trail.DrawTrail();
            Atomhex.part.DrawParticles();
            GarveNo.Graphics.SetLineWidth(2f);
            if (!Atomhex.subatomic)
            {
                if (Atomhex.enemy_hex.wehave6 == 0)
                {
                    {
						foreach(enemy_pod enemy_pod in enemy_pod_list) {
							enemy_pod.Draw();
						}
                    }
                    {
						foreach(gem gem in gem_list) {
							gem.Draw();
						}
                    }

					foreach(enemy_freeze enemy_freeze in enemy_freeze_list) {
						enemy_freeze.Draw();
					}
					foreach(enemy_spinaker enemy_spinaker in enemy_spinaker_list) {
						enemy_spinaker.Draw();
					}
					foreach(enemy_exploder enemy_exploder in enemy_exploder_list) {
						enemy_exploder.Draw();
					}

					foreach(enemy_orbiter enemy_orbiter in enemy_orbiter_list) {
						enemy_orbiter.Draw();
					}
					foreach(enemy_atom enemy_atom in enemy_atom_list) {
						enemy_atom.Draw();
					}
					foreach(enemy_chaser enemy_chaser in enemy_chaser_list) {
						enemy_chaser.Draw();
					}
					foreach(enemy_hex enemy_hex in enemy_hex_list) {
						enemy_hex.Draw();
					}
					foreach(enemy_barriermaker enemy_barriermaker in enemy_barriermaker_list) {
						enemy_barriermaker.Draw();
					}

					// All quark ovals are drawn before any petals, so petals sit over every oval.
					foreach(enemy_quark enemy_quark in enemy_quark_list) {
						enemy_quark.DrawOval();
					}
					foreach(enemy_quark enemy_quark in enemy_quark_list) {
						enemy_quark.DrawPetals();
					}

					foreach(enemy_divider enemy_divider in enemy_divider_list) {
						enemy_divider.Draw();
					}
					foreach(enemy_debris enemy_debris in enemy_debris_list) {
						enemy_debris.Draw();
					}

					foreach(le le in le_list) {
						le.Draw();
					}

					foreach(powerup powerup in pu_list) {
						powerup.Draw();
					}

                }
                else
                {

					// While wehave6 is set, only the complete six-atom hexes are drawn, matching
					// what UpdateAll still steps.
					foreach(enemy_hex enemy_hex in enemy_hex_list) {
						if (enemy_hex.num_atoms == 6){
						enemy_hex.Draw();}
					}
                }
            }
            else
            {
				foreach(enemy_bigatom enemy_bigatom in enemy_bigatom_list) {
					enemy_bigatom.DrawOval();
				}
				foreach(enemy_bigatom enemy_bigatom in enemy_bigatom_list) {
					enemy_bigatom.DrawQuarks();
				}


				foreach(enemy_quark enemy_quark in enemy_quark_list) {
					enemy_quark.DrawOval();
				}
				foreach(enemy_quark enemy_quark in enemy_quark_list) {
					enemy_quark.DrawPetals();
				}
				foreach(enemy_atomic_force enemy_atomic_force in enemy_atomic_force_list) {
					enemy_atomic_force.Draw();
				}

				

                Atomhex.hub.Draw();
                // Gems are drawn only during the creation phase, and hidden ones are skipped.
                if (Atomhex.hub.creatinggems == 1)
                {
					   foreach(gem gem in gem_list) {
						if(gem.hidden == 0){
                        gem.Draw();
                    }
					}
                }
				foreach(powerup powerup in pu_list) {
					powerup.Draw();
				}

            }

            // The HUD is skipped while mbFirstPlay is set.
            if (!mbFirstPlay)
            {
                GarveNo.Graphics.SetScale(1f, 1f);
                // The top HUD fades as the player nears the top edge. For example, py 0 gives
                // alpha 0.5, and py 199 gives about 0.749, which meets the fixed 0.75 used from
                // 200 down.
                if (Atomhex.py < 200)
                {
                    GarveNo.Graphics.SetAlpha(0.5f + Atomhex.py / 800f);
                }
                else
                {
                    GarveNo.Graphics.SetAlpha(0.75f);
                }
                // The life icon appears only with more than one player, and the number beside it
                // (numplayers - 1) only with more than two.
                if (Atomhex.numplayers > 1)
                {
                    GarveNo.Graphics.SetColor(255, 255, 255);
                    GarveNo.Graphics.DrawImage(ref Atomhex.icon_img, Atomhex.SCREENW / 2 - 10, 54);
                    GarveNo.Graphics.SetColor(32, 200, 32);
                    if (Atomhex.numplayers > 2)
                    {
                        Atomhex.FontText(Atomhex.numplayers - 1, Atomhex.SCREENW / 2 + 6, 38f, 0.75f);
                    }
                }
                Atomhex.score.DrawScore();
                // The lower HUD gets the same fade, measured from the bottom edge: alpha is 0.5 at
                // SCREENH and rises to 0.75 at 200 pixels away.
                if (Atomhex.py > Atomhex.SCREENH - 200)
                {
                    GarveNo.Graphics.SetAlpha(0.5f + (Atomhex.SCREENH - Atomhex.py) / 800f);
                }
                else
                {
                    GarveNo.Graphics.SetAlpha(0.75f);
                }
                Atomhex.multiplier.Draw();
                Atomhex.DrawTime();
                Atomhex.gem.DrawCounts();
                Atomhex.Hints.Draw();
            }
            Atomhex.ach_type.DrawAchv();
            Atomhex.Message_type.UpdateDrawMessages();
            Atomhex.Tutorial.UpdateAll();
            if (!Atomhex.dying)
            {
                // While wehave6 is set, the player is drawn only when enemy_hex.centertime is 0.
                if (Atomhex.enemy_hex.wehave6 == 0)
                {
                    Atomhex.DrawPlayer(Atomhex.px, Atomhex.py, Atomhex.pr);
                }
                else if (Atomhex.enemy_hex.centertime == 0)
                {
                    Atomhex.DrawPlayer(Atomhex.px, Atomhex.py, Atomhex.pr);
                }
                // Shots are hidden while wehave6 is set, unless the game is subatomic.
                if (Atomhex.enemy_hex.wehave6 == 0 || Atomhex.subatomic)
                {
                    Atomhex.shot.DrawAllshots();
                }
            }
            if (!Atomhex.dying)
            {
                if (Atomhex.enemy_hex.wehave6 == 0 || Atomhex.subatomic)
                {
                    Atomhex.shot.DrawAllshotsLightning();
                }
            }
            LinkedListNode<lebond> node, next3;
            // Chaser webs, laser bonds and lebonds are drawn last and only outside the subatomic
            // stage.
            if (!Atomhex.subatomic)
            {
                {
					foreach(enemy_chaser enemy_chaser in enemy_chaser_list) {
						enemy_chaser.DrawWeb();
					}
                }

					 foreach(laser laser in laser_list) {
						laser.DrawBond();
					}

                for (node = lebond_list.First; node != null; node = next3) {
                    next3 = node.Next;
                    node.Value.DrawBond();
                }
            }
        }

        /// <summary>
        /// Draws the elapsed-time string near the bottom centre. The string is rebuilt only when at
        /// least 50 counts of gcount have passed since the last rebuild; between rebuilds the
        /// cached Atomhex.timer is drawn.
        /// </summary>
        public static void DrawTime()
        {	
        	
            int elapsed = Atomhex.gcount - Atomhex.oldgcount;
            if (elapsed > 49)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                Atomhex.timer = "";
                Atomhex.oldgcount = Atomhex.gcount;
                // 50 gcount counts are treated as one second. For example, gcount 3775 gives 75 s:
                // seconds 15, totalMinutes 1, minutes 1, hours 0, which makes "1:15".
                int totalSeconds = Atomhex.gcount / 50;
                int seconds = totalSeconds % 60;
                int totalMinutes = totalSeconds / 60;
                int minutes = totalMinutes % 60;
                int hours = totalMinutes / 60;
                if (hours > 0)
                {
                    stringBuilder.Append(hours.ToString() + ":");
                }
                // Minutes are zero-padded only when hours are shown. A zero minute value prints
                // "00:" with hours and "0:" without. For example, 3610 s gives "1:00:10".
                if (totalMinutes > 0 && minutes > 0)
                {
                    if (hours > 0)
                    {
                        if (minutes < 10)
                        {
                            stringBuilder.Append("0" + minutes.ToString() + ":");
                        }
                        else
                        {
                            stringBuilder.Append(minutes.ToString() + ":");
                        }
                    }
                    else
                    {
                        stringBuilder.Append(minutes.ToString() + ":");
                    }
                }
                else if (hours > 0)
                {
                    stringBuilder.Append("00:");
                }
                else
                {
                    stringBuilder.Append("0:");
                }
                // Seconds are always two digits, and zero prints as "00".
                if (totalSeconds > 0 && seconds > 0)
                {
                    if (seconds < 10)
                    {
                        stringBuilder.Append("0" + seconds.ToString());
                    }
                    else
                    {
                        stringBuilder.Append(seconds.ToString());
                    }
                }
                else
                {
                    stringBuilder.Append("00");
                }
                Atomhex.timer = stringBuilder.ToString();
            }
            Atomhex.FontText(ref Atomhex.timer, Atomhex.SCREENW / 2 - 100, Atomhex.SCREENH - 30 -  Atomhex.windoffset - 32, 0.75f);
        }

        /// <summary>
        /// Draws the player at (x, y) with rotation r in three layers: an optional shield, the body
        /// and the shooter. It also moves the virtual camera, and it resets rotation and scale
        /// afterwards so later draws start from a neutral state.
        /// </summary>
        public static void DrawPlayer(float x, float y, float r)
        {
            // The camera is shifted by a tenth of the player's offset from (568, 328), in the
            // opposite direction. For example, x 668 gives camera X -10.
            Atomhex.virtualCamera.X = -(x - 568) * 0.1f;
            Atomhex.virtualCamera.Y = -(y - 328) * 0.1f;

            float jiggle_x = 0f;
            float jiggle_y = 0f;
            bool white = false;
            // A rise in shocked since oldshocked shakes every layer by a random -6..6 on each
            // axis; for some ticks the layers are also tinted dim grey.
            if (Atomhex.shocked - Atomhex.oldshocked > 0)
            {
                jiggle_x = BraroVia.Rand(-6, 6);
                jiggle_y = BraroVia.Rand(-6, 6);
                if (BraroVia.Rand(100) > 50)
                {
                    white = true;
                }
            }

            GarveNo.Graphics.SetRotation(r);

            // Above 60 the shield is always drawn. At 60 or less it blinks, showing only when
            // player_shield % 15 is 8 to 14.
            if (Atomhex.player_shield > 60 || Atomhex.player_shield % 15 > 7)
            {
                GarveNo.Graphics.SetAlpha(0.7f);
                // The shield grows with its value and is capped at 1.75, which is reached at 255.
                // For example, 150 gives 0.9 + 0.5 = 1.4.
                float shieldScale = 0.9f + Atomhex.player_shield / 300f;
                if (shieldScale > 1.75f)
                {
                    shieldScale = 1.75f;
                }
                GarveNo.Graphics.SetScale(shieldScale, shieldScale);
                GarveNo.Graphics.SetColor((byte)Atomhex.rcol, (byte)Atomhex.gcol, (byte)Atomhex.bcol);
                GarveNo.Graphics.DrawImage(ref Atomhex.pshield_img, Atomhex.virtualCameraPos(x - Atomhex.gxoff + jiggle_x, y - Atomhex.gyoff + jiggle_y));
            }
            GarveNo.Graphics.SetScale(0.8f, 0.8f);
            GarveNo.Graphics.SetAlpha(1f);
            GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
            // A freeze_speed effect makes the body flash teal for 10 of every 20 ticks. Otherwise
            // the body is near white, and it flashes yellowish while shooterfrozen is set.
            if (Atomhex.freeze_speed > 0 && Atomhex.gcount % 20 < 10)
            {
                GarveNo.Graphics.SetColor(64, 160, 160);
            }
            else
            {
                GarveNo.Graphics.SetColor(230, 230, 230);
                if (Atomhex.shooterfrozen > 0 && Atomhex.gcount % 20 < 10)
                {
                    GarveNo.Graphics.SetColor(160, 160, 64);
                }
            }
            if (white)
            {
                GarveNo.Graphics.SetColor(80,80,80);
            }
            GarveNo.Graphics.DrawImage(ref Atomhex.player_img, Atomhex.virtualCameraPos(x - Atomhex.gxoff + jiggle_x, y - Atomhex.gyoff + jiggle_y));
            // The shooter layer takes the current shot colour, or grey while shooterfrozen is set;
            // the shock tint overrides both.
            if (Atomhex.shooterfrozen > 0)
            {
                GarveNo.Graphics.SetColor(100, 100, 100);
            }
            else
            {
                Atomhex.SetToCol(Atomhex.shot.shotcol);
            }
            if (white)
            {
                GarveNo.Graphics.SetColor(80, 80, 80);
            }
            GarveNo.Graphics.DrawImage(ref Atomhex.shooter_img, Atomhex.virtualCameraPos(x - Atomhex.gxoff + jiggle_x, y - Atomhex.gyoff + jiggle_y));
            GarveNo.Graphics.SetRotation(0f);
            GarveNo.Graphics.SetScale(1f, 1f);
        }

        /// <summary>
        /// This overload picks a random spot outside range, like the six-argument form with close
        /// 0.
        /// </summary>
        public static void SafeXY(ref float x, ref float y, int plx, int ply, int range)
        {
            Atomhex.SafeXY(ref x, ref y, plx, ply, range, 0);
        }

        /// <summary>
        /// Clamps (x, y) to a 20-pixel margin inside the playfield, then keeps it away from the
        /// player at (plx, ply). With close 1 it pushes the point straight away from the player.
        /// Otherwise it keeps drawing random positions until one lies at least range away.
        /// </summary>
        public static void SafeXY(ref float x, ref float y, int plx, int ply, int range, int close)
        {
            if (x < 20f)
            {
                x = 20f;
            }
            if (y < 20f)
            {
                y = 20f;
            }
            if (x > Atomhex.PLAYFIELDW - 20)
            {
                x = Atomhex.PLAYFIELDW - 20;
            }
            if (y > Atomhex.PLAYFIELDH - 20)
            {
                y = Atomhex.PLAYFIELDH - 20;
            }
            if (close == 1)
            {
                float dx = plx - x;
                float dy = ply - y;
                // The added 0.001 keeps the first division finite when the point starts on the
                // player.
                float dist = (float)System.Math.Sqrt(dx * dx + dy * dy) + 0.001f;
                // Each pass moves the point 10 pixels further from the player along their line.
                // For example, with the player at (100,100), the point at (103,104) and range 50,
                // the distance steps 5, 15, 25, 35, 45, 55 and the point stops at (133,144).
                while ((int)dist < range)
                {
                    x -= dx / dist * 10f;
                    y -= dy / dist * 10f;
                    dx = plx - x;
                    dy = ply - y;
                    dist = (float)System.Math.Sqrt(dx * dx + dy * dy);
                    // If the point lands on the player, it is placed 10 to 20 pixels away on each
                    // axis with a random sign per axis, then clamped and measured again so the
                    // next division has a nonzero distance.
                    if (dist < 0.001f)
                    {
                        x = plx + BraroVia.Rand(10, 20)* (1 - 2 * System.Convert.ToInt32(BraroVia.Rand(10) > 5));
                        y = ply + BraroVia.Rand(10, 20)* (1 - 2 * System.Convert.ToInt32(BraroVia.Rand(10) > 5));
                        if (x < 20f)
                        {
                            x = 20f;
                        }
                        if (y < 20f)
                        {
                            y = 20f;
                        }
                        if (x > Atomhex.PLAYFIELDW - 20)
                        {
                            x = Atomhex.PLAYFIELDW - 20;
                        }
                        if (y > Atomhex.PLAYFIELDH - 20)
                        {
                            y = Atomhex.PLAYFIELDH - 20;
                        }
                        dx = plx - x;
                        dy = ply - y;
                        dist = (float)System.Math.Sqrt(dx * dx + dy * dy);
                    }
                }
                // The loop itself does not clamp while pushing, so the result is brought back
                // inside the 20-pixel margin here.
                x = System.Math.Clamp(x, 20f, Atomhex.PLAYFIELDW - 20);
                y = System.Math.Clamp(y, 20f, Atomhex.PLAYFIELDH - 20);
                return;
            }
            float ox = plx - x;
            float oy = ply - y;
            // Squared distances are compared with range squared to avoid a square root. Both sides
            // are whole numbers here, since distSq is truncated to int.
            float distSq = ox * ox + oy * oy;
            range *= range;
            while ((int)distSq < range)
            {
                x = BraroVia.Rand(20, Atomhex.PLAYFIELDW - 20);
                y = BraroVia.Rand(20, Atomhex.PLAYFIELDH - 20);
                ox = plx - x;
                oy = ply - y;
                distSq = ox * ox + oy * oy;
            }
        }

        /// <summary>
        /// Builds gfxmodearr, the list of selectable screen modes. Each mode takes its label from
        /// modeNames and its size from modeSizes, which holds width,height pairs, so mode i reads
        /// entries 2i and 2i+1.
        /// </summary>
        public static void GetGfxModes()
        {
            string[] modeNames = new string[]
            {
                "SVGA",
                "XGA",
                "XGA+",
                "XGA++",
                "WXGA",
                "WXGA1",
                "WXGA2",
                "WXGA3",
                "WXGA4",
                "SXGA",
                "WSXGA",
                "SXGA+",
                "WSXGA",
                "UXGA",
                "UXGA+",
                "WSXGA+",
                "?????",
                "1080p",
                "WUXGA"
            };
            int[] modeSizes = new int[]
            {
                800,
                600,
                1024,
                768,
                1152,
                864,
                1152,
                870,
                1280,
                720,
                1280,
                768,
                1280,
                800,
                1280,
                854,
                1280,
                960,
                1280,
                1024,
                1440,
                900,
                1400,
                1050,
                1600,
                1024,
                1600,
                1200,
                1600,
                1280,
                1680,
                1050,
                1800,
                1440,
                1920,
                1080,
                1920,
                1200
            };
            // lastMode must match both arrays: 19 names and 38 sizes give indices 0 to 18.
            int lastMode = 18;
            Atomhex.gfxmodearr = new Atomhex.gfxmode[lastMode + 1];
            for (int i = 0; i <= lastMode; i++)
            {
                Atomhex.gfxmode gfxmode = new Atomhex.gfxmode();
                gfxmode.w = modeSizes[i * 2];
                gfxmode.h = modeSizes[i * 2 + 1];
                gfxmode.desc = modeNames[i];
                // s is the size text, for example "1024X768" for mode 1.
                gfxmode.s = gfxmode.w.ToString() + "X" + gfxmode.h.ToString();
                Atomhex.gfxmodearr[i] = gfxmode;
            }
        }

        /// <summary>
        /// Checks whether the playfield size at index psize fits inside the screen mode newssize.
        /// If it fits, the method returns true and changes nothing. Otherwise it picks a smaller
        /// playfield index, writes it to psize and returns false.
        /// </summary>
        public static bool AdjustPlayfieldToScreen(int oldssize, ref int newssize, ref int psize)
        {
            int oldW = Atomhex.gfxmodearr[oldssize].w;
            int oldH = Atomhex.gfxmodearr[oldssize].h;
            int newW = Atomhex.gfxmodearr[newssize].w;
            int newH = Atomhex.gfxmodearr[newssize].h;
            int fieldW = Atomhex.playfieldsizes[psize * 2];
            int fieldH = Atomhex.playfieldsizes[psize * 2 + 1];
            if (fieldW <= newW && fieldH <= newH)
            {
                return true;
            }
            // The search starts at numplayfieldsizes and steps down until the width fits, then
            // keeps stepping down until the height fits; index 0 is the floor in both loops.
            int sizeIndex = Atomhex.numplayfieldsizes;
            fieldW = Atomhex.playfieldsizes[sizeIndex * 2];
            while (fieldW > newW && sizeIndex > 0)
            {
                sizeIndex--;
                fieldW = Atomhex.playfieldsizes[sizeIndex * 2];
            }
            fieldH = Atomhex.playfieldsizes[sizeIndex * 2 + 1];
            while (fieldH > newH && sizeIndex > 0)
            {
                sizeIndex--;
                fieldH = Atomhex.playfieldsizes[sizeIndex * 2 + 1];
            }
            psize = sizeIndex;
            return false;
        }

        public static void SetWindow()
        {
            Atomhex.SetWindow(0);
        }

        public static void SetWindow(int GWLStyleFlags)
        {
        }

        /// <summary>
        /// Creates the graphics at SCREENW x SCREENH when that mode exists, and otherwise logs an
        /// error and returns false.
        /// </summary>
        public static bool SetUp()
        {
            bool result = true;
            if (GarveNo.Graphics.ModeExists(Atomhex.SCREENW, Atomhex.SCREENH))
            {
                GarveNo.Graphics.Create(Atomhex.SCREENW, Atomhex.SCREENH, 0);
            }
            else
            {
                Atomhex.AppendErrorFile("Can not set graphics mode: Windowed - " + Atomhex.SCREENW + "X" + Atomhex.SCREENH);
                result = false;
            }
            // The viewport reaches 100 pixels past every screen edge, so drawing just off-screen
            // is still inside it. It is set whether or not Create ran.
            GarveNo.Graphics.SetViewport(-100, -100, Atomhex.SCREENW + 200, Atomhex.SCREENH + 200);
            if (result)
            {
                // Images and line width are set up only when the graphics were created, while the
                // tutorial is created in every case.
                Atomhex.LoadImages();
                GarveNo.Graphics.SetLineWidth(2f);
            }
            Atomhex.Tutorial.CreateAll();
            return result;
        }

        public static void enableMaximize(long hWnd)
        {
        }

        public static void enableMinimize(long hWnd)
        {
        }

        /// <summary>
        /// Loads a sound effect, writing the file name to the error file when the load returns
        /// null. The null is still returned, so callers must check it.
        /// </summary>
        public static GarveNo.Sound LoadSound2(string f)
        {
            GarveNo.Sound result = GarveNo.Audio.Load(f);
            if (result == null)
            {
                Atomhex.AppendErrorFile("Error loading sfx: " + f);
            }
            return result;
        }

        /// <summary>
        /// This overload also passes allowedInstances to GarveNo.Audio.Load, with the same null
        /// logging.
        /// </summary>
        public static GarveNo.Sound LoadSound2(string f, int allowedInstances)
        {
            GarveNo.Sound result = GarveNo.Audio.Load(f, false, false, allowedInstances);
            if (result == null)
            {
                Atomhex.AppendErrorFile("Error loading sfx: " + f);
            }
            return result;
        }
    }
}
