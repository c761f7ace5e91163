/*
 * Part of the game class: it seeds default settings, writes the config file, fills achievement
 * descriptions, and runs the Settings and Audio Settings menus plus a Yes/No confirm prompt. The
 * menus are redrawn and polled once per frame. They share the static cursor pair sel/oldsel, the
 * bombtime counter and GameState. SetupSettings or SetupAudioSettings must run first to place the
 * cursor and switch GameState. The per-frame methods then read the pad and change settings in
 * place, and hand control back by setting GameState when the player leaves. SaveConfig writes only
 * some of the fields that SetDefaults seeds.
 */
namespace AtomHex {
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GarveNo;
   using System;
   using System.IO;
	public partial class Atomhex : Microsoft.Xna.Framework.Game {

      /// <summary>
      /// Resets every configurable field to its built-in value, then makes sure a relative "dat"
      /// folder exists, creating it if needed. It does not save anything; persisting is left to
      /// SaveConfig.
      /// </summary>
      public static void SetDefaults()
      {
         windowed=true;
         lastplayername="";
         controltype=1;
         autofire=true;

         musicplaylist=@"C:\music";
         
         playMusic=musicSelection.Internal;
         shuffle_mp3s=false;


			h_config=0;
			j_config=1;
			j_pad_1 = 0;
			j_pad_2 = 2;
			j_pad_3 = 3;
			j_pad_4 = 1;
			j_pad_option = 7;

         k_move_left = Keys.A;
         k_move_right = Keys.Z;
         k_move_up = Keys.S;
         k_move_down = Keys.X;
         k_fire_left = Keys.Left;
         k_fire_right = Keys.Right;
         k_fire_up = Keys.Up;
         k_fire_down = Keys.Down;
         k_fire_stop = Keys.Space;

         sfxvol=1;
         game_music_vol=0.6f;
         m_sensitivity=0.55f;
         m_fire = 1;
         m_fire2 = 2;
         m_fire3 = 3;

			playsizew=800;
			playsizeh=600;
         screensizew=800;
         screensizeh=600;
			startingdifficulty=0;

         // Default axis mapping for the first pad. Through JoyAxisString the ids 1, 2, 4 and 3
         // read as JoyX, JoyY, JoyR and JoyZ. Each axis gets scale 3, centre 0 and a dead zone of
         // 0.17.
         j[0].x1id=1;
         j[0].y1id=2;
         j[0].x2id=4;
         j[0].y2id=3;
         j[0].x1scale=3;
         j[0].y1scale=3;
         j[0].x2scale=3;
         j[0].y2scale=3;
         j[0].x1center=0;
         j[0].y1center=0;
         j[0].x2center=0;
         j[0].y2center=0;
         j[0].x1dz=0.17f;
         j[0].y1dz=0.17f;
         j[0].x2dz=0.17f;
         j[0].y2dz=0.17f;
         j[0].optionbutton=7;


         // BraroVia.ReadDir returning 0 is treated as "folder absent". A failed create is only
         // logged through AppendErrorFile, so startup carries on without the folder.
         string s = @"dat";
         int dir = BraroVia.ReadDir(s);
         if (dir==0)
         {
            AppendErrorFile("'dat' folder is missing - creating a new one.");
            if (BraroVia.CreateDir(s)==false)
            {
		 		AppendErrorFile("Could not create a 'dat' folder.");
 			}
        }

		}

