using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AtomHex
{
	public partial class Atomhex : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Runs once per frame while the splash screen is up. It draws the backdrop, then either
		/// the quit confirmation or the start prompts, and polls all four pads. Once a requested
		/// profile has arrived and storage has been shown, it loads or creates the matching player
		/// record and moves on to setupIntro.
		/// </summary>
		static void SplashScreen()
		{
			GarveNo.Graphics.SetScale(1, 1);
			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);
			GarveNo.Graphics.SetColor(Color.White);
			GarveNo.Graphics.DrawImage(ref splashScreen_img, 0, 0);

			// Show the confirmation screen, if we're quitting.
			if (mbConfirmQuit)
			{
				// Conf is given the pad that pressed B, and a true result means an answer was
				// chosen. Then sel 0 confirms quitting, and any other value returns to the
				// prompts.
				if (Conf(ref ksQuitGameConfirm, 100, miPlayerIndexWantsToQuit))
				{
					if (sel == 0)
					{
						mbQuitRequest = true;
						return;
					}
					else
					{
						mbConfirmQuit = false;
					}
				}
			}
			else
			{
				// xoff and yoff place the prompt relative to the bottom centre of the screen.
				// Trial mode shifts the start button 140 further left to leave room for the
				// purchase and quit buttons.
				int xoff = 100;
				int yoff = -100;

				if (mbRetrievingProfile)
				{
					GarveNo.Graphics.SetColor(Color.White);
					FontText(ref ksRetrievingProfile, SCREENW / 2 + xoff - 220, SCREENH + yoff - 200, 0.75f);
				}
				else
				{
					GarveNo.Graphics.SetScale(0.75f, 0.75f);
					CycleColours();

					if (memSelectCount == 0)
					{
						if (Guide.IsTrialMode)
						{
							xoff -= 140;
							GarveNo.Graphics.DrawImage(ref buttonStart, SCREENW / 2 + xoff - 128, SCREENH + yoff - 220);
							GarveNo.Graphics.SetColor(rcol, gcol, bcol);
							FontText(ref ksStartTrial, SCREENW / 2 + xoff - 250, SCREENH + yoff - 205);
							Draw_MenuButtonPurchase(SCREENW / 2 - 160, SCREENH - 100);
							Draw_MenuButtonB(ref ksQuit, SCREENW / 2 + 60, SCREENH - 100);
						}
						else
						{
							GarveNo.Graphics.DrawImage(ref buttonStart, SCREENW / 2 + xoff - 128, SCREENH + yoff - 220);
							GarveNo.Graphics.SetColor(rcol, gcol, bcol);
							FontText(ref ksStartGame, SCREENW / 2 + xoff - 250, SCREENH + yoff - 205);
							Draw_MenuButtonB(ref ksQuit, SCREENW / 2 - 50, SCREENH - 100);						
						}
					}

					// With no storage container, a note is drawn. Then Y on any pad, counted only
					// when memSelectCount is 0, clears saveLocationDisplayed and sets pressYCount
					// to 120.
					if (gmContainer ==null)
					{
						GarveNo.Graphics.SetColor(Color.White);
						GarveNo.Graphics.DrawImage(ref buttonY, SCREENW / 2 - 111, SCREENH + yoff - 153);
						FontText(ref ksNoStorage, (SCREENW / 2 - 184), (SCREENH + yoff - 150), 0.6f);
						for (int i = 0; i < 4; i++)
						{
							if (GarveNo.Joy.Hit(
								Microsoft.Xna.Framework.Input.Buttons.Y, i) && memSelectCount == 0)
							{
								saveLocationDisplayed = false;
								pressYCount = 120;
							}
						}		
					}
				}


				// Every pad is polled, so any controller can start. The loop index becomes the
				// PlayerIndex used for sign-in, profile lookup, quitting and purchase.
				for (int i = 0; i < 4; i++)
				{
					if (GarveNo.Joy.Hit(Buttons.Start, i) || 
						GarveNo.Joy.Hit(Buttons.A, i))
					{
						// A pad with a signed-in gamer starts profile retrieval at once. Otherwise
						// the sign-in guide is shown and the pad index is stored, so GamerSignedIn
						// can resume retrieval for that pad.
						if (Gamer.SignedInGamers.Count > 0 && Gamer.SignedInGamers[(PlayerIndex)i] != null)
						{
							BeginProfileRetrieval((PlayerIndex)i);
						}
						else
						{
							Guide.ShowSignIn(1, false);
							signedInGamer = null;
							current_player = null;
							miPlayerSigningInIndex = i;
							waitForPlayerSignIn = true;
						}
					}

					if (GarveNo.Joy.Hit(Buttons.B, i))
					{
						// sel starts at 1 so the confirmation opens on the option that does not
						// quit.
						miPlayerIndexWantsToQuit = (PlayerIndex)i;
						mbConfirmQuit = true;
						sel = 1;
						oldsel = 1;
					}
					else if (GarveNo.Joy.Hit(Buttons.X, i) && !mbShowingPurchase)
					{
						// A press while mbShowingPurchase is set is ignored, so the marketplace is
						// not reopened on top of itself.
						PurchaseGame((PlayerIndex)i);
					}
				}
			}

			// This runs once per retrieval: BeginProfileRetrieval clears current_player and this
			// block sets it. It waits for both the profile callback and mbStorageShown.
			if (mbProfileRetrieved && current_player == null && mbStorageShown)
			{
				Atomhex.player_type.ReadPlayerIDs();
				string playername = signedInGamer.Gamertag;
				// A gamertag with no saved record gets a new player created with an empty second
				// argument. A known one has its achievements loaded and counted into numachs.
				current_player = Atomhex.player_type.GetPlayer(playername);
				if (current_player != null)
				{
					Atomhex.ach_type.LoadAchievements(current_player.name);
					current_player.numachs = Atomhex.ach_type.CountAchs();
				}
				else
				{
					current_player = Atomhex.player_type.Create(playername, "");	
				}
				msPlayerAchievements = current_player.name + "'s Awards";
				msPlayerBests = current_player.name + "'s Personal Bests";
				GameState = gameState.setupIntro;
				sel = 0;
				oldsel = 0;
			}
		}

		/// <summary>
		/// Records the gamer for the pad and starts the asynchronous profile request, with
		/// ProfileRetrieved as callback, only once mbSplashScreenReached is set. In every case it
		/// clears the current player and resets all achievements, so nothing from a previous player
		/// carries over.
		/// </summary>
		static void BeginProfileRetrieval(PlayerIndex index)
		{
			signedInGamer = Gamer.SignedInGamers[index];
			if (mbSplashScreenReached)
			{
				signedInGamer.BeginGetProfile(ProfileRetrieved, null);
				mbRetrievingProfile = true;
			}

			current_player = null;
			ach_type.ResetAll();
		}

		/// <summary>
		/// Sign-in event handler. It acts only when the splash screen asked for a sign-in, and it
		/// clears the flag so a later sign-in does not restart retrieval.
		/// </summary>
		void GamerSignedIn(object sender, SignedInEventArgs e)
		{
			if (waitForPlayerSignIn)
			{
				BeginProfileRetrieval((PlayerIndex)miPlayerSigningInIndex);
				waitForPlayerSignIn = false;
			}
		}

		/// <summary>
		/// When the gamer profile is retrieved, call 'EndGetProfile' 
		/// and initialize all the profile data.
		/// </summary>
		static void ProfileRetrieved(IAsyncResult result)
		{
			// Completes the request begun in BeginProfileRetrieval. The gamer picture becomes the
			// image drawn on the title screen's player panel, and mbProfileRetrieved lets
			// SplashScreen finish loading the player.
			signedInGamer.EndGetProfile(result);
			gmProfile = signedInGamer.GetProfile();
			mbProfileRetrieved = true;
			mbRetrievingProfile = false;

			
			gamerPic = GarveNo.Graphics.CreateImage(gmProfile.GamerPicture);
		}

		/// <summary>
		/// Draws the purchase prompt each frame. In buyMeContinue, A carries on to setupIntro; in
		/// any other state, B sets mbQuit instead. X on any pad opens the marketplace.
		/// </summary>
		static void BuyMeScreen()
		{
			GarveNo.Graphics.SetScale(1, 1);
			GarveNo.Graphics.SetColor(Color.White);
			GarveNo.Graphics.DrawImage(ref buyMe_img, 0, 0);

			Draw_MenuButtonPurchase(SCREENW / 2 - 160, SCREENH - 100);

			if (GameState == gameState.buyMeContinue)
				Draw_MenuButtonA(ref ksDone, SCREENW / 2 + 60, SCREENH - 100);
			else
				Draw_MenuButtonB(ref ksQuit, SCREENW / 2 + 60, SCREENH - 100);

			
			for(int i = 0; i < 4; i++)
			{
				if (GameState == gameState.buyMeContinue)
				{
					if (GarveNo.Joy.Hit(Buttons.A, i)) 
					{
						GameState = gameState.setupIntro;

					}
				}
				else
				{
					if (GarveNo.Joy.Hit(Buttons.B, i)) 
					{
						mbQuit = true;
					}
				}

				if (GarveNo.Joy.Hit(Buttons.X, i) && !mbShowingPurchase)
				{
					PurchaseGame((PlayerIndex)i);
				}

			}
		}

		/// <summary>
		/// Draws a grey-tinted splash image with a dark panel, 60% of screen width by 50% of
		/// height, centred on it. On a 1280 by 720 screen, for example, the panel spans x 256 to
		/// 1024 and y 180 to 540. A on any pad returns to splashScreenSetup.
		/// </summary>
		static void ShowPurchaseError()
		{
			GarveNo.Graphics.SetScale(1, 1);
			GarveNo.Graphics.SetColor(Color.Gray);
			GarveNo.Graphics.DrawImage(ref splashScreen_img, 0, 0);

			GarveNo.Graphics.SetColor(50, 50, 50);
			GarveNo.Graphics.DrawRect(SCREENW / 2 - (SCREENW * 0.6f / 2), (SCREENH / 2 - (SCREENH * 0.5f / 2)), SCREENW * 0.6f, SCREENH * 0.5f);

			GarveNo.Graphics.SetColor(Color.White);
			float fLength = FontTextWidth(ref ksPurchaseError1);
			FontText(ref ksPurchaseError1, SCREENW / 2 - (fLength / 2), SCREENH / 2 - 50);
			// Widths are halved because these lines are drawn at scale 0.5, so centring uses the
			// drawn width rather than the unscaled one.
			fLength = FontTextWidth(ref ksPurchaseError2) * 0.5f;
			FontText(ref ksPurchaseError2, SCREENW / 2 - (fLength / 2), SCREENH / 2 + 30, 0.5f);
			fLength = FontTextWidth(ref ksPurchaseError3) * 0.5f;
			FontText(ref ksPurchaseError3, SCREENW / 2 - (fLength / 2), SCREENH / 2 + 60, 0.5f);

			Draw_MenuButtonA(ref ksContinue, SCREENW / 2 - 100, SCREENH - 100);

			for (int i = 0; i < 4; i++)
			{
				if (GarveNo.Joy.Hit(Buttons.A, i))
				{
					GameState = gameState.splashScreenSetup;
					return;
				}
			}
		}

		/// <summary>
		/// Prepares the title screen: builds the award percentage and level strings, resets
		/// counters and effects, and scatters the title letters. It also seeds the colour trail,
		/// switches to introLoop and restarts internal music when that option is selected.
		/// </summary>
		public static void SetupTitle()
		{
			msPercentage = "Awards: " + GetPercentage() + "%";

			// Thresholds are exclusive upper bounds: 24 awards is Beginner, 25 is Bronze, 60 is
			// Silver and 89 is Platinum. Only a count reaching NUMACHS gives Quintessence.
			if (current_player.numachs < 25)	
			{
				msAwardLevel = ksBeginner;

			}
			else if (current_player.numachs < 50)
			{
				msAwardLevel = ksBronze;
			}
			else if (current_player.numachs < 65)
			{
				msAwardLevel = ksSilver;
			}
			else if (current_player.numachs < 80)
			{
				msAwardLevel = ksGold;
			}
			else if (current_player.numachs < 90)	
			{
				msAwardLevel = ksPlatinum;
			}
			else if (current_player.numachs < NUMACHS)
			{
				msAwardLevel = ksDiamond;
			}
			else{
				msAwardLevel = ksQuintessence;
			}

			msAwardLevel = "Level: " + msAwardLevel;

			titleCounter = 0;
			titleCounter2 = 0;
			howToPlayPage = 0;
			gxoff = 0;
			gyoff = 0;
			// A is ignored until bombtime counts down to 0, so a press carried over from the
			// previous screen is not taken as a menu choice.
			bombtime = 20;
			MakePlasma();
			Atomhex.titleletter_type.SetHome();
			// Letters 0 to 6 each get a random target and move there. On the first title visit
			// they are then placed straight back on their origins.
			for (int i = 0; i <= 6; i++) 
			{
				titleletters[i].RandomizeTarget();
				titleletters[i].MoveToTarget();
			}

			if (firsttimetitle)  
			{
				firsttimetitle = false;
				for (int i = 0; i <= 6; i++) 
				{
					titleletters[i].SetTargetToOrigin();
					titleletters[i].MoveToTarget();
				}
			}

			// Filling from index 9 down, with two colour cycles per entry, gives the same
			// ten-colour trail that ShowTitle builds over time. The first frame therefore already
			// shows graded colours.
			for (int i = 9; i >= 0; i--)
			{
				CycleColours();
				CycleColours();
				titleColr[i] = rcol;
				titleColg[i] = gcol;
				titleColb[i] = bcol;
			}



			GameState = gameState.introLoop;


			// If we want internal music, start it up.
			if (playMusic == musicSelection.Internal)
			{
				StopMusic();
				StartMusic(0);
			}

		}
		/// <summary>
		/// Draws one title frame: hex background and animated letters, then the difficulty menu,
		/// the quit confirmation, or the main menu with the player panel. After 1370 frames without
		/// menu movement it switches to the score display.
		/// </summary>
		public static void ShowTitle()
		{
			int i;

			GameStateCache = gameState.introLoop;

			float scaleX = 0;
			float scaleY = 0;

			GarveNo.Graphics.SetScale(1, 1);
			GarveNo.Graphics.SetLineWidth(2);
			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
			GarveNo.Graphics.SetAlpha(1.0f);

			GarveNo.Graphics.Cls();
			oldsel = sel;
			DrawHexBackground();


			GarveNo.Graphics.SetLineWidth(2);
			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
			GarveNo.Graphics.SetAlpha(1.0f);
			
			// Each frame the newest colour goes into slot 9. Every 4th frame the slots shift down
			// by one, so letter k, which reads slot k, lags behind the newest colour.
			CycleColours();
			CycleColours();
			titleColr[9] = rcol; titleColg[9] = gcol; titleColb[9] = bcol;
			if (titleCounter % 4 == 0)
			{
				for (i = 1; i <= 9; i++)
				{
					titleColr[i - 1] = titleColr[i]; titleColg[i - 1] = titleColg[i]; titleColb[i - 1] = titleColb[i];
				}
			}
			// Every 80 frames the next letter is pulled home, with f stepping from 0 to 19 once
			// per 4 frames. For titleCounter 85, l is 1 and f is 1. After frame 559, l exceeds 6
			// and no letter is pulled.
			int f = (titleCounter / 4) % 20;
			int l = titleCounter / 80;
			if (l < 7)  titleletters[l].SetTargetToOrigin(f);
			for (i = 0; i <= 6; i++)
			{
				titleletters[i].Update();
			}

			GarveNo.Graphics.SetScale( 1, 1);
			GarveNo.Graphics.SetRotation(titleCounter*4);
			// Letters 4 to 6 are drawn as gems, and letters 0 to 3 below as atoms with animated
			// rings. All are drawn under a rotation that advances 4 per frame.
			for (int k = 4; k <= 6; k++)
			{
				GarveNo.Graphics.SetColor((byte)titleColr[k], (byte)titleColg[k], (byte)titleColb[k]);
				Atomhex.titleletter_type titleletter = titleletters[k];
				for (int j = 0; j <= titleletter.numpoints-1; j++)
				{
					// From frame 700, one highlighted point moves every 3 frames through 112
					// slots, and letter k owns slots k*16 to k*16+15. At titleCounter 751 the slot
					// is 17, which is point 1 of letter 1. That point is drawn white and larger.
					if (titleCounter < 700 || 
	                    (titleCounter - 700) / 3 % 112 != j + k * 16)
					{
						GarveNo.Graphics.SetColor((byte)titleColr[k], (byte)titleColg[k], (byte)titleColb[k]);
						scaleX = 1;
						scaleY = 1;
					}
					else
					{
						GarveNo.Graphics.SetColor(255, 255, 255);
						scaleX = 1.2f;
						scaleY = 1.2f;
					}
					GarveNo.Graphics.SetScale(scaleX, scaleY);
					GarveNo.Graphics.DrawImage(ref gem_img, titleletter.x[j] + 0.8f - scaleX, titleletter.y[j] + 0.8f - scaleY);
					GarveNo.Graphics.SetScale( 1, 1);
				}
			}

			GarveNo.Graphics.SetScale( 0.8f, 0.8f);
			GarveNo.Graphics.SetColor(200, 200, 200);
			for (int k = 0; k <= 3; k++)
			{
				GarveNo.Graphics.SetColor((byte)titleColr[k], (byte)titleColg[k], (byte)titleColb[k]);
				Atomhex.titleletter_type titleletter = titleletters[k];
				for (int j = 0; j <= titleletter.numpoints-1; j++)
				{
					if (titleCounter < 700 || 
	                    (titleCounter - 700) / 3 % 112 != j + k * 16)
					{
						GarveNo.Graphics.SetColor((byte)titleColr[k], (byte)titleColg[k], (byte)titleColb[k]);
						scaleX = 0.8f;
						scaleY = 0.8f;
					}
					else
					{
						GarveNo.Graphics.SetColor(255, 255, 255);
						scaleX = 1;
						scaleY = 1;
					}
					GarveNo.Graphics.SetScale(scaleX, scaleY);
					// Each position shifts by 0.8 minus the scale: 0 for a normal atom, and -0.2
					// for the enlarged highlighted one.
					GarveNo.Graphics.DrawImage(ref atom_small_img, titleletter.x[j] + 0.8f - scaleX, titleletter.y[j] + 0.8f - scaleY);
					// The ring frame advances every 2 frames, offset by point index, and cycles
					// through 32 frames.
					GarveNo.Graphics.DrawImage(ref rings_imgs, titleletter.x[j] + 0.8f - scaleX, titleletter.y[j] + 0.8f - scaleY, (titleCounter + j) / 2 % 32);
					GarveNo.Graphics.SetScale(0.8f, 0.8f);
				}

			}

			GarveNo.Graphics.SetRotation(0);
			titleCounter++;
			titleCounter2++;
			// Any menu movement in DoMenuJoy resets titleCounter2 to 0, and so does the open
			// difficulty menu. The score display therefore starts only after idle time.
			if (titleCounter2 == 1370)
			{
				GameState = gameState.showScores;
				titleCounter = 0;
				SetUpScores();
				return;
			}

			// DoMenuJoy decrements bombtime too, so while a menu is active it drops by 2 per
			// frame.
			bombtime--;
			if (bombtime < 0)
				bombtime = 0;

			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);

			if (GameState == gameState.askForDifficulty)
			{
				titleCounter2 = 0;



				Draw_MenuButtonA(ref msSelectA, SCREENW / 2 - 32, SCREENH - 100);

				Draw_MenuButtonB(ref msSelectB, SCREENW / 2 + 50, SCREENH - 100);

				GarveNo.Graphics.SetColor(255, 255, 0);
				FontText(ref ksDifficultyMenu, SCREENW / 2 - 156, SCREENH / 2);
				for (int n = 0; n < 3; n++)
				{
					// sel is preset to the last starting difficulty when this menu opens, and the
					// confirmed sel becomes the new startingdifficulty.
					MenuItem(SCREENW / 2 - 390, SCREENH / 2 + 60 + n * 40, ref saDifficultyOptions[n], sel == n);
				}
				bool launch = DoMenuJoy(3);

				if (launch)
				{
	                startingdifficulty = sel;
	                playgame = true;
					GameState = gameState.setupGame;
				}
				else if (GarveNo.Joy.Hit(Buttons.B))
				{
					// B returns to the main menu with the cursor on its first entry.
					sel = 0;
					oldsel = 0;
					GameState = gameState.introLoop;
				}
			}
			else
			{


				if (mbInSubMenu)
				{
					switch (miParentMenuSel)
					{
						case 4: //Quit


							// Conf returns true once answered. sel 0 requests quitting; otherwise
							// the submenu closes and the cursor stays on the Quit entry.
							if (Conf(ref ksSure, 100))
							{
								bombtime = 20;
								if (sel == 0)
								{
									mbQuitRequest = true;
								}
								else
								{
									miParentMenuSel = 0;
									mbInSubMenu = false;
									sel = 4;
									oldsel = 4;
								}
							}
							break;

						default:
							break;
					}
				}

				else
				{

					if (Guide.IsTrialMode)
					{
						Draw_MenuButtonPurchase(SCREENW / 2 - 180, SCREENH - 100);
						Draw_MenuButtonA(ref msSelectA, SCREENW / 2 + 40, SCREENH - 100);
						// Only the current player's X press counts, and the purchase is made for
						// the signed-in gamer's pad.
						if (GarveNo.Joy.Hit(Buttons.X, currentPlayer()) && signedInGamer != null)
						{
							PurchaseGame(signedInGamer.PlayerIndex);
						}
					}
					else
					Draw_MenuButtonA(ref msSelectA, SCREENW / 2 - 90, SCREENH - 100);

					// DoMenuJoy runs before the items are drawn, so they show this frame's
					// selection.
					bool launch = DoMenuJoy(5);


					MenuItem(SCREENW / 2 - 300, SCREENH / 2 + 0, ref saStartMenu[0], sel == 0);
					MenuItem(SCREENW / 2 - 300, SCREENH / 2 + 40, ref saStartMenu[1], sel == 1);
					MenuItem(SCREENW / 2 - 300, SCREENH / 2 + 80, ref saStartMenu[2], sel == 2);
					MenuItem(SCREENW / 2 - 300, SCREENH / 2 + 120, ref saStartMenu[3], sel == 3);
					MenuItem(SCREENW / 2 - 300, SCREENH / 2 + 160, ref saStartMenu[4], sel == 4);

					GarveNo.Graphics.SetScale(1, 1);

					// Print current player at top right
					float fScale = 0.5f;
					// The panel width comes from the award level text at scale 0.66 plus 16
					// padding. The name, at scale 0.5, is centred on that width.
					float first_length = FontTextWidth(ref current_player.name) * fScale;

					float x = 760;
					float y = 420;

					GarveNo.Graphics.SetColor(50, 50, 50);
					// Multiply blend with dark grey darkens the background behind the panel before
					// the grey outline is drawn in alpha mode.
					GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Multiply);


					float fLength = FontTextWidth(ref msAwardLevel) * 0.66f;
					float fWidth = fLength + 16;


					GarveNo.Graphics.DrawRect(x + 32, y, fWidth, 64);




					GarveNo.Graphics.SetColor(Color.Gray);
					GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);
					GarveNo.Graphics.DrawRect(x + 32, y, fWidth, 64, false);

					GarveNo.Graphics.SetColor(Color.White);
					FontText(ref current_player.name, x + (fWidth/2) - (first_length/2), y - 20, fScale);

				
					fScale = 0.66f;

					GarveNo.Graphics.SetColor(240, 0, 0);
				
					FontText(ref msPercentage, x  + 12 + 32, y + 8, fScale );

					FontText(ref msAwardLevel, x + 12 + 32, y + 32 + 2, fScale);



					GarveNo.Graphics.SetColor(Color.White);
					if (gamerPic != null)
					{
						GarveNo.Graphics.DrawImage(ref gamerPic, x, y + 32, 0);
					}

					GarveNo.Graphics.SetColor(Color.Gray);
					GarveNo.Graphics.DrawRect(x - 32, y, 64, 64, false);

					if (gmContainer == null)
					{
						GarveNo.Graphics.SetColor(Color.White);
						FontText(ref msProfileCantSave, x - 32, y + 32 + 34, 0.6f);
					}



					if (launch)
					{
						switch (sel)
						{

							// A first play always goes to the controller screen, even when
							// difficulty selection is enabled.
							case 0: //START NEW GAME THREAD


								// If set to ask for difficulty in the menu, let them choose difficulty
								if (mbAskForDifficulty && !mbFirstPlay)
								{
									sel = startingdifficulty;
									oldsel = startingdifficulty;
									GameState = gameState.askForDifficulty;
								}
								else
								{
									// Otherwise just go
									if(mbFirstPlay)
									{
										GameState = gameState.showController;
									}
									else
									{
										playgame = true;
										GameState = gameState.setupGame;
									}
								}
								break;


							case 1:

								SetupSettings();

								break;

							case 2: // hall of fame

								SetUpAwards(-1);
								break;

							case 3://How to play

								SetupHowTo();
								break;

							case 4:

								// Go back to splash screen
								GameState = gameState.splashScreenSetup;
								break;

							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Horizontal counterpart of DoMenuJoy: it steps sel left or right with wraparound and the
		/// same repeat delays, and returns true on an accepted A press. jdmx is zeroed whenever no
		/// step is taken.
		/// </summary>
		static bool DoMenuJoyX(int selTotalX)
		{
			bool accepted = false;
			selTotalX--;
			oldsel = sel;
			jdmx = GarveNo.Joy.Pitch(currentPlayer()) + GarveNo.Joy.X(currentPlayer());
			if (GarveNo.Joy.Down(Buttons.DPadLeft, currentPlayer())) 
				jdmx = -1;
			if (GarveNo.Joy.Down(Buttons.DPadRight, currentPlayer())) 
				jdmx = 1;
	  
			if (jdmx == 0)
				mbInputScrolling = false;

			if (jdmx < 0.000f && miInputTimer == 0)
			{
				sel = sel - 1;
				if (sel < 0) sel = selTotalX;
				if (mbInputScrolling) 
					miInputTimer = 10; 
				else 
					miInputTimer = 20;
				mbInputScrolling = true;
				titleCounter2 = 0;
			}
			else if (jdmx > 0.000f && miInputTimer == 0)
			{
				sel = sel + 1;
				if (sel > selTotalX) sel = 0;
				if (mbInputScrolling) 
					miInputTimer = 10; 
				else 
					miInputTimer = 20;
				mbInputScrolling = true;
				titleCounter2 = 0;
			}
			else
				jdmx = 0;

	        if (miInputTimer > 0) { miInputTimer--; }
			bombtime = bombtime - 1;
			if (bombtime < 0) 
				bombtime = 0;
	  
			if (GarveNo.Joy.Hit(Buttons.A, currentPlayer()) && bombtime == 0)
			{
				PlaySound2(menu_click_snd);
				accepted = true;
				bombtime = 10;
			}

			if (sel != oldsel) 
				PlaySound2(menu_change_snd);
			return accepted;
		}

		/// <summary>
		/// Opens the marketplace for the given pad and marks it shown. If a GamerPrivilegeException
		/// is thrown, it switches to the purchase error screen, clears both quit flags and names
		/// the controller as purchaser plus 1, so PlayerIndex.One reads as controller 1.
		/// </summary>
		static void PurchaseGame(PlayerIndex purchaser)
		{
			try
			{
				Guide.ShowMarketplace(purchaser);
				mbShowingPurchase = true;
			}
			catch (Microsoft.Xna.Framework.GamerServices.GamerPrivilegeException)
			{
				GameState = gameState.purchaseError;
				mbQuitRequest = mbConfirmQuit = false;	// a refused purchase leaves the quit
				ksPurchaseError2 = "Please ensure the profile on controller " + (int)(purchaser + 1) + " is signed into XBOX Live";
			}
		}

		private static bool DoMenuJoy(int selTotalY)
		{
			return DoMenuJoy(selTotalY, currentPlayer());
		}

		/// <summary>
		/// Moves sel up or down through selTotalY entries with wraparound, combining stick, Pitch
		/// and Yaw readings, with the D-pad overriding them. It returns true on an A press once
		/// bombtime has reached 0.
		/// </summary>
		private static bool DoMenuJoy(int selTotalY, PlayerIndex playerIndex)
		{
			bool accepted = false;

			selTotalY--;
			// A selection left over from a longer menu, such as 4 from the five-entry title menu,
			// is reset to 0 when a three-entry menu is shown.
			if (sel > selTotalY) sel = 0;
			oldsel = sel;
			float x = GarveNo.Joy.Pitch(playerIndex) + GarveNo.Joy.X(playerIndex);
			float y = GarveNo.Joy.Yaw(playerIndex) + GarveNo.Joy.Y(playerIndex);
			if (GarveNo.Joy.Down(Buttons.DPadUp, playerIndex)) 
				y = -1;
			if (GarveNo.Joy.Down(Buttons.DPadDown, playerIndex)) 
				y = 1;
			if (GarveNo.Joy.Down(Buttons.DPadLeft, playerIndex)) 
				x = -1;
			if (GarveNo.Joy.Down(Buttons.DPadRight, playerIndex)) 
				x = 1;

			// The x reading only detects when all input is released. Release ends scrolling, so
			// the next press waits the longer delay.
			if (x == 0 && y == 0)
				mbInputScrolling = false;

			if (y < 0.000f && miInputTimer == 0)
			{
				sel = sel - 1;
				if (sel < 0) sel = selTotalY;
				// The first step sets a 20-frame delay, and held input repeats every 10 frames.
				// The timer already counts down in this same call, so a step at frame 0 allows the
				// next at frame 20, or at frame 10 while scrolling.
				if (mbInputScrolling) 
					miInputTimer = 10; 
				else 
					miInputTimer = 20;
				mbInputScrolling = true;
				titleCounter2 = 0;
			}
			if (y > 0.000f && miInputTimer == 0)
			{
				sel = sel + 1;
				if (sel > selTotalY) sel = 0;
				if (mbInputScrolling) 
					miInputTimer = 10; 
				else 
					miInputTimer = 20;
				mbInputScrolling = true;
				titleCounter2 = 0;
			}

	        if (miInputTimer > 0) { miInputTimer--; }

			bombtime = bombtime - 1;
			if (bombtime < 0) 
				bombtime = 0;

			if (GarveNo.Joy.Hit(Buttons.A, playerIndex) && bombtime == 0)
			{
				PlaySound2(menu_click_snd);
				accepted = true;
				bombtime = 10;
			}

			if (sel != oldsel) 
				PlaySound2(menu_change_snd);
			return accepted;
		}

		/// <summary>
		/// Draws the label at scale 0.75, 32 pixels right of the button image, and restores the
		/// caller's blend mode. Colour is left white and scale at 0.75 afterwards.
		/// </summary>
		static void Draw_MenuButtonA(ref string text, int x, int y)
		{
			GarveNo.Graphics.BlendModes currentBlend = GarveNo.Graphics.GetBlend();

			GarveNo.Graphics.SetColor(255, 255, 255);
			GarveNo.Graphics.SetAlpha(1);
			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);
			FontText(ref text, x + 32, y, 0.75f);

			GarveNo.Graphics.SetScale(0.75f, 0.75f);

			GarveNo.Graphics.DrawImage(ref buttonA, x, y);

			GarveNo.Graphics.SetBlend(currentBlend);
		}

		/// <summary>
		/// Same layout as Draw_MenuButtonA, with the B button image.
		/// </summary>
		static void Draw_MenuButtonB( ref string text, int x, int y)
		{
			GarveNo.Graphics.BlendModes currentBlend = GarveNo.Graphics.GetBlend();

			GarveNo.Graphics.SetColor(255, 255, 255);
			GarveNo.Graphics.SetAlpha(1);
			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);
			FontText(ref text, x + 32, y, 0.75f);

			GarveNo.Graphics.SetScale(0.75f, 0.75f);
			GarveNo.Graphics.DrawImage(ref buttonB, x, y);

			GarveNo.Graphics.SetBlend(currentBlend);
		}

		/// <summary>
		/// Same layout as Draw_MenuButtonA, with the X button image and the purchase text.
		/// </summary>
		static void Draw_MenuButtonPurchase(int x, int y)
		{
			GarveNo.Graphics.BlendModes currentBlend = GarveNo.Graphics.GetBlend();

			GarveNo.Graphics.SetColor(255, 255, 255);
			GarveNo.Graphics.SetAlpha(1);
			GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Alpha);
			FontText(ref msPurchase, x + 32, y, 0.75f);

			GarveNo.Graphics.SetScale(0.75f, 0.75f);
			GarveNo.Graphics.DrawImage(ref buttonX, x, y);
			GarveNo.Graphics.SetBlend(currentBlend);
		}

		/// <summary>
		/// Tracks a keyboard sequence: each cheatarray flag is set only when all earlier flags are
		/// set and its own key is hit, so it advances one step per hit. A wrong key does not clear
		/// progress. With all seven flags set, S enables cheats, and the sound plays only the first
		/// time.
		/// </summary>
		public static void CheckSetCheatEnable()
		{
			if (cheatarray[0])
			{
				if (cheatarray[1])
				{
					if (cheatarray[2])
					{
						if (cheatarray[3])
						{
							if (cheatarray[4])
							{
								if (cheatarray[5])
								{
									if (cheatarray[6])
									{
										if (GarveNo.Key.Hit(Keys.S)) 
										{
											if (!cheatenabled) 
	                                            PlaySound2(achieve_all_snd, 1f, 0f, 1f);
											cheatenabled = true;
										}

									}
									else
									{
										if (GarveNo.Key.Hit(Keys.R))  
											cheatarray[6] = true;
									}

								}
								else
								{
									if (GarveNo.Key.Hit(Keys.A))  
										cheatarray[5] = true;
								}

							}
							else
							{
								if (GarveNo.Key.Hit(Keys.W))  
									cheatarray[4] = true;
							}

						}
						else
						{
							if (GarveNo.Key.Hit(Keys.D))  
								cheatarray[3] = true;						
						}
					}
					else
					{
						if (GarveNo.Key.Hit(Keys.I))  
							cheatarray[2] = true;
					}

				}
				else
				{
					if (GarveNo.Key.Hit(Keys.R))  
						cheatarray[1] = true;
				}
			}
			else
			{
				if (GarveNo.Key.Hit(Keys.G))  
					cheatarray[0] = true;
			}
		}
	}
}
