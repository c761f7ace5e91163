/*
 * Drives the in-game tutorial messages and the rotating tips shown during play. Tutorial holds a
 * static table of messages: CreateAll fills it, Reset clears their state along with related game
 * counters, and UpdateAll, once per frame, decides which messages may show together, updates each
 * one and draws them in passes. Hints keeps a shuffled order of tip strings built by Init; Reset
 * starts the current tip's display, and Draw fades it in and out, counting down each call and
 * moving to the next tip when it ends. The enums at the end name game, logo and music states.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using GarveNo;
namespace AtomHex
{
    public partial class Atomhex : Game
    {
        #region Tutorial
        public partial class Tutorial
        {
            #region VARIABLES
            static int index = 0;
            /// <summary>
            /// One slot per message. UpdateAll's loops and Reset skip empty slots, but the fixed
            /// indices UpdateAll tests directly are not checked.
            /// </summary>
            static Tutorial[] tutorials = new Tutorial[TotalMessages];
            /// <summary>
            /// Delay before a message's text is drawn. multiplier ramps from 0 to 1 across the same
            /// span.
            /// </summary>
            static TimeSpan appearSecs = TimeSpan.FromSeconds(0.4);
            /// <summary>
            /// Joins the two parts of each two-line message in CreateAll.
            /// </summary>
            static string ksSeperator = "*";
            #endregion
            /// <summary>
            /// Tests whether segment (x1,y1)-(x2,y2) meets segment (x3,y3)-(x4,y4). c and f are the
            /// crossing point's fractions along the first and second segment, each a cross product
            /// divided by d, and both must lie in 0..1. Example: (0,0)-(10,0) with (5,-5)-(5,5)
            /// gives d=100, c=f=0.5, so intersection is (5,0). On a false result, intersection
            /// stays zero.
            /// </summary>
            bool linesIntersect(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, out Vector2 intersection)
            {
                intersection = Vector2.Zero;
                float d = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
                float c, f;
                c = (x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3);
                f = (x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3);
                // d is zero for parallel and also for collinear segments, so overlapping collinear
                // segments count as not intersecting. The test comes before the divisions by d.
                if (d == 0)
                { // parallel
                    return false;
                }

                c /= d;
                f /= d;
                bool cin, fin;

                cin = (c >= 0) & (c <= 1);
                fin = (f >= 0) & (f <= 1);

                if (cin && fin)
                { // line intersection

                    // Adding 0.5 before Floor rounds to the nearest whole number with halves going
                    // up, e.g. 4.5 becomes 5 and -4.5 becomes -4.
                    intersection.X = (int)System.Math.Floor(x1 + (c * (x2 - x1)) + 0.5F);
                    intersection.Y = (int)System.Math.Floor(y1 + (c * (y2 - y1)) + 0.5F);

                    return true;
                }

                return false;
            }
            void drawText()
            {
                // Nothing is drawn until the message has been active for longer than appearSecs,
                // so the text shows only after the 0.4-second appear phase.
                if (active && timeElapsed > appearSecs)
                {
                    Vector2 pos = getCoords();
                    // Centred messages keep getCoords's Y but take X as half the screen width
                    // minus half the scaled text width. Other messages are mapped through
                    // virtualCameraPos.
                    if (centred)
                        pos.X = Atomhex.SCREENW / 2 - FontTextWidth(ref line1) * textSize / 2;
                    else
                        pos = virtualCameraPos(pos);
                    Atomhex.FontText(ref line1, pos.X, pos.Y, textSize);
                    // The second line sits 20 units lower. When centred it is recentred on its own
                    // width; otherwise it shares the first line's X.
                    if (line2 != null)
                    {
                        if (centred)
                            pos.X = Atomhex.SCREENW / 2 - FontTextWidth(ref line2) * textSize / 2;
                        Atomhex.FontText(ref line2, pos.X, pos.Y + 20f, textSize);
                    }
                }
            }
            /// <summary>
            /// Returns the fraction of the appear phase that has passed, or 1 once it is over. For
            /// example, 0.2 seconds in gives 200/400 = 0.5.
            /// </summary>
            float multiplier()
            {
                float m = 1;
                if (timeElapsed <= appearSecs)
                    m = (float)(timeElapsed.TotalMilliseconds / appearSecs.TotalMilliseconds);
                return m;
            }
            /// <summary>
            /// Call once per frame. It suppresses messages that must not overlap and updates every
            /// message. It then draws all backgrounds, then all boxes, then all text, so each blend
            /// mode is set once per pass and no background covers another message's box or text.
            /// </summary>
            public static void UpdateAll()
            {
                // Slots 3, 5, 6 and 11 are read without null checks, so CreateAll must have filled
                // them first. The checks run in order: slot 3 turning off slot 5 happens before
                // slot 5 is tested, so slot 4 then stays active unless slot 6 is active.
                if (tutorials[3].active == true)
                {
                    for (int i = 0; i < 2; i++)
                        tutorials[i].active = false;
                }
                if (tutorials[3].active == true)
                {
                    tutorials[5].active = false;
                }
                if (tutorials[5].active == true)
                {
                    tutorials[4].active = false;
                }
                if (tutorials[6].active == true)
                {
                    tutorials[4].active = false;
                    tutorials[5].active = false;
                }
                if (tutorials[11].active == true)
                {
                    tutorials[7].active = false;
                    tutorials[8].active = false;
                    tutorials[10].active = false;
                }
                // Each message's own update runs after the suppression above and sees the active
                // flags as just set.
                foreach (Tutorial tut in tutorials)
                {
                    if (tut != null)
                        tut.update();
                }
                // draw bg
                Graphics.SetScale(1.0f, 1.0f);
                // Multiplying by mid grey (128 of 255) roughly halves the colour behind each
                // message's background area.
                Graphics.SetBlend(Graphics.BlendModes.Multiply);
                Graphics.SetColor(128, 128, 128);
                foreach (Tutorial tut in tutorials)
                {
                    if (tut != null)
                        tut.drawTextBG();
                }
                Graphics.SetBlend(Graphics.BlendModes.Alpha);
                foreach (Tutorial tut in tutorials)
                {
                    if (tut != null)
                        tut.drawTextBox();
                }
                // White text is added onto what lies beneath, brightening it. The switch
                // afterwards restores Alpha, the mode the box pass used.
                Graphics.SetBlend(Graphics.BlendModes.Additive);
                Graphics.SetColor(Microsoft.Xna.Framework.Color.White);
                foreach (Tutorial tut in tutorials)
                {
                    if (tut != null)
                        tut.drawText();
                }
                Graphics.SetBlend(Graphics.BlendModes.Alpha);
            }
            /// <summary>
            /// Registers the fourteen messages with display times of 6 or 8 seconds. The last call
            /// passes an extra true argument to Create.
            /// </summary>
            public static void CreateAll()
            {
                Create("I'm a harmless ATOM", TimeSpan.FromSeconds(8));
                Create("And I'm a harmless HEX", TimeSpan.FromSeconds(6));
                Create("You can push me around!", TimeSpan.FromSeconds(8));
                Create("I'm not kidding!" + ksSeperator + "Move away from me!", TimeSpan.FromSeconds(6));
                Create("Each ATOM I collect makes" + ksSeperator + "me release something nasty.", TimeSpan.FromSeconds(8));
                Create("Stand back! Here it comes!", TimeSpan.FromSeconds(6));
                Create("I'm dangerous! Shoot me!", TimeSpan.FromSeconds(8));
                Create("Your red weapons can't harm us", TimeSpan.FromSeconds(8));
                Create("Shoot my shields down", TimeSpan.FromSeconds(8));
                Create("Keep shooting!", TimeSpan.FromSeconds(8));
                Create("Collect me to change colour", TimeSpan.FromSeconds(8));
                Create("Now your shots will hurt us", TimeSpan.FromSeconds(8));
                Create("Pick me up for a bonus", TimeSpan.FromSeconds(6));
                Create("Those are the basics! There's more help in the HOW TO PLAY section." + ksSeperator + "TUTORIAL COMPLETE", TimeSpan.FromSeconds(6), true);
            }
            /// <summary>
            /// Resets the related game counters and flags, then clears active and shown on every
            /// created message. Null slots are skipped, so this can run before CreateAll.
            /// </summary>
            public static void Reset()
            {
                Atomhex.mbTutorialCounterActive = true;
                Atomhex.miFirstPlayStage = 0;
                Atomhex.miShootDelayCount = 150;
                Atomhex.mbRedShotsMessageDone = false;
                Atomhex.miMoveBackWarnings = 0;
                for (int i = 0; i < TotalMessages; i++)
                {
                    if (tutorials[i] != null)
                    {
                        tutorials[i].active = false;
                        tutorials[i].shown = false;
                    }
                }
            }
        }
        #endregion
        #region TIPS and HINTS
        /// <summary>
        /// Tip text is always read through hintsIndices, so the order set by Init decides which tip
        /// shows next.
        /// </summary>
        class Hints
        {
            static string[] hintsAndTips = new string[] { 
                "TIP: Not everything is dangerous.",
                "TIP: The Karkata won't kill you but it will disable your weapons for a while.",
                "TIP: Beware of the Karkata's finely spun web.",
                "TIP: The Karkata's web can be destroyed if you shoot the joints.",
                "TIP: Some enemies shoot bullets that slow you down.",
                "TIP: Stop shooting every now and then, good things might just come to you...",
                "TIP: You can use the rainbow weapon to change the color of Hexes.",
                "TIP: In Subatomic mode shooting the Quarks will push them away.",
                "HUD TIP: Your current Multiplier is found in the bottom left corner of the screen.",
                "HUD TIP: You can see your current game time at the bottom middle of the screen.",
                "HUD TIP: Your current, highest and total Hex runs are at the bottom right of the screen.",
                "HUD TIP: Your score can be found at the top left of the screen.",
                "HUD TIP: The score to beat on this difficulty level is in the top right of the screen.",
                "HUD TIP: Your lives remaining can be found in the top middle of the screen.",
                "Your Ship is called the Naus.",
                "When two Atoms combine they form a Karkata.",
                "Don't forget, you can nudge the Atoms and Hexes around.",
                "Spreading shots work great from a distance.",
                "Hexes flash before releasing enemies.",
                "The Personal Best screen will unlock a secret code at 100% complete.",
                "Try and get a run of 3 of each colored Hex in a game.",
                "Check out all the Challenges in the Awards page on the main menu.",
                "Have you collected any purple or blue Hexes yet?",
                "Go Subatomic when you need a breather.",
                "Methuselah increases over time.",
                "No Pacifist goes unrewarded.",
                "Have you got a Grid Wars bonus yet?",
                "Feeling overwhelmed? Take a break and watch someone else play.",
                "Confused? Check out some online videos of gameplay.",
                "What's your strategy...?",
                "Can you get to 100% complete?",
                "Send us your AtomHex thoughts and high scores: info@studio.example",
                "Buying this game will help bring more Indie games to a wider audience.",
                "Yes, it's okay to be scared.",
                "Eventually it all starts to make sense...",
                "When you're eyes start bleeding, it's time to take a break."
            };

            /// <summary>
            /// Display order as indices into hintsAndTips. Until Init runs, every entry is 0, so
            /// only the first tip is shown.
            /// </summary>
            static int[] hintsIndices = new int[hintsAndTips.Length];
            static int hintIndex = 0;
            /// <summary>
            /// Counted in Draw calls, not time: each tip lasts 360 calls.
            /// </summary>
            const int msgDuration = 60 * 6;
            static int hintCounter = 0;
            /// <summary>
            /// For each slot, draws j again and again until it matches no value currently in the
            /// array, then stores j in slot i. Slot i counts in this check after it receives a
            /// fresh random value.
            /// </summary>
            public static void Init()
            {
                int count = hintsIndices.Length;
                for(int i=0;i<count;i++)
                {
                    int j = BraroVia.Rand(0, count - 1);
                    hintsIndices[i] = BraroVia.Rand(count);
                    while (hintsIndices.Contains(j))
                    {
                        j = BraroVia.Rand(0, count - 1);
                        hintsIndices[i] = BraroVia.Rand(count);
                    }
                    hintsIndices[i] = j;
                }
            }
            public static void Draw()
            {
                // Does nothing while hintCounter is zero or dying is true, so Reset must be called
                // to start a tip. Each call draws the tip centred at Y 140 at 0.66 scale and
                // counts down by one.
                if (hintCounter > 0 && dying == false)
                {
                    int bri = 255;
                    // Fades in over the first 50 calls and out over the last 50. A counter of 360
                    // gives 0, 311 gives 245, 49 gives 245 and 1 gives 5. From 310 down to 50 the
                    // brightness stays at 255.
                    if (hintCounter > msgDuration - 50)
                        bri = (msgDuration - hintCounter) * 5;
                    else if (hintCounter < 50)
                        bri = (hintCounter) * 5;
                    float size = 0.66F;
                    int width = (int)(FontTextWidth(ref hintsAndTips[hintsIndices[hintIndex]]) * size);
                    Graphics.SetBlend(Graphics.BlendModes.Alpha);
                    Graphics.SetColor(bri, bri, bri);
                    FontText(ref hintsAndTips[hintsIndices[hintIndex]], SCREENW / 2 - width / 2, 140, size);
                    hintCounter--;
                    if (hintCounter == 0)
                    {
                        // The next tip is chosen only when a display ends, wrapping to the start
                        // of the order after the last one.
                        hintIndex++;
                        if (hintIndex >= hintsIndices.Length)
                            hintIndex = 0;
                    }
                }
            }
            /// <summary>
            /// Restarts the full display of the current tip, beginning at zero brightness.
            /// </summary>
            public static void Reset()
            {
                hintCounter = msgDuration;
            }
        }
        #endregion
        /// <summary>
        /// Names the game's screens and phases, from startup and logo through play, death and game
        /// over to the menus and purchase prompts.
        /// </summary>
        public enum gameState
        {
            start,
            logo,
            splashScreenSetup,
            splashScreen,
            setupIntro,
            introLoop,
            showScores,
            options,
            setupGame,
            getReady1,
            getReady2,
            endGetReady,
            playingGame,
            killed,
            gameOver,
            showScoresEnd,
            showAchievements,
            newHighScore,
            viewAwards,
            personalBests,
            howToPlay,
            audioSettings,
            buyMeQuit,
            buyMeContinue,
            purchaseError,
            askForDifficulty,
            showController
        }
        /// <summary>
        /// Steps of the logo sequence: the escapist hold, appear and fade, then appear, rotate and
        /// the fades to white and black.
        /// </summary>
        public enum logoState
        {
            escapistHoldStart,
            escapistAppear,
            escapistHold,
            escapistFade,
            appear,
            rotate,
            toWhite,
            toBlack
        }
        public enum musicSelection
        {
            Off,
            Internal,
            Playlist
        }
    }
}