      /// <summary>
      /// MemCardCheck runs first, and it is the only call here that can leave gmContainer null.
      /// Nothing is written in trial mode or without a container. The file is plain text: each
      /// setting is a bracketed header line followed by one value line.
      /// </summary>
      public static void SaveConfig()
		{
         MemCardCheck();
         if (!Guide.IsTrialMode && gmContainer != null)
         {
            string s;
            s = System.IO.Path.Combine(gmContainer.Path, "config.txt");
            TStream ts = BraroVia.WriteFile(s);

            if (ts!=null)
            {
               BraroVia.WriteLine(ts,"[First Play]");
               // Booleans are stored as 0 or 1 through Convert.ToInt32, so true becomes "1".
               BraroVia.WriteLine(ts, System.Convert.ToInt32(mbFirstPlay).ToString());

               BraroVia.WriteLine(ts,"[Last Player]");
               // An empty line is still written when no player is set, so the header/value pairs
               // that follow keep their positions.
               if (current_player!=null)
               {
                  BraroVia.WriteLine(ts, current_player.name);
               }
               else
               {
                  BraroVia.WriteLine(ts, "");
               }
               BraroVia.WriteLine(ts, "[Music Playlist]");
               BraroVia.WriteLine(ts, musicplaylist);
               

               BraroVia.WriteLine(ts, "[Music Type]");
               // The music choice is stored as the enum's integer value, not its name.
               BraroVia.WriteLine(ts,((int)playMusic).ToString());
               BraroVia.WriteLine(ts, "[Shuffle MP3s]");
               BraroVia.WriteLine(ts, System.Convert.ToInt32(shuffle_mp3s).ToString());
               BraroVia.WriteLine(ts, "[Playlist Index]");
               BraroVia.WriteLine(ts, playListIndex.ToString());

               BraroVia.WriteLine(ts, "[SFX Volume]");
               // Volumes are stored as whole percentages truncated by the int cast, so a volume of
               // 1 is written as "100".
               BraroVia.WriteLine(ts, ((int)(sfxvol * 100)).ToString());
               BraroVia.WriteLine(ts, "[Game Music Volume]");
               BraroVia.WriteLine(ts, ((int)(game_music_vol * 100)).ToString());


               BraroVia.WriteLine(ts,"[DifficultyAsk]");
               BraroVia.WriteLine(ts, System.Convert.ToInt32(mbAskForDifficulty).ToString());

               BraroVia.WriteLine(ts,"[Difficulty]");
               BraroVia.WriteLine(ts,startingdifficulty.ToString());

               BraroVia.WriteLine(ts,"[Rumble]");
               BraroVia.WriteLine(ts,System.Convert.ToInt32(mbRumbleEnabled).ToString());

               

               BraroVia.CloseFile(ts);
            }
           


        

         
            if (ts!=null) BraroVia.CloseFile(ts);
             
         }
		}
      


