/*
 * Runs the awards area of the game: a small menu that leads to the high-score table, the current
 * player's awards list and the personal-bests page. Each Show method draws one frame, polls the
 * pad and switches screens by setting GameState, so it is called once per frame while its state is
 * active. The matching Setup method must run first to reset the shared statics the Show method
 * reads, such as sel, oldsel, bombtime and the frame counters. GameStateCache marks entry from the
 * awards menu, so each sub-screen can return there with the cursor on the item that opened it.
 * String splitting, byte-bank XOR and checksums, a reversible character scrambler, colour cycling
 * and a last-occurrence search sit alongside.
 */
using System;
using GarveNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace AtomHex
{
    //---------------------------------------------------------------------
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
		/// <summary>
		/// Walks player_type_list counting from 0 and returns the entry at that position. A
		/// negative index, or one at or past the list's count, runs off the end and returns null.
		/// </summary>
		public static player_type FindByIndex(int index) {
			int i=0;
			foreach(player_type p in player_type.player_type_list) {
				if (i==index) return(p);
				i+=1;
			}
			return(null);
		}
        //================================================================
        static private void SetUpAwards(int initialPos)
        {
            // A non-negative initialPos means a sub-screen is handing control back: only the
            // cursor is placed, so the item that opened that screen stays lit. Scores pass 0,
            // achievements 1 and bests 2.
            if (initialPos != -1)
            {
                sel = initialPos;
                oldsel = sel;
            }
            else
            {
                // A fresh entry puts the cursor on Done. With a player that is 1 + 2*1 = 3, the
                // fourth item; without one it is 1 + 2*0 = 1, the second. The 20-frame bombtime
                // also swallows the press that opened the menu.
                awardsCpt = 0;
                if (current_player != null) awardsCpt = 1;
                sel = 1 + 2 * awardsCpt;
                oldsel = 1 + 2 * awardsCpt;
                bombtime = 20;
                awardsCnt = 0;
            }
            // Setting the cache as well as the state lets ShowScores and ShowAchievements tell
            // later that they were opened from this menu and must return here.
            GameStateCache = gameState.viewAwards;
            GameState = gameState.viewAwards;
        }
        //================================================================
        static public void ShowAwards(bool showgame)
        {
            // Recomputed every frame, so a player appearing or leaving changes the menu at once.
            // awardsCpt is 1 with a player and 0 without, and it scales both the item count and
            // the Done index.
            awardsCpt = 0;
            if (current_player != null) awardsCpt = 1;
            DrawHexBackground();

            Draw_MenuButtonA(ref msSelectA, SCREENW / 2 - 170, SCREENH - 100);
            Draw_MenuButtonB(ref msSelectB, SCREENW / 2 + 50, SCREENH - 100);

            int menu_top_offset = -60;
            Graphics.SetBlend(Graphics.BlendModes.Alpha);
            Graphics.SetColor(255, 255, 0);
            FontTextU(ref saAwards[0], SCREENW / 2 - 280,
                menu_top_offset + SCREENH / 2 - 40 * 2);
            oldsel = sel;
            MenuItem(SCREENW / 2 - 280, menu_top_offset + SCREENH / 2, ref saAwards[1],
                sel == 0);
            // Items sit 40 pixels apart. With a player the rows are scores (0), awards (1), bests
            // (2) and Done (3); without one only scores (0) and Done (1) are shown.
            if (current_player != null)
            {
                MenuItem(SCREENW / 2 - 280, menu_top_offset + SCREENH / 2 + 40, ref msPlayerAchievements,
                    sel == 1);
                MenuItem(SCREENW / 2 - 280, menu_top_offset + SCREENH / 2 + 40 * 2, ref msPlayerBests,
                    sel == 2);
                MenuItem(SCREENW / 2 - 280, menu_top_offset + SCREENH / 2 + 40 * 3, ref ksDone,
                    sel == 3);
            }
            else
            {
                MenuItem(SCREENW / 2 - 280, menu_top_offset + SCREENH / 2 + 40, ref ksDone,
                    sel == 1);
            }
            Graphics.SetColor(Color.White);
            if (Guide.IsTrialMode)
            {
                FontText(ref ksAwardsOnlyInFullVersion, SCREENW / 2 - 300, SCREENH - 200,.75f);
            }
            awardsCnt++;
            // The item count handed to the menu input is 2 without a player and 4 with one,
            // matching the rows drawn above.
            bool bSelectPressed=DoMenuJoy(2 + 2 * awardsCpt);
            bool leave = false;

            if (bSelectPressed)
            {
                switch (sel)
                {
                    // The scores screen is entered with no last score, so no row is highlighted
                    // and no end-of-game stats line appears.
                    case 0:
                        SetUpScores();
                        GameState = gameState.showScores;
                        break;
                    case 1:
                        // Index 1 means different things: with a player it opens the awards list,
                        // and without one it is Done, which returns to the title loop with the
                        // cursor on 2.
                        if (awardsCpt != 0)
                        {
                            SetupAchievements(false);
                            break;
                        }
                        else
                        {
                            sel = 2;
                            oldsel = 2;
                            GameState = gameState.introLoop;
                            break;
                        }
                    case 2:
                        SetupBests(false);
                        break;
                    case 3:
                        leave = true;
                        break;
                }
            }
            // B backs out like Done. Inside a sub-menu it only clears the sub-menu flag and parent
            // selection and returns, leaving GameState unchanged.
            if ((leave) || Joy.Hit(Buttons.B, currentPlayer()))
            {
                if (mbInSubMenu)
                {
                    mbInSubMenu = false;
                    miParentMenuSel = 0;
                    return;
                }
                sel = 2;
                oldsel = 2;
                GameState = gameState.introLoop;
            }
        }
        //================================================================
        static public void SetUpScores()
        {
            // Passing -1 marks that no score was just set, so the table starts at rank 0 with
            // nothing highlighted.
            SetUpScores(-1);
        }
        //================================================================
        static public void SetUpScores(int pLastScore)
        {
            bombtime = 20;
            miHighScoreSel = 0;
            // tabletime gives the table 500 frames before ShowScores leaves on its own. bombtime
            // blocks input for the first 20 frames.
            tabletime = 500;
            miLastScore = pLastScore;
            // The ten-row window starts at the new score's rank, clamped so it never starts past
            // 90 and snapped to 0 for ranks under 10. Rank 37 shows 37 to 46, rank 95 shows 90 to
            // 99, and rank 4 shows 0 to 9.
            if (miLastScore > -1) // 0, or actual scores, 
            {
                miHighScoreSel = miLastScore;
                if (miHighScoreSel > 90) miHighScoreSel = 90;
                if (miLastScore < 10) miHighScoreSel = 0;
            }
            scoreCounter = 0;
        }
        //================================================================
        // The score table: the ten places from miHighScoreSel of each difficulty, the last
        // score's place lit; after a game, its time and hexes (gc, gmt, gmr) beneath.
        static public void ShowScores(int gc, int gmt, int[] gmr)
        {
            int i, ts, j;
            float fsc = 0.5f;
            DrawHexBackground();
            Graphics.SetBlend(Graphics.BlendModes.Alpha);
            Draw_MenuButtonA(ref ksDone, SCREENW / 2 - 70, SCREENH - 100);
            CycleColours();
            CycleColours();
            // One column per difficulty 0 to 2, each 420 pixels apart, at x = 40, 460 and 880.
            for (ts = 0; ts <= 2; ts++)
            {
                int x = 40 + ts * 420;
                Graphics.SetColor(gcDeepBlue);
                FontText(ref difficulty[ts], x, SCREENH / 2 - 280, 0.75f);
                // Each column lists miHighScoreSel through miHighScoreSel + 9 at 36-pixel spacing.
                // names and scores_string are indexed [rank, difficulty].
                for (i = miHighScoreSel; i <= miHighScoreSel + 9; i++)
                {
                    int y = SCREENH / 2 - 220 + (i - miHighScoreSel) * 36;
                    // Only the row for the score just set, and only in the column of the
                    // difficulty it was played on, flashes. SetToCol moves to the next of six
                    // colours every 6 frames.
                    if (ts == laststartingdifficulty && i == miLastScore)
                        SetToCol((scoreCounter / 6) % 6);
                    else
                        Graphics.SetColor(240, 240, 240);
                    string s = GetRank(i);
                    FontText(ref s, x, y, fsc);
                    FontText(ref names[i, ts], x + 70, y, fsc);
                    FontText(ref scores_string[i, ts], x + 250, y, fsc);
                }
            }
            // gmr is non-null only after a game. It then adds a line with the play time from gc,
            // the hex total gmt and six per-run counts. The ^ marks appear to be what FontTextC
            // uses to colour the numbers.
            if (gmr != null)
            {
                string s = GetPlayTime(gc) + "  ^" + gmt + "^ hexes";
                // The first run count is preceded by ", runs " and the rest by commas, giving e.g.
                // ", runs ^0^,^2^,^1^,^0^,^1^,^1^".
                for (i = 0; i <= 5; i++)
                    s += (i == 0 ? ", runs " : ",") + "^" + gmr[i] + "^";
                Graphics.SetColor(0, 120, 240);
                FontTextC(s, 40, SCREENH / 2 + 160, fsc, (scoreCounter / 6) % 6);
            }
            // bombtime counts down to 0 and stays there. Until it does, button presses are
            // ignored.
            bombtime--;
            if (bombtime < 0)
                bombtime = 0;
            // tabletime keeps decreasing, so the timed exit fires only on the frame it reaches
            // exactly 0.
            tabletime--;
            j = 0;
            // Counts hits on button indices 1 to 4 this frame. Any one of them is enough to leave.
            for (i = 1; i < 5; i++)
                j += Convert.ToInt32(Joy.Hit(i, currentPlayer()));
            // The table closes on a press once the debounce is over, or when the timer runs out.
            // The click sound plays only for a real press.
            if ((j > 0 && bombtime == 0) || tabletime == 0)
            {
                if (j > 0)
                    PlaySound2(menu_click_snd);
                bombtime = 20;
                // After a game, the achievements screen follows if mbShowAchievements is set,
                // clearing the flag so it shows once, and otherwise the intro is set up. From the
                // awards menu, control returns to its scores item. Otherwise it goes back to the
                // title loop.
                if (GameState == gameState.showScoresEnd)
                {
                    if (mbShowAchievements)
                    {
                        mbShowAchievements = false;
                        SetupAchievements(true);
                    }
                    else
                        GameState = gameState.setupIntro;
                }
                else if (GameStateCache == gameState.viewAwards)
                    SetUpAwards(0);
                else
                {
                    titleCounter2 = 0;
                    GameState = gameState.introLoop;
                }
            }
            scoreCounter++;
        }
        //================================================================
        public static void SetupAchievements(bool showgame)
        {
            // The title is the player's name, or a plain label without one, followed by a count of
            // awards and "%".
            if (current_player != null)
                AchievementsTitle = current_player.name + "'s Awards ";
            else
                AchievementsTitle = "Awards ";
            // After a game, awards just earned (achvrecent) count as well as those already
            // complete. From the menu only completed ones count, as in GetPercentage.
            if (showgame)
            {
                int pcent = 0;
                for (int j = 0; j < NUMACHS; j++)
                    if (achvcomplete[j] || achvrecent[j]) pcent++;
                AchievementsTitle += pcent.ToString() + "%"; 
            }
            else
            {
                int pcent = 0;
                for (int j = 0; j < NUMACHS; j++)
                    if (achvcomplete[j]) pcent++;
                AchievementsTitle += pcent.ToString() + "%"; 
            }
            // Half the title width, so ShowAchievements can centre it by subtracting from the
            // screen midpoint.
            AchTwidth = FontTextWidth(ref AchievementsTitle) / 2;

            // Seeds the twelve-slot colour gradient. Each slot is two colour-cycle steps further
            // on than the slot above it, filled from 11 down to 0.
            for (int i = 11; i >=0 ; i--)
            {
                CycleColours();
                CycleColours();
                AchColr[i] = rcol;
                AchColg[i] = gcol;
                AchColb[i] = bcol;
            }

            // Resets the debounce, the animation counter and the list scroll, so the list opens at
            // award 1.
            bombtime = 20;
            AchCounter = 0;
            sel = 0;
            oldsel = 0;
            GameState = gameState.showAchievements;
        }
        //================================================================
        private static bool firstarpressed = false;     // a push of the stick moves ten awards once
        /// <summary>
        /// Draws ten awards starting at index sel, lit by completion, and scrolls the list with
        /// stick and d-pad. It leaves on any button once the debounce ends. It returns false on
        /// every path.
        /// </summary>
        public static bool ShowAchievements(bool showgame)
        {
            int i;
            bool leave = false;
            int count;
            bool stickYHeld = false;
            Graphics.Cls();
            Draw_MenuButtonA(ref ksDone, SCREENW / 2 - 70, SCREENH - 100);

            Graphics.SetBlend(Graphics.BlendModes.Alpha);
            CycleColours();
            CycleColours();
            // Slot 11 takes a new colour every frame. Every fourth frame each slot copies the one
            // below it, so the gradient creeps up the list one row per four frames.
            AchColr[11] = rcol;
            AchColg[11] = gcol;
            AchColb[11] = bcol;
            if (AchCounter % 4 == 0)
                for (i = 1; i <= 11; i++)
                {
                    AchColr[i - 1] = AchColr[i];
                    AchColg[i - 1] = AchColg[i];
                    AchColb[i - 1] = AchColb[i];
                }

            Graphics.SetColor(gcDeepBlue);
            FontText(ref AchievementsTitle, SCREENW / 2 - AchTwidth, SCREENH / 2 - 280);

            float fsc = 0.65f;
            // Rows 46 pixels apart show awards sel to sel + 9. sel is held to 0 to 90, so the
            // highest index read is 99.
            for (i = 0; i <= 9; i++)
            {
                // Recent awards read the gradient in reverse, using slot 10 - i, so their colours
                // run the opposite way from the completed ones around them.
                if (achvcomplete[i + sel] || achvrecent[i + sel])
                {
                    if (achvrecent[i + sel])
                        Graphics.SetColor((byte)AchColr[10 - i],
                            (byte)AchColg[10 - i], (byte)AchColb[10 - i]);
                    else
                        Graphics.SetColor((byte)AchColr[i], (byte)AchColg[i], (byte)AchColb[i]);
                    string s = (i + sel + 1) + " - " + achvdesc[i + sel];

                    FontText(ref s,
                        SCREENW / 2 - 330, SCREENH / 2 - 220 + i * 46, fsc);
                    if (achvrecent[i + sel])
                        Graphics.SetColor(240, 240, 0);
                    else
                        Graphics.SetColor((byte)AchColr[i], (byte)AchColg[i], (byte)AchColb[i]);
                    // A recent award gets the after-a-game label only when the screen was opened
                    // after a game. Otherwise the plain completed label is used.
                    if ((achvrecent[i + sel]) && (showgame != false))
                        FontText(ref ksCompletedGame,
                            SCREENW / 2 - 220, SCREENH / 2 - 220 + i * 46 + 18, fsc * 0.9f);
                    else
                        FontText(ref ksCompleted,
                            SCREENW / 2 - 220, SCREENH / 2 - 220 + i * 46 + 18, fsc * 0.9f);
                }
                else
                {
                    // An award not completed is drawn in dim grey with a smaller not-completed
                    // label.
                    Graphics.SetColor(60, 60, 80);
                    string s = (i + sel + 1) + " - " + achvdesc[i + sel];
                    FontText(ref s,
                        SCREENW / 2 - 330, SCREENH / 2 - 220 + i * 46, fsc);
                    Graphics.SetColor(50, 50, 50);
                    FontText(ref ksNotCompleted,
                        SCREENW / 2 - 220, SCREENH / 2 - 220 + i * 46 + 18, fsc * 0.8f);
                }
            }
            // Launches a firework on frames where the random draw exceeds 90, and updates and
            // draws the particles every frame.
            if (BraroVia.Rand(0, 100) > 90)
                part.CreateFireWorks(1);
            part.UpdateParticles(true);
            part.DrawParticles();

            // Tilt and stick are summed per axis, so either one scrolls. A value within 0.6 of
            // centre is treated as zero.
            jdmx = Joy.Pitch(currentPlayer()) + Joy.X(currentPlayer());
            jdmy = Joy.Yaw(currentPlayer()) + Joy.Y(currentPlayer());
            if (Math.Abs(jdmy) < 0.6f)
                jdmy = 0;
            if (jdmy == 0) stickYHeld = false;
            if (Math.Abs(jdmx) < 0.6f)
                jdmx = 0;
            // Returning the horizontal axis to the dead zone re-arms paging. While firstarpressed
            // is set, horizontal input is ignored.
            if (jdmx == 0) firstarpressed = false;
            oldsel = sel;
            if (firstarpressed) jdmx = 0;
            if (stickYHeld) jdmy = 0;
            // Vertical stick and d-pad move one award per frame while held, clamped to 0 at the
            // top.
            if ((jdmy < 0) ||
                Joy.Down(Buttons.DPadUp, currentPlayer()))
            {
                sel--;
                if (sel < 0)
                    sel = 0;
            }
            // 90 is the last start position, so the bottom row shows award 100.
            if ((jdmy > 0) ||
                Joy.Down(Buttons.DPadDown, currentPlayer()))
            {
                sel++;
                if (sel > 90)
                    sel = 90;
            }
            // A horizontal push pages by ten and clamps at the ends. From 85, right gives 95,
            // which clamps to 90.
            if (jdmx < 0)
            {
                sel -= 10;
                if (sel < 0)
                    sel = 0;
            }
            if (jdmx > 0)
            {
                sel += 10;
                if (sel > 90)
                    sel = 90;
            }
            if (oldsel != sel)
                PlaySound2(menu_change_snd);
            // Set after the move, so the page happens once per push.
            if (jdmx != 0)
                firstarpressed = true;
            count = 0;
            bombtime--;
            if (bombtime < 0)
                bombtime = 0;
            for (i = 1; i < 5; i++)
            {
                count += Convert.ToInt32(Joy.Hit(i, currentPlayer()));
            }
            if ((count > 0) && (bombtime == 0))
            {
                leave = true;
                bombtime = 20;
            }
            // From the awards menu, control returns with the cursor on the awards item. From an
            // in-game sub-menu it resumes play with sel 1. Otherwise trial mode goes to the buy
            // screen and the full game to the intro.
            if (leave)
            {
                PlaySound2(menu_click_snd);
                if (GameStateCache == gameState.viewAwards)
                {
                    SetUpAwards(1);
                }
                else if (mbInSubMenu)
                {
                    GameState = gameState.playingGame;
                    sel = 1;
                    oldsel = 1;
                }
                else if (Guide.IsTrialMode)
                {
                    GameState = gameState.buyMeContinue;
                }
                else
                {
                    GameState = gameState.setupIntro;
                }
            }
            AchCounter++; 
            return false;
        }
        //================================================================
        private static int GetPercentage()
        {
            // Counts completed awards only, not recent ones. The result is a count, used as a
            // percentage figure.
            int pcent = 0;
            for (int j = 0; j < NUMACHS; j++)
                if (achvcomplete[j]) pcent++;
            return (pcent);
        }
        //================================================================
        private static void SetupBests(bool showgame)
        {
            // Prepares the bests page. bestsAch holds the award count as text, including recent
            // awards when coming straight from a game.
            GameState = gameState.personalBests;
            bombtime = 20;
            bestsAch = "";
            bestCnt = 0;
            if (showgame)
            {
                int pcent = 0;
                for (int j = 0; j < NUMACHS; j++)
                    if (achvcomplete[j] || achvrecent[j]) pcent++;
                bestsAch += pcent.ToString();

            }
            else
            {
                bestsAch = GetPercentage().ToString();
            }
            // When that count text equals ks100, a short hash of the player's name plus ksPassword
            // is computed once here for ShowBests to display. This needs current_player, and the
            // menu shows the bests item only when a player exists.
            if (bestsAch == ks100)
            {
                msCode = CreateShortMD5(current_player.name + ksPassword);
            }
        }
        //================================================================
        static public void ShowBests(bool showgame)
        {
            // Draws the current player's bests: award count, name, a row per difficulty, a medal
            // by award count, and the code line when ks100 matched. It then leaves on any button
            // after the debounce.
            int i, j;
            bool leave = false;
            DrawHexBackground();
            Graphics.SetBlend(Graphics.BlendModes.Alpha);
            Draw_MenuButtonA(ref ksDone, SCREENW / 2 - 70, SCREENH - 100);
            CycleColours();
            CycleColours();
            Graphics.SetColor(gcDeepBlue);
            
            int horzcentre = SCREENW / 2 - 150;
            FontText(ref ksBests[0], horzcentre, SCREENH / 2 - 260 - 20);

            // The 90-pixel panel drawn at top20rows backs the award-count and name lines. Each
            // difficulty row below gets a 70-pixel panel with 80-pixel spacing.
            int top20rows = SCREENH / 2 - 190 - 5 - 20;
            int top2rows = SCREENH / 2 - 190 - 20;
            Graphics.SetColor(30, 30, 30);
            Graphics.DrawRect(SCREENW / 2 - 380 - 5, top20rows, 620, 90);
            int hj;
            float fsc = 0.8f;

            Graphics.SetColor(gcDeepBlue);
            FontText(ref ksBests[1], SCREENW / 2 - 380, SCREENH / 2 - 190 + 50 - 20, fsc);
            FontText(ref ksBests[2], SCREENW / 2 - 380, top2rows, fsc);

            Graphics.SetColor(120, 120, 240);
            string m1 = bestsAch + "%";
            FontText(ref m1, (SCREENW / 2 - 160), SCREENH / 2 - 190 + 50 - 20, fsc);
            Graphics.SetColor(0, 160, 240);
            FontText(ref current_player.name, SCREENW / 2 - 280, top2rows, fsc);

            // Rows 0 to 2 are the three difficulties. showgame adds row 3, drawn with a lighter
            // panel, for the game just played.
            for (i = 0; i <= 2 + Convert.ToInt32(showgame); i++)
            {
                if (i == 3) Graphics.SetColor(60, 50, 60);
                else Graphics.SetColor(30, 30, 30);
                Graphics.DrawRect(
                    SCREENW / 2 - 380 - 5, 
                    SCREENH / 2 - 200 + 120 - 5 + i * 80 - 20,
                    770, 70);
                Graphics.SetColor(80, 0, 240);
                // gemstot[i] is the hex total for that row. The word becomes "hex" for exactly 1
                // and "hexes" otherwise.
                j = current_player.gemstot[i];
                string s = "^" + j + "^ hex";
                if (j != 1)
                    s += "es collected.  ";
                else
                    s += " collected.  ";
                // The six per-run counts are added only when any hexes were collected. They are
                // comma-joined and end with " in runs.".
                if (j > 0)
                {
                    for (hj = 0; hj <= 5; hj++)
                    {
                        s = s + "^" + current_player.gemsrun[i, hj] + "^";
                        if (hj < 5) s = s + ",";
                        else s = s + " in runs.";

                        // ^5^ hexes collected.  ^0^, ^2^, ^1^, ^0^, ^1^, ^1^ in runs.
                    }
                }

                // Row 3 is labelled with the difficulty the game started on and carries the extra
                // ksBests[4] note. Its data still comes from index 3 of the player's arrays.
                if (i == 3)
                {
                    Graphics.SetColor(gcDeepBlue);
                    FontText(ref difficulty[startingdifficulty],
                        SCREENW / 2 - 380, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                    // A zero or negative stored score means no result yet: a placeholder string
                    // replaces score, time and hex line.
                    if (current_player.scores_long[i] > 0)
                    {
                        Graphics.SetColor(240, 240, 240);
                        FontText(ref current_player.scores_string[i],
                            SCREENW / 2 - 240, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                        Graphics.SetColor(120, 0, 240);
                        FontText(ref current_player.playtimes_string[i],
                            SCREENW / 2 + 10, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                        Graphics.SetColor(0, 120, 240);
                        FontTextC(s, SCREENW / 2 - 355,
                            SCREENH / 2 - 200 + 120 + i * 80 + 35 - 20, fsc,
                            (bestCnt / 6) % 6);
                    }
                    else
                    {
                        Graphics.SetColor(0, 120, 240);
                        FontText(ref ksBests[3], SCREENW / 2 - 240, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                    }
                    Graphics.SetColor(0, 120, 240);
                    FontText(ref ksBests[4], SCREENW / 2 + 270, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc*0.5f);
                }
                else
                {
                    Graphics.SetColor(gcDeepBlue);
                    FontText(ref difficulty[i], SCREENW / 2 - 380, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                    if (current_player.scores_long[i] > 0)
                    {
                        Graphics.SetColor(240, 240, 240);
                        FontText(ref current_player.scores_string[i],
                            SCREENW / 2 - 240, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                        Graphics.SetColor(120, 0, 240);
                        FontText(ref current_player.playtimes_string[i],
                            SCREENW / 2 + 10, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                        Graphics.SetColor(0, 120, 240);
                        FontTextC(s, SCREENW / 2 - 355,
                            SCREENH / 2 - 200 + 120 + i * 80 + 35 - 20, fsc,
                            (bestCnt / 6) % 6);
                        Graphics.SetColor(0, 120, 240);
                    }
                    else
                    {
                        Graphics.SetColor(0, 120, 240);
                        FontText(ref ksBests[7], SCREENW / 2 - 240, SCREENH / 2 - 200 + 120 + i * 80 - 20, fsc);
                    }
                }
            }

            // The medal is chosen by award count: under 25 none, 25–49 bronze, 50–64 silver, 65–79
            // gold, 80–89 platinum, 90 up to NUMACHS - 1 diamond, and NUMACHS or more
            // quintessence.
            if (current_player.numachs >= 25)
            {
                Graphics.SetColor(gcDeepBlue);
                FontText(ref ksBests[8], SCREENW / 2 - 60, SCREENH / 2 - 190 + 50 - 20, fsc);
                if (current_player.numachs < 50)
                {
                    Graphics.SetColor(200, 100, 20);
                    FontText(ref ksBronze, SCREENW / 2 + 35, SCREENH / 2 - 190 + 50 - 20, fsc);
                    // Each medal is drawn five times with alpha 0.1, 0.2, 0.3, 0.4 and then full.
                    // Each copy's rotation lags by j*4 frames (j*3 for the other medals), leaving
                    // a fading trail behind the swinging image.
                    for (j = 0; j <= 4; j++)
                    {
                        Graphics.SetAlpha(0.1f + j / 10f);
                        if (j == 4) Graphics.SetAlpha(1.0f);
                        GarveNo.Graphics.SetTransform(BraroVia.Cos((bestCnt + j * 4) / 3f) * 720,
                            0.75f, 0.75f);
                        GarveNo.Graphics.DrawImage(ref award0_img,
                            SCREENW / 2 + 310, SCREENH / 2 - 160 - 20);
                    }
                }
                else
                    if (current_player.numachs < 65)
                    {
                        Graphics.SetColor(220, 220, 220);
                        FontText(ref ksSilver, SCREENW / 2 + 35, SCREENH / 2 - 190 + 50 - 20, fsc);

                        for (j = 0; j <= 4; j++)
                        {
                            Graphics.SetAlpha(0.1f + j / 10f);
                            if (j == 4) Graphics.SetAlpha(1.0f);
                            GarveNo.Graphics.SetTransform(BraroVia.Cos((bestCnt + j * 3) / 3f) * 720,
                                0.75f, 0.75f);
                            GarveNo.Graphics.DrawImage(ref award1_img,
                                SCREENW / 2 + 310, SCREENH / 2 - 160 - 20);

                        }
                    }
                    else
                        if (current_player.numachs < 80)
                        {
                            Graphics.SetColor(240, 210, 30);
                            FontText(ref ksGold, SCREENW / 2 + 35, SCREENH / 2 - 190 + 50 - 20, fsc);
                            for (j = 0; j <= 4; j++)
                            {
                                Graphics.SetAlpha(0.1f + j / 10f);
                                if (j == 4) Graphics.SetAlpha(1.0f);
                                GarveNo.Graphics.SetTransform(BraroVia.Cos((bestCnt + j * 3) / 3f) * 720,
                                    0.75f, 0.75f);
                                GarveNo.Graphics.DrawImage(ref award2_img,
                                    SCREENW / 2 + 310, SCREENH / 2 - 160 - 20);

                            }
                        }
                        else
                            if (current_player.numachs < 90)
                            {
                                Graphics.SetColor(230, 240, 250);
                                FontText(ref ksPlatinum, SCREENW / 2 + 35, SCREENH / 2 - 190 + 50 - 20, fsc);
                                for (j = 0; j <= 4; j++)
                                {
                                    Graphics.SetAlpha(0.1f + j / 10f);
                                    if (j == 4) Graphics.SetAlpha(1.0f);
                                    GarveNo.Graphics.SetTransform(BraroVia.Cos((bestCnt + j * 3) / 3f) * 720,
                                        0.75f, 0.75f);
                                    GarveNo.Graphics.DrawImage(ref award3_img,
                                        SCREENW / 2 + 310, SCREENH / 2 - 160 - 20);

                                }
                            }
                            else
                                if (current_player.numachs < NUMACHS)
                                {
                                    Graphics.SetColor(250, 250, 250);
                                    FontText(ref ksDiamond, SCREENW / 2 + 35, SCREENH / 2 - 190 + 50 - 20, fsc);
                                    // Diamond tints with the cycling colour raised by half and
                                    // capped at 255. An rcol of 200 becomes 300, which is capped
                                    // to 255.
                                    float tcol1 = rcol, tcol2 = gcol, tcol3 = bcol;
                                    tcol1 *= 1.5f; if (tcol1 > 255) tcol1 = 255;
                                    tcol2 *= 1.5f; if (tcol2 > 255) tcol2 = 255;
                                    tcol3 *= 1.5f; if (tcol3 > 255) tcol3 = 255;
                                    Graphics.SetColor((byte)tcol1, (byte)tcol2, (byte)tcol3);
                                    for (j = 0; j <= 4; j++)
                                    {
                                        Graphics.SetAlpha(0.1f + j / 10f);
                                        if (j == 4) Graphics.SetAlpha(1.0f);
                                        GarveNo.Graphics.SetTransform(BraroVia.Cos((bestCnt + j * 3) / 3f) * 720,
                                            0.75f, 0.75f);
                                        GarveNo.Graphics.DrawImage(ref award4_img,
                                            SCREENW / 2 + 310, SCREENH / 2 - 160 - 20);

                                    }
                                }
                                else
                                {
                                    // The quintessence label changes colour every 4 frames and the
                                    // medal every 36.
                                    SetToCol(((bestCnt / 4) % 6));
                                    FontText(ref ksQuintessence, SCREENW / 2 + 35, SCREENH / 2 - 190 + 50 - 20, fsc);
                                    SetToCol(((bestCnt / 36) % 6));
                                    for (j = 0; j <= 4; j++)
                                    {
                                        Graphics.SetAlpha(0.1f + j / 10f);
                                        if (j == 4)
                                        {
                                            // The front copy's alpha swings between 1.0 and 0.5
                                            // over 60 frames: bestCnt%60 = 0 gives 0.5 + 30/60 =
                                            // 1.0, and 30 gives 0.5.
                                            float pulseAlpha = 0.5f + Math.Abs((bestCnt % 60 - 30.0f) / 60.0f);
                                            Graphics.SetAlpha(pulseAlpha);
                                        }
                                        GarveNo.Graphics.SetTransform(BraroVia.Cos((bestCnt + j * 3) / 3f) * 720,
                                            0.75f, 0.75f);
                                        GarveNo.Graphics.DrawImage(ref award5_img,
                                            SCREENW / 2 + 310, SCREENH / 2 - 160 - 20);

                                    }
                                }
                // Clears the rotation and alpha so later drawing is not spun or faded. This runs
                // only inside the medal branch, which is where they were set.
                Graphics.SetTransform(0, 1, 1);
                Graphics.SetAlpha(1.0f);
            }
            // The message and the code made in SetupBests are each centred by subtracting half
            // their width.
            if (bestsAch == ks100)
            {
                int zx = FontTextWidth(ref ks100Msg) / 2;
                FontText(ref ks100Msg, SCREENW / 2 - zx, SCREENH - 200, 1.0f);
                zx = FontTextWidth(ref msCode) / 2;
                FontText(ref msCode, SCREENW / 2 - zx, SCREENH - 170, 1.0f);
            }
            j = 0;
            bombtime--;
            if (bombtime < 0)
                bombtime = 0;
            for (i = 1; i < 5; i++)
            {
                j += Convert.ToInt32(Joy.Hit(i, currentPlayer()));
            }
            if ((j > 0) && (bombtime == 0))
            {
                leave = true;
                bombtime = 20;
            }
            if (leave)
            {
                PlaySound2(menu_click_snd);
                // In-game, play resumes with sel 2. From the menu, control returns to the awards
                // menu with the bests item lit.
                if (mbInSubMenu)
                {
                    GameState = gameState.playingGame;
                    sel = 2;
                    oldsel = 2;
                }
                else
                    SetUpAwards(2);
            }
            bestCnt++;
        }
        //================================================================
        public static string ParseString(string s, int segment, string del)
        {
            // Returns the field at 1-based position segment from s split on del, or "" when there
            // is no such field. ParseString("a,b,c", 2, ",") scans "a,b,c,", hits the first comma
            // with res "a" (field 1, reset), then the second with res "b" and returns "b".
            int cnt,
                seg;
            string res;
            // Adding a trailing delimiter ensures the last field is closed by a delimiter and can
            // be returned.
            if (BraroVia.Right(ref s, 1) != del) s += del;
            res = "";
            seg = 0;
            // Characters are read one at a time from position 1 to Length through BraroVia.Mid, in
            // the same counting that Mid receives.
            for (cnt = 1; cnt <= s.Length; cnt++)
            {
                if (BraroVia.Mid(ref s, cnt, 1) != del)
                    res += BraroVia.Mid(ref s, cnt, 1);
                else
                {
                    seg++;

                    if (seg == segment)
                        return (res);
                    res = "";
                }
            }
            return "";
        }
        //================================================================
        static public void CryptBank(int indx, int blen)
        {
            // XORs blen bytes of the shared inbuff into outbuff. XOR undoes itself, so running the
            // output back through with the same indx restores the input.
            int i, res;
            for (i = 0; i <= blen - 1; i++)
            {
                // The key index wraps every 128 bytes and starts at indx. With indx 120, byte 10
                // uses key 130 % 128 = 2.
                res = GarveNo.Bank.PeekByte(inbuff, i) ^ cryptkey[(indx + i) % 128];
                GarveNo.Bank.PokeByte(outbuff, i, (byte)res);
            }
        }
        //================================================================
        static public int CreateChecksum(ref TBank inout, int blen)
        {
            // Sums the first blen bytes as an int. The bank passed by ref is only read.
            int res = 0;
            byte bval = 0;
            int i;
            for (i = 0; i <= blen - 1; i++)
            {
                bval = GarveNo.Bank.PeekByte(inout, i);
                res += (int)bval;
            }
            return res;
        }
        //================================================================
        static public int CalcChecksum(string ms)
        {
            // Adds each character of ms as one byte. "AB" gives 65 + 66 = 131.
            int res = 0;
            byte bval = 0;
            int i;
            for (i = 0; i <= ms.Length - 1; i++)
            {
                // The byte cast keeps only the low eight bits of a character, so characters above
                // 255 add less than their code.
                bval = (byte)ms[i];
                res += (int)bval;
            }
            return res;
        }
        //================================================================
        public static string RegBlob(string pin)    
        {   //ULTRA SIMPLE ENCRYPTION
            // Each input character becomes two output characters, doubling the length. UnRegBlob
            // reverses it.
            string result = "";
            byte onebit, twobit, fourbit, eightbit, onebits, logo_spin_delta, eightbits, onebit2;
            int pctr, pval;

            for (pctr = 0; pctr <= pin.Length - 1; pctr++)
            {
                // % binds tighter than ^, so the character is XORed with (7*pctr + 7) % 255,
                // giving 7 at position 0 and 14 at position 1.
                pval = Convert.ToInt32(pin[pctr]) ^ (pctr * 7 + 7) % 255;
                // Even bits 0, 2, 4 and 6 are packed into the low nibble of the first output
                // character, and odd bits 1, 3, 5 and 7 into the second. 'A' at position 0 is 65 ^
                // 7 = 0x46, giving 10 and 1.
                onebit = (byte)(pval & 0x01);
                twobit = (byte)((pval & 0x02) >> 1);
                fourbit = (byte)((pval & 0x04) >> 1);
                eightbit = (byte)((pval & 0x08) >> 2);
                onebits = (byte)((pval & 0x10) >> 2);
                logo_spin_delta = (byte)((pval & 0x20) >> 3);
                eightbits = (byte)((pval & 0x40) >> 3);
                onebit2 = (byte)((pval & 0x80) >> 4);
                onebit = (byte)(onebit | fourbit | onebits | eightbits);
                twobit = (byte)(twobit | eightbit | logo_spin_delta | onebit2);
                // Each nibble of 0 to 15 is then shifted by the ACH_HSURVIVE10 offset before being
                // stored as a character.
                onebit += ACH_HSURVIVE10;
                twobit += ACH_HSURVIVE10;
                result = result + ((char)onebit);
                result = result + ((char)twobit);
            }
            return (result);
        }
        //================================================================
        public static string UnRegBlob(string pin)
        {
            // Reads the input two characters at a time. Reading pin[pctr + 1] throws
            // IndexOutOfRangeException on an odd-length string.
            string result = "";
            byte onebit, twobit, fourbit, eightbit, onebits, logo_spin_delta, eightbits, onebit2;
            int pctr, pval, pval1;
            for (pctr = 0; pctr <= pin.Length - 1; pctr += 2)
            {
                // Removing the offset leaves two nibbles. The first spreads back to the even bits
                // and the second to the odd bits, so 10 and 1 rebuild 0x46.
                pval = BraroVia.Asc(pin[pctr]) - ACH_HSURVIVE10;
                pval1 = BraroVia.Asc(pin[pctr + 1]) - ACH_HSURVIVE10;

                onebit = (byte)(pval & 0x01);
                fourbit = (byte)((pval & 0x02) << 1);
                onebits = (byte)((pval & 0x04) << 2);
                eightbits = (byte)((pval & 0x08) << 3);
                twobit = (byte)((pval1 & 0x01) << 1);
                eightbit = (byte)((pval1 & 0x02) << 2);
                logo_spin_delta = (byte)((pval1 & 0x04) << 3);
                onebit2 = (byte)((pval1 & 0x08) << 4);
                onebit = (byte)(onebit | fourbit | onebits | eightbits | twobit | eightbit | logo_spin_delta | onebit2);
                // The key uses pctr/2 because pctr steps by 2. Pair 0 uses 7, so 0x46 ^ 7 = 0x41,
                // which is 'A'.
                onebit = (byte)(onebit ^ ((pctr / 2) * 7 + 7) % 255);
                result = result + ((char)onebit);
            }
            return (result);
        }
        //================================================================
        public static void CycleColours()
        {
            // With slow at 10, each channel moves by its full delta per call. Smaller values scale
            // the step down.
            CycleColours(10.0f);
        }
        //================================================================
        public static void CycleColours(float slow)
        {
            // Each channel moves by delta/10*slow, truncated. A delta of 8 with slow 5 gives a
            // step of 4.
            rcol = rcol + (int)(rcoldelta / 10.0f * slow);
            // Past either end the channel is clamped and given a new random step from Rnd(1, slow)
            // pointing back inward. At 250 with a delta of 8, the channel hits 255 and turns
            // negative.
            if (rcol < 0)
            {
                rcol = 0;
                rcoldelta = BraroVia.Rnd(1, slow);
            }
            else if (rcol > 255)
            {
                rcol = 255;
                rcoldelta = -BraroVia.Rnd(1, slow);
            }
            gcol = gcol + (int)(gcoldelta / 10.0f * slow);
            if (gcol < 0)
            {
                gcol = 0;
                gcoldelta = BraroVia.Rnd(1, slow);
            }
            else if (gcol > 255)
            {
                gcol = 255;
                gcoldelta = -BraroVia.Rnd(1, slow);
            }
            bcol = bcol + (int)(bcoldelta / 10.0f * slow);
            if (bcol < 0)
            {
                bcol = 0;
                bcoldelta = BraroVia.Rnd(1, slow);
            }
            else if (bcol > 255)
            {
                bcol = 255;
                bcoldelta = -BraroVia.Rnd(1, slow);
            }
        }
        //================================================================
        public static int lastloc(string em, string ch)
        {
            // Finds the last position of ch in em by searching again just past each hit. The test
            // seek2 < 1 treats anything below 1 as not found. For "a.b.c" and ".", the hits are 2
            // and then 4, and it returns 4.
            int seek1, seek2;
            seek1 = BraroVia.Instr(ref em, ref ch);
            seek2 = 0;
            bool endlist = false;
            int emlen = em.Length;
            while (!endlist)
            {
                // Searching stops when no further hit exists or the current hit is within one
                // character of the end. When ch is absent, the first Instr result is returned as
                // is.
                if (emlen - seek1 > 1)
                {
                    seek2 = BraroVia.Instr(ref em, ref ch, seek1 + 1);
                    if (seek2 < 1) endlist = true;
                    else
                        seek1 = seek2;
                }
                else
                    endlist = true;
            }
            return (seek1);
        }
    }
}
