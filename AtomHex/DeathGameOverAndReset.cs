/*
 * Runs the player's death, the game-over and get-ready sequences, the end-of-game routing and the
 * per-game resets, all through static fields shared with the rest of the partial class. KillPlayer
 * starts a death by setting dying and the killed state. playerKilled then runs one frame per call
 * for 100 frames, takes a life and moves either to gameOver (DoGameOver animates until endGame) or
 * to getReady1 (GetReady runs its two phases up to endGetReady). RemoveAll, DestroyAll and
 * FreezeEmAll walk the same set of enemy lists. ResetGame and SetSpeeds set the
 * difficulty-dependent values before a game starts.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

using GarveNo;

namespace AtomHex
{
	public partial class Atomhex : Game
	{
		//---------------------
		#region Cls

		private static void Cls()
		{
			// Fills the whole screen with black at 0.65 alpha in subtract blend mode, then puts
			// alpha back to 1 and the blend back to Alpha so that later drawing is unaffected.
			Graphics.SetBlend(Graphics.BlendModes.Subtract);
			Graphics.SetColor(Color.Black);
			Graphics.SetAlpha(0.65f);
			Graphics.DrawRect(0, 0, Graphics.Width(), Graphics.Height());
			Graphics.SetAlpha(1);
			Graphics.SetBlend(Graphics.BlendModes.Alpha);
		}

		#endregion

		//---------------------
		#region endGame

		//if we are a new high score.... 
		public static void endGame()
		{
			// The full removal also drops killer entities, and gems and powerups too when not
			// subatomic. The scroll offsets go back to zero.
			RemoveAll(true);
			gxoff = 0;
			gyoff = 0;

			bool newPersonalBest = false;
			// laststartingdifficulty is set in ResetGame, so the personal best compared here is
			// the one for the difficulty this game started at.
			if (current_player.scores_long[laststartingdifficulty] < pscore) newPersonalBest = true;

			// Any one of the three conditions leads to high-score entry. For example, pscore 500
			// with lowesthiscore 800 still qualifies if the stored best for this difficulty was
			// 400.
			if (pscore > lowesthiscore || achievementset > 0 || newPersonalBest)
			{
				if (playMusic == musicSelection.Internal)
					StartMusic(2);
				score.HighScoreSetup(achievementset);
				GameState = gameState.newHighScore;

				// Achievements are saved under the current player's name, and the stored count is
				// refreshed from ach_type.
				if (achievementset > 0)
				{
					mbShowAchievements = true;
					ach_type.SaveAchievements(current_player.name);
					current_player.numachs = ach_type.CountAchs();
				}
			}
			else
			{
				if (playMusic == musicSelection.Internal)
					StartMusic(0);
				// With a score, the score table is shown starting from an offset of -20. A zero
				// score goes to the buy screen in trial mode and otherwise straight back to the
				// intro.
				if (pscore > 0)
				{
					//setup showscoresend
					showScoresF = -20;
					GameState = gameState.showScoresEnd;
					SetUpScores(showScoresF);
				}
				else
				{
					//trial version ... go no further.
					if (Guide.IsTrialMode)
						GameState = gameState.buyMeContinue;
					else //setup intro
						GameState = gameState.setupIntro;
				}

			}
			// For playlist music this resumes playback after the PauseMusic call made in
			// KillPlayer.
			if (playMusic == musicSelection.Playlist) ResumeMusic();
			mbPlayingGame = false;
			// Clears the in-game flag and saves the config on every path through endGame.
			SaveConfig();
		}

		#endregion

		#region Drawing

		/// <summary>
		/// All world drawing is delegated to Graphics.RenderWorld before the base Draw runs.
		/// </summary>
		protected override void Draw(GameTime gameTime)
		{
			Graphics.RenderWorld(gameTime);
			base.Draw(gameTime);
		}

		#endregion

		#region etc

		private static string CreateShortMD5(string text)
		{
			// Sets the shared md object's Value and reads back its FingerPrint. The result is cut
			// by BraroVia.Left with a length of 8.
			md.Value = text;
			text = md.FingerPrint;
			return BraroVia.Left(ref text, 8);
		}


		//---------------------------
		//  GameOver
		public static void DoGameOver()
		{
			// Each call draws one game-over frame on top of the still-updating world. dying is set
			// again because playerKilled cleared it just before switching to this state.
			float twid = FontTextWidth( ref ksGameOver );
			dying = true;
			UpdateAll();
			Graphics.Cls();
			DrawPsych2(2, 2, 0, SHOT_WHITE, hscale);
			DrawAll();
			Graphics.SetAlpha(0.4f);
			// Draws six overlaid copies of the text, coloured by SetToCol. Each copy's phase is
			// offset by rep*2, and once gameOverLooper passes 180 - rep*2 every copy uses the same
			// phase, so the copies merge. A negative sine is clamped to 0, so the text shrinks
			// away instead of flipping.
			for (int rep = 0; rep <= 5; rep++)
			{
				float tscale = BraroVia.Sin(gameOverLooper / 2 + rep * 2);
				if (gameOverLooper > 180 - rep * 2)
					tscale = BraroVia.Sin(gameOverLooper / 2);
				if (tscale < 0)
					tscale = 0;
				SetToCol(rep, tscale);
				// The x position subtracts half of twid*scale, where the scale is tscale*9, so the
				// text is centred. At tscale 1 the offset is 4.5*twid. The added sin/cos wobble
				// has a radius of gameOverLooper/9 pixels, which is 20 when the looper reaches
				// 180.
				DrawString(ref ksGameOver, SCREENW / 2 - tscale * twid * 4.5f * 0.5f + BraroVia.Sin(gameOverLooper * 4) * gameOverLooper / 9, SCREENH / 2 - tscale * 100 + BraroVia.Cos(gameOverLooper * 4) * gameOverLooper / 9, tscale * 9);
			}
			Graphics.SetAlpha(1);
			// playerKilled starts the looper at 2 and it steps by 2, so it stays even and hits
			// exactly 360 after 179 frames. An odd start would never satisfy the equality.
			gameOverLooper += 2;
			if (gameOverLooper == 360)
			{
				StopMusic();
				endGame();
			}
		}

		//------------
		//
		public static void CenterPlayer()
		{
			// The default overload places the player at the centre, not at the bottom.
			CenterPlayer(false);
		}
		public static void CenterPlayer(bool bot)
		{
			// Puts the player at the playfield centre, or 32 pixels above the bottom edge when bot
			// is set. The camera offset centres the screen on the playfield, and velocity is
			// cleared.
			px = PLAYFIELDW / 2;
			py = PLAYFIELDH / 2;
			if (bot)
				py = PLAYFIELDH - 32;
			gxoff = (PLAYFIELDW - SCREENW) / 2;
			gyoff = (PLAYFIELDH - SCREENH) / 2;
			velocity = Vector2.Zero;
		}

		//--------------
		//  GetReady
		public static void GetReady()
		{
			// Runs in two phases driven by getReadyCount, one frame per call.
			float twid = FontTextWidth(ref ksGetReady);
			if (GameState == gameState.getReady1)
			{
				Graphics.Cls();
				UpdateAll();
				DrawPsych2(2, 2, 0, SHOT_WHITE);
				DrawAll();
				for (int rep = 0; rep <= 5; rep++)
				{
					SetToCol(rep);
					// Phase one: tscale grows by 1.5 per frame and caps at 90 by frame 60. The
					// spiral radius (90 - tscale)*2 shrinks from 180 to 0, so six coloured copies
					// of the text spin inward while growing.
					float tscale = getReadyCount * 1.5f;
					if (tscale > 90) tscale = 90;
					DrawString(ref ksGetReady, SCREENW / 2 - Math.Abs(BraroVia.Sin(tscale)) * twid * 4.5f * 0.5f + BraroVia.Sin(rep * 60 + tscale * 3) * (90 - tscale) * 2, SCREENH / 2 - Math.Abs(BraroVia.Sin(tscale)) * 100 + BraroVia.Cos(rep * 60 + tscale * 3) * (90 - tscale) * 2, Math.Abs(BraroVia.Sin(tscale)) * 9);
				}
				getReadyCount++;

				// After 80 frames the counter restarts at 0 for phase two.
				if (getReadyCount == 80)
				{
					getReadyCount = 0;
					GameState = gameState.getReady2;
				}
			}
			else
			{
				// Phase two draws six shrinking hexagons, each with a copy offset by one pixel.
				// The size is 42 - getReadyCount + 5 - rep, so at count 41 the innermost one (rep
				// 5) has size 1. The player appears after 10 frames. The phase ends when the
				// counter reaches 42, and a counter already at 180 or more ends it at once.
				if (getReadyCount < 180)
				{
					Graphics.Cls();
					UpdateAll();
					DrawPsych2(2, 2, 0, SHOT_WHITE);
					DrawAll();
					if (getReadyCount > 10) DrawPlayer(px, py, pr);
					for (int rep = 0; rep <= 5; rep++)
					{
						SetToCol(rep);
						DrawHex(SCREENW / 2,
							SCREENH / 2,
							42 - getReadyCount + 5 - rep);
						DrawHex(SCREENW / 2 + 1,
								SCREENH / 2 + 1,
								42 - getReadyCount + 5 - rep);
					}
					getReadyCount++;
					if (getReadyCount == 42)
					{
						GameState = gameState.endGetReady;
						return;
					}
				}
				else
					GameState = gameState.endGetReady;
			}
		}


		//----------------
		//KillPlayer
		// return false if player did not die, i.e. if shielded

		public static bool KillPlayer()
		{
			// Returns false with no effect while invulnerable, while shielded or while a death is
			// already running. The dying check stops a second death from starting during the
			// sequence.
			if (nokillme || player_shield > 0)
				return false;

			if (dying) return false;
			dying = true;
			// Clearing nodeath ends the no-death run that ResetGame starts.
			nodeath = false;

			// stop freeze sound so it doesnt carry on when you die
			if (freeze_chn != null)
			{
				// The stored channel comes from FreezeEmAll. It is stopped and then nulled so that
				// a later death does not touch it again.
				if (Audio.ChannelPlaying(freeze_chn))
					Audio.StopChannel(freeze_chn);
				freeze_chn = null;
			}

			// player death effects.
			PlaySound2(player_hit_snd);
			// Sixty-four white sparks at the player's position. RemoveAll(false) keeps killer
			// entities, and killCount restarts because playerKilled uses it as its frame counter.
			for (int rep = 0; rep <= 63; rep++)
				part.Create(px, py, DEATHSPARK, 240, 240, 240);
			RemoveAll(false);
			killCount = 0;
			if (mbFirstPlay)
				Tutorial.Reset();
			PauseMusic();
			GameState = gameState.killed;

			return true;
		}

		private void playerKilled()
		{
			// Called once per frame in the killed state, so rumble is requested on every frame of
			// the sequence.
			if (mbRumbleEnabled) Joy.Rumble(rumbleStyle_die, currentPlayer());
			{
				int cr, cg,cb;
				Graphics.Cls();
				// For the first 8 frames, 30 sparks per frame cycle through the six colours via
				// (rep+killCount)%6. The brightness runs from 0.5 to 1.0 with |cos(killCount*22)|,
				// and at killCount 0 the cosine is 1, giving full brightness.
				if (killCount < 8)
				{
					float brightness = 0.5f + (Math.Abs(BraroVia.Cos(killCount*22)) * 0.5f);
					for (int rep = 0; rep <= 29; rep++)
					{
						SetRGB((rep+killCount) % 6, out cr, out cg, out cb);
						part.Create(px, py, DEATHSPARK, (int)(cr*brightness), (int)(cg*brightness), (int)(cb*brightness));
					}
				}

				if (killCount < 48)
				{
					// Plasma bursts for frames 0 to 47. The strength argument killCount/8 uses
					// integer division, so it goes 0 through 5.
					CreateBurstPlasma(px, py, killCount/8);
				}

				UpdateAll(killCount);
				DrawPsych2(2, 2, 0, shot.shotcol, hscale);
				DrawAll();

				killCount++;
			}
			// On frame 100 the death resolves: shot upgrades, freezes, flashes and hex and gem
			// counters go back to their starting values, and a life is taken.
			if (killCount == 100)
			{
				GC.Collect();

				Hints.Reset();
				subatomic = false;
				RemoveAll(true);
				MakePlasmaFull(0, 0,0,true);

				numshots = 2;
				shotspeed = 3;
				shocked = 0;
				rainbowshots = 0;
				enemy_frozen = 0;
				shooterfrozen = 0;
				shottimer = 0;
				shot_back = 0;
				shot_side = 0;
				shot_split = false;
				screenflash = 0;
				screenflashcol = 0;
				freeze_speed = 0;
				notshooting = 0;
				releasecounter = 0;
				enemy_hex.wehave6 = 0;
				for (var rep = 0; rep <= 5; rep++) enemy_hex.Hexcounts[rep] = 0;
				shot.shotcol = 0;
				for (var rep=0;rep<=5;rep++)gem.samecount[rep]=0;

				numplayers--;
				CenterPlayer();

				// With no lives left, the game-over state starts gameOverLooper at 2, which must
				// stay even for DoGameOver's check. Otherwise the get-ready sequence starts from
				// count 0.
				if (numplayers == 0)
				{
					PlaySound2(game_over_snd);
					GameState = gameState.gameOver;
					gameOverLooper = 2;
					RemoveAll(true);
				}
				else
				{
					jdfx = 0;
					jdfy = 0;
					PlaySound2(get_ready_snd);
					GameState = gameState.getReady1;
					getReadyCount = 0;
					GC.Collect();
				}

				// Clearing dying lets KillPlayer start a new death in the next life.
				dying = false;
			}
		}
		#endregion

		//---------------------
		#region RemoveAll

		public static void RemoveAll()
		{
			RemoveAll(false);
		}

		/// <summary>
		/// With all false, entities flagged killer survive. With all true, everything in the lists
		/// goes. Each loop reads Next before removing a node, because a removed LinkedListNode no
		/// longer links to its neighbours.
		/// </summary>
		public static void RemoveAll(bool all)
		{
			enemy_atomic_force.inFlight = 0; enemy_atomic_force_list.Clear(); 

			{
				LinkedListNode<Atomhex.laser> l = laser_list.First;
				while (l != null)
				{
					LinkedListNode<Atomhex.laser> temp = l.Next;
					if (all || !l.Value.killer) l.Value.Kill();
					l = temp;
				}
			}

			enemy_hex.wehave6 = 0;
			// Outside subatomic the hex scale resets, and a full removal also clears gems and
			// powerups. In subatomic play those are kept.
			if (!subatomic)
			{
				hscale = 1;
				if (all) gem_list.Clear();
				if (all) pu_list.Clear();
			}
			{
				// Every big atom is killed whatever all and killer are set to.
				LinkedListNode<Atomhex.enemy_bigatom> egi = enemy_bigatom_list.First;
				while (egi != null)
				{
					LinkedListNode<Atomhex.enemy_bigatom> temp = egi.Next;
					egi.Value.Kill(false);
					egi = temp;
				}
			}
			// These lists are emptied unconditionally, even when all is false.
			ach_type.ach_list.Clear();                //all achievements disappear after level
			enemy_freeze_list.Clear();
			shot_list.Clear();
			trail_list.Clear();
			score_list.Clear();              //scores too!
			lightning_list.Clear();

			// Particles are only reset on a full removal outside subatomic.
			if (all && !subatomic)
				part.ResetAll();

			{
				LinkedListNode<Atomhex.lebond> t = lebond_list.First;
				while (t != null)
				{
					LinkedListNode<Atomhex.lebond> temp = t.Next;
					if (all || !t.Value.killer) lebond_list.Remove(t);
					t = temp;
				}
			}
			{
				LinkedListNode<Atomhex.enemy_pod> en = enemy_pod_list.First;
				while (en != null)
				{
					LinkedListNode<Atomhex.enemy_pod> temp = en.Next;
					if (all || !en.Value.killer) enemy_pod_list.Remove(en);
					en = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_atom> en = enemy_atom_list.First;
				while (en != null)
				{
					LinkedListNode<Atomhex.enemy_atom> temp = en.Next;
					if (all || !en.Value.killer) enemy_atom_list.Remove(en);
					en = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_chaser> t = enemy_chaser_list.First;
				while (t != null)
				{
					LinkedListNode<Atomhex.enemy_chaser> temp = t.Next;
					if (all || !t.Value.killer) enemy_chaser_list.Remove(t);
					t = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_hex> en = enemy_hex_list.First;
				while (en != null)
				{
					LinkedListNode<Atomhex.enemy_hex> temp = en.Next;
					Atomhex.enemy_hex enh = en.Value;
					// Outside subatomic, a hex is removed from the list by value. A killer hex
					// during a partial removal is killed instead. In subatomic play every hex is
					// converted to a gem regardless of all.
					if (!subatomic)
					{
						if (all || !enh.killer) enemy_hex_list.Remove(enh);
						else enh.Kill(false, -1);
					}
					else enh.ConvertToGem();
					en = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_barriermaker> eb = enemy_barriermaker_list.First;
				while (eb != null)
				{
					LinkedListNode<Atomhex.enemy_barriermaker> temp = eb.Next;
					if (all || !eb.Value.killer) enemy_barriermaker_list.Remove(eb);
					eb = temp;
				}
			}

			{
				LinkedListNode<Atomhex.le> eb = le_list.First;
				while (eb != null)
				{
					LinkedListNode<Atomhex.le> temp = eb.Next;
					if (all || !eb.Value.killer) le_list.Remove(eb);
					eb = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_quark> es = enemy_quark_list.First;
				while (es != null)
				{
					LinkedListNode<Atomhex.enemy_quark> temp = es.Next;
					if (all || !es.Value.killer) enemy_quark_list.Remove(es);
					es = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_divider> ed = enemy_divider_list.First;
				while (ed != null)
				{
					LinkedListNode<Atomhex.enemy_divider> temp = ed.Next;
					if (all || !ed.Value.killer) enemy_divider_list.Remove(ed);
					ed = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_freeze> e = enemy_freeze_list.First;
				while (e != null)
				{
					LinkedListNode<Atomhex.enemy_freeze> temp = e.Next;
					if (all || !e.Value.killer) enemy_freeze_list.Remove(e);
					e = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_spinaker> e = enemy_spinaker_list.First;
				while (e != null)
				{
					LinkedListNode<Atomhex.enemy_spinaker> temp = e.Next;
					if (all || !e.Value.killer) enemy_spinaker_list.Remove(e);
					e = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_exploder> ex = enemy_exploder_list.First;
				while (ex != null)
				{
					LinkedListNode<Atomhex.enemy_exploder> temp = ex.Next;
					if (all || !ex.Value.killer) enemy_exploder_list.Remove(ex);
					ex = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_orbiter> ey = enemy_orbiter_list.First;
				while (ey != null)
				{
					LinkedListNode<Atomhex.enemy_orbiter> temp = ey.Next;
					if (all || !ey.Value.killer) enemy_orbiter_list.Remove(ey);
					ey = temp;
				}
			}

			{
				LinkedListNode<Atomhex.enemy_debris> ed = enemy_debris_list.First;
				while (ed != null)
				{
					LinkedListNode<Atomhex.enemy_debris> temp = ed.Next;
					if (all || !ed.Value.killer) enemy_debris_list.Remove(ed);
					ed = temp;
				}
			}
		}

		#endregion
		//----------------------
		#region FreezeEmAll

		//
		//   FreezeEmAll
		//
		//   All the code for each object getting frozen is in the object
		//   in question, all this function does is call them all and provide
		//   methods of making each of them freeze.
		//   And its a handy list of all the big game enemies.

		public static void FreezeEmAll()
		{
			// Every listed enemy type, and the hub when subatomic, gets the same 360-frame freeze.
			// Lasers instead have their remaining duration capped at 34.
			int tfr = 360;
			enemy_frozen = tfr;
			if (subatomic) hub.frozen = tfr;

			foreach (enemy_pod e in enemy_pod_list) e.frozen = tfr;
			foreach (enemy_freeze e in enemy_freeze_list) e.frozen = tfr;
			foreach (enemy_atomic_force e in enemy_atomic_force_list) e.frozen = tfr;
			foreach (laser e in laser_list) if (e.dur > 34) e.dur = 34;
			foreach (enemy_spinaker e in enemy_spinaker_list) e.frozen = tfr;
			foreach (enemy_exploder e in enemy_exploder_list) e.frozen = tfr;
			foreach (enemy_orbiter e in enemy_orbiter_list) e.frozen = tfr;
			foreach (enemy_atom e in enemy_atom_list) e.frozen = tfr;
			foreach (enemy_chaser e in enemy_chaser_list) e.frozen = tfr;
			foreach (enemy_hex e in enemy_hex_list) e.frozen = tfr;
			foreach (enemy_barriermaker e in enemy_barriermaker_list) e.frozen = tfr;
			foreach (enemy_quark e in enemy_quark_list) e.frozen = tfr;
			foreach (enemy_divider e in enemy_divider_list) e.frozen = tfr;
			foreach (enemy_debris e in enemy_debris_list) e.frozen = tfr;
			foreach (le e in le_list) e.frozen = tfr;

			// The screen flash lasts as long as the freeze. The sound channel is kept so that
			// KillPlayer can stop it if the player dies while the freeze sound plays.
			screenflash = tfr;
			screenflashcol = 7;
			freeze_chn = PlaySound2(freeze_em_snd);
		}

		#endregion
		//-----------------
		#region DestroyAll

		//
		//   DestroyAll
		//
		//   Here, we have to allow the enemies to clean
		//   up after themselves.

		public static void DestroyAll()
		{
			// Clears the message, bond, freeze, gem, atomic-force, laser and lightning lists and
			// resets the gem and hex counters. The remaining enemy lists then get Kill on each
			// member.
			message_type_list.Clear();
			lebond_list.Clear(); enemy_freeze_list.Clear(); gem_list.Clear();
			for (var rep = 0; rep <= 5; rep++) gem.samecount[rep] = 0;
			enemy_hex.wehave6 = 0;
			enemy_atomic_force.inFlight = 0; enemy_atomic_force_list.Clear(); 
			laser_list.Clear(); lightning_list.Clear();

			foreach (var p in enemy_pod_list) p.Kill(false, 0, 0);
			foreach (var p in enemy_spinaker_list) p.Kill(0);
			foreach (var p in enemy_exploder_list) p.Kill(false);
			foreach (var p in enemy_orbiter_list) p.Kill(false, 1, 0);
			foreach (var p in enemy_atom_list) p.Kill(false);
			foreach (var p in enemy_chaser_list) p.Kill(false);
			foreach (var p in enemy_hex_list) p.Kill(false, -1);
			foreach (var p in enemy_barriermaker_list) p.Kill(false);
			foreach (var p in enemy_quark_list) p.Kill(false, -1, 0, 0);
			foreach (var p in enemy_divider_list) p.Kill(false);
			foreach (var p in enemy_debris_list) p.Kill(false);
			foreach (var p in le_list) p.Kill(false, 0, 0);
		}

		#endregion
		//--------------
		#region Resetters

		//-----------------
		//
		//resetGame resets; Stats, powerups and difficulty

		public static void ResetGame()
		{
			//performs a full reset of the game

			//initial plasma depth
			pattern_next = 200;
			// pattern_next is set before MakePlasma runs.
			MakePlasma();
			hscale = 1;

			// Recorded here so that endGame compares the score with the personal best for the
			// difficulty this game started at.
			laststartingdifficulty = startingdifficulty;
			subatomic = false;

			// Difficulties 0, 1 and 2 give 4, 3 and 2 lives, 1, 2 and 3 hex colours and an upgrade
			// time of 20, 19 and 18. Any other value leaves these fields as they were.
			switch (startingdifficulty)
			{
				case 0:
					upgradetime = 20; //time (in seconds) for hubscore to increase
					maxhexcolours = 1;
					numplayers = 4;
					extralife = 60; //score interval for extra life
					break;
				case 1:
					upgradetime = 19; //time (in seconds) for hubscore to increase
					maxhexcolours = 2;
					numplayers = 3;
					extralife = 60; //score interval for extra life
					break;
				case 2:
					upgradetime = 18; //time (in seconds) for hubscore to increase
					maxhexcolours = 3;
					numplayers = 2;
					extralife = 60; //score interval for extra life
					break;
			}
			SetSpeeds();
			// Starts the survival, spawn and timing counters, the shots and the bonuses from
			// scratch for a new game.
			gcount = 1; oldgcount = 1;
			timer = "0:00";
			spawncnt = 0; spawninc = 1;
			survivalinc = 1;
			survival_bonus = 0;
			nodeath = true;
			shocked = 0;
			numshots = 2; shotspeed = 3;

			rainbowshots = 0;
			enemy_frozen = 0;
			shooterfrozen = 0; shottimer = 0; shot_back = 0; shot_side = 0; shot_split = false; screenflash = 0; screenflashcol = 0;
			freeze_speed = 0; notshooting = 0; releasecounter = 0;
			nodeathcount = 0;
			jdfx = 0; jdfy = 0;
			bombtime = 20;
			gwbonus = 0;

			// Score, multiplier, gem and powerup counts and hex state are reset through their own
			// types before the hints and the tutorial restart.
			score.ResetScore();
			multiplier.Reset();
			gem.ResetCounts();
			powerup.ResetCounts();

			enemy_hex.pcol = -1;
			enemy_hex.wehave6 = 0;
			enemy_hex.centertime = 0;
			for (var rep = 0; rep <= 5; rep++) enemy_hex.Hexcounts[rep] = 0;


			cheat = false;
			shot.shotcol = 0;
			Hints.Reset();
			Tutorial.Reset();
		}

		//  SetSpeeds
		//
		//  This function sets the speeds for each enemy type, taking into
		//  account the game difficulty.
		public static void SetSpeeds()
		{

			// Base speeds are scaled by mfGlobalSpeedMultiplier before the difficulty adjustments.
			// The atomic force and big atom speeds get no difficulty adjustment.
			speed_enemy_freeze = 3 * mfGlobalSpeedMultiplier;
			speed_enemy_spinaker = 3.5f * mfGlobalSpeedMultiplier;
			speed_enemy_exploder = 2 * mfGlobalSpeedMultiplier;
			speed_enemy_orbiter = 2 * mfGlobalSpeedMultiplier;
			speed_enemy_atom = 1.8f * mfGlobalSpeedMultiplier;
			speed_enemy_hex = 2 * mfGlobalSpeedMultiplier;
			speed_enemy_barriermaker = 2.5f * mfGlobalSpeedMultiplier;
			speed_enemy_quark = 2.25f * mfGlobalSpeedMultiplier;
			speed_enemy_chaser = 5 * mfGlobalSpeedMultiplier;
			speed_enemy_divider = 1 * mfGlobalSpeedMultiplier;
			speed_enemy_debris = 3.5f * mfGlobalSpeedMultiplier;
			speed_le = 1 * mfGlobalSpeedMultiplier;
			speed_pod = 1 * mfGlobalSpeedMultiplier;
			speed_enemy_atomic_force = 18 * mfGlobalSpeedMultiplier;
			speed_enemy_bigatom = 4.5f * mfGlobalSpeedMultiplier;

			switch (startingdifficulty)
			{
				case 0:
					// Easy scales most speeds by 0.5*0.9 (0.75*0.9 for freeze and quark). For
					// example, the spinaker speed is 3.5*0.45 = 1.575 at multiplier 1. The timers
					// are truncated to int, so SPINAKER_SPLIT_TIME = (int)(300*0.9) = 270.
					float tempo = 0.9f;
					speed_enemy_freeze *= 0.75f*tempo;
					speed_enemy_spinaker *= 0.5f*tempo;
					speed_enemy_exploder *= 0.5f*tempo;
					speed_enemy_orbiter *= 0.5f*tempo;
					speed_enemy_atom *= 0.5f*tempo;
					speed_enemy_hex *= 0.5f*tempo;
					speed_enemy_barriermaker *= 0.5f*tempo;
					speed_enemy_quark *= 0.75f*tempo;
					speed_enemy_chaser *= 0.5f*tempo;
					speed_enemy_divider *= 0.5f*tempo;
					speed_enemy_debris *= 0.5f*tempo;
					speed_le *= 0.5f*tempo;
					speed_pod *= 0.5f*tempo;

					SPINAKER_SPLIT_TIME = (int)(300 * mfGlobalSpeedMultiplier*tempo);
					POD_RELEASETIME = (int)(30 * mfGlobalSpeedMultiplier*tempo);
					BM_RELEASETIME = (int)(100 * mfGlobalSpeedMultiplier*tempo);
					EXPLODER_RELEASETIME = (int)(160 * mfGlobalSpeedMultiplier*tempo);
					ORBITER_RELEASETIME = (int)(200 * mfGlobalSpeedMultiplier*tempo);
					SPINAKER_RELEASETIME = (int)(300 * mfGlobalSpeedMultiplier*tempo);
					CHASER_WEB_TIME = (int)(90 * mfGlobalSpeedMultiplier*tempo);
					break;
				case 1:
					// Medium keeps the base speeds and only sets the timers.
					SPINAKER_SPLIT_TIME = (int)(240 * mfGlobalSpeedMultiplier);
					POD_RELEASETIME = (int)(30 * mfGlobalSpeedMultiplier);
					BM_RELEASETIME = (int)(60 * mfGlobalSpeedMultiplier);
					EXPLODER_RELEASETIME = (int)(80 * mfGlobalSpeedMultiplier);
					ORBITER_RELEASETIME = (int)(90 * mfGlobalSpeedMultiplier);
					SPINAKER_RELEASETIME = (int)(130 * mfGlobalSpeedMultiplier);
					CHASER_WEB_TIME = (int)(150 * mfGlobalSpeedMultiplier);
					break;
				case 2:
					// Hard raises the speeds by 1.25, so the chaser speed is 5*1.25 = 6.25 at
					// multiplier 1. CHASER_WEB_TIME goes the other way from the other timers: at
					// multiplier 1 it is 81, 150 and 210 from easy to hard. A difficulty outside 0
					// to 2 leaves every timer unchanged.
					speed_enemy_freeze *= 1.25f;
					speed_enemy_spinaker *= 1.25f;
					speed_enemy_exploder *= 1.25f;
					speed_enemy_orbiter *= 1.25f;
					speed_enemy_atom *= 1.25f;
					speed_enemy_hex *= 1.25f;
					speed_enemy_barriermaker *= 1.25f;
					speed_enemy_quark *= 1.25f;
					speed_enemy_divider *= 1.25f;
					speed_enemy_chaser *= 1.25f;
					speed_enemy_debris *= 1.25f;
					speed_le *= 1.25f;
					speed_pod *= 1.25f;

					SPINAKER_SPLIT_TIME = (int)(180 * mfGlobalSpeedMultiplier);
					POD_RELEASETIME = (int)(30 * mfGlobalSpeedMultiplier);
					BM_RELEASETIME = (int)(30 * mfGlobalSpeedMultiplier);
					EXPLODER_RELEASETIME = (int)(60 * mfGlobalSpeedMultiplier);
					ORBITER_RELEASETIME = (int)(90 * mfGlobalSpeedMultiplier);
					SPINAKER_RELEASETIME = (int)(120 * mfGlobalSpeedMultiplier);
					CHASER_WEB_TIME = (int)(210 * mfGlobalSpeedMultiplier);
					break;
			}
		}

		#endregion

	}
}