      /// <summary>
      /// Fills achvdesc, indexed by the ACH_ constants, with the text shown for each achievement.
      /// The difficulty words in the text are one step above the constant letters: E entries read
      /// NORMAL, N entries read HARD and H entries read INSANE.
      /// </summary>
      public static void SetAchievementStrings()
      {

         achvdesc[ACH_100HEXES]="Collect 100 HEXES";
         achvdesc[ACH_200HEXES]="Collect 200 HEXES";
         achvdesc[ACH_300HEXES]="Collect 300 HEXES";
         achvdesc[ACH_400HEXES]="Collect 400 HEXES";
         achvdesc[ACH_500HEXES]="Collect 500 HEXES";
         achvdesc[ACH_3RUNALLHEXES]="Collect a 3 HEX run for each colour";
         achvdesc[ACH_6RUNALLHEXES]="Collect a 6 HEX run for each colour";

         achvdesc[ACH_9RUNALLHEXES]="Collect a 9 HEX run for each colour";
         achvdesc[ACH_12RUNALLHEXES]="Collect a 12 HEX run for each colour";
         achvdesc[ACH_15RUNALLHEXES]="Collect a 15 HEX run for each colour";

         achvdesc[ACH_10RUNHEXES]="Collect a single run of 10 HEXES";
         achvdesc[ACH_15RUNHEXES]="Collect a single run of 15 HEXES";
         achvdesc[ACH_25RUNHEXES]="Collect a single run of 25 HEXES";
         achvdesc[ACH_35RUNHEXES]="Collect a single run of 35 HEXES";
         achvdesc[ACH_50RUNHEXES]="Collect a single run of 50 HEXES";
         achvdesc[ACH_75RUNHEXES]="Collect a single run of 75 HEXES";
         achvdesc[ACH_10DIFFHEXES]="Collect 10 HEXES with no colour runs";
         achvdesc[ACH_15DIFFHEXES]="Collect 15 HEXES with no colour runs";
         achvdesc[ACH_25DIFFHEXES]="Collect 25 HEXES with no colour runs";
         achvdesc[ACH_35DIFFHEXES]="Collect 35 HEXES with no colour runs";
         achvdesc[ACH_50DIFFHEXES]="Collect 50 HEXES with no colour runs";
         achvdesc[ACH_75DIFFHEXES]="Collect 75 HEXES with no colour runs";
         achvdesc[ACH_10HEXESONSCREEN]="10 Unshielded HEXES on screen";
         achvdesc[ACH_15HEXESONSCREEN]="15 Unshielded HEXES on screen";
         achvdesc[ACH_25HEXESONSCREEN]="25 Unshielded HEXES on screen";
         achvdesc[ACH_35HEXESONSCREEN]="35 Unshielded HEXES on screen";
         achvdesc[ACH_50HEXESONSCREEN]="50 Unshielded HEXES on screen";
         achvdesc[ACH_75HEXESONSCREEN]="75 Unshielded HEXES on screen";

         achvdesc[ACH_10X]="Get Multiplier over 10X";
         achvdesc[ACH_100X]="Get Multiplier over 100X";
         achvdesc[ACH_500X]="Get Multiplier over 500X";
         achvdesc[ACH_1000X]="Get Multiplier over 1000X";
         achvdesc[ACH_5000X]="Get Multiplier over 5000X";
         achvdesc[ACH_10000X]="Get Multiplier to 10000X";

         //achieve time survive
         //Easy
         achvdesc[ACH_ESURVIVE5]="Survive for 5 minutes NORMAL";
         achvdesc[ACH_ESURVIVE10]="Survive for 10 minutes NORMAL";
         achvdesc[ACH_ESURVIVE15]="Survive for 15 minutes NORMAL";
         achvdesc[ACH_ESURVIVE20]="Survive for 20 minutes NORMAL";
         achvdesc[ACH_ESURVIVE25]="Survive for 25 minutes NORMAL";
         achvdesc[ACH_ESURVIVE30]="Survive for 30 minutes NORMAL";
         //Normal
         achvdesc[ACH_NSURVIVE5]="Survive for 5 minutes HARD";
         achvdesc[ACH_NSURVIVE10]="Survive for 10 minutes HARD";
         achvdesc[ACH_NSURVIVE15]="Survive for 15 minutes HARD";
         achvdesc[ACH_NSURVIVE20]="Survive for 20 minutes HARD";
         achvdesc[ACH_NSURVIVE25]="Survive for 25 minutes HARD";
         achvdesc[ACH_NSURVIVE30]="Survive for 30 minutes HARD";
        
         //Hard
         achvdesc[ACH_HSURVIVE5]="Survive for 5 minutes INSANE";
         achvdesc[ACH_HSURVIVE10]="Survive for 10 minutes INSANE";
         achvdesc[ACH_HSURVIVE15]="Survive for 15 minutes INSANE";
         achvdesc[ACH_HSURVIVE20]="Survive for 20 minutes INSANE";
         achvdesc[ACH_HSURVIVE25]="Survive for 25 minutes INSANE";
         achvdesc[ACH_HSURVIVE30]="Survive for 30 minutes INSANE";

         //Score
         achvdesc[ACH_100THOUSANDEASY]="Score 100,000 on NORMAL";
         achvdesc[ACH_1MILLIONEASY]="Score 1,000,000 on NORMAL";
         achvdesc[ACH_5MILLIONEASY]="Score 5,000,000 on NORMAL";
         achvdesc[ACH_10MILLIONEASY]="Score 10,000,000 on NORMAL";
         achvdesc[ACH_50MILLIONEASY]="Score 50,000,000 on NORMAL";
         achvdesc[ACH_100MILLIONEASY]="Score 100,000,000 on NORMAL";


         achvdesc[ACH_100THOUSANDNORMAL]="Score 100,000 on HARD";
         achvdesc[ACH_1MILLIONNORMAL]="Score 1,000,000 on HARD";
         achvdesc[ACH_5MILLIONNORMAL]="Score 5,000,000 on HARD";
         achvdesc[ACH_10MILLIONNORMAL]="Score 10,000,000 on HARD";
         achvdesc[ACH_50MILLIONNORMAL]="Score 50,000,000 on HARD";
         achvdesc[ACH_100MILLIONNORMAL]="Score 100,000,000 on HARD";

         achvdesc[ACH_100THOUSANDHARD]="Score 100,000 on INSANE";
         achvdesc[ACH_1MILLIONHARD]="Score 1,000,000 on INSANE";
         achvdesc[ACH_5MILLIONHARD]="Score 5,000,000 on INSANE";
         achvdesc[ACH_10MILLIONHARD]="Score 10,000,000 on INSANE";
         achvdesc[ACH_50MILLIONHARD]="Score 50,000,000 on INSANE";
         achvdesc[ACH_100MILLIONHARD]="Score 100,000,000 on INSANE";

         
        
         achvdesc[ACH_100THOUSAND1LIFE]="Score 100,000 on first life";
         achvdesc[ACH_1MILLION1LIFE]="Score 1,000,000 on first life";
         achvdesc[ACH_5MILLION1LIFE]="Score 5,000,000 on first life";
         achvdesc[ACH_10MILLION1LIFE]="Score 10,000,000 on first life";
         achvdesc[ACH_50MILLION1LIFE]="Score 50,000,000 on first life";
         achvdesc[ACH_100MILLION1LIFE]="Score 100,000,000 on first life";

         achvdesc[ACH_100THOUSAND5MIN]="Score 100,000 in less than 5 minutes";
         achvdesc[ACH_1MILLION5MIN]="Score 1,000,000 in less than 5 minutes";
         achvdesc[ACH_5MILLION5MIN]="Score 5,000,000 in less than 5 minutes";
         achvdesc[ACH_10MILLION5MIN]="Score 10,000,000 in less than 5 minutes";
         achvdesc[ACH_25MILLION5MIN]="Score 25,000,000 in less than 5 minutes";
         achvdesc[ACH_50MILLION5MIN]="Score 50,000,000 in less than 5 minutes";

         achvdesc[ACH_PASSIVE15]="Don't shoot for 15 seconds";
         achvdesc[ACH_PASSIVE30]="Don't shoot for 30 seconds";
         achvdesc[ACH_PASSIVE45]="Don't shoot for 45 seconds";
         achvdesc[ACH_PASSIVE60]="Don't shoot for 60 seconds";

         achvdesc[ACH_TRANQUILITY5]="Cold Tranquility for 5 seconds";
         achvdesc[ACH_TRANQUILITY8]="Cold Tranquility for 8 seconds";

         achvdesc[ACH_5FREEMEN]="Bank 5 Extra NAUS";
         achvdesc[ACH_10FREEMEN]="Bank 10 Extra NAUS";

         achvdesc[ACH_SUB5MIN]="Enter Subatomic in less than 5 minutes";
         achvdesc[ACH_SUB3MIN]="Enter Subatomic in less than 3 minutes";
         achvdesc[ACH_SUB1MIN]="Enter Subatomic in less than 1 minute";

         achvdesc[ACH_SUB60SECS]="Escape Subatomic in less than 1 Minute";
         achvdesc[ACH_SUB40SECS]="Escape Subatomic in less than 40 Seconds";
         achvdesc[ACH_SUB20SECS]="Escape Subatomic in less than 20 Seconds";

         achvdesc[ACH_KARKATA]="Collect a KARKATA PLASMA Bonus";

         achvdesc[ACH_SUBNOHEXLOST]="Enter Subatomic without losing a HEX";
         achvdesc[ACH_SUBNOHEXCOLLECTED]="Enter Subatomic without collecting a HEX";

         achvdesc[ACH_3POWERUPS]="Collect all 3 shot Powerup Bonuses";
         
         
      }
      
