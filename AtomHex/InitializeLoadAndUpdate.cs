/*
 * Sets up the game and runs its per-frame loop on top of the XNA Game base class. Initialize fills
 * the lookup tables, rumble patterns and default joypad settings. LoadContent loads images, music
 * and any media-library playlists. Each Update first compares the controller type and Guide
 * visibility with values cached from the previous frame, so pausing happens only when one of them
 * changes. It then asks for a storage device once, loads config and scores once a container is
 * open, and dispatches on GameState to the handler for the current screen. After the dispatch it
 * resolves trial-mode changes and quit requests, and a quit in trial mode goes to the buy screen
 * instead.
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
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using GarveNo;

namespace AtomHex
{
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
        protected override void Initialize()
        {
            // Audio is set up here, before the Audio.Load calls in LoadContent; base.Initialize at
            // the end is what leads to LoadContent.
            Audio.Init("Atomhex_audioProject.xgs", "myWaveBank.xwb", "mySoundBank.xsb");
            Hints.Init();
            // Scores start at their defaults; the stored scores replace them only later, in
            // Update, after a storage container has been opened.
            score.SetDefault();
            // Seeding the cache with the current trial state means the first Update's comparison
            // does not see a change that never happened.
            mbInTrialModeCache = Guide.IsTrialMode;
            // Each rumble style is a list of keys, and each key gives a motor, a level and a time
            // offset from the start of the effect. For example, hitByPax keys the left motor to
            // 0.8 at time zero and to 0 at 0.3 seconds.
            rumbleStyle_hitByPax = new Joy.RumbleStyle();
            rumbleStyle_hitByPax.AddKey(Joy.RumbleMotor.Left, 0.8f, TimeSpan.Zero);
            rumbleStyle_hitByPax.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.FromSeconds(0.3f));
            // Left and right keys are separate, so here the left motor's keys end at 0.2 seconds
            // and the right motor's keys end at 0.3 seconds.
            rumbleStyle_hitByXap = new Joy.RumbleStyle();
            rumbleStyle_hitByXap.AddKey(Joy.RumbleMotor.Left, 0.3f, TimeSpan.Zero);
            rumbleStyle_hitByXap.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.FromSeconds(0.2f));
            rumbleStyle_hitByXap.AddKey(Joy.RumbleMotor.Right, 1f, TimeSpan.Zero);
            rumbleStyle_hitByXap.AddKey(Joy.RumbleMotor.Right, 0f, TimeSpan.FromSeconds(0.3f));
            // The die effect keys the left motor from 0 up to 1 at 0.3 s and back to 0 at 0.7 s,
            // while the right motor's keys run from time zero to 0.9 s.
            rumbleStyle_die = new Joy.RumbleStyle();
            rumbleStyle_die.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.Zero);
            rumbleStyle_die.AddKey(Joy.RumbleMotor.Left, 1f, TimeSpan.FromSeconds(0.3f));
            rumbleStyle_die.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.FromSeconds(0.7f));
            rumbleStyle_die.AddKey(Joy.RumbleMotor.Right, 1f, TimeSpan.Zero);
            rumbleStyle_die.AddKey(Joy.RumbleMotor.Right, 20f, TimeSpan.FromSeconds(0.6f));
            rumbleStyle_die.AddKey(Joy.RumbleMotor.Right, 0f, TimeSpan.FromSeconds(0.9f));
            rumbleStyle_collectPowerup = new Joy.RumbleStyle();
            rumbleStyle_collectPowerup.AddKey(Joy.RumbleMotor.Right, 1f, TimeSpan.Zero);
            rumbleStyle_collectPowerup.AddKey(Joy.RumbleMotor.Right, 20f, TimeSpan.FromSeconds(0.2f));
            rumbleStyle_collectPowerup.AddKey(Joy.RumbleMotor.Right, 0f, TimeSpan.FromSeconds(0.4f));
            // The lightning bomb uses the same keys as hitByPax, and karkataSteal below uses the
            // same keys as hitByXap; they are separate objects, so either can be changed alone.
            rumbleStyle_lightningBomb = new Joy.RumbleStyle();
            rumbleStyle_lightningBomb.AddKey(Joy.RumbleMotor.Left, 0.8f, TimeSpan.Zero);
            rumbleStyle_lightningBomb.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.FromSeconds(0.3f));
            rumbleStyle_karkataSteal = new Joy.RumbleStyle();
            rumbleStyle_karkataSteal.AddKey(Joy.RumbleMotor.Left, 0.3f, TimeSpan.Zero);
            rumbleStyle_karkataSteal.AddKey(Joy.RumbleMotor.Left, 0f, TimeSpan.FromSeconds(0.2f));
            rumbleStyle_karkataSteal.AddKey(Joy.RumbleMotor.Right, 1f, TimeSpan.Zero);
            rumbleStyle_karkataSteal.AddKey(Joy.RumbleMotor.Right, 0f, TimeSpan.FromSeconds(0.3f));
            rumbleStyle_collectHex = new Joy.RumbleStyle();
            rumbleStyle_collectHex.AddKey(Joy.RumbleMotor.Right, 0.5f, TimeSpan.Zero);
            rumbleStyle_collectHex.AddKey(Joy.RumbleMotor.Right, 0f, TimeSpan.FromSeconds(0.3f));
            // The +1 makes indices 0 through MAXPARTICLES inclusive valid, the same inclusive
            // style as the loops below.
            partarray = new part[MAXPARTICLES + 1];
            gfxmodearr = new gfxmode[100];
            // Clears cheat flags 0 through 8 inclusive, nine flags in all.
            for (int i = 0; i <= 8; i++)
                cheatarray[i] = false;
            // Builds four joypad records, indices 0 to 3, all with the same defaults.
            for (int i = 0; i <= 3; i++)
            {
                j[i] = new bbjoypad();
                // The axis ids index into joy_label below. x1 reads axis 1 "JoyX()" and y1 reads
                // axis 2 "JoyY()", while the second stick is crossed over: x2 reads axis 4
                // "JoyR()" and y2 reads axis 3 "JoyZ()".
                j[i].x1id = 1;
                j[i].y1id = 2;
                j[i].x2id = 4;
                j[i].y2id = 3;
                j[i].x1scale = 1f;
                j[i].y1scale = 1f;
                j[i].x2scale = 1f;
                j[i].y2scale = 1f;
                j[i].x1center = 0f;
                j[i].y1center = 0f;
                j[i].x2center = 0f;
                j[i].y2center = 0f;
                // Every axis gets the same 0.17 dead zone, with scale 1 and centre 0.
                j[i].x1dz = 0.17f;
                j[i].y1dz = 0.17f;
                j[i].x2dz = 0.17f;
                j[i].y2dz = 0.17f;
                j[i].optionbutton = 7;
            }
            // Labels are indexed by axis id, so slot 0 stands for "no axis" and ids 1 to 15 have
            // readable names.
            joy_label[0] = "null";
            joy_label[1] = "JoyX()";
            joy_label[2] = "JoyY()";
            joy_label[3] = "JoyZ()";
            joy_label[4] = "JoyR()";
            joy_label[5] = "JoyU()";
            joy_label[6] = "JoyV()";
            joy_label[7] = "JoyYaw()";
            joy_label[8] = "JoyPitch()";
            joy_label[9] = "JoyRoll()";
            joy_label[10] = "JoyHat()";
            joy_label[11] = "JoyWheel()";
            joy_label[12] = "JoyAxis12()";
            joy_label[13] = "JoyAxis13()";
            joy_label[14] = "JoyAxis14()";
            joy_label[15] = "JoyAxis15()";
            // Display names for the five control methods, indices 0 to 4.
            control_method[0] = "Dual Analog";
            control_method[1] = "Mouse";
            control_method[2] = "Keyboard";
            control_method[3] = "Joypad";
            control_method[4] = "Hybrid";
            // Fills the input buffer with spaces across all MAXSTRINPUT slots, indices 0 to
            // MAXSTRINPUT - 1.
            for (int i = 0; i <= MAXSTRINPUT - 1; i++)
                stringinput[i] = ' ';
            // Seven title letter slots; they are filled by the Create loop further down.
            titleletters = new titleletter_type[7];
            // One flat integer sequence with no markers inside it, so every value depends on its
            // position; adding or removing one value shifts everything after it.
            atomHexLettersData = new int[]{
	            14,
	            0,
	            0,
	            0,
	            1,
	            0,
	            2,
	            0,
	            3,
	            1,
	            4,
	            2,
	            4,
	            3,
	            4,
	            4,
	            3,
	            4,
	            2,
	            4,
	            1,
	            4,
	            0,
	            1,
	            2,
	            2,
	            2,
	            3,
	            2,
	            9,
	            0,
	            4,
	            1,
	            4,
	            2,
	            4,
	            3,
	            4,
	            4,
	            4,
	            2,
	            3,
	            2,
	            2,
	            2,
	            1,
	            2,
	            0,
	            12,
	            0,
	            1,
	            0,
	            2,
	            0,
	            3,
	            1,
	            4,
	            2,
	            4,
	            3,
	            4,
	            4,
	            3,
	            4,
	            2,
	            4,
	            1,
	            3,
	            0,
	            2,
	            0,
	            1,
	            0,
	            13,
	            0,
	            0,
	            0,
	            1,
	            0,
	            2,
	            0,
	            3,
	            0,
	            4,
	            1,
	            3,
	            2,
	            2,
	            3,
	            3,
	            4,
	            4,
	            4,
	            3,
	            4,
	            2,
	            4,
	            1,
	            4,
	            0,
	            13,
	            0,
	            0,
	            0,
	            1,
	            0,
	            2,
	            0,
	            3,
	            0,
	            4,
	            4,
	            4,
	            4,
	            3,
	            4,
	            2,
	            4,
	            1,
	            4,
	            0,
	            1,
	            2,
	            2,
	            2,
	            3,
	            2,
	            15,
	            0,
	            0,
	            0,
	            1,
	            0,
	            2,
	            0,
	            3,
	            0,
	            4,
	            1,
	            4,
	            2,
	            4,
	            3,
	            4,
	            4,
	            4,
	            1,
	            0,
	            2,
	            0,
	            3,
	            0,
	            4,
	            0,
	            1,
	            2,
	            2,
	            2,
	            9,
	            0,
	            4,
	            1,
	            3,
	            2,
	            2,
	            3,
	            1,
	            4,
	            0,
	            0,
	            0,
	            1,
	            1,
	            3,
	            3,
	            4,
	            4
            };
            // Creates the contents of slots 0 to 6, matching the array size of seven.
            for (int i = 0; i <= 6; i++)
                titleletters[i] = titleletter_type.Create();
            cryptkey = new int[128];
            
            // The names and key_dataCode are parallel arrays with 116 entries each: entry i of one
            // belongs with entry i of the other. A name added or removed must be matched at the
            // same index in the codes. Filling a local array first means key_dataName is assigned
            // only when it is complete.
            string[] tempKeyNames = new string[116];
            tempKeyNames[0] = "Mouse button (Left)";
            tempKeyNames[1] = "Mouse button (Right)";
            tempKeyNames[2] = "Mouse button (Middle)";
            tempKeyNames[3] = "Backspace";
            tempKeyNames[4] = "Tab";
            tempKeyNames[5] = "Return";
            tempKeyNames[6] = "Clear";
            tempKeyNames[7] = "Enter";
            tempKeyNames[8] = "Shift";
            tempKeyNames[9] = "Control";
            tempKeyNames[10] = "Alt";
            tempKeyNames[11] = "Pause";
            tempKeyNames[12] = "Caps Lock";
            tempKeyNames[13] = "Escape";
            tempKeyNames[14] = "Space";
            tempKeyNames[15] = "Page Up";
            tempKeyNames[16] = "Page Down";
            tempKeyNames[17] = "End";
            tempKeyNames[18] = "Home";
            tempKeyNames[19] = "Cursor (Left)";
            tempKeyNames[20] = "Cursor (Up)";
            tempKeyNames[21] = "Cursor (Right)";
            tempKeyNames[22] = "Cursor (Down)";
            tempKeyNames[23] = "Select";
            tempKeyNames[24] = "Print";
            tempKeyNames[25] = "Execute";
            tempKeyNames[26] = "Screen";
            tempKeyNames[27] = "Insert";
            tempKeyNames[28] = "Delete";
            tempKeyNames[29] = "Help";
            tempKeyNames[30] = "0";
            tempKeyNames[31] = "1";
            tempKeyNames[32] = "2";
            tempKeyNames[33] = "3";
            tempKeyNames[34] = "4";
            tempKeyNames[35] = "5";
            tempKeyNames[36] = "6";
            tempKeyNames[37] = "7";
            tempKeyNames[38] = "8";
            tempKeyNames[39] = "9";
            tempKeyNames[40] = "A";
            tempKeyNames[41] = "B";
            tempKeyNames[42] = "C";
            tempKeyNames[43] = "D";
            tempKeyNames[44] = "E";
            tempKeyNames[45] = "F";
            tempKeyNames[46] = "G";
            tempKeyNames[47] = "H";
            tempKeyNames[48] = "I";
            tempKeyNames[49] = "J";
            tempKeyNames[50] = "K";
            tempKeyNames[51] = "L";
            tempKeyNames[52] = "M";
            tempKeyNames[53] = "N";
            tempKeyNames[54] = "O";
            tempKeyNames[55] = "P";
            tempKeyNames[56] = "Q";
            tempKeyNames[57] = "R";
            tempKeyNames[58] = "S";
            tempKeyNames[59] = "T";
            tempKeyNames[60] = "U";
            tempKeyNames[61] = "V";
            tempKeyNames[62] = "W";
            tempKeyNames[63] = "X";
            tempKeyNames[64] = "Y";
            tempKeyNames[65] = "Z";
            tempKeyNames[66] = "Sys key (Left)";
            tempKeyNames[67] = "Sys key (Right)";
            tempKeyNames[68] = "Numpad 0";
            tempKeyNames[69] = "Numpad 1";
            tempKeyNames[70] = "Numpad 2";
            tempKeyNames[71] = "Numpad 3";
            tempKeyNames[72] = "Numpad 4";
            tempKeyNames[73] = "Numpad 5";
            tempKeyNames[74] = "Numpad 6";
            tempKeyNames[75] = "Numpad 7";
            tempKeyNames[76] = "Numpad 8";
            tempKeyNames[77] = "Numpad 9";
            tempKeyNames[78] = "Numpad *";
            tempKeyNames[79] = "Numpad +";
            tempKeyNames[80] = "Numpad /";
            tempKeyNames[81] = "Numpad -";
            tempKeyNames[82] = "Numpad .";
            tempKeyNames[83] = "Numpad /";
            tempKeyNames[84] = "F1";
            tempKeyNames[85] = "F2";
            tempKeyNames[86] = "F3";
            tempKeyNames[87] = "F4";
            tempKeyNames[88] = "F5";
            tempKeyNames[89] = "F6";
            tempKeyNames[90] = "F7";
            tempKeyNames[91] = "F8";
            tempKeyNames[92] = "F9";
            tempKeyNames[93] = "F10";
            tempKeyNames[94] = "F11";
            tempKeyNames[95] = "F12";
            tempKeyNames[96] = "Num Lock";
            tempKeyNames[97] = "Scroll Lock";
            tempKeyNames[98] = "Shift (Left)";
            tempKeyNames[99] = "Shift (Right)";
            tempKeyNames[100] = "Control (Left)";
            tempKeyNames[101] = "Control (Right)";
            tempKeyNames[102] = "Alt key (Left)";
            tempKeyNames[103] = "Alt key (Right)";
            tempKeyNames[104] = "Tilde";
            tempKeyNames[105] = "Minus";
            tempKeyNames[106] = "Equals";
            tempKeyNames[107] = "Bracket (Open)";
            tempKeyNames[108] = "Bracket (Close)";
            tempKeyNames[109] = "Backslash";
            tempKeyNames[110] = "Semi-colon";
            tempKeyNames[111] = "Quote";
            tempKeyNames[112] = "Comma";
            tempKeyNames[113] = "Period";
            tempKeyNames[114] = "Slash";
            tempKeyNames[115] = "Hit A Key";
            key_dataName = tempKeyNames;
            // Paired with key_dataName by index. For example, index 40 pairs "A" with 65. Index 5
            // "Return" and index 7 "Enter" both carry 13, and the final 299 goes with "Hit A Key".
            key_dataCode = new int[]{
	            1,
	            2,
	            4,
	            8,
	            9,
	            13,
	            12,
	            13,
	            16,
	            17,
	            18,
	            19,
	            20,
	            27,
	            32,
	            33,
	            34,
	            35,
	            36,
	            37,
	            38,
	            39,
	            40,
	            41,
	            42,
	            43,
	            44,
	            45,
	            46,
	            47,
	            48,
	            49,
	            50,
	            51,
	            52,
	            53,
	            54,
	            55,
	            56,
	            57,
	            65,
	            66,
	            67,
	            68,
	            69,
	            70,
	            71,
	            72,
	            73,
	            74,
	            75,
	            76,
	            77,
	            78,
	            79,
	            80,
	            81,
	            82,
	            83,
	            84,
	            85,
	            86,
	            87,
	            88,
	            89,
	            90,
	            91,
	            92,
	            96,
	            97,
	            98,
	            99,
	            100,
	            101,
	            102,
	            103,
	            104,
	            105,
	            106,
	            107,
	            108,
	            109,
	            110,
	            111,
	            112,
	            113,
	            114,
	            115,
	            116,
	            117,
	            118,
	            119,
	            120,
	            121,
	            122,
	            123,
	            144,
	            145,
	            160,
	            161,
	            162,
	            163,
	            164,
	            165,
	            192,
	            189,
	            187,
	            219,
	            221,
	            226,
	            186,
	            222,
	            188,
	            190,
	            191,
	            299
	        };
            // Must stay last: the base call is what leads XNA to call LoadContent, which relies on
            // everything set above.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The font is loaded and made current before any text can be drawn. The random
            // generator is seeded from the millisecond clock, so each run gets a different
            // sequence.
            Key.Enable(true);
            int spriteFont = BraroVia.LoadFont("SpriteFont");
            BraroVia.SetFont(spriteFont);
            Graphics.AutoMakeCollision = false;
            BraroVia.SeedRnd(BraroVia.MilliSecs());
            buttonA = Graphics.LoadImage("gfx//button_A");
            buttonB = Graphics.LoadImage("gfx//button_B");
            buttonX = Graphics.LoadImage("gfx//button_X");
            buttonY = Graphics.LoadImage("gfx//button_Y");
            buttonStart = Graphics.LoadImage("gfx//button_start");
            // Mid-handle is switched on only for the two stick images and the controller image, so
            // those three are placed by their centres; showController draws them around the screen
            // centre. Images loaded before and after use the setting that is in force outside this
            // window.
            Graphics.AutoMidHandle(true);
            buttonLStick = Graphics.LoadImage("gfx//buttons_LStick");
            buttonRStick = Graphics.LoadImage("gfx//buttons_RStick");
            controller = Graphics.LoadImage("gfx//controller");
            Graphics.AutoMidHandle(false);
            awardPopUp1_img = Graphics.LoadImage("gfx//awardPopUp1");
            awardPopUp2_img = Graphics.LoadImage("gfx//awardPopUp2");
            awardPopUpBG_img = Graphics.LoadImage("gfx//awardPopUpBG");
            awardPopUpCap_img = Graphics.LoadImage("gfx//awardPopUpCap");
            splashScreen_img = Graphics.LoadImage("gfx//splashscreen");
            buyMe_img = Graphics.LoadImage("gfx//buyme");
            // Tracks 0 to 2: track 0 is started in splashScreenSetup and track 1 at endGetReady
            // when the internal music is chosen.
            musicTracks[0] = Audio.Load("music//Theme0");
            musicTracks[1] = Audio.Load("music//Theme1");
            musicTracks[2] = Audio.Load("music//Theme2");
            logoAudio = Audio.Load("music//escapistLogoAudio",false);
            SetAchievementStrings();
            GetGfxModes();
            SetupKeyTable();
            SetUp();
            LoadSounds();
            GarveNo.Mouse.HidePointer();
            BraroVia.AppTitle("AtomHex " + localversion);
            part.CreateAll();
            trail.CreateAll();
            
            // Playlists are read only when at least one media source exists and the library holds
            // playlists. Otherwise playListNames stays null, and Update checks for that before it
            // indexes playListCollection.
            IList<MediaSource> availableSources = MediaSource.GetAvailableMediaSources();
            if (availableSources.Count > 0)
            {
                MediaLibrary md = new MediaLibrary();
                if (md.Playlists.Count > 0)
                {
                    playListCollection = md.Playlists;
                    playListCount = playListCollection.Count;
                    playListNames = new string[playListCount];
                    playListMenuNames = new string[playListCount];
                    for (int i = 0; i < playListCount; i++)
                    {
                        playListNames[i] = playListCollection[i].Name;
                        // Menu entries show at most the first 16 characters of a playlist name
                        // after the "Playlist: " prefix, so a 20-character name loses its last 4.
                        playListMenuNames[i] = "Playlist: " + BraroVia.Left(ref playListNames[i], 16);
                    }

                }
            }

        }

        /// <summary>
        /// Unloading hands everything to CleanupAndQuit.
        /// </summary>
        protected override void UnloadContent()
        {
            CleanupAndQuit();
        }


        protected override void Update(GameTime gameTime)
        {
            // Cleared at the start of every frame; playGame sets it again on each frame it spends
            // paused.
            mbPausedLastFrame = false;

            bool temp_guideVisible = Guide.IsVisible;
            // The controller type is read for the signed-in gamer's pad, or for player index 0
            // when nobody is signed in.
            int temp_controllerType = Joy.Type(currentPlayer());
            
            // disconnected controller check
            if (temp_controllerType != controllerCache)
            {
                // This runs only on a frame where the type differs from the cached one, so a pad
                // that stays disconnected pauses once, not every frame. During a game it pauses
                // and opens the options; outside a game only the music is paused.
                if (temp_controllerType == 0) // Disconnected
                {
                    if (mbPlayingGame)
                    {
                        setupOptions(true);
                        mbPaused = true;
                    }

                    PauseMusic();
                }
            }
            controllerCache = temp_controllerType;


            // Guide checks
            if (temp_guideVisible)
            {
                // User opened the Guide
                if (!guideVisibleCache)
                {
                    // User opened guide from within game
                    if (mbPlayingGame)
                    {
                        // Like the disconnect check, this fires only on the frame the Guide first
                        // becomes visible, because guideVisibleCache still holds the previous
                        // frame's value.
                        setupOptions(true);
                        mbPaused = true;
                    }
                    PauseMusic();
                }
            }
            else if (guideVisibleCache)
            {
                // User navigated away from the Guide

                // Handle quit request from purchase
                if (mbShowingPurchase)
                {
                    // On return from the purchase screen with a pending quit: if the game is now
                    // fully bought, the quit is cancelled and the music resumes. If it is still a
                    // trial, mbQuit is set and the game exits at the end of this Update.
                    mbShowingPurchase = false;
                    if (mbQuitRequest)
                    {
                        if (!Guide.IsTrialMode)
                        {
                            mbQuitRequest = false;
                            ResumeMusic();

                        }
                        else
                        {
                            mbQuit = true;
                        }
                    }
                    else
                    {
                        ResumeMusic();
                    }
                }
                else
                {
                    // Was the displayed gamer signed out?
                    bool gamerSignedIn = false;
                    // The saved gamer is matched by gamertag against everyone now signed in. If
                    // the saved gamer is null or no gamertag matches, the game is dropped back to
                    // splash screen setup, which ends any running or paused game.
                    if (null != signedInGamer)
                    {
                        foreach (Gamer gamer in Gamer.SignedInGamers)
                        {

                            if (gamer.Gamertag == signedInGamer.Gamertag)
                            {
                                gamerSignedIn = true;
                            }
                        }
                    }
                    if (!gamerSignedIn)
                    {
                        mbPaused = false;
                        mbPlayingGame = false;
                        GameState = gameState.splashScreenSetup;
                    }
                    ResumeMusic();

                }
                // Reset to 60 each time the Guide closes and lowered by one per frame, so it
                // reaches 0 sixty Updates later; pressYCount below counts down the same way and
                // stops at 0.
                memSelectCount = 60;
            }
            if (memSelectCount > 0)
            {
                memSelectCount--;
            }

            if (pressYCount > 0)
            {
                pressYCount--;
            }


            // Stored only after both checks above, so that next frame they compare against this
            // frame's value.
            guideVisibleCache = temp_guideVisible;

            // Storage device request
            if (!saveLocationDisplayed)
            {
                // The selector is requested only once. saveLocationDisplayed is set straight away,
                // so later frames do not ask again while waiting for the callback. The request
                // waits for mbSafeToShowStorage, which splashScreenSetup sets, and for the Guide
                // to be closed.
                if (!Guide.IsVisible && mbSafeToShowStorage)
                {

                    Guide.BeginShowStorageDeviceSelector(FindStorageDevice, null);
                    saveLocationDisplayed = true;
                }
            }
           
            // Once a storage container is open, load the saved settings and scores.
            if (null != gmContainer && !mbGameDataLoaded && GameState != gameState.logo)
            {
                // Loading waits until the container exists, skips the logo state, and happens only
                // once because mbGameDataLoaded is set afterwards. playListNames is non-null only
                // when LoadContent filled playListCollection, so the index lookup below relies on
                // playListIndex being within that collection.
                LoadConfig();
                if (playMusic == musicSelection.Playlist && playListNames != null)
                    currentPlayList = playListCollection[playListIndex];
                score.LoadScores();
                mbGameDataLoaded = true;
            }

            // The storage check runs on every frame except those spent in active play.
            if (GameState != gameState.playingGame)
                MemCardCheck();

            // Several states share a handler: introLoop and askForDifficulty both use ShowTitle,
            // getReady1 and getReady2 both use GetReady, and both buy-me states use BuyMeScreen.
            // The switch itself moves start to logo, splashScreenSetup to splashScreen, setupGame
            // to getReady1 and endGetReady to playingGame.
            switch (GameState)
            {
                case gameState.start:
                    {
                        // A full collection is forced only on one-off transition frames, here and
                        // at the end of setupGame, never on ordinary frames.
                        GC.Collect();
                        GameState = gameState.logo;
                        break;
                    }
                case gameState.logo:
                    {
                        // While the Guide is open the logo does not advance; the screen is only
                        // cleared.
                        if (!Guide.IsVisible)
                            DoLogo();
                        else
                            Graphics.Cls();

                        break;
                    }
                case gameState.splashScreenSetup:
                    {
                        // Reaching splash setup enables the storage prompt above and marks the
                        // profile as not yet retrieved. Internal music, or a pending mbStartMusic
                        // request, starts track 0 from the beginning, while a playlist is resumed
                        // instead.
                        mbSafeToShowStorage = true;
                        mbProfileRetrieved = false;

                        if (playMusic == musicSelection.Internal || mbStartMusic)
                        {

                            mbStartMusic = false;
                            StartMusic(0);
                        }
                        else if (playMusic == musicSelection.Playlist)
                            ResumeMusic();
                        mbSplashScreenReached = true;
                        GameState = gameState.splashScreen;
                        break;
                    }
                case gameState.splashScreen:
                    {
                        SplashScreen();
                        break;
                    }
                case gameState.setupIntro:
                    {
                        SetupTitle();
                        break;
                    }
                case gameState.introLoop:
                    {
                        ShowTitle();
                        break;
                    }
                case gameState.askForDifficulty:
                    {
                        ShowTitle();
                        break;
                    }
                case gameState.showScores:
                    {
                        // The plain score view gets zero counts and no run data, unlike
                        // showScoresEnd, which passes the last run's figures.
                        ShowScores(0, 0, null);
                        break;
                    }
                case gameState.showController:
                    {
                        showController();
                        break;
                    }
                case gameState.setupGame:
                    {
                        // Starting a game stops internal music but only pauses a playlist, so the
                        // playlist can resume at endGetReady. valid and nokillme are reset only
                        // when cheat is off; with cheat on they keep their earlier values. dying
                        // stays true until the first GetReady frame clears it.
                        mbPlayingGame = true;
                        if (playMusic == musicSelection.Internal)
                            StopMusic();
                        else if (playMusic == musicSelection.Playlist)
                            PauseMusic();
                        subatomic = false;
                        RemoveAll(true);
                        ResetGame();
                        if (!cheat)
                        {
                            valid = true;
                            nokillme = false;
                        }
                        dying = true;
                        getReadyCount = 0;
                        CenterPlayer();
                        PlaySound2(get_ready_snd);
                        GameState = gameState.getReady1;
                        GC.Collect();
                        break;
                    }
                case gameState.getReady1:
                    {
                        GetReady();
                        dying = false;
                        break;
                    }
                case gameState.getReady2:
                    {
                        GetReady();
                        dying = false;
                        break;
                    }
                case gameState.endGetReady:
                    {
                        if (playMusic == musicSelection.Internal)
                            StartMusic(1);
                        else if (playMusic == musicSelection.Playlist)
                            ResumeMusic();

                        // Values set just before play begins: shield 80, NOSHOOTBONUSTIME 5 and
                        // nodeathcount 0.
                        player_shield = 80;
                        NOSHOOTBONUSTIME = 5;
                        nodeathcount = 0;
                        GameState = gameState.playingGame;
                        break;
                    }
                case gameState.playingGame:
                    {
                        playGame();
                        break;
                    }
                case gameState.killed:
                    {
                        playerKilled();
                        break;
                    }
                case gameState.gameOver:
                    {
                        DoGameOver();
                        break;
                    }
                case gameState.showScoresEnd:
                    {
                        // The end-of-game score view gets the frame count and the gem totals for
                        // the run just finished.
                        ShowScores(gcount, gem.collected, gem.collectedrun);
                        break;
                    }
                case gameState.showAchievements:
                    {
                        ShowAchievements(true);
                        break;
                    }
                case gameState.newHighScore:
                    {
                        score.HighScore();
                        break;
                    }
                case gameState.viewAwards:
                    {
                        ShowAwards(true);
                        break;
                    }
                case gameState.personalBests:
                    {
                        ShowBests(false);
                        break;
                    }
                case gameState.howToPlay:
                    {
                        ShowHowTo();
                        break;
                    }
                case gameState.options:
                    {
                        Settings();
                        break;
                    }
                case gameState.audioSettings:
                    {
                        AudioSettings(false);
                        break;
                    }
                case gameState.buyMeQuit:
                    {
                        BuyMeScreen();
                        break;
                    }
                case gameState.buyMeContinue:
                    {
                        BuyMeScreen();
                        break;
                    }
                case gameState.purchaseError:
                    {
                        ShowPurchaseError();
                        break;
                    }
            }
           
            // TRIAL MODE RESET
            // If trial mode status changes while the purchase screen is showing, reset game
            
            if (Guide.IsTrialMode != mbInTrialModeCache)
            {
                // mbInTrialModeCache is updated only at the end of Update, so this fires on the
                // single frame the trial status flips. Clearing mbQuitRequest here also stops the
                // quit handling just below from acting on the same frame.
                if (mbShowingPurchase)
                {
                    mbQuitRequest = false;
                    mbConfirmQuit = false;
                    GameState = gameState.splashScreenSetup;
                }
            }

            // TRIAL MODE HANDLING
            // Intercept quit in trial mode.
            if (mbQuitRequest)
            {
                // In trial mode the state is forced to buyMeQuit on every frame while a quit is
                // still requested.
                if (Guide.IsTrialMode)
                {
                    GameState = gameState.buyMeQuit;
                }
                else
                {
                    mbQuit = true;
                }
            }

            // Execute quit
            if (mbQuit)
            {
                // Exit is called only after the rest of this frame's logic has run.
                this.Exit();
            }

            // Updated last, so both trial-mode checks above compare against the value from the
            // previous frame.
            mbInTrialModeCache = Guide.IsTrialMode;

            base.Update(gameTime);
        }



        /// <summary>
        /// Falls back to PlayerIndex 0 when no gamer is stored; otherwise it returns the pad index
        /// of the stored gamer.
        /// </summary>
        private static PlayerIndex currentPlayer()
        {
            PlayerIndex p = 0;

            if (null != signedInGamer)
            {
                p = signedInGamer.PlayerIndex;
            }

            return p;
        }

        /// <summary>
        /// Callback for the storage selector requested in Update. A null device leaves gmContainer
        /// null, so the config and score loading in Update never runs; a device opens the "AtomHex"
        /// container.
        /// </summary>
        private void FindStorageDevice(IAsyncResult result)
        {
            mbStorageShown = true;
            gmStorageDevice = Guide.EndShowStorageDeviceSelector(result);

            if (null != gmStorageDevice)
                gmContainer = gmStorageDevice.OpenContainer("AtomHex");
        }

        /// <summary>
        /// The angle moves 10 degrees per frame and resets only when it lands exactly on 360. The
        /// two sticks circle 4 pixels around their spots, the left one at the angle and the right
        /// one at 360 minus the angle, so they turn in opposite directions.
        /// </summary>
        private static void showController()
        {
            controllerCounter += 10;
            if (controllerCounter == 360)
                controllerCounter = 0;
            DrawHexBackground();
            Graphics.SetBlend(Graphics.BlendModes.Solid);
            Graphics.SetColor(Microsoft.Xna.Framework.Color.White);

            Draw_MenuButtonA(ref ksContinue, SCREENW / 2 - 100, SCREENH - 100);

            int x = Graphics.Width() / 2;
            int y = Graphics.Height() / 2;
            Graphics.DrawImage(ref controller, x, y);
            Graphics.DrawImage(ref buttonLStick, x - 5 + BraroVia.Cos(controllerCounter) * 4.0f,
                               y - 10 + BraroVia.Sin(controllerCounter) * 4.0f);
            Graphics.DrawImage(ref buttonRStick, x + 100 + BraroVia.Cos(360 - controllerCounter) * 4.0f,
                               y - 10 + BraroVia.Sin(360 - controllerCounter) * 4.0f);
            // These lines use fixed pixel coordinates, unlike the images, which are placed
            // relative to Graphics.Width and Graphics.Height.
            Graphics.DrawLine(430, 260, 525, 286);
            Graphics.DrawLine(733, 354, 877, 403);
            Graphics.SetColor(255, 255, 0);
            FontText(ref ksMove, 370, 226);
            FontText(ref ksFire, 848, 380);

            // Pressing A on this screen goes straight to game setup.
            if (Joy.Hit(Buttons.A, currentPlayer()))
                GameState = gameState.setupGame;
        }

        /// <summary>
        /// While paused, it draws the frozen scene with DrawAllStatic(.9f) and the options, then
        /// returns before anything spawns or moves, so the game state stays untouched. Otherwise it
        /// updates first (spawning, the player, then everything else) and only then clears and
        /// draws. gcount counts played frames.
        /// </summary>
        private static void playGame()
        {
            if (mbPaused)
            {
                mbPausedLastFrame = true;
                DrawAllStatic(.9f);
                Options(true);
                return;
            }
            
            HandleAudioShortcuts();
            Spawn();
            UpdatePlayer();
            UpdateAll();
            Cls();
            // The plasma background is drawn only while rainbowshots is above zero.
            if (rainbowshots>0)
                PlasmaBack();
            DrawPsych2(2, 2, 0, shot.shotcol, hscale);
            DrawAll();
            gcount += 1;

            // Start pauses the game and saves the current run into slot 3 of the player's records:
            // the score as a number and as text, gems 0 to 5 for this run, the total gems, and the
            // play time as a frame count and as formatted text.
            if (Joy.Hit(Buttons.Start, currentPlayer()) && !mbPausedLastFrame)
            {
                PauseMusic();
                current_player.scores_long[3] = pscore;
                current_player.scores_string[3] = GetBigString(pscore);
                for (int i = 0; i <= 5; i++)
                    current_player.gemsrun[3, i] = gem.collectedrun[i];
                current_player.gemstot[3] = gem.collected;
                current_player.playtimes_int[3] = gcount;
                current_player.playtimes_string[3] = GetPlayTime(gcount);
                mbPaused = true;
                setupOptions(true);
            }   
        }
    }
}
