/*
 * Runs the game's repeated update logic for a static partial game class. Spawn handles debug cheat
 * keys, passive-play and survival achievements, survival milestone messages, the step-by-step
 * difficulty ramp, the scripted tutorial and random enemy spawning. HandleAudioShortcuts maps
 * D-pad presses to song info, skipping and music volume. UpdatePlayer reads both sticks, moves the
 * ship with drag and wall limits, ticks powerup timers, fires autofire spreads and tests laser and
 * bond collisions. The methods share static counters: UpdatePlayer advances notshooting and Spawn
 * reads it for achievements, while Spawn pins shooterfrozen during the tutorial and UpdatePlayer
 * counts it down.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AtomHex
{
  partial class Atomhex
  {
    public static void Spawn()
    {
      // a and b are the spawn point for every cheat key in this block, reused for all keys pressed
      // in the same call.
      int a;
      int b;
      int cc;
      if (cheat)
      {
        // Offsets each axis from the playfield centre by Rand(-100, 100), so cheat spawns land
        // near the middle rather than at the edges.
        a = PLAYFIELDW / 2 + GarveNo.BraroVia.Rand(-100, 100);
        b = PLAYFIELDH / 2 + GarveNo.BraroVia.Rand(-100, 100);
        if (GarveNo.Key.Hit(Keys.D5))
          enemy_barriermaker.Create(a, b, 10);
        if (GarveNo.Key.Hit(Keys.T))
          enemy_divider.Create(a, b, 10, 16, releasecounter * 180);
        if (GarveNo.Key.Hit(Keys.H))
          enemy_exploder.Create(a, b, 10);
        if (GarveNo.Key.Hit(Keys.P))
          enemy_orbiter.Create(a, b, 10);
        if (GarveNo.Key.Hit(Keys.M))
          enemy_spinaker.Create(a, b, 10, 0, GarveNo.BraroVia.Rand(0, 360));
        if (GarveNo.Key.Hit(Keys.F))
          enemy_pod.Create(a, b, 10);
        if (GarveNo.Key.Hit(Keys.E))
          enemy_chaser.Create(a, b, 5, 0);
        if (GarveNo.Key.Hit(Keys.Z))
          showdebug = !showdebug;
        if (GarveNo.Key.Hit(Keys.A))
          enemy_atom.Create(a, b, 20);
        if (GarveNo.Key.Hit(Keys.H))
          enemy_hex.Create(a, b, shipSize, 20);
        // Uses Down rather than Hit, so holding R adds 100 to both counters on every call. This
        // fast-forwards the difficulty ramp, the survival milestones and the survival achievements
        // below.
        if (GarveNo.Key.Down(Keys.R))
        {
          spawncnt = spawncnt + 100;
          gcount = gcount + 100;
        }
        if (GarveNo.Key.Hit(Keys.NumPad1))
          powerup.MakePowerUp(1);
        if (GarveNo.Key.Hit(Keys.NumPad2))
          powerup.MakePowerUp(2);
        if (GarveNo.Key.Hit(Keys.NumPad3))
          powerup.MakePowerUp(3);
        if (GarveNo.Key.Hit(Keys.NumPad4))
          powerup.MakePowerUp(4);
        if (GarveNo.Key.Hit(Keys.NumPad5))
          powerup.MakePowerUp(5);
        if (GarveNo.Key.Hit(Keys.NumPad6))
          powerup.MakePowerUp(6);
        if (GarveNo.Key.Hit(Keys.NumPad7))
          powerup.MakePowerUp(7);
        if (GarveNo.Key.Hit(Keys.NumPad8))
          powerup.MakePowerUp(8);
        if (GarveNo.Key.Hit(Keys.NumPad9))
          powerup.MakePowerUp(9);
        if (GarveNo.Key.Hit(Keys.NumPad0))
          powerup.MakePowerUp(0);
        if (GarveNo.Key.Hit(Keys.F2))
        {
          // Flips nokillme and shows a floating label 100 left and 64 above the player's position.
          nokillme = !nokillme;
          if (nokillme == true)
            score.Create("God Mode ON", px - 100, py - 64, 2);
          else
            score.Create("God Mode OFF", px - 100, py - 64, 2);
        }
        // Adds 300 to the back-shot timer, which UpdatePlayer counts down by one per call while it
        // is above zero.
        if (GarveNo.Key.Hit(Keys.F3))
          shot_back = shot_back + 300;
        if (GarveNo.Key.Hit(Keys.F4))
          shot_side = shot_side + 300;
        if (GarveNo.Key.Hit(Keys.E))
        {
          // Awards the first achievement not yet complete; the break keeps it to one award per key
          // press.
          for (cc = 0; cc < NUMACHS; cc = cc + 1)
          {
            if (achvcomplete[cc] == false)
            {
              ach_type.Achieve(cc);
              break;
            }
          }
        }
      }
      //________________________
      string StrTemp;
      int w;
      float speedIncrease;
      int x1;
      int y1;
      int type;
      int chance;
      int releaseDelay;
      // Achievement checks only run once the tutorial has ended, because mbFirstPlay is cleared at
      // tutorial stage 9.
      if (mbFirstPlay == false)
      { //Dat Achievement code!
        // notshooting counts calls since the player last fired; UpdatePlayer resets it to 0 on a
        // shot and caps it at 7200. The threshold scales with NOSHOOTBONUSTIME: at 10 it is 500,
        // and after a bonus it becomes 13, so the next threshold is 650.
        if (notshooting > 50 * NOSHOOTBONUSTIME)
        {
          // notshootbonus allows one bonus powerup per non-shooting streak. It is re-armed only in
          // the else branch below, after the player fires.
          if (notshootbonus == 0)
          {
            notshootbonus = 1;
            powerup.MakePowerUp(15); //short-lived score
            NOSHOOTBONUSTIME = NOSHOOTBONUSTIME + 3;
          }
          // The passive achievements use fixed thresholds of 750, 1500, 2250 and 3000. They are
          // reached only when the scaled threshold above is already lower.
          if (notshooting > 750) ach_type.Achieve(ACH_PASSIVE15);
          if (notshooting > 1500)
          {
            ach_type.Achieve(ACH_PASSIVE30);
            // notshooting rises by one per call, so the equality holds on a single call per
            // streak. This awards one free powerup while the outer threshold is still below 1501.
            if (notshooting == 1501)
              powerup.MakePowerUp(4); //freebie freeze
          }
          if (notshooting > 2250) ach_type.Achieve(ACH_PASSIVE45);
          if (notshooting > 3000) ach_type.Achieve(ACH_PASSIVE60);
        }
        else
        {
          // Values of 0 or 1 mean a shot was just fired, so the bonus can be earned again on the
          // next streak.
          if (notshooting < 2)
            notshootbonus = 0;
        }//not shooting
        // enemy_frozen is counted down here. While it is above zero, spawning is suspended further
        // down.
        if (enemy_frozen > 0) enemy_frozen--;
        // laststartingdifficulty selects the easy, normal or hard achievement set. Each tier is
        // nested in the one below, so it is only checked once gcount has passed every lower step
        // of 15000.
        switch (laststartingdifficulty)
        {
          case 0:
            if (gcount > 15000)
            {
              ach_type.Achieve(ACH_ESURVIVE5);
              if (gcount > 30000)
              {
                ach_type.Achieve(ACH_ESURVIVE10);
                if (gcount > 45000)
                {
                  ach_type.Achieve(ACH_ESURVIVE15);
                  if (gcount > 60000)
                  {
                    ach_type.Achieve(ACH_ESURVIVE20);
                    if (gcount > 75000)
                    {
                      ach_type.Achieve(ACH_ESURVIVE25);
                      if (gcount > 90000)
                        ach_type.Achieve(ACH_ESURVIVE30);
                    }//25min
                  }//20min
                }//15min
              }//10min
            }//5min
            break;
          case 1:
            if (gcount > 15000)
            {
              ach_type.Achieve(ACH_NSURVIVE5);
              if (gcount > 30000)
              {
                ach_type.Achieve(ACH_NSURVIVE10);
                if (gcount > 45000)
                {
                  ach_type.Achieve(ACH_NSURVIVE15);
                  if (gcount > 60000)
                  {
                    ach_type.Achieve(ACH_NSURVIVE20);
                    if (gcount > 75000)
                    {
                      ach_type.Achieve(ACH_NSURVIVE25);
                      if (gcount > 90000)
                        ach_type.Achieve(ACH_NSURVIVE30);
                    }//25min
                  }//20min
                }//15min
              }//10min
            }//5min
            break;
          case 2:
            if (gcount > 15000)
            {
              ach_type.Achieve(ACH_HSURVIVE5);
              if (gcount > 30000)
              {
                ach_type.Achieve(ACH_HSURVIVE10);
                if (gcount > 45000)
                {
                  ach_type.Achieve(ACH_HSURVIVE15);
                  if (gcount > 60000)
                  {
                    ach_type.Achieve(ACH_HSURVIVE20);
                    if (gcount > 75000)
                    {
                      ach_type.Achieve(ACH_HSURVIVE25);
                      if (gcount > 90000)
                        ach_type.Achieve(ACH_HSURVIVE30);
                    }//25min
                  }//20min
                }//15min
              }//10min
            }//5min
            break;
          default:
            break;
        }
      }//playerhasdonetutorial
      //^^^ End achievement code
      if (subatomic) return;

      // A survival milestone falls every 1000 of spawncnt, and survivalinc counts the milestones
      // passed. The message appears only when survivalinc becomes odd, which is every second
      // milestone. The number shown is survival_bonus times 5, so a bonus of 4 prints "20!".
      if (spawncnt > survivalinc * 1000)
      {
        survival_bonus++;
        survivalinc++;
        if (survivalinc % 2 == 1)
        {
          StrTemp = (survival_bonus * 5) + "!";
          // The measured width centres the number string; the three fixed strings use hand-tuned
          // offsets instead.
          w = Atomhex.FontTextWidth(ref StrTemp);
          // Raises the pitch by 1% per survival bonus, so later milestones sound higher.
          PlaySound2(message_snd, 1f + (survival_bonus / 100f));
          // Four message lines are stacked 50 units apart around the screen centre. They differ in
          // their sixth argument, which is 0, 2, 4 and 8.
          Atomhex.Message_type.CreateMessage(ref ksMethuselah, SCREENW /
            2 - 64, SCREENH / 2 - 50, 7, 60, 0, 3f);
          Atomhex.Message_type.CreateMessage(ref ksMeter, SCREENW /
            2 - 40, SCREENH / 2, 7, 60, 2, 3f);
          Atomhex.Message_type.CreateMessage(ref ksAt, SCREENW / 2 - 28, 
            SCREENH / 2 + 50, 7, 60, 4, 3f);
          Atomhex.Message_type.CreateMessage(ref StrTemp, SCREENW / 2 - w /
            2, SCREENH / 2 + 100, 7, 60, 8, 3f);
        }
      }
      // spawncnt only advances after the tutorial, so milestones and the difficulty ramp start
      // from zero when real play begins.
      if (mbFirstPlay == false)
        spawncnt++;
      // A ramp step happens every 3000 of spawncnt, and spawninc counts the steps. Each step adds
      // 0.185 to every enemy speed, then clamps each speed at its own cap. For example, atom speed
      // 3.9 rises to 4.085 and is clamped to 4.
      if (spawncnt > spawninc * 3000)
      {//belated difficulty spike
        spawninc = spawninc + 1;
        speedIncrease = 0.185f;
        speed_enemy_freeze = speed_enemy_freeze + speedIncrease;
        speed_enemy_spinaker = speed_enemy_spinaker + speedIncrease;
        speed_enemy_exploder = speed_enemy_exploder + speedIncrease;
        speed_enemy_orbiter = speed_enemy_orbiter + speedIncrease;
        speed_enemy_atom = speed_enemy_atom + speedIncrease;
        speed_enemy_hex = speed_enemy_hex + speedIncrease;
        speed_enemy_barriermaker = speed_enemy_barriermaker + speedIncrease;
        speed_enemy_quark = speed_enemy_quark + speedIncrease;
        speed_enemy_chaser = speed_enemy_chaser + speedIncrease;
        speed_enemy_divider = speed_enemy_divider + speedIncrease;
        speed_le = speed_le + speedIncrease;
        // Spinaker split time shrinks by 5 down to 90. Most release times shrink by 2, and the
        // spinaker's by 1, down to a floor of 30. The chaser web time grows by 5 up to 300.
        SPINAKER_SPLIT_TIME = SPINAKER_SPLIT_TIME - 5;
        POD_RELEASETIME = POD_RELEASETIME - 2;
        BM_RELEASETIME = BM_RELEASETIME - 2;
        EXPLODER_RELEASETIME = EXPLODER_RELEASETIME - 2;
        ORBITER_RELEASETIME = ORBITER_RELEASETIME - 2;
        SPINAKER_RELEASETIME = SPINAKER_RELEASETIME - 1;
        CHASER_WEB_TIME = CHASER_WEB_TIME + 5;
        if (speed_enemy_freeze > 5.5f)
          speed_enemy_freeze = 5.5f;
        if (speed_enemy_spinaker > 6.5f)
          speed_enemy_spinaker = 6.5f;
        if (speed_enemy_exploder > 5.5f)
          speed_enemy_exploder = 5.5f;
        if (speed_enemy_orbiter > 7)
          speed_enemy_orbiter = 7;
        if (speed_enemy_atom > 4)
          speed_enemy_atom = 4;
        if (speed_enemy_hex > 4)
          speed_enemy_hex = 4;
        if (speed_enemy_barriermaker > 6)
          speed_enemy_barriermaker = 6f;
        if (speed_enemy_quark > 6)
          speed_enemy_quark = 6;
        if (speed_enemy_chaser > 8)
          speed_enemy_chaser = 8f;
        if (speed_enemy_divider > 2f)
          speed_enemy_divider = 2f;
        if (speed_le > 2)
          speed_le = 2;
        if (SPINAKER_SPLIT_TIME < 90)
          SPINAKER_SPLIT_TIME = 90;
        if (POD_RELEASETIME < 30)
          POD_RELEASETIME = 30;
        if (BM_RELEASETIME < 30)
          BM_RELEASETIME = 30;
        if (EXPLODER_RELEASETIME < 30)
          EXPLODER_RELEASETIME = 30;
        if (ORBITER_RELEASETIME < 30)
          ORBITER_RELEASETIME = 30;
        if (SPINAKER_RELEASETIME < 30)
          SPINAKER_RELEASETIME = 30;
        if (CHASER_WEB_TIME > 300)
          CHASER_WEB_TIME = 300;
        // The colour count grows on every 5th, 4th or 3rd ramp step for difficulty 0, 1 or 2, up
        // to 5. This switch reads startingdifficulty, while the achievements above read
        // laststartingdifficulty.
        switch (startingdifficulty)
        {
          case 0:
            if (spawninc % 5 == 0)
            {
              maxhexcolours++;
              if (maxhexcolours > 5)
                maxhexcolours = 5;
            }
            break;
          case 1:
            if (spawninc % 4 == 0)
            {
              maxhexcolours++;
              if (maxhexcolours > 5)
                maxhexcolours = 5;
            }
            break;
          case 2:
            if (spawninc % 3 == 0)
            {
              maxhexcolours++;
              if (maxhexcolours > 5)
                maxhexcolours = 5;
            }
            break;
          default:
            break;
        }
      }
      // w and x1 are reused here to hold the current hex and atom counts. x1 is overwritten later
      // with a spawn coordinate.
      w = enemy_hex_list.Count;
      x1 = enemy_atom_list.Count;
      // While enemies are frozen, the return skips both the tutorial script and normal spawning.
      // tranquilcount grows only on calls where the board holds no hexes or atoms, and it is kept
      // rather than reset on frozen calls where enemies remain.
      if (enemy_frozen > 0)
      {
        if (w == 0 && x1 == 0)
        {
          tranquilcount = tranquilcount + 1;
          if (tranquilcount > 250)
          {
            ach_type.Achieve(ACH_TRANQUILITY5);
            if (tranquilcount > 400)
              ach_type.Achieve(ACH_TRANQUILITY8);
          }
        }
        return;
      }
      // Any call without a freeze resets the tranquility streak, so both achievements must be
      // earned within frozen periods.
      tranquilcount = 0;
      if (mbFirstPlay == true)
      {
        //Make freshers safe-ish
        if (miFirstPlayStage == 9)
        {
          Tutorial.Attach(13, null);
          mbTutorialCounterActive = true;
        }
        // While miShootDelayCount is nonzero, shooterfrozen is refilled to 10 on every call, so
        // UpdatePlayer never lets it reach zero. The count only drops during stage 5.
        if (miShootDelayCount != 0)
        {
          shooterfrozen = 10;
          if (miFirstPlayStage == 5)
            miShootDelayCount--;
        }
        // Draws the tutorial banner centred at the top, using additive blending and white.
        GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);
        GarveNo.Graphics.SetColor(Microsoft.Xna.Framework.Color.White);
        Atomhex.FontText(ref ksTutorial, SCREENW / 2 - Atomhex.FontTextWidth(ref ksTutorial) / 2, 40);
        // The stage timer only runs while it is active and the game is not paused.
        if (mbTutorialCounterActive && !mbPaused)
          releasecounter--;
        // Each time the timer expires it is reloaded with 300 and the stage advances by one. Stage
        // 2 adds an extra step, so it jumps straight to 4 with the timer stopped. Stage 6 also
        // stops the timer, and stages without a case only increment.
        if (releasecounter <= 0)
        {
          releasecounter = 300;
          switch (miFirstPlayStage)
          {
            case 0:
              Atomhex.tutAtom = enemy_atom.Create(100f, 100f, 20);
              Atomhex.Tutorial.Attach(0, tutAtom);
              break;
            case 1:
              Atomhex.tutHex = enemy_hex.Create(800f, 400f, shipSize, 20, 1, true);
              Atomhex.Tutorial.Attach(1, tutHex);
              break;
            case 2:
              miFirstPlayStage++;
              mbTutorialCounterActive = false;
              break;
            //------------------
            case 5:
              Atomhex.Tutorial.Attach(7, tutHex);
              break;
            case 6:
              Atomhex.tutHex2 = enemy_hex.Create(600f, 300f, shipSize, 20, 1, true);
              Atomhex.Tutorial.Attach(8, tutHex2);
              mbTutorialCounterActive = false;
              break;
            //------------------
            case 9:
              // Ending the tutorial turns on the achievement checks and spawncnt. Resetting
              // notshooting makes passive streaks start from this moment.
              mbFirstPlay = false;
              notshooting = 0;
              break;
            default:
              break;
          }
          miFirstPlayStage++;
        }
        // During stage 4, the tutorial atom and hex are pulled toward each other. This relies on
        // both having been created at stages 0 and 1.
        if (miFirstPlayStage == 4)
        {
          tutAtom.Toward(tutHex.x, tutHex.y, 2000);
          tutHex.Toward(tutAtom.x, tutAtom.y);
        }
      }
      else
      {
        // Fewer enemies on the board give a shorter delay between spawns. With 10 enemies on
        // difficulty 1 the delay is 40 + 20 - 10 = 50. From 40 enemies upward it stays at 120
        // minus 10 per difficulty level.
        if (w + x1 < 40)
          releaseDelay = 40 + (w + x1) * 2 - startingdifficulty * 10;
        else
          releaseDelay = 120 - startingdifficulty * 10;
        releasecounter--;
        if (releasecounter <= 0)
        {
          releasecounter = releaseDelay;
          // type is the hex count divided by 6, capped at 4. It raises the atom threshold from 14
          // with no hexes to 18 with 24 or more hexes, so a crowded board tilts spawns toward
          // atoms.
          type = w / 6;
          if (type > 4)
            type = 4;
          chance = GarveNo.BraroVia.Rand(0, 20);
          // The spawn point keeps 64 units clear of every playfield edge.
          x1 = GarveNo.BraroVia.Rand(64, PLAYFIELDW - 64);
          y1 = GarveNo.BraroVia.Rand(64, PLAYFIELDH - 64);
          if (chance < 14 + type)
            enemy_atom.Create(x1, y1, 20);
          else
            enemy_hex.Create(x1, y1, shipSize, 20);
        }
      }  
    }
    //---
    public static void HandleAudioShortcuts()
    {
      string strTemp;
      // Song info and skipping need playlist mode and a loaded playlist. DPadLeft shows the active
      // song's name, and DPadRight moves the queue forward and then shows the name at the new
      // active index.
      if (playMusic == musicSelection.Playlist && currentPlayList != null)
      {
        if (GarveNo.Joy.Hit(Microsoft.Xna.Framework.Input.Buttons.DPadLeft, currentPlayer()))
        {
          Atomhex.Message_type.CreateMessage(ref ksNowPlaying, 100f, 200f, 6, 60, 0, 1f);
          strTemp = MediaPlayer.Queue.ActiveSong.Name;
          Atomhex.Message_type.CreateMessage(ref strTemp, 100f, 240f, 6, 60, 0, 2f);
        }
        if (GarveNo.Joy.Hit(Microsoft.Xna.Framework.Input.Buttons.DPadRight, currentPlayer()))
        {
          MediaPlayer.MoveNext();
          Atomhex.Message_type.CreateMessage(ref ksSkipping, 100f, 200f, 6, 60, 20, 1f);
          strTemp = MediaPlayer.Queue[MediaPlayer.Queue.ActiveSongIndex].Name;
          Atomhex.Message_type.CreateMessage(ref strTemp, 100f, 240f, 6, 60, 20, 2f);
        }
      }
      // Volume changes are allowed whenever music is not off, in steps of 0.05. The stored value
      // is clamped to 0 to 1 after SetGameMusicVolume is called. The percentage shown is truncated
      // by the int cast.
      if (playMusic != musicSelection.Off)
      {
        if (GarveNo.Joy.Hit(Microsoft.Xna.Framework.Input.Buttons.DPadDown, currentPlayer()))
        {
          game_music_vol = game_music_vol - 0.05f;
          SetGameMusicVolume(game_music_vol);
          if (game_music_vol <= 0f)
          {
            game_music_vol = 0f;
            strTemp = "Music Volume at minimum.";
          }
          else
            strTemp = "Music Volume at " + (int)(game_music_vol * 100) + "%";
          Atomhex.Message_type.CreateMessage(ref strTemp, 100f, 240f, 6, 20, 0, 1f);
        }
        if (GarveNo.Joy.Hit(Microsoft.Xna.Framework.Input.Buttons.DPadUp, currentPlayer()))
        {
          game_music_vol = game_music_vol + 0.05f;
          SetGameMusicVolume(game_music_vol);
          if (game_music_vol >= 1f)
          {
            game_music_vol = 1f;
            strTemp = "Music Volume at maximum.";
          }
          else
            strTemp = "Music Volume at " + (int)(game_music_vol * 100) + "%";
          Atomhex.Message_type.CreateMessage(ref strTemp, 100f, 240f, 6, 20, 0, 1f);
        }
      }
    }//handleaudio
    //-----
    public static void UpdatePlayer()
    {
      //update the player
      nodeathcount++;
      // bombtime counts down by one per call with a floor of zero, and it keeps ticking even
      // during the lottery return below.
      bombtime--;
      if (bombtime < 0)
        bombtime = 0;

      // While the hex lottery runs, this early return skips movement, firing, powerup timers and
      // all collision checks.
      if (Atomhex.enemy_hex.centertime > 0)
        return;//in lottery--no control for you!
      //read direct mode controls
      jdmx = GarveNo.Joy.X(currentPlayer());
      // jdmx and jdmy come from the movement stick, while jdfx and jdfy come from the aiming stick
      // through Pitch and Yaw.
      jdmy = GarveNo.Joy.Y(currentPlayer());

      jdfx = GarveNo.Joy.Pitch(currentPlayer());
      jdfy = GarveNo.Joy.Yaw(currentPlayer());

      // Stick input accelerates the ship, and the velocity length is capped at MAXPLAYERSPEED.
      velocity.X += (jdmx * jetStrength);
      velocity.Y += (jdmy * jetStrength);
      if (velocity.Length() > MAXPLAYERSPEED)
        velocity = (Microsoft.Xna.Framework.Vector2.Normalize(velocity) * MAXPLAYERSPEED);//we have gone into hyperdrive--slow down

      int shot_splitfactor;
      float JoystickDistance;
      // The movement stick is scaled to at most unit length after it has been added to velocity.
      // The scaled value is used only for aiming and for placing trails.
      JoystickDistance = (float)Math.Sqrt(jdmx * jdmx + jdmy * jdmy);
      if (JoystickDistance > 1)
      {
        jdmx /= JoystickDistance;
        jdmy /= JoystickDistance;
      }//normalize vector

      // While freeze_speed is positive, movement is scaled to 0.3. Otherwise it is held at zero,
      // so it cannot run negative.
      freeze_speed--;
      float fShipVelocity = 1f;
      if (freeze_speed > 0)
        fShipVelocity = 0.3f;//less speed when frozen
      else
        freeze_speed = 0;


      float px_old; float py_old; // To determine if we've moved
      px_old = px;
      py_old = py;

      // Each axis is moved separately and rolled back if it leaves the 16-unit margin. This lets
      // the ship slide along a wall instead of stopping, and the velocity itself is left
      // unchanged.
      px += velocity.X * MAXPLAYERSPEED * fShipVelocity;
      if (px < 16 || px > PLAYFIELDW - 16)
        px -= velocity.X * MAXPLAYERSPEED * fShipVelocity;
      py += velocity.Y * MAXPLAYERSPEED * fShipVelocity;
      if (py < 16 || py > PLAYFIELDH - 16)
        py -= velocity.Y * MAXPLAYERSPEED * fShipVelocity;
      // Drag shrinks the velocity on every call, and it is snapped to zero below 0.05 so the ship
      // comes to a full stop.
      velocity *= velocityDrag;
      if (velocity.Length() < 0.05f)
        velocity = Microsoft.Xna.Framework.Vector2.Zero;//stop drifting
      // Aim comes from the aiming stick if it is deflected, otherwise from the movement stick. If
      // neither is deflected, pr keeps its last value. The -90 converts the ATan2 angle into the
      // ship's rotation frame.
      if (jdfy != 0 || jdfx != 0)
      {//we have direct mouse as shoot control
        pr = (int)GarveNo.BraroVia.ATan2(jdfy, jdfx) - 90;
      }
      else
      {
        if (jdmy != 0 || jdmx != 0)
        {//we have keyboard as shoot control
          pr = (int)GarveNo.BraroVia.ATan2(jdmy, jdmx) - 90;
        }
      }
      // Trails are only made if the ship moved more than 0.1 on either axis. Two particles are
      // placed 16 units behind along the stick direction: light yellow while the weapon is
      // disabled, cyan while slowed, grey otherwise.
      if (Math.Abs(px - px_old) > 0.1 || Math.Abs(py - py_old) > 0.1)
      {
        if (shooterfrozen > 0)
        {
          for (int ctr = 1; ctr <= 2; ctr++)
            Atomhex.trail.Create(px - jdmx * 16, py - jdmy * 16, 160, 160, 64, -jdmx, -jdmy);
        }
        else
        {
          if (freeze_speed > 0)
          {
            for (int ctr = 1; ctr <= 2; ctr++)
              Atomhex.trail.Create(px - jdmx * 16, py - jdmy * 16, 64, 160, 160, -jdmx, -jdmy);
            //cyan trail
          }
          else
          {
            for (int ctr = 1; ctr <= 2; ctr++)
              Atomhex.trail.Create(px - jdmx * 16, py - jdmy * 16, 128, 128, 128, -jdmx, -jdmy);
            //grey trail
          }
        }
        //simple trailing effect
      }
      //work the powerups
      if (shot_back > 0)
        shot_back--;
      if (shot_side > 0)
        shot_side--;
      // The shield counts down, beeping at 100, 70 and 40 as a warning before it runs out.
      if (player_shield > 0)
      {
        player_shield--;
        if (player_shield == 100 || player_shield == 70 || 
          player_shield == 40)
        {
          //A variety of beeps as shield runs out
          PlaySound2(shield_warning_snd);
        }
      }
      if (rainbowshots > 0)
        rainbowshots--;

      // The cap keeps notshooting within the range that Spawn's passive-achievement thresholds
      // read.
      notshooting++;
      if (notshooting > 7200)
        notshooting = 7200; //120s -- two minutes seems plenty of time!
      // While shooterfrozen is positive, shottimer is not decremented, so autofire is held. The
      // call where shooterfrozen reaches zero flashes the screen in the shot colour and plays a
      // sound.
      if (shooterfrozen > 0)
      {
        shooterfrozen--;
        if (shooterfrozen == 0)
        {
          screenflashcol = shot.shotcol;
          screenflash = 4;
          PlaySound2(player_can_shoot_snd);
          if (mbFirstPlay)
          {
            Atomhex.Message_type.CreateMessage(ref ksWeaponEnabled, SCREENW / 2 - 270, SCREENH - 100, 6, 180, 0, 3f);
          }
        }
        else
        {
          if (mbFirstPlay == true)
          {
            Atomhex.FontText(ref ksWeaponDisabled, SCREENW / 2 - 120, SCREENH - 62, 0.75f);
          }
        }
      }
      else
        shottimer--;
      //update shooter!
      if (shottimer < 0)
        shottimer = 0;
      // The reload is 4 plus half of numshots, plus 2 with split shots; numshots 3 with split
      // gives 4 + 1 + 2 = 7. The timer reloads even when the aiming stick is idle, so a new press
      // may wait up to one interval.
      if (shottimer == 0)
      {//manage autofire
        shottimer = 4 + numshots / 2;
        if (shot_split == true)
          shottimer = shottimer + 2;
        if (jdfx != 0 || jdfy != 0)
        {
          notshooting = 0;//stop that bonus
          // The condition above guarantees a nonzero length, so this scales the aim direction to
          // unit length.
          JoystickDistance = (float)Math.Sqrt(jdfx * jdfx + jdfy * jdfy);
          jdfx /= JoystickDistance;
          jdfy /= JoystickDistance;
          float a;
          float b;
          // Odd shot counts add a centre shot at speed factor 3.2. Counts above 1 add a pair at ±2
          // for even counts or ±5 for odd counts, at factor 3.15. Counts above 3 add another ±5
          // pair at factor 3.1. For numshots 4, this gives pairs at ±2 and ±5 with no centre shot.
          if (numshots % 2 == 1)
          {
            a = jdfx * shotspeed * 3.2f;
            b = jdfy * shotspeed * 3.2f;
            TFormR(0, 0, 0, ref a, ref b);
            shot.Create(px + jdfx * shipSize, py + jdfy * shipSize, a, b, shotspeed * 3.2f);
          }
          if (numshots > 1)
          {
            if (numshots % 2 == 0)
              shot_splitfactor = 2;
            else
              shot_splitfactor = 5;
            a = jdfx * shotspeed * 3.15f;
            b = jdfy * shotspeed * 3.15f;
            TFormR(0, 0, shot_splitfactor, ref a, ref b);
            shot.Create(px + jdfx * shipSize, py + jdfy * shipSize, a, b, shotspeed * 3.15f);
            a = jdfx * shotspeed * 3.15f;
            b = jdfy * shotspeed * 3.15f;
            TFormR(0, 0, -shot_splitfactor, ref a, ref b);
            shot.Create(px + jdfx * shipSize, py + jdfy * shipSize, a, b, shotspeed * 3.15f);
          }
          if (numshots > 3)
          {
            if (numshots == 4)
              shot_splitfactor = 5;
            else
              shot_splitfactor = 5;
            a = jdfx * shotspeed * 3.10f;
            b = jdfy * shotspeed * 3.10f;
            TFormR(0, 0, shot_splitfactor, ref a, ref b);
            shot.Create(px + jdfx * shipSize, py + jdfy * shipSize, a, b, shotspeed * 3.1f);
            a = jdfx * shotspeed * 3.10f;
            b = jdfy * shotspeed * 3.10f;
            TFormR(0, 0, -shot_splitfactor, ref a, ref b);
            shot.Create(px + jdfx * shipSize, py + jdfy * shipSize, a, b, shotspeed * 3.1f);
          }
          // Back and side shots start at the ship's centre rather than at its nose. TFormR is
          // given -180 for the back shot and ±90 for the two side shots.
          if (shot_back > 0)
          {
            //Back shots on
            a = jdfx * shotspeed * 3f;
            b = jdfy * shotspeed * 3f;
            TFormR(0, 0, -180, ref a, ref b);
            shot.Create(px, py, a, b, shotspeed * 3f);
          }
          if (shot_side > 0)
          {
            //Side shots on
            a = jdfx * shotspeed * 3f;
            b = jdfy * shotspeed * 3f;
            TFormR(0, 0, 90, ref a, ref b);
            shot.Create(px, py, a, b, shotspeed * 3f);
            a = jdfx * shotspeed * 3f;
            b = jdfy * shotspeed * 3f;
            TFormR(0, 0, -90, ref a, ref b);
            shot.Create(px, py, a, b, shotspeed * 3f);
          }
          PlaySound2(shot_born_snd);
        }
      }//shooting
      //process the nasties
      if (subatomic)
        return;
      //if we're in subatomic, we I escaped the plasma fields!
      oldshocked = shocked;
      // hitByLaser records whether any laser touched the ship this call, which decides whether the
      // shock level recovers.
      int hitByLaser;
      hitByLaser = 0;

      // Hazards are only checked with no shield. Touching a bond within 18 units of its segment
      // kills at once. Each laser touched adds 2 to shocked, so one constant laser kills when
      // shocked exceeds 20, on the 11th call in a row.
      if (player_shield == 0)
      {
        foreach (lebond l in lebond_list)
        {
          if (LineCollide2(l.head.x, l.head.y, l.tail.x, l.tail.y, px, py, 18))
          {
            l.head.MarkKiller();
            KillPlayer();
            break;
          }
        }
        foreach (laser l in laser_list)
        {
          if (LineCollide2(l.x1, l.y1, l.x2, l.y2, px, py, 18) == true)
          {
            if (mbRumbleEnabled)
              GarveNo.Joy.Rumble(rumbleStyle_hitByXap, currentPlayer());
            shocked += 2;
            hitByLaser = 1;
            CreateBurstPlasma(px, py, 6);
            if (shocked % 4 == 2)
              PlaySound2(frying_snd, 1f + shocked / 4f);
            if (shocked > 20)
            {
              // Marks the laser, its orb and up to four of the orb's other links as killers before
              // KillPlayer runs, then stops checking further lasers.
              l.killer = true;
              l.orb.killer = true;
              for (int ctr = 0; ctr <= 3; ctr++)
              {
                if (l.orb.ls[ctr] != null)
                  l.orb.ls[ctr].killer = true;
              }
              KillPlayer();
              break;
            }
          }
        }
      }
      // Calls without a laser hit let the shock drain by one, with a floor of zero.
      if (hitByLaser == 0)
      {
        shocked--;
        if (shocked < 0)
          shocked = 0;
      }//recharge not being fried
      //sphere-/plasma encroachment
      if (Atomhex.enemy_hex.wehave6 == 1)
        foreach (enemy_hex h in enemy_hex_list)
        {
          if (h.num_atoms == 6)
          {
            float dx; float dy; float ddistance;
            dx = h.x - px;
            dy = h.y - py;
            ddistance = (float)Math.Sqrt(dx * dx + dy * dy);
            dx = dx / ddistance * 12;
            dy = dy / ddistance * 12;
            px += dx;
            py += dy;
            player_shield = 80;
            pr = (int)GarveNo.BraroVia.ATan2(dy, dx) - 90;
          }
        }//wehave
    }
    //------
    public static void UpdateAll()
    {
      // The overload without arguments passes 0 to the overload that takes one argument.
      UpdateAll(0);
    }
  }//project
}//namespace