      public static void CaptureScreen()
      {

      }

      /// <summary>
      /// Shorthand overload that passes a size of 1.0.
      /// </summary>
      public static void DrawAllStatic()
		{
			DrawAllStatic(1.0f);
		}

		/// <summary>
		/// Clears the screen and draws the psychedelic background and the live game scene. It then
		/// covers the whole SCREENW by SCREENH area with a filled alpha-blended rectangle in a
		/// muted blue-grey, so menu text drawn afterwards sits over a frozen view of play.
		/// </summary>
		public static void DrawAllStatic(float sz)
		{
			Graphics.Cls();
			DrawPsych2(2f,2f,0,shot.shotcol,hscale);
			DrawAll();

            
			Graphics.SetBlend(Graphics.BlendModes.Alpha);
			Graphics.SetColor(100,100,130);
			Graphics.DrawRect(0,0,SCREENW,SCREENH,true);
        
		}


      /// <summary>
      /// These overloads default the vertical offset to 0 and the pad to currentPlayer().
      /// </summary>
      public static bool Conf(ref string st)
      {
         return Conf(ref st,0);
      }
        public  static bool Conf(ref string st, int yOffset)
        {
            return Conf(ref st, yOffset, currentPlayer());
        }
		/// <summary>
		/// One frame of a Yes/No prompt. It draws the message and the two items, then returns true
		/// on the frame a choice is made. The caller reads sel afterwards, where 0 means Yes and 1
		/// means No.
		/// </summary>
		public  static bool Conf(ref string st,int yOffset,PlayerIndex playerIndex)
		{
			int soff = 40;

            // An empty message is replaced with "Confirm". Because st is passed by ref, the
            // caller's string is changed too.
            if (st == "") { st = "Confirm"; }

            Draw_MenuButtonA(ref msSelectA, SCREENW / 2 - 64, SCREENH - 100);
            Draw_MenuButtonB(ref msSelectB, SCREENW / 2 + 50, SCREENH - 100);

			Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetColor(255, 255, 0);
		    FontText(ref st, SCREENW/2-280, SCREENH/2-soff*2+yOffset);
		   
		   	// Input is polled before the items are drawn, so sel may already reflect this frame's
		   	// movement when the highlight is chosen. The 2 matches the two items below.
		   	bool selected=DoMenuJoy(2, playerIndex);
			MenuItem(SCREENW/2-280, SCREENH/2+yOffset, ref ksYes, sel==0);
			MenuItem(SCREENW/2-280, SCREENH/2 +soff+yOffset, ref ksNo, sel==1);
		   
		   	titleCounter2=0;
		      
            // B acts as a cancel: it forces sel to 1 (No) and reports a selection, even if
            // DoMenuJoy reported none.
            if (Joy.Hit(Buttons.B, playerIndex)) { sel = 1; selected = true; }



            return selected;
		}

