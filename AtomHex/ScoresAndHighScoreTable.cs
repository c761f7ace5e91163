/*
 * Keeps the running score and the per-difficulty top-100 tables, and runs the end-of-game
 * congratulations screen. IncScore adds multiplied points, raises the high score and grants
 * score-threshold achievements, setting dirty flags so DrawScore rebuilds its strings only after a
 * change. HighScoreSetup runs once when a game ends: it builds and measures the summary lines,
 * records any personal best and arms an input delay. HighScore then runs once per frame until a
 * button is pressed, when it inserts the score with InsertScore and saves with SaveScores.
 * LoadScores and SaveScores share a fixed 200-byte record layout, and SetDefault fills the tables
 * when loading fails.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace AtomHex {
public partial class Atomhex : Game{

  public partial class score {
    /// <summary>
    /// These are static fields rather than constants because FontText takes its text by ref, and a
    /// ref argument must be a variable.
    /// </summary>
    static string ksCongratulations= "Congratulations!";
    static string ksScore= "Score";
    static string ksTop= "Top";
    /// <summary>
    /// Only the first ten default entries of each table get a name from this array; SetDefault
    /// names entries 10 to 99 "--------".
    /// </summary>
    static string[] defaultScoreNames = new string[]{"Nova","Pixel","Blip","Zapper","Orbit","Quark","Vexa","Nova","Ion","Flux"};
    //---------------------------------------------------------------------------
    public static void IncScore(float x, float y, int amt, bool m) {
      // Both the running total and the popup value use the same product; e.g. amt 50 with
      // multiplier.totalval 4 adds 200.
      pscore += amt * multiplier.totalval;
      int sc= amt * multiplier.totalval;

      if (m) Create(sc.ToString(), x, y);

      // Marks the score text stale so the next DrawScore call rebuilds it.
      scoredirtyflag= 1;
      if (pscore > hiscore) {
        hiscore= pscore;
        hiscoredirtyflag= 1;
      }
      // achievements
      // ------------
      // if reach 100,000 points
      if (pscore >= 100000) {
        // The thresholds are nested, so reaching a higher one also re-grants every lower tier on
        // each call; e.g. a score of 2,000,000 passes the 100,000 and 1,000,000 blocks. The time
        // tier needs gcount below 15000, the life tier needs nodeath, and laststartingdifficulty
        // 0, 1 or 2 picks the Easy, Normal or Hard award.
        if (gcount < 15000) ach_type.Achieve(ACH_100THOUSAND5MIN);
        if (nodeath) ach_type.Achieve(ACH_100THOUSAND1LIFE);
        switch (laststartingdifficulty) {
          case 0: ach_type.Achieve(ACH_100THOUSANDEASY); break;
          case 1: ach_type.Achieve(ACH_100THOUSANDNORMAL); break;
          case 2: ach_type.Achieve(ACH_100THOUSANDHARD); break;
        }

        // if reach 1,000,000 points
        if (pscore >= 1000000) {
          if (gcount < 15000) ach_type.Achieve(ACH_1MILLION5MIN);
          if (nodeath) ach_type.Achieve(ACH_1MILLION1LIFE);
          switch (laststartingdifficulty) {
            case 0: ach_type.Achieve(ACH_1MILLIONEASY); break;
            case 1: ach_type.Achieve(ACH_1MILLIONNORMAL); break;
            case 2: ach_type.Achieve(ACH_1MILLIONHARD); break;
          }

          // if reach 5,000,000 points
          if (pscore >= 5000000) {
            if (gcount < 15000) ach_type.Achieve(ACH_5MILLION5MIN);
            if (nodeath) ach_type.Achieve(ACH_5MILLION1LIFE);
            switch (laststartingdifficulty) {
              case 0: ach_type.Achieve(ACH_5MILLIONEASY); break;
              case 1: ach_type.Achieve(ACH_5MILLIONNORMAL); break;
              case 2: ach_type.Achieve(ACH_5MILLIONHARD); break;
            }

            // if reach 10,000,000 points
            if (pscore >= 10000000) {
              if (gcount < 15000) {
                // The 25,000,000 award has only a time tier, so it is checked only inside this
                // gcount branch.
                ach_type.Achieve(ACH_10MILLION5MIN);
                // if reach 25,000,000 points
                if (pscore >= 25000000) ach_type.Achieve(ACH_25MILLION5MIN);
              }
              if (nodeath) ach_type.Achieve(ACH_10MILLION1LIFE);
              switch (laststartingdifficulty) {
                case 0: ach_type.Achieve(ACH_10MILLIONEASY); break;
                case 1: ach_type.Achieve(ACH_10MILLIONNORMAL); break;
                case 2: ach_type.Achieve(ACH_10MILLIONHARD); break;
              }

              // if reach 50,000,000 points
              if (pscore >= 50000000) {
                if (gcount < 15000) ach_type.Achieve(ACH_50MILLION5MIN);
                if (nodeath) ach_type.Achieve(ACH_50MILLION1LIFE);
                switch (laststartingdifficulty) {
                  case 0: ach_type.Achieve(ACH_50MILLIONEASY); break;
                  case 1: ach_type.Achieve(ACH_50MILLIONNORMAL); break;
                  case 2: ach_type.Achieve(ACH_50MILLIONHARD); break;
                }

                // if reach 100,000,000 points
                if (pscore >= 100000000) {
                  // The 100,000,000 tier has no gcount check, only the life and difficulty awards.
                  if (nodeath) ach_type.Achieve(ACH_100MILLION1LIFE);
                  switch (laststartingdifficulty) {
                    case 0: ach_type.Achieve(ACH_100MILLIONEASY); break;
                    case 1: ach_type.Achieve(ACH_100MILLIONNORMAL); break;
                    case 2: ach_type.Achieve(ACH_100MILLIONHARD); break;
                  }
                }
              }
            }
          }
        }
      }
    }
    //---------------------------------------------------------------------------
    public static void DrawScore() {
      GarveNo.Graphics.SetColor(32,200,32);
      FontText(ref ksScore, SCREENW/2-PLAYFIELDW/2+10+72, 40, 0.75f);
      // GetBigString runs only after IncScore sets the flag, not every frame.
      if (scoredirtyflag == 1) { scorestring= Atomhex.GetBigString(pscore); scoredirtyflag= 0; }
      FontText(ref scorestring, SCREENW/2-PLAYFIELDW/2+100+72, 36);
      // hiscore
      if (hiscoredirtyflag == 1) { hiscorestring= Atomhex.GetBigString(hiscore); hiscoredirtyflag= 0; }
      // Estimates the drawn width at 23 pixels per character, so the Top label and value end at a
      // fixed right margin; e.g. a 7-character string gives w 161.
      int w= hiscorestring.Length * 23;
      FontText(ref ksTop, SCREENW/2+PLAYFIELDW/2-w-55-72, 40, 0.75f);
      FontText(ref hiscorestring, SCREENW/2+PLAYFIELDW/2-w-72, 36);
    }
    //---------------------------------------------------------------------------
    public static void HighScoreSetup(int aw) {
      int s, i;
      // InTable gives the insertion index in the table for laststartingdifficulty, or 100 when the
      // score beats no entry.
      s= InTable(pscore);
      mlOldbestscore= 0;
      msSc= GetBigString(pscore);
      msRank= GetRank(s);
      // miHs keeps that index for the placement test below.
      miHs= s;
      msPlaytime= GetPlayTime(gcount);
      miGmt= gem.collected;
      msSettings= GetSettings().ToString();
      msClockt= GarveNo.BraroVia.CurrentDate() + " " +
                GarveNo.BraroVia.CurrentTime();

      // An index of 0 to 99 means the score would enter the top 100.
      if (miHs<100) msStr1= "You've placed "+msRank+" in the top 100 on "+difficulty[laststartingdifficulty];
      else msStr1= "Sorry, you didn't place in the top 100 on "+difficulty[laststartingdifficulty];
      msStr2= "In "+msPlaytime+" you scored "+msSc+" point";
      if (pscore!=1) msStr2+= "s."; else msStr2+= ".";
      msStr3= "You collected ^"+miGmt+"^ Hex";
      if (miGmt!=1) msStr3+= "es";
      if (miGmt > 0) {
        msStr3+= ", in runs of ";
        // Appends all six run counts, gem.collectedrun[0] to [5], comma-separated.
        for(i= 0; i<=5; i++) {
          msStr3+= "^"+gem.collectedrun[i]+"^";
          if (i<5) msStr3+= ",";
        }
      } else msStr3+= ".";

  		// Each miL value is half the text width at scale 0.75, so drawing at SCREENW/2 minus it
  		// centres the line.
  		miLstr1 = (int)(FontTextWidth(ref msStr1)/2*0.75f);
  		miLstr2 = (int)(FontTextWidth(ref msStr2)/2*0.75f);
  		miLstr3= (int)(FontTextWidth(ref msStr3)/2*0.75f);
      // Subtracting half the scaled padding-string width shifts the msStr3 line right; which
      // padding string is used depends on whether any Hex were collected.
      if (miGmt > 0) miLstr3-= (int)(FontTextWidth(ref ksHighscorePaddingLong)/2*0.75f);
      else miLstr3= (int)(miLstr3 - FontTextWidth(ref ksHighscorePaddingShort)/2*0.75f);

      msAchs= "You've earned "+aw;
      msAchstot= "";miLachstot= 0;
      // Both branches build the same total line; they differ only in the word "new" or "more". The
      // total adds this game's aw to current_player.numachs, e.g. 2 plus 5 gives "7 Awards".
      if (current_player.numachs == 0) {
        msAchs+= " new Award";
        msAchstot= "In total you've earned "+(aw+current_player.numachs)+" Award";
        if (aw+current_player.numachs>1) msAchstot+= "s."; else msAchstot+= ".";
        miLachstot= (int)(FontTextWidth(ref msAchstot)/2*0.75f);
      } else {
        msAchs+= " more Award";
        msAchstot= "In total you've earned "+(aw+current_player.numachs)+" Award";
        if (aw+current_player.numachs>1) msAchstot+= "s."; else msAchstot+= ".";
        miLachstot= (int)(FontTextWidth(ref msAchstot)/2*0.75f);
      }
      if (aw!=1) msAchs+= "s."; else msAchs+= ".";
  		miAw = aw;
  		miLachs = (int)(FontTextWidth(ref msAchs)/2*0.75f);
  		mfPnamew= FontTextWidth(ref current_player.name);
      msPersonalbest= "";miPersonalbestw= 0;
      // Only a score above the stored best for this difficulty replaces the player's record; an
      // equal score keeps the old one.
      if (current_player.scores_long[laststartingdifficulty] < pscore) {
        // Holds the previous best so the message below can tell a first best from a beaten one.
        mlOldbestscore= current_player.scores_long[laststartingdifficulty];
        current_player.scores_long[laststartingdifficulty]= pscore;
        current_player.scores_string[laststartingdifficulty]= GetBigString(pscore);
        for (i= 0; i<=5; i++) {
          current_player.gemsrun[laststartingdifficulty, i]= gem.collectedrun[i];
        }
        current_player.gemstot[laststartingdifficulty]= gem.collected;
        current_player.playtimes_int[laststartingdifficulty]= gcount;
        current_player.playtimes_string[laststartingdifficulty]= msPlaytime;
        current_player.scoresetting[laststartingdifficulty]= msSettings;
        current_player.clocktime[laststartingdifficulty]= msClockt;
        // The record for this difficulty is replaced, so its web ID starts again at 0.
        current_player.scores_webID[laststartingdifficulty]= 0;

        msPersonalbest = "This is your personal best score for " + difficulty[laststartingdifficulty];
        // A previous best above 0 switches to the beaten-best wording; otherwise the first-best
        // line stays.
        if (mlOldbestscore>0) msPersonalbest = "You've beat your old personal best of " +
          Atomhex.GetBigString(mlOldbestscore) + " points.";
    		miPersonalbestw = (int)(FontTextWidth(ref msPersonalbest)/2*0.75f);
        // Setting this to pscore, which is above the old best and so above 0, makes HighScore's
        // mlOldbestscore > 0 test draw the personal-best line. When no best was set it stays 0 and
        // the line is hidden.
        mlOldbestscore= pscore;

      }
	    gxoff= 0; gyoff= 0; // set screen shake variables to 0 (to stop shake when move to high scores)
  	  // Gives a 20-frame input lockout: HighScore counts this down and reads buttons only at 0.
  	  bombtime= 20;
      PlaySound2(high_score_snd);
  	  // Restarts the frame counter that drives the colour cycle of the Hex line.
  	  miCnt= 0;
    }
    //---------------------------------------------------------------------------
    public static void HighScore() {
      bool bFlag= false;
      GarveNo.Graphics.Cls();
	    Draw_MenuButtonA(ref ksDone, SCREENW/2-70, SCREENH-100);

		GarveNo.Graphics.SetBlend(GarveNo.Graphics.BlendModes.Additive);

		// miCnt counts HighScore frames since HighScoreSetup.
		miCnt++;
  		tim = GarveNo.BraroVia.MilliSecs();

  		int fire = -1;

  		{
  			bombtime--;
  			if (bombtime < 0) bombtime = 0;

  			// Buttons 1 to 5 are polled only once the lockout has run out; the highest pressed
  			// number wins.
  			if (bombtime == 0)
  			{
  				for(int i=1;i<=5;i++) {
  					if (GarveNo.Joy.Down(i, currentPlayer())) fire = i;
  				}
  			}

  			if (fire > -1 && bombtime == 0)
  			{
          PlaySound2(menu_click_snd);

  				// Re-arms the lockout, so a held button does not confirm again for 20 frames.
  				bombtime = 20;
  				bFlag = true;
  			}
  		}

      // Colours advance twice before each cycling line, so the title and name get different
      // shades.
      CycleColours();CycleColours();
      GarveNo.Graphics.SetColor((byte)rcol,(byte)gcol,(byte)bcol);
      FontText(ref ksCongratulations, SCREENW/2-190, SCREENH/2-180, 1.2f);

      CycleColours();CycleColours();
      GarveNo.Graphics.SetColor((byte)rcol,(byte)gcol,(byte)bcol);
      // The name width was measured at scale 1 in HighScoreSetup, so halving it and scaling by 1.2
      // centres it at the 1.2 draw size.
      FontText(ref current_player.name, SCREENW/2-(mfPnamew / 2) * 1.2f, SCREENH/2-140, 1.2f);

      GarveNo.Graphics.SetColor(0,240,0);
      FontText(ref msStr1, SCREENW/2-miLstr1, SCREENH/2-50, 0.75f);
      GarveNo.Graphics.SetColor(0,240,240);
      FontText(ref msStr2, SCREENW/2-miLstr2, SCREENH/2-10, 0.75f);
      GarveNo.Graphics.SetColor(0,240,0);
      // miCnt/6 % 6 steps through 0 to 5, changing every six frames; e.g. frame 40 gives 6 % 6 =
      // 0.
      FontTextC(msStr3, SCREENW/2-miLstr3, SCREENH/2+30, 0.75f, miCnt/6 % 6);
      // With awards, the award lines take the +70 and +110 rows and the personal best moves down
      // to +150; without them the personal best takes the +70 row.
      if (miAw > 0) {
        GarveNo.Graphics.SetColor(0,240,240);
        FontText(ref msAchs, SCREENW/2-miLachs, SCREENH/2+70, 0.75f);
        GarveNo.Graphics.SetColor(0,240,0);
        FontText(ref msAchstot, SCREENW/2-miLachstot, SCREENH/2+110, 0.75f);
        if (mlOldbestscore>0) {
          GarveNo.Graphics.SetColor(0,240,240);
          FontText(ref msPersonalbest, SCREENW/2-miPersonalbestw, SCREENH/2+150, 0.75f);
        }
      } else if (mlOldbestscore>0) {
        GarveNo.Graphics.SetColor(0,240,240);
        FontText(ref msPersonalbest, SCREENW/2-miPersonalbestw, SCREENH/2+70, 0.75f);
      }

      // Fireworks start only on frames where the random value is above 90.
      if (GarveNo.BraroVia.Rand(0, 100) > 90) part.CreateFireWorks(GarveNo.BraroVia.Rand(1, 2));

      part.UpdateParticles(true);
      part.DrawParticles();

      if (bFlag) {
        GameState= gameState.showScoresEnd;
        // InsertScore returns -1 when the score misses the top 100, and only a placed score
        // triggers a save.
        int s= score.InsertScore(pscore, current_player.name, gcount, msPlaytime, score.GetSettings(), laststartingdifficulty, miGmt, gem.collectedrun, msClockt);
        if (s>-1) score.SaveScores();
          // These reset steps run on every confirm, whether or not the score placed, and
          // SetUpScores gets the index, possibly -1.
          ach_type.ResetMostRecent();
          pscore= 0;
          SetUpScores(s);
          StopMusic();
      }
    }
    //---------------------------------------------------------------------------
    public static string GetSettings() {
      string t= "";
      t+= gameVersion + ",";
      t+= gfxmodearr[screensize].s + ",";
      // playfieldsizes holds width and height pairs, so playsize 1 reads indexes 2 and 3, e.g.
      // "640X480".
      t+= playfieldsizes[playsize*2]+"X"+playfieldsizes[playsize*2+1] + ",";
      // Control types 3 and 4 append their config number after a dash, e.g. type 3 with j_config 2
      // gives "name-2,".
      if (controltype > 2) {
        t+= control_method[controltype];
        if (controltype == 3) t+= "-"+j_config+",";
        if (controltype == 4) t+= "-"+h_config+",";
      }else t+= control_method[controltype]+ ",";
      t+= autofire;
      return t;
    }
    //---------------------------------------------------------------------------
    public static int InsertScore(long scl, string name, int gc, string tm, string set, int tb, int gmt, int[] gmr, string clockt) {
      // The initial 100 is overwritten at once by InTable.
      int i, j, s= 100;
      // InTable ranks against the table for laststartingdifficulty, not tb, so callers must pass
      // tb equal to it, as HighScore does.
      s= InTable(scl);
      if (s > 99) return -1;   // not in the table
      // Shifts entries s to 98 down one place, walking from the bottom so nothing is overwritten
      // before it is copied; entry 99 is dropped.
      for(i= 99; i>=s+1; i--) {
        scores_long[i, tb]= scores_long[i-1, tb];
        scores_string[i, tb]= scores_string[i-1, tb];
        names[i, tb]= names[i-1, tb];
        playtimes_string[i, tb]= playtimes_string[i-1, tb];
        playtimes_int[i, tb]= playtimes_int[i-1, tb];
        scoresetting[i, tb]= scoresetting[i-1, tb];
        gemstot[i, tb]= gemstot[i-1, tb];
        for(j= 0; j<=5; j++) gemsrun[i, tb, j]= gemsrun[i-1, tb, j];
        clocktime[i, tb]= clocktime[i-1, tb];
      }
      scores_long[s, tb]= scl;
      scores_string[s, tb]= GetBigString(scl);
      playtimes_string[s, tb]= tm;
      playtimes_int[s, tb]= gc;
      names[s, tb]= name;
      scoresetting[s, tb]= set;
      gemstot[s, tb]= gmt;
      for (j= 0; j<=5; j++) gemsrun[s, tb, j]= gmr[j];
      clocktime[s, tb]= clockt;
      // After insertion, entry 99 is the new lowest score that still sits in this table.
      lowesthiscore= scores_long[99, tb];
      return s;
    }
    //---------------------------------------------------------------------------
    public static int InTable(long scl) {
      int tb= laststartingdifficulty;

      int s= 100;
      // Scanning upward from 99 leaves s at the first entry the score beats, since the table is
      // sorted highest first. A tie does not beat an entry, so an equal score ranks below it; e.g.
      // 9,500,000 against 10,000,000 then 9,000,000 gives 1.
      for(int i= 99; i>=0; i--) if (scl>scores_long[i, tb]) s= i;
      return s;
    }
    //---------------------------------------------------------------------------
    public static void LoadScores() {
      MemCardCheck();
      if (gmContainer == null) { return; }
      int f= 0;
      int ei= 0;
      System.Text.StringBuilder stringsb = new System.Text.StringBuilder(20);
      System.Text.StringBuilder stringsb2 = new System.Text.StringBuilder(50);
      string filestring;
      // The file is a flat run of 200-byte records, 100 per table, tables in difficulty order,
      // matching SaveScores.
      filestring = System.IO.Path.Combine(gmContainer.Path, "hiscores.dat");
      GarveNo.TStream stream= GarveNo.BraroVia.OpenFile(filestring);
      // resetAllData forces the defaults even when the file opens.
      if (stream != null && resetAllData==false) {
        int tb= 0;
        ei= 0;
        while(!GarveNo.BraroVia.Eof(stream) && f==0) 
        if (GarveNo.Bank.Read(outbuff, stream, 0, 200) == 200) {
          int p=0;
          // Record layout: 8-byte score, 4-byte play time, 2-byte gem total, six 2-byte runs, then
          // 20 name bytes, 50 settings bytes and 50 clock bytes, ending at byte 146.
          scores_long[ei, tb]= GarveNo.Bank.PeekLong(outbuff, p);
          scores_string[ei, tb]= GetBigString(scores_long[ei, tb]);p+= 8;
          playtimes_int[ei, tb]= GarveNo.Bank.PeekInt(outbuff, p);
          playtimes_string[ei, tb]= GetPlayTime(playtimes_int[ei, tb]);p+= 4;
          gemstot[ei, tb]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;
          
             gemsrun[ei, tb, 0]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;
          gemsrun[ei, tb, 1]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;
          gemsrun[ei, tb, 2]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;
          gemsrun[ei, tb, 3]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;
          gemsrun[ei, tb, 4]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;
          gemsrun[ei, tb, 5]= GarveNo.Bank.PeekShort(outbuff, p);p+= 2;

          int q= 0;int i = 0;
          for(i= 0; i<=19; i++) {
            byte ch= GarveNo.Bank.PeekByte(outbuff, p+i);
            // Byte 255 is the padding SaveScores writes past the text, so it is skipped.
            if (ch<255) { stringsb.Append((char)ch); q+= 1; }
          }
          // q counts every appended character, so Remove(0, q) empties the builder for the next
          // record.
          names[ei, tb]= stringsb.ToString();stringsb.Remove(0, q);
          p+= 20;
          q= 0;
          for(i= 0; i<=49; i++) {
            byte ch= GarveNo.Bank.PeekByte(outbuff, p+i);
            if (ch<255) { stringsb2.Append((char)ch); q+= 1; }
          }
          scoresetting[ei, tb]= stringsb2.ToString();stringsb2.Remove(0, q);
          p+= 50;
          q= 0;
          for(i= 0; i<=49; i++) {
            byte ch= GarveNo.Bank.PeekByte(outbuff, p+i);
            if (ch<255) { stringsb2.Append((char)ch); q+= 1; }
          }
          clocktime[ei, tb]= stringsb2.ToString();stringsb2.Remove(0, q);
          p+= 50;
          ei++;
          // After 100 records the index wraps and the next table begins.
          if (ei>99) { ei= 0; tb++; }
        } else f= 1;
      } else f= 1;
      if (f == 1) {
        AppendErrorFile("Resetting high scores to default values!");
        SetDefault();
      }
      if (stream != null) GarveNo.BraroVia.CloseFile(stream);
    }
    //---------------------------------------------------------------------------
    public static void SetDefault() {
      int ts, i, j;
      for (ts= 0; ts<=2; ts++) {
        for(i= 0; i<=99; i++) {
          if (i<10) { // default score
            // Default tops are 10,000,000, 5,000,000 and 2,500,000, stepping down by a tenth; e.g.
            // entry 9 of table 0 is 1,000,000.
            if (ts==0) scores_long[i, ts]= 10000000-i*1000000;
            if (ts==1) scores_long[i, ts]= 5000000-i*500000;
            if (ts==2) scores_long[i, ts]= 2500000-i*250000;
            // E.g. table 0 entry 0 gets 30000 and entry 1 gets 28800; table 2 entry 0 gets 30000 -
            // 12000 = 18000.
            playtimes_int[i, ts]= 30000-(20+ts*2)*60*i-ts*60*50*2;
            gemstot[i, ts]= 0;
            for(j= 0; j<=5; j++) {
              // E.g. table 0 entry 0 gets runs 30, 27, 24, 21, 18, 15, and the total adds each run
              // doubled plus i - ts*3, giving 270.
              gemsrun[i, ts, j]= 2+(13-i)+(5-j)*3-ts*3;
              gemstot[i, ts]+= gemsrun[i, ts, j]*2+i-ts*3;
            }
          } else {          // no score
            scores_long[i, ts]= 0;
            playtimes_int[i, ts]= 0;
            for(j= 0; j<=5; j++) gemsrun[i, ts, j]= 0;
            gemstot[i, ts]= 0;
          }
          playtimes_string[i, ts]= GetPlayTime(playtimes_int[i, ts]);
          scores_string[i, ts]= GetBigString(scores_long[i, ts]);
          if (i<10) names[i, ts]= defaultScoreNames[i];
          else names[i, ts]= "--------";
          // Placeholder settings for entries that no game produced.
          scoresetting[i, ts]= "0,0,0,0,0,0,0";
          clocktime[i, ts]= GarveNo.BraroVia.CurrentDate() + " " +
                            GarveNo.BraroVia.CurrentTime();
        }
      }
    }
    //---------------------------------------------------------------------------
    public static void SaveScores() {
      MemCardCheck();
      // Nothing is written in trial mode or without a storage container.
      if (Guide.IsTrialMode == false && gmContainer != null) {
        string filestring;
        filestring = System.IO.Path.Combine(gmContainer.Path, "hiscores.dat");
        GarveNo.TStream stream= GarveNo.BraroVia.WriteFile(filestring);
        if ( stream != null) {
          int ts, i;
          int ei= 0;
          // Writes tables in the same order LoadScores reads them, 100 records each.
          for (ts= 0; ts <= 2; ts++) {
            ei= 0;
            for(i= 0; i <= 99; i++) {
              int p= 0;
              GarveNo.Bank.PokeLong(inbuff, p, scores_long[ei, ts]);p+= 8;
              GarveNo.Bank.PokeInt(inbuff, p, playtimes_int[ei, ts]);p+= 4;
              // Gem counts are narrowed to short to fit their 2-byte fields.
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemstot[ei, ts]);p+= 2;
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemsrun[ei, ts, 0]);p+= 2;
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemsrun[ei, ts, 1]);p+= 2;
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemsrun[ei, ts, 2]);p+= 2;
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemsrun[ei, ts, 3]);p+= 2;
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemsrun[ei, ts, 4]);p+= 2;
              GarveNo.Bank.PokeShort(inbuff, p, (short)gemsrun[ei, ts, 5]);p+= 2;
              string t= names[ei, ts];
              int l= t.Length;
              // Characters are narrowed to one byte; text longer than the field is truncated and
              // shorter text is padded with 255.
              for(int j= 0; j<=19; j++) {
                if (j<l) {
                  GarveNo.Bank.PokeByte(inbuff, j+p, (byte)t[j]);
                } else GarveNo.Bank.PokeByte(inbuff, j+p, 255);
              }
              p+= 20;
              t= scoresetting[ei, ts];
              l= t.Length;
              for(int j= 0; j<=49; j++) {
                if (j<l) {
                  GarveNo.Bank.PokeByte(inbuff, j+p, (byte)t[j]);
                } else GarveNo.Bank.PokeByte(inbuff, j+p, 255);
              }
              p+= 50;
              t= clocktime[ei, ts];
              l= t.Length;
              for(int j= 0; j<=49; j++) {
                if (j<l) {
                  GarveNo.Bank.PokeByte(inbuff, j+p, (byte)t[j]);
                } else GarveNo.Bank.PokeByte(inbuff, j+p, 255);
              }
              p+= 50;
              // The text fields end at byte 146, so bytes 146 to 199 are filled with random values
              // that LoadScores never reads.
              if (p<200) {
                for(int j= p; j<=199; j++) GarveNo.Bank.PokeByte(inbuff, j, (byte)GarveNo.BraroVia.Rand(0, 255));
              }
              GarveNo.Bank.Write(inbuff, stream, 0, 200);
              ei++;
            }
          }
        } 
        if (stream != null) GarveNo.BraroVia.CloseFile(stream);
      }
    }
  }
  public partial class Message_type {
    public int x;
    public int y;
    public string m;
    public int life;
    public float w;
    public int style;
    public int d;
    public float sz;
    public float cnt;

    /// <summary>
    /// Queues a text message on message_type_list: the width is measured once here and position is
    /// truncated to int. Life is lf scaled by 1.5, e.g. lf 100 gives 150.
    /// </summary>
    public static void CreateMessage(ref string a, float x, float y, int style, int lf, int d, float sz) {
      Message_type message= new Message_type();
      message.m= a;
      message.y= (int)y;
      message.x= (int)x;
      message.d= d;
      message.w = FontTextWidth(ref a);
      message.sz= sz;
      message.cnt= 0;
      message.life= (int)(lf*1.5f);
      message.style= style;
      message_type_list.AddLast(message);
    }
  }
}
}