        /// <summary>
        /// Prepares the Settings menu. The cursor starts on item 4 (Done), and GameState switches
        /// so Settings runs on the following frames.
        /// </summary>
        public static void SetupSettings()
        {
            bombtime = 20;
            sel = 4;
            oldsel = 4;
            GameState = gameState.options;
        }

		/// <summary>
		/// Runs one frame of the Settings menu. There are five items: 0 audio, 1 rumble, 2
		/// difficulty, 3 first-play, 4 done. It always returns 0; the real result is the change to
		/// GameState.
		/// </summary>
		public static int Settings()
		{
			
			int selc = 0;
			int soff = 40;
            // During a game the frozen play scene is the backdrop; otherwise the hex title
            // background is used.
            if (mbPlayingGame) { DrawAllStatic(0.8f); } else { DrawHexBackground(); }
			Graphics.SetBlend(Graphics.BlendModes.Additive);
            Draw_MenuButtonA(ref msSelectA, SCREENW / 2 - 64, SCREENH - 100);
            Draw_MenuButtonB(ref msSelectB, SCREENW / 2 + 50, SCREENH - 100);

            Graphics.SetColor(255, 255, 0);
			
            FontTextU(ref saSettingsMenu[0], SCREENW / 2 - 280, SCREENH / 2-soff*3);


            MenuItem(SCREENW/2-280, SCREENH/2-soff, ref saSettingsMenu[1], sel==0);
			// The bool cast to 0 or 1 picks the off or on label from saRumble.
			MenuItem(SCREENW/2-280, SCREENH/2 , ref saRumble[System.Convert.ToInt32(mbRumbleEnabled)], sel==1);
			
            if (mbPlayingGame == false)
            {
               // Index 3 of saDifficulty is the "ask each time" label, shown instead of a fixed
               // difficulty while mbAskForDifficulty is set.
               if (mbAskForDifficulty == true) MenuItem(SCREENW / 2 - 280, SCREENH / 2 + soff, ref saDifficulty[3], sel == 2);
                   else MenuItem(SCREENW / 2 - 280, SCREENH / 2 + soff, ref saDifficulty[startingdifficulty], sel == 2);
				MenuItem(SCREENW/2-280, SCREENH/2 + soff*2, ref saFirstPlay[System.Convert.ToInt32(mbFirstPlay)], sel==3);
			}
			else
			{
                // In a running game, difficulty and first-play are drawn grey as plain text rather
                // than as menu items, because they cannot change mid-game.
                Graphics.SetColor(100, 100, 100);
                FontText(ref saDifficulty[startingdifficulty], SCREENW / 2 - 280, SCREENH / 2 + soff);
                FontText(ref saFirstPlay[System.Convert.ToInt32(mbFirstPlay)], SCREENW / 2 - 280, SCREENH / 2+ soff*2);
			}
            MenuItem(SCREENW/2-280, SCREENH/2 + soff*3, ref ksDone, sel==4);
				

	
				
			
			
		
		
			bool selectedc=DoMenuJoy(5);
            // Skips the two greyed items while a game is running. Moving down from 1 onto 2 jumps
            // to 4, and moving up from 4 onto 3 jumps to 1. The check only fires on a frame where
            // the cursor actually moved.
            if (mbPlayingGame == true && oldsel != sel)
            {
                if (sel == 2) { sel = 4; }
                else if (sel == 3) { sel = 1; }
            }
			if (selectedc)
			{
				switch (sel)
				{
				case 0: SetupAudioSettings(); break;
				case 1: mbRumbleEnabled=!mbRumbleEnabled; bombtime=20; break;
				// Cycles ask → 0 → 1 → 2 → ask. When startingdifficulty reaches 3 it is reset to 0
				// with the ask flag set, so it never holds 3 afterwards.
				case 2: 
					if (mbAskForDifficulty == true)
					{
						startingdifficulty=0;
						mbAskForDifficulty=false;
					}
					else
					{
						startingdifficulty++;
						if (startingdifficulty==3)
						{
							mbAskForDifficulty=true;
							startingdifficulty=0;
						}
					}
					bombtime=20;
					break;
				case 3: 
					mbFirstPlay=!mbFirstPlay; 
					// Turning first-play on or off also restarts its stage counter at 0.
					miFirstPlayStage=0;
                    bombtime = 20;
					break;
				case 4: selc=1; break;
				}
			}
			// Leaving the menu, through Done or B, returns to the game if one is in progress.
			// Otherwise it goes to the intro loop and resets the title letters.
			if ((selc == 1) || (Joy.Hit(Buttons.B, currentPlayer())))
			{
				if (mbPlayingGame==true) 
                { GameState = gameState.playingGame; }
				else
				{
               GameState = gameState.introLoop;
					Atomhex.titleletter_type.SetHome();
				}
                // The cursor is left on item 1 for whichever screen comes next.
                sel = 1;
                oldsel = 1;
			}

			return 0;
		}


        /// <summary>
        /// Moves from Settings to Audio Settings with the cursor on item 5 (Done). In Playlist mode
        /// it selects the playlist at playListIndex, provided playListNames has been filled.
        /// </summary>
        private static void SetupAudioSettings()
        {
            sel = 5;
            oldsel = 5;
            bombtime = 20;
            if (mbPlayingGame == true) { ResumeMusic(); }

            //check the MP3 playlist
            if (playMusic == musicSelection.Playlist && playListNames!=null)
            {
               currentPlayList = playListCollection[playListIndex];
            }


            GameState = gameState.audioSettings;
        }


		/// <summary>
		/// Phase counter for the pulsing outline of the selected slider. It is advanced by 9 on
		/// each AudioSettings frame (1 mid-frame and 8 at the end).
		/// </summary>
		static int sliderPulse;
		/// <summary>
		/// Runs one frame of the Audio Settings menu. The items are 0 SFX volume, 1 music volume, 2
		/// music source, 3 shuffle, 4 playlist, 5 done. Left and right adjust the sliders, while
		/// select toggles or cycles the other items.
		/// </summary>
		public static void AudioSettings(bool showgame)
		{
			int selc = 0;
			int soff = 40;
           if (mbPlayingGame) { DrawAllStatic(0.8f); } else { DrawHexBackground(); }
            Draw_MenuButtonA(ref msSelectA, SCREENW / 2 - 64, SCREENH - 100);
            Draw_MenuButtonB(ref msSelectB, SCREENW / 2 + 50, SCREENH - 100);
            Graphics.SetBlend(Graphics.BlendModes.Additive);
			Graphics.SetColor(255, 255, 0);
			
            FontTextU(ref maAudioSettings[0], SCREENW / 2 - 280, SCREENH / 2 - soff * 4);


			// The absolute value folds the sine into a non-negative brightness. This brightness
			// sets the green and blue of the selected slider's outline, so the outline pulses
			// between red and white.
			int cur = (int)(System.Math.Abs(BraroVia.Sin(sliderPulse*4))*255);
			if (sel == 0)
			{
				Graphics.SetColor(180,0,0);
				// The fill is 200 pixels wide at full volume, inset by one pixel inside a 202 by
				// 20 outline. A volume of 0.5 draws a 100-pixel bar.
				Graphics.DrawRect((SCREENW/2)+1+100, (SCREENH/2)-(soff*2)+1+8, sfxvol*200.0f,18.0f,true);
                Graphics.SetColor(255, (byte)cur, (byte)cur);
                Graphics.DrawRect((SCREENW / 2) + 100, (SCREENH / 2) - (soff * 2) + 8, 202.0f, 20f, false);
			}
			else
			{
				Graphics.SetColor(100,0,0);
				Graphics.DrawRect((SCREENW/2)+1+100, (SCREENH/2)-(soff*2)+1+8, sfxvol*200.0f,18.0f,true);
				Graphics.SetColor(200,0,0);
				Graphics.DrawRect((SCREENW/2)+100, (SCREENH/2)-(soff*2)+8, 202.0f,20f, false);
			}
            MenuItem(SCREENW / 2 - 280, SCREENH/2-soff*2, ref maAudioSettings[1], sel==0);
			
			// While overRideMusic is set, the music controls are replaced by a grey notice that
			// other music is playing.
			if (overRideMusic == false)
			{
				if (sel == 1)
				{
					Graphics.SetColor(180,0,0);
					Graphics.DrawRect((SCREENW/2)+1+100, (SCREENH/2)-(soff)+1+8, game_music_vol*200.0f,18.0f,true);
					Graphics.SetColor(255,(byte)cur,(byte)cur);
					Graphics.DrawRect((SCREENW/2)+100, (SCREENH/2)-(soff)+8, 202.0f,20f, false);
				}
				else
				{
					Graphics.SetColor(100,0,0);
					Graphics.DrawRect((SCREENW/2)+1+100, (SCREENH/2)-(soff)+1+8, game_music_vol*200.0f,18.0f,true);
					Graphics.SetColor(200,0,0);
					Graphics.DrawRect((SCREENW/2)+100, (SCREENH/2)-(soff)+8, 202.0f,20f, false);
				}
				MenuItem(SCREENW/2-280, SCREENH/2 - (soff), ref maAudioSettings[2], sel==1);

				MenuItem(SCREENW/2-280, SCREENH/2, ref maMusicOn[(int)playMusic], sel==2);
         // Shuffle and playlist items appear only in Playlist mode. They are active only when
         // playListMenuNames exists and are greyed otherwise.
         if (playMusic == musicSelection.Playlist)
         {
            if (playListMenuNames!=null)
            {
				   MenuItem(SCREENW/2-280, SCREENH/2 + soff*1, ref maSuffleSongs[System.Convert.ToInt32(shuffle_mp3s)], sel==3);
            MenuItem(SCREENW / 2 - 280, SCREENH / 2 + soff * 2  , ref playListMenuNames[playListIndex], sel == 4);
            

            }
            else
            {
               Graphics.SetColor(100, 100, 100);
               FontText(ref maSuffleSongs[System.Convert.ToInt32(shuffle_mp3s)],SCREENW/2-280, SCREENH/2 + soff * 1);
               FontText(ref ksNoPlaylist,SCREENW/2-280, SCREENH/2 + soff * 2);
            }
               Graphics.SetColor(Color.White);
               FontText(ref ksDpadControls,SCREENW/2-240, SCREENH - 64, 0.5f);
         }

			}
			else
			{
            Graphics.SetColor(100, 100, 100);
            FontText(ref msExternalMusicPlaying,SCREENW/2-280, SCREENH/2);
			}
			MenuItem(SCREENW/2-280, SCREENH/2 + soff*3, ref ksDone, sel==5);

			sliderPulse++; 
			
		
		
			bool selectedc=DoMenuJoy(6);
			// When shuffle and playlist are unavailable, the cursor skips them. Moving down from 2
			// onto 3 goes to 5, and moving up from 5 onto 4 goes to 2. Item 4 is tested first, so
			// a cursor moved from 4 to 2 is not tested again.
			if (sel != oldsel)
			{
				if ((playMusic != musicSelection.Playlist) || (playListMenuNames==null))
				{
					if (sel == 4) 
                    { sel = 2; }
					if (sel == 3) 
                    { sel = 5; }
				}
			}
			// Horizontal input is the sum of the pad's pitch and X readings. The D-pad overrides
			// it with an exact 1 or -1, and left wins when both directions are held.
			jdmx = (Joy.Pitch(currentPlayer())+Joy.X(currentPlayer()));
			if (Joy.Down(Buttons.DPadRight,currentPlayer())==true) 
                { jdmx = 1; }
			if (Joy.Down(Buttons.DPadLeft,currentPlayer())==true) 
                { jdmx = -1; }
			bool exiting = false;
			switch (sel)
			{
			// Each frame with input moves the volume by 0.05, clamped to 0 through 1. AdjustVolume
			// then applies the new SFX level at once. bombtime is set to 4 here, lower than the 20
			// used for toggles.
			case 0: if (jdmx < 0)
					{
						sfxvol-=0.05f;
						if (sfxvol<0)
						{
							sfxvol=0;
						}
						AdjustVolume();
						bombtime=4;
						selectedc = false;
					}
					if (jdmx > 0)
					{
						sfxvol+=0.05f;
						if (sfxvol>1.0f)
						{
							sfxvol=1;
						}
						AdjustVolume();
						bombtime=4;
						selectedc = false;
					}
					
					break;
			// Same 0.05 step and clamp as the SFX slider. The new level goes straight to
			// SetGameMusicVolume.
			case 1: if (jdmx != 0)
					{
					  if (jdmx < 0)
					  {
						 game_music_vol-=.05f;
						 if (game_music_vol<0)
						 {
							game_music_vol=0;
						 }
					  }			
					  if (jdmx > 0)
					  {
						 game_music_vol+=.05f;
						 if (game_music_vol>1.0f)
						 {
							game_music_vol=1;
						 }
					  }
					  SetGameMusicVolume(game_music_vol);
					  bombtime=4;
					  selectedc = false;
					}
					break;
			// Select cycles Off → Internal → Playlist → Off, and the second switch then acts on
			// the new mode.
			case 2:	if (selectedc) //music button on the audio settings page 
					{
						switch(playMusic)
						{
						case musicSelection.Off: playMusic = musicSelection.Internal; break;
						case musicSelection.Internal: playMusic = musicSelection.Playlist; break;
						case musicSelection.Playlist: playMusic = musicSelection.Off; break;
						}
						switch (playMusic)
						{
						case musicSelection.Off:
							// Off stops the media player only if it is currently playing.
							if (MediaPlayer.State==MediaState.Playing) 
                            { MediaPlayer.Stop(); }
							break;
						case musicSelection.Internal:
							StartMusic(1);
							break;
						case musicSelection.Playlist:
							// The internal track is stopped before the selected playlist is
							// loaded. Playback starts only when the playlist exists and holds at
							// least one song.
							StopMusic();
                     if (playListCollection!=null)
                     {
                        currentPlayList = playListCollection[playListIndex];
                     }
							if  ((currentPlayList != null) && (currentPlayList.Songs.Count > 0))
							{
								SetGameMusicVolume(game_music_vol);
								MediaPlayer.Play(currentPlayList.Songs);
							}
							break;
						}
						selectedc = false;
						bombtime=20;
					}
					break;

			case 3: if (selectedc)
					{
						shuffle_mp3s=!shuffle_mp3s;
						if (playMusic==musicSelection.Playlist) 
                        { MediaPlayer.IsShuffled=shuffle_mp3s; }
						
						selectedc = false;
						bombtime=20;
					}
					break;
			// Advances to the next playlist, wrapping to 0 at playListCount. For example, with 3
			// playlists, index 2 goes to 3 and wraps to 0. With a single playlist the index stays
			// at 0, so nothing restarts.
			case 4: if (selectedc)
					{
						if (playMusic==musicSelection.Playlist)
                  {
                     if (currentPlayList!=null)
                     {
                        int lastplaylist;
                        lastplaylist = playListIndex;
                        playListIndex++;
                        if (playListIndex == playListCount) 
                        { playListIndex = 0; }
                        if (lastplaylist != playListIndex)
                        {
                           currentPlayList = playListCollection[playListIndex];
                           if (currentPlayList.Songs.Count > 0) { MediaPlayer.Play(currentPlayList.Songs); }
                        }



                     }

                  }
						bombtime=20;
						selectedc=false;
					}
					break;
			case 5:
               
                    if (selectedc)
                    {
                        exiting=true;
                    }
					break;
			}
			// Leaving returns to the Settings menu with the cursor on item 0, the audio entry that
			// opened this screen.
			if ((exiting==true)||(Joy.Hit(Buttons.B, currentPlayer())))
			{
			    sel = 0;
                oldsel = 0;
                GameState = gameState.options;
			}
			sliderPulse += 8;


		}

	
	
		/// <summary>
		/// Returns the product of scale and inv as text. For example, inv -1 with scale 3 gives
		/// "-3".
		/// </summary>
		public static string MultString(int inv, int scale)
		{
			return (scale*inv).ToString();
		}
		
		/// <summary>
		/// Maps axis ids 1 through 15 to display names. Any other id, including 0, returns an empty
		/// string.
		/// </summary>
		public static string JoyAxisString(int axis)
		{

			string joystr="";
			
			switch (axis)
			{
			case 1: joystr="JoyX"; break;
			case 2: joystr="JoyY";break;
			case 3: joystr="JoyZ"; break;
			case 4: joystr="JoyR"; break;
			case 5: joystr="JoyU"; break;
			case 6: joystr="JoyV"; break;
			case 7: joystr="JoyYaw"; break;
			case 8: joystr="JoyPitch"; break;
			case 9: joystr="JoyRoll"; break;		
			case 10: joystr="JoyHat"; break;
			case 11: joystr="JoyWheel"; break;
			case 12: joystr="JoyAxis12"; break;
			case 13: joystr="JoyAxis13"; break;
			case 14: joystr="JoyAxis14"; break;
			case 15: joystr="JoyAxis15"; break;
			}
			return joystr;
			
		}



		/// <summary>
		/// Forwards to the two-argument overload with port 0.
		/// </summary>
		public static float JoyWhat(int axis)
		{
			return JoyWhat(0,axis);
		}
		
		/// <summary>
		/// Returns 0 for any port and axis.
		/// </summary>
		public static float JoyWhat(int port, int axis)
		{
			
			return 0;
			
		}

	}



}
