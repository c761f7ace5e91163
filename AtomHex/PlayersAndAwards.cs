/*
 * Keeps the player roster and its binary save file, each player's award flags in a per-player
 * file, the on-screen award banners, the animated points of the title letters and the tutorial
 * hint boxes. Players live in one shared linked list, and SavePlayerIDs writes that list to
 * players.dat as fixed 600-byte records. A player's id names their award file: LoadAchievements
 * and SaveAchievements look it up through GetPlayerId, and RemovePlayer deletes that file. Achieve
 * marks an award and queues a banner in ach_list, and DrawAchv shows the head of that queue each
 * frame until its life runs out. Tutorial boxes are created into a shared array, attached once to
 * an entity or the screen centre, and then follow that entity until it leaves its list or their
 * time expires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GarveNo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;

namespace AtomHex
{
    partial class Atomhex
    {
        public partial class player_type
        {
            /// <summary>
            /// Per-player statistics kept in four-slot arrays; SavePlayerIDs and Create touch only
            /// slots 0 to 2, so slot 3 is neither written to disk nor reset.
            /// </summary>
            public string webuploadeddate = "";
            public int[] scores_webID = new int[4];
            public string[] scores_string = new string[4];
            public long[] scores_long = new long[4];
            public string[] playtimes_string = new string[4];
            public int[] playtimes_int = new int[4];
            public int[] gemstot = new int[4];
            public int[,] gemsrun = new int[4, 6];
            public string[] scoresetting = new string[4];
            public string[] clocktime = new string[4];

            /// <summary>
            /// Shared roster. Create puts players with a newly generated id at the head and players
            /// with a supplied id at the tail, so PickFirst returns the most recently generated
            /// player when there is one.
            /// </summary>
            public static LinkedList<player_type> player_type_list = new LinkedList<player_type>();

            /// <summary>
            /// Writes every player in the roster as one 600-byte record to players.dat, reusing the
            /// shared inbuff as scratch for each record. The layout is name 20, id 8, two award
            /// counts 2+2, then three score slots of 134 bytes each (8+4+2+6*2+50+50+8), then
            /// upload date 50, upload flag 2 and web id 4. Traced: 32 + 3*134 + 56 = 490 bytes of
            /// data, so bytes 490 to 599 are padding.
            /// </summary>
            public static void SavePlayerIDs()
            {
                int i, j, k;
                int nbytes;
                int plen;
                string ss;
                int len;
                string path;
                TStream stm;

                // In trial mode, or when no storage container is open, nothing is written and the
                // file on disk stays as it was.
                MemCardCheck();
                if (Guide.IsTrialMode || gmContainer == null) return;

                path = Path.Combine(gmContainer.Path, "players.dat");
                stm = BraroVia.WriteFile(path);
                if (stm == null)
                {
                    AppendErrorFile("Could not write player data file.");
                    return;
                }

                // Each record is built from offset 0 of inbuff, so nbytes restarts at zero for
                // every player.
                foreach (player_type plt in player_type_list)
                {
                    nbytes = 0;
                    ss = plt.name;
                    plen = ss.Length;
                    // Names take exactly 20 bytes. Longer names are cut to 20, shorter ones are
                    // padded with 255, and each character is narrowed to one byte.
                    for (j = 0; j <= 19; j++)
                    {
                        if (j < plen)
                            Bank.PokeByte(inbuff, j + nbytes, (byte)ss[j]);
                        else
                            Bank.PokeByte(inbuff, j + nbytes, 255);
                    }
                    nbytes += 20;

                    // The id must have at least eight characters, or indexing it throws before the
                    // file is closed.
                    for (j = 0; j <= 7; j++) Bank.PokeByte(inbuff, j + nbytes, (byte)plt.id[j]);
                    nbytes += 8;

                    // Award counts are narrowed to 16 bits, so values above 32767 wrap.
                    Bank.PokeShort(inbuff, nbytes, (Int16)plt.numachs);
                    nbytes += 2;
                    Bank.PokeShort(inbuff, nbytes, (Int16)plt.numachsuploaded);
                    nbytes += 2;
                    // Only the first three score slots are stored. Each slot has a fixed-size
                    // block so that a reader can find a field by its offset alone.
                    for (i = 0; i <= 2; i++)
                    {
                        Bank.PokeLong(inbuff, nbytes, plt.scores_long[i]);
                        nbytes += 8;
                        Bank.PokeInt(inbuff, nbytes, plt.playtimes_int[i]);
                        nbytes += 4;
                        Bank.PokeShort(inbuff, nbytes, (Int16)plt.gemstot[i]);
                        nbytes += 2;
                        Bank.PokeShort(inbuff, nbytes, (Int16)(plt.gemsrun[i, 0]));
                        nbytes += 2;
                        Bank.PokeShort(inbuff, nbytes, (Int16)(plt.gemsrun[i, 1]));
                        nbytes += 2;
                        Bank.PokeShort(inbuff, nbytes, (Int16)(plt.gemsrun[i, 2]));
                        nbytes += 2;
                        Bank.PokeShort(inbuff, nbytes, (Int16)(plt.gemsrun[i, 3]));
                        nbytes += 2;
                        Bank.PokeShort(inbuff, nbytes, (Int16)(plt.gemsrun[i, 4]));
                        nbytes += 2;
                        Bank.PokeShort(inbuff, nbytes, (Int16)(plt.gemsrun[i, 5]));
                        nbytes += 2;

                        ss = plt.scoresetting[i];
                        len = ss.Length;
                        for (k = 0; k <= 49; k++)
                        {
                            if (k < len)
                                Bank.PokeByte(inbuff, k + nbytes, (byte)ss[k]);
                            else
                                Bank.PokeByte(inbuff, k + nbytes, 255);
                        }
                        nbytes += 50;

                        ss = plt.clocktime[i];
                        len = ss.Length;
                        for (k = 0; k <= 49; k++)
                        {
                            if (k < len)
                                Bank.PokeByte(inbuff, k + nbytes, (byte)ss[k]);
                            else
                                Bank.PokeByte(inbuff, k + nbytes, 255);
                        }
                        nbytes += 50;
                        // scores_webID holds ints but is written with PokeLong, so it takes 8
                        // bytes in the record.
                        Bank.PokeLong(inbuff, nbytes, plt.scores_webID[i]); nbytes += 8;
                    }
                    ss = plt.webuploadeddate;
                    len = ss.Length;
                    for (k = 0; k <= 49; k++)
                    {
                        if (k < len)
                            Bank.PokeByte(inbuff, k + nbytes, (byte)ss[k]);
                        else
                            Bank.PokeByte(inbuff, k + nbytes, 255);
                    }
                    nbytes += 50;
                    Bank.PokeShort(inbuff, nbytes, (Int16)plt.webuploaded);
                    nbytes += 2;
                    Bank.PokeInt(inbuff, nbytes, plt.webid);
                    nbytes += 4;
                    // The 490 data bytes leave 110 bytes to fill. They get random values rather
                    // than zeros, so unused bytes differ from one save to the next.
                    if (nbytes < 600)
                    {
                        for (k = nbytes; k <= 599; k++) Bank.PokeByte(inbuff, k, (byte)BraroVia.Rand(0, 255));

                    }
                    // Each record is always written as 600 bytes, whatever its data length, which
                    // keeps every record at a multiple of 600 in the file.
                    Bank.Write(inbuff, stm, 0, 600);
                }

                if (stm != null) BraroVia.CloseFile(stm);
            }

            public static player_type Create(string pname)
            {
                return Create(pname, "");
            }

            /// <summary>
            /// Adds a player to the roster and returns them. With an empty pid it keeps drawing
            /// eight concatenated Rand(0, 9) results until FindId reports the string unused, then
            /// zeroes the stats and adds the player at the head. With a given pid it only sets the
            /// name and id and appends, leaving the stats at their field initial values for the
            /// caller to fill.
            /// </summary>
            public static player_type Create(string pname, string pid)
            {
                int trying;
                player_type plt = new player_type();
                plt.name = pname;
                if (pid == "")
                {
                    trying = 0;
                    while (trying == 0)
                    {
                        string ss = "";
                        // Generating a candidate whole and rejecting duplicates keeps ids unique
                        // within the roster. The loop runs until an unused string turns up.
                        for (int j = 0; j <= 7; j++) ss = ss + BraroVia.Rand(0, 9).ToString();
                        if (FindId(ss) == 0)
                        {
                            trying = 1;
                            pid = ss;
                        }
                    }


                    // These defaults give a new player empty score strings and "0" display values,
                    // which the 50-byte string fields in SavePlayerIDs can write directly.
                    plt.numachs = 0;
                    plt.numachsuploaded = 0;

                    for (int j = 0; j <= 2; j++)
                    {
                        plt.scores_long[j] = 0;
                        plt.scores_string[j] = "0";
                        plt.playtimes_int[j] = 0;
                        plt.playtimes_string[j] = "0 Secs";
                        plt.gemstot[j] = 0;

                        for (int k = 0; k <= 5; k++) plt.gemsrun[j, k] = 0;

                        plt.scoresetting[j] = "";
                        plt.clocktime[j] = "";
                        plt.webid = 0;
                    }
                    plt.id = pid;
                    player_type_list.AddFirst(plt);
                }
                else
                {
                    plt.id = pid;
                    player_type_list.AddLast(plt);
                }
                return plt;
            }

            /// <summary>
            /// Returns the id of the first player whose name matches exactly, or an empty string if
            /// none matches. Names are not checked for uniqueness, so a later duplicate is never
            /// found.
            /// </summary>
            public static string GetPlayerId(string pname)
            {
                string ss = "";
                foreach (player_type l in player_type_list)
                {
                    if (l.name == pname)
                    {
                        ss = l.id;
                        break;
                    }
                }
                return ss;
            }

            public static player_type GetPlayer(string pname)
            {
                foreach (player_type l in player_type_list)
                {
                    if (l.name == pname)
                        return l;
                }
                return null;
            }

            /// <summary>
            /// Returns the head of the roster without removing it, or null when the roster is
            /// empty.
            /// </summary>
            public static player_type PickFirst()
            {
                foreach (player_type l in player_type_list)
                {
                    return l;
                }
                return null;
            }

            /// <summary>
            /// Deletes the player's award file, named after their id, before dropping them from the
            /// roster. The id is looked up by name, so with duplicate names the file of the first
            /// match is the one deleted.
            /// </summary>
            public static void RemovePlayer(player_type player)
            {
                string ss = GetPlayerId(player.name);
                string filepath = Path.Combine(gmContainer.Path, ss + ".dat");
                BraroVia.DeleteFile(filepath);
                player_type_list.Remove(player);
            }

            /// <summary>
            /// Returns 1 if any player has this id and 0 otherwise. The whole list is scanned even
            /// after a match.
            /// </summary>
            public static int FindId(string pid)
            {
                int found = 0;
                foreach (player_type l in player_type_list)
                {
                    if (l.id == pid)
                        found = 1;
                }
                return found;
            }
        }

        /// <summary>
        /// A queued award banner. Only the head of ach_list is drawn and counted down, so banners
        /// appear one after another instead of overlapping.
        /// </summary>
        public class ach_type
        {
            public float x;
            public float y;
            public int life;
            public string m;
            public float w;

            /// <summary>
            /// Frames a banner stays on screen. DrawAchv uses it both for the grow-in timing and
            /// for the shrink-out timing.
            /// </summary>
            private const int maxLife = 300;


            /// <summary>
            /// Pixel width of the message, from StringWidth. It sets how many 64-pixel middle tiles
            /// the banner needs.
            /// </summary>
            private int width;

            public static void Create(string a)
            {
                ach_type ach = new ach_type();
                ach.m = a;
                ach.x = SCREENW / 2;
                ach.y = -50;
                ach.life = maxLife;
                // Half the message width from the game font. It is stored here but is not read
                // anywhere in this code.
                ach.w = Atomhex.FontTextWidth(ref a) / 2f;

                ach_list.AddLast(ach);

                ach.width = BraroVia.StringWidth(ach.m);
            }

            private static String ksAwardUnlocked = "Award unlocked";
            /// <summary>
            /// Draws the head banner with alpha blending and switches back to additive blending on
            /// exit, so later drawing is unaffected. The banner grows by one 64-pixel tile every 3
            /// frames until countGoal tiles cover the text, stays full, then shrinks by one tile
            /// every 3 frames at the end of its life.
            /// </summary>
            public static void DrawAchv()
            {
                Graphics.SetBlend(Graphics.BlendModes.Alpha);
                Graphics.SetAlpha(1);

                LinkedListNode<ach_type> achNode = ach_list.First;
                if (achNode != null)
                {
                    ach_type ach = achNode.Value;

                    Graphics.SetColor(Microsoft.Xna.Framework.Color.White);

                    bool displayTruncated = false;

                    int imgWidth = 64;
                    // Example: a text width of 200 gives countGoal = 1 + 200/64 = 4 tiles.
                    int countGoal = 1 + ach.width / imgWidth;

                    // Counts up from 0 as life falls from 300: after 12 frames (life 288),
                    // (300-288)/3 = 4 tiles.
                    int count = (maxLife - ach.life) / 3;
                    // Centres the full-width banner: with 4 tiles the span is 4*64+100 = 356, so x
                    // = SCREENW/2 - 178.
                    int x = SCREENW / 2 - (countGoal * imgWidth + 100) / 2;
                    int y = SCREENH - 110;

                    if (count > countGoal)
                    {
                        displayTruncated = true;
                        count = countGoal;
                    }
                    // Once the grow phase is over, the tile count follows the remaining life
                    // instead. At life 11 this gives 11/3 = 3 tiles, so the banner closes over the
                    // last frames.
                    if (displayTruncated)
                    {
                        count = ach.life / 3;
                        if (count > countGoal)
                           count = countGoal;
                    }

                    // With no middle tiles a single closed image is drawn. Otherwise an end piece,
                    // count middle tiles and a cap are drawn left to right.
                    if (count == 0)
                    {
                        Graphics.DrawImage(ref awardPopUp1_img, x, y);
                    }
                    else
                    {
                        Graphics.DrawImage(ref awardPopUp2_img, x, y);
                        int tileX = imgWidth;
                        if (count > 0)
                        {
                            for (int j = 0; j < count; j++)
                            {
                                Graphics.DrawImage(ref awardPopUpBG_img, x + tileX, y);
                                tileX += imgWidth;
                            }
                        }
                        Graphics.DrawImage(ref awardPopUpCap_img, x + tileX, y);
                    }
                    // The heading shows only while the banner is at full width, so it never spills
                    // past a half-open banner.
                    if(count == countGoal)
                        Graphics.DrawText(ref ksAwardUnlocked, x + imgWidth + 8, y + 8);
                    Graphics.DrawText(ref ach.m, x + imgWidth + 8, y + 32);

                    // The banner counts down only while it is at the head, so queued banners keep
                    // their full life until they are shown.
                    ach.life--;
                    if (ach.life <= 0)
                    {
                        ach_list.Remove(ach);
                    }
                }

                Graphics.SetAlpha(1);
                Graphics.SetBlend(Graphics.BlendModes.Additive);
            }


            /// <summary>
            /// Awards each index once. A repeat call does nothing, so no second banner, sound or
            /// count increment happens. achievementset counts awards since the last save
            /// (SaveAchievements resets it), and completing every award adds a longer flash and
            /// three extra banners after the award's own banner.
            /// </summary>
            public static void Achieve(int ach)
            {
                if (!achvcomplete[ach])
                {
                    achievementset++;
                    achvcomplete[ach] = true;
                    achvrecent[ach] = true;
                    ach_type.Create(achvdesc[ach]);
                    PlaySound2(achieve_snd, 1, 0, 1);
                    // CountAchs runs after the flag is set, so the award that completes the set is
                    // included in the total.
                    if (CountAchs() == NUMACHS)
                    {
                        PlaySound2(achieve_all_snd, 1, 0, 1);
                        screenflashcol = 9;
                        screenflash = 72;
                        ach_type.Create("  Congratulations!  ");
                        ach_type.Create("    You've Got      ");
                        ach_type.Create("All 100 Awards!");
                    }
                    else
                    {
                        screenflashcol = 9;
                        screenflash = 30;
                    }
                }
            }

            /// <summary>
            /// Clears only the recent flags and leaves completion as it is.
            /// </summary>
            public static void ResetMostRecent()
            {
                for (int i = 0; i < NUMACHS; i++) achvrecent[i] = false;
            }
            /// <summary>
            /// Clears completion, recent flags and the unsaved-award counter. It does not touch the
            /// file on disk.
            /// </summary>
            public static void ResetAll()
            {
                for (int i = 0; i < NUMACHS; i++)
                {
                    achvcomplete[i] = false;
                    achvrecent[i] = false;
                }
                achievementset = 0;
            }
            public static int CountAchs()
            {
                int i;
                int cnt = 0;
                for (i = 0; i < NUMACHS; i++) if (achvcomplete[i]) cnt++;
                return cnt;
            }

            /// <summary>
            /// Builds one character per award in index order, '1' if complete and '0' if not, so
            /// the string length equals NUMACHS.
            /// </summary>
            public static string GetAchsBlob()
            {
                int i;
                string ss = "";

                for (i = 0; i < NUMACHS; i++) if (achvcomplete[i]) ss += "1"; else ss += "0";

                return ss;
            }
        
            /// <summary>
            /// Queue of pending award banners. Create appends to it and DrawAchv removes the head
            /// when its life ends.
            /// </summary>
            public static LinkedList<ach_type> ach_list = new LinkedList<ach_type>();



            /// <summary>
            /// Loads the award flags of the named player from &lt;id&gt;.dat, a 200-byte block in
            /// which bit value 4 of byte i marks award i, bytes 100 to 119 hold the name and bytes
            /// 120 to 127 the id. Error codes: 2 for a missing file or a requested reset, 3 for a
            /// short read, 5 when the stored name or id differs from the expected ones. On any
            /// error every flag is cleared and, for a non-empty name, a fresh file is written.
            /// </summary>
            public static void LoadAchievements(string name)
            {
                int i, j, k;
                byte b;
                int perr;

                MemCardCheck();
                if (gmContainer == null) return;

                TStream stm;
                String path;
                string token;

                perr = 0;
                // An unknown name gives an empty id, which makes the path ".dat".
                token = Atomhex.player_type.GetPlayerId(name);
                path = Path.Combine(gmContainer.Path, token + ".dat");
                stm = BraroVia.ReadFile(path);
                // When resetAllData is set the file is treated as missing, so the flags are
                // cleared and rewritten without being read.
                if (stm != null && !resetAllData)
                {
                    if (Bank.Read(outbuff, stm, 0, 200) != 200)
                        perr = 3;
                    else
                    {
                        // Only bit value 4 matters. The other bits of each byte are random filler
                        // written by SaveAchievements.
                        for (i = 0; i < NUMACHS; i++)
                        {
                            b = Bank.PeekByte(outbuff, i);
                            b = (byte)(b & 4);
                            if (b != 0)
                                achvcomplete[i] = true;
                            else
                                achvcomplete[i] = false;
                        }
                        string line = "";
                        // Padding bytes of 255 are skipped, so a stored name reads back without
                        // the fill and can be compared with the requested name.
                        for (j = 100; j <= 119; j++)
                        {
                            b = Bank.PeekByte(outbuff, j);
                            if (b < 255)
                                line += (char)b;
                        }
                        j = 120;

                        string tokenStr = "";
                        for (int n = j; n <= 127; n++)
                        {
                            byte v = Bank.PeekByte(outbuff, n);
                            if (v < 255)
                                tokenStr += (char)v;
                        }

                        // The name and id stored inside the file must both match, so a file copied
                        // under another player's id is rejected and reset.
                        if (tokenStr != token || line != name)
                        {
                            AppendErrorFile(token + ":" + tokenStr);
                            AppendErrorFile(name + ":" + line);
                            perr = 5;
                        }
                    }
                }
                else
                {
                    perr = 2;
                }
                if (stm != null) BraroVia.CloseFile(stm);

                // A missing file is normal for a new player, so it is reported only as a new file
                // being created and not as a read error.
                if (perr > 0)
                {
                    if (perr != 2)
                    {
                        AppendErrorFile("Achievements file read error #" + perr + " for " + name);
                    }
                    AppendErrorFile("Creating a new Achievements file for " + name);

                    for (k = 0; k < NUMACHS; k++) achvcomplete[k] = false;
                    if (name != "")
                        SaveAchievements(name);
                }
            }

            /// <summary>
            /// Writes the award flags of the named player in the 200-byte layout that
            /// LoadAchievements expects. In trial mode or without storage it writes nothing but
            /// still resets achievementset.
            /// </summary>
            public static void SaveAchievements(string name)
            {
                int i, k;
                byte b;
                String path;
                TStream stm;
                MemCardCheck();
                if (Guide.IsTrialMode || gmContainer == null)
                {
                    achievementset = 0;
                    return;
                }

                string token;
                token = player_type.GetPlayerId(name);
                path = Path.Combine(gmContainer.Path, token + ".dat");
                stm = BraroVia.WriteFile(path);

                if (stm == null)
                {
                    AppendErrorFile("Could not save Achievement file for " + name);
                }
                else
                {
                    // Each flag byte gets random upper and lower bits and carries the completion
                    // state only in bit value 4. For example, Rand 0x57 & 0xFB gives 0x53, and
                    // 0x57 again if the award is complete.
                    for (i = 0; i < NUMACHS; i++)
                    {
                        b = (byte)(BraroVia.Rand(0, 255) & 0xFb); // the completed bit must start zero
                        if (achvcomplete[i]) b |= 4;
                        Bank.PokeByte(inbuff, i, b);
                    }
                    // The name takes 20 bytes padded with 255, and longer names are cut.
                    // LoadAchievements compares the stored name against the full requested name.
                    int len = name.Length;
                    for (k = 0; k <= 19; k++)
                    {
                        if (k < len)
                            Bank.PokeByte(inbuff, k + 100, (byte)name[k]);
                        else
                            Bank.PokeByte(inbuff, k + 100, 255);
                    }
                    // The id must have at least eight characters, or indexing it throws here.
                    for (k = 0; k <= 7; k++) Bank.PokeByte(inbuff, 120 + k, (byte)token[k]);
                    // Bytes 128 to 199 get random filler so every save is a full 200 bytes.
                    for (k = 128; k <= 199; k++)
                        Bank.PokeByte(inbuff, k, (byte)BraroVia.Rand(0, 255));

                    Bank.Write(inbuff, stm, 0, 200);

                }
                if (stm != null) BraroVia.CloseFile(stm);

                // The unsaved-award counter is reset whether or not the write succeeded.
                achievementset = 0;
            }
        }

        /// <summary>
        /// One title letter as up to 20 points. For each point it keeps the unit shape (rx, ry),
        /// the home position (ox, oy), the current position (x, y), the target (tx, ty), a roaming
        /// velocity (dx, dy) and a roaming flag.
        /// </summary>
        public class titleletter_type
        {
            public int numpoints;
            public float[] rx = new float[20];
            public float[] ry = new float[20];
            public float[] x = new float[20];
            public float[] y = new float[20];
            public float[] ox = new float[20];
            public float[] oy = new float[20];
            public float[] tx = new float[20];
            public float[] ty = new float[20];
            public float[] dx = new float[20];
            public float[] dy = new float[20];
            public bool[] roaming = new bool[20];

            /// <summary>
            /// Places the seven letters in titleletters in a row centred on the screen, with their
            /// baseline at y 260, and puts each point's current position and target at its home so
            /// nothing moves until a target is changed.
            /// </summary>
            public static void SetHome()
            {
                float scx;
                float sx;
                float scy;
                // Screens narrower than 1024 get tighter letter spacing and a narrower scale. The
                // vertical scale is 25 in both cases.
                if (SCREENW < 1024)
                {
                    scx = 110;
                    sx = 20f;
                    scy = 25;
                }
                else
                {
                    scx = 128;
                    sx = 25;
                    scy = 25;
                }
                int i, j;
                float xa, ya;
                titleletter_type tl;

                for (j = 0; j <= 6; j++)
                {
                    // Letter j is offset by (j-3) columns from the screen centre, so letter 3 sits
                    // in the middle. Example with SCREENW 1280 and scx 128: letter 0 starts at 640
                    // - 384 - 42.67 = 213.33.
                    xa = SCREENW / 2 + (j - 3) * scx - scx / 3f;
                    ya = 260;
                    tl = titleletters[j];
                    int num = tl.numpoints;
                    for (i = 0; i <= num - 1; i++)
                    {
                        // Shape y grows upward, so it is subtracted from the baseline.
                        tl.ox[i] = tl.rx[i] * sx + xa;
                        tl.oy[i] = ya - tl.ry[i] * scy;
                        tl.x[i] = tl.ox[i];
                        tl.y[i] = tl.oy[i];
                        tl.tx[i] = tl.ox[i];
                        tl.ty[i] = tl.oy[i];
                    }
                }
            }

            public static titleletter_type Create()
            {
                return Create(100, 260, 25, 25);
            }
            public static titleletter_type Create(float xa)
            {
                return Create(xa, 260, 25, 25);
            }
            public static titleletter_type Create(float xa, float ya)
            {
                return Create(xa, ya, 25, 25);
            }
            public static titleletter_type Create(float xa, float ya, float scx)
            {
                return Create(xa, ya, scx, 25);
            }
            public static titleletter_type Create(float xa, float ya, float scx, float scy)
            {
                int i;
                titleletter_type t = new titleletter_type();
                // Reads the letter from the shared atomHexLettersData stream: a point count, then
                // an (rx, ry) pair per point. Each call advances atomHexLettersDataIndex, so
                // letters must be created in the same order as the data.
                t.numpoints = atomHexLettersData[atomHexLettersDataIndex++];
                int num = t.numpoints;
                for (i = 0; i <= num - 1; i++)
                {
                    t.rx[i] = atomHexLettersData[atomHexLettersDataIndex++];
                    t.ry[i] = atomHexLettersData[atomHexLettersDataIndex++];
                    t.ox[i] = t.x[i] * scx + xa;
                    t.oy[i] = ya - t.y[i] * scy;

                    t.x[i] = t.ox[i];
                    t.y[i] = t.oy[i];
                }
                return t;
            }

            public void RandomizeTarget()
            {
                RandomizeTarget(-1);
            }

            /// <summary>
            /// -1 sends every point roaming, and any other index in range sends just that point.
            /// Indexes outside the range are ignored. The new velocities come from Rnd(-4, 4).
            /// While roaming, Update moves a point by dx/dy and does not use tx/ty.
            /// </summary>
            public void RandomizeTarget(int point)
            {
                int i;

                if (point == -1)
                {
                    for (i = 0; i <= numpoints - 1; i++)
                    {
                        tx[i] = BraroVia.Rand(32, SCREENW - 32);
                        ty[i] = BraroVia.Rand(32, SCREENH - 32);
                        dx[i] = BraroVia.Rnd(-4, 4);
                        dy[i] = BraroVia.Rnd(-4, 4);
                        roaming[i] = true;
                    }
                }
                else if (point > -1 && point < numpoints)
                {
                    tx[point] = BraroVia.Rand(32, SCREENW - 32);
                    ty[point] = BraroVia.Rand(32, SCREENH - 32);
                    roaming[point] = true;
                    dx[point] = BraroVia.Rnd(-4, 4);
                    dy[point] = BraroVia.Rnd(-4, 4);
                }
            }

            public void SetTargetToOrigin()
            {
                SetTargetToOrigin(-1);
            }

            /// <summary>
            /// Ends roaming and sets the target back to home, so that Update glides the point back
            /// at 4 pixels per call. Indexes are handled as in RandomizeTarget.
            /// </summary>
            public void SetTargetToOrigin(int point)
            {
                int i;

                if (point == -1)
                {
                    for (i = 0; i <= numpoints - 1; i++)
                    {
                        tx[i] = ox[i];
                        ty[i] = oy[i];
                        roaming[i] = false;
                    }
                }
                else if (point > -1 && point < numpoints)
                {
                    tx[point] = ox[point];
                    ty[point] = oy[point];
                    roaming[point] = false;
                }
            }

            /// <summary>
            /// Snaps every point to its target at once, without the stepwise glide that Update
            /// does.
            /// </summary>
            public void MoveToTarget()
            {
                int i;

                for (i = 0; i <= numpoints - 1; i++)
                {
                    x[i] = tx[i];
                    y[i] = ty[i];
                }
            }

            /// <summary>
            /// Advances each point by one frame. A non-roaming point moves at most 4 pixels toward
            /// its target, and a roaming point drifts by its velocity and bounces off an 8-pixel
            /// margin at the screen edges.
            /// </summary>
            public void Update()
            {
                int i;
                float xd, yd, d;

                for (i = 0; i <= numpoints - 1; i++)
                {
                    if (!roaming[i])
                    {
                        xd = tx[i] - x[i];
                        yd = ty[i] - y[i];
                        d = (float)Math.Sqrt(xd * xd + yd * yd);
                        // Example: with an offset of (30, 40), d is 50 and the point moves (2.4,
                        // 3.2). Within 4 pixels it snaps to the target, so it stops exactly there
                        // instead of overshooting.
                        if (d > 4)
                        {
                            x[i] += xd / d * 4;
                            y[i] += yd / d * 4;
                        }
                        else
                        {
                            x[i] = tx[i];
                            y[i] = ty[i];
                        }
                    }
                    else
                    {
                        x[i] += dx[i];
                        y[i] += dy[i];
                        // After crossing the margin, the velocity sign is forced to point inward
                        // and the point takes one extra step back inside. With abs rather than
                        // plain negation, a point that is still outside the next frame keeps
                        // heading inward.
                        if (x[i] < 8)
                        {
                            dx[i] = System.Math.Abs(dx[i]);
                            x[i] += dx[i];
                        }
                        else if (x[i] > SCREENW - 8)
                        {
                            dx[i] = -System.Math.Abs(dx[i]);
                            x[i] += dx[i];
                        }
                        if (y[i] < 8)
                        {
                            dy[i] = System.Math.Abs(dy[i]);
                            y[i] += dy[i];
                        }
                        else if (y[i] > SCREENH - 8)
                        {
                            dy[i] = -System.Math.Abs(dy[i]);
                            y[i] += dy[i];
                        }
                    }
                }
            }
        }

        public partial class Tutorial
        {
            public const int kiLineHeight = 40;
            public const int TotalMessages = 20;

            /// <summary>
            /// Scale applied to the measured text width when sizing and placing the box.
            /// </summary>
            private const float textSize = 0.66f;

            public TimeSpan time = TimeSpan.Zero;

            public string line1;
            public string line2;
            public TimeSpan lifeSpan;

            private bool active;
            private enemy_atom atom;
            private enemy_hex hex;
            private enemy_pod pod;
            private gem gem;
            private float x;
            private float y;
            private float pointToX;
            private float pointToY;
            private bool pointToEntity = true;
            private bool shown;
            private int myIndex;
            private TimeSpan timeStart;
            private TimeSpan timeElapsed;
            private int boxWidth;
            private int boxHeight;
            private bool centred;
            public bool modeFinished;

            /// <summary>
            /// Splits the text into two lines at the first ksSeperator match, if Instr returns a
            /// position above zero. Left keeps the len-1 characters before the match and Right
            /// keeps the last text.Length-len characters. Two lines give a 52-pixel box and one
            /// line a 26-pixel box.
            /// </summary>
            public Tutorial(string text, TimeSpan lifeSpan, bool centred)
            {
                int len = BraroVia.Instr(ref text, ref ksSeperator);
                if (len > 0)
                {
                    this.line1 = BraroVia.Left(ref text, len - 1);
                    this.line2 = BraroVia.Right(ref text, text.Length - len);
                    boxHeight = 52;
                }
                else
                {
                    this.line1 = text;
                    boxHeight = 26;
                }
                // The box width comes from whichever line has more characters, not from the wider
                // measured line.
                bool line1Longest = true;
                if (this.line2 != null)
                {
                    if (line1.Length < line2.Length)
                        line1Longest = false;
                }
                if (line1Longest)
                    boxWidth = Atomhex.FontTextWidth(ref line1);
                else
                    boxWidth = Atomhex.FontTextWidth(ref line2);
                this.lifeSpan = lifeSpan;
                // Create builds this inside tutorials[index++] = new Tutorial(...), and C#
                // evaluates the array index before the right side. So index has already advanced
                // when this line reads it.
                myIndex = index;
                this.centred = centred;
            }

            public static void Create(string text, TimeSpan time)
            {
                Create(text, time, false);
            }

            /// <summary>
            /// Stores the tutorial at the next free slot of the shared tutorials array and advances
            /// the shared counter, so messages are numbered in the order they are created.
            /// </summary>
            public static void Create(string text, TimeSpan time, bool centred)
            {
                tutorials[index++] = new Tutorial(text, time, centred);
            }

            /// <summary>
            /// A tutorial attaches only once. After it has been shown, later Attach calls for that
            /// index do nothing, even once it has expired.
            /// </summary>
            public static void Attach(int index, object entity)
            {
                Tutorial t = tutorials[index];
                if (!t.shown)
                    t.attach(entity);
            }

            /// <summary>
            /// Activates the box and records what it points at. A null entity gives a box centred
            /// on screen with no pointer line, and an atom, hex, gem or pod is stored for update to
            /// follow.
            /// </summary>
            private void attach(object entity)
            {
                active = true;
                if (entity == null)
                {
                    // boxWidth / 2 is integer division before the scale is applied, so an odd
                    // width loses half a pixel.
                    this.x = SCREENW / 2 - boxWidth / 2 * textSize;
                    this.y = SCREENH / 2 - boxHeight / 2 * textSize;
                    pointToEntity = false;
                }
                else if (entity is enemy_atom)
                {
                    this.atom = (enemy_atom)entity;
                }
                else if (entity is enemy_hex)
                {
                    this.hex = (enemy_hex)entity;
                }
                else if (entity is gem)
                {
                    this.gem = (gem)entity;
                }
                else if (entity is enemy_pod)
                {
                    pod = (enemy_pod)entity;
                }

                // Start time for the life span, in the same millisecond clock that update reads.
                timeStart = TimeSpan.FromMilliseconds(BraroVia.MilliSecs());
                shown = true;
            }

            /// <summary>
            /// Expires the box once lifeSpan has passed since attach and otherwise tracks the
            /// attached entity. The box is deactivated as soon as that entity is no longer in its
            /// list, so it never points at a removed object.
            /// </summary>
            private void update()
            {
                if (active)
                {
                    timeElapsed = TimeSpan.FromMilliseconds(BraroVia.MilliSecs()) - timeStart;
                    if (timeElapsed >= lifeSpan)
                        active = false;
                    else
                    {
                        if (atom != null)
                        {
                            // LinkedList.Find is a linear search, so the cost grows with the
                            // number of live atoms.
                            if (enemy_atom_list.Find(atom) == null)
                            {
                                active = false;
                            }
                            else
                            {
                                x = atom.x;
                                y = atom.y - 20f;
                                x += Atomhex.atom_small_img.Width + 40;
                                // The pointer target sits just right of the sprite and at half its
                                // height. The offsets differ for each entity type to match its
                                // sprite.
                                pointToX = atom.x + Atomhex.atom_small_img.Width + 5;
                                pointToY = atom.y + Atomhex.atom_small_img.Height / 2;
                            }
                        }
                        else if (hex != null)
                        {
                            if (enemy_hex_list.Find(hex) == null)
                            {
                                active = false;
                            }
                            else
                            {
                                x = hex.x;
                                y = hex.y - 15;
                                x += gem_img.Width + 70;
                                pointToX = hex.x + gem_img.Width + 38;
                                pointToY = hex.y + gem_img.Height / 2 + 16;
                            }
                        }
                        else if (gem != null)
                        {
                            if (gem_list.Find(gem) == null)
                            {
                                active = false;
                            }
                            else
                            {
                                x = gem.x;
                                y = gem.y - 15;
                                x += gem_img.Width + 70;
                                pointToX = gem.x + gem_img.Width + 38;
                                pointToY = gem.y + gem_img.Height / 2 + 16;
                            }
                        }
                        else if (pod != null)
                        {
                            if (enemy_pod_list.Find(pod) == null)
                            {
                                active = false;
                            }
                            else
                            {
                                x = pod.x;
                                y = pod.y - 15;
                                x += pod_imgs.Width + 70;
                                pointToX = pod.x + pod_imgs.Width + 22;
                                pointToY = pod.y + pod_imgs.Height / 2 + 8;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Fills the box background at the current scale. multiplier scales the width, and half
            /// of centreOffset shifts the box so that it grows from its centre. Height is not
            /// scaled.
            /// </summary>
            private void drawTextBG()
            {
                if (active)
                {
                    float multiplier = this.multiplier();
                    float scale = multiplier * textSize;
                    int width = (int)(boxWidth * scale);
                    // Example: boxWidth 200 at multiplier 0.5 gives width 66 and centreOffset 66,
                    // so the box moves right by 33, centred on where the full 132-pixel box will
                    // be.
                    float centreOffset = ((1f - multiplier) * boxWidth * textSize);
                    Vector2 coords = Atomhex.virtualCameraPos(getCoords());
                    Graphics.DrawRect(coords.X - 2 + centreOffset / 2, coords.Y - 3, width + 6, boxHeight);
                }
            }

            /// <summary>
            /// Outlines the box at the same position and scale as drawTextBG. The pointer line to
            /// the entity appears only once the box is at full size and the tutorial is attached to
            /// an entity.
            /// </summary>
            private void drawTextBox()
            {
                if (active)
                {
                    float multiplier = this.multiplier();
                    float scale = multiplier * textSize;
                    int width = (int)(boxWidth * scale);
                    float centreOffset = ((1f - multiplier) * boxWidth * textSize);
                    Vector2 coords = getCoords();
                    if (multiplier == 1f && pointToEntity)
                    {
                        coords = Atomhex.virtualCameraPos(coords);

                        Rectangle rect = new Rectangle((int)(coords.X - 2 + centreOffset / 2), (int)coords.Y - 3, width + 6, boxHeight);
                        Graphics.DrawRect(rect, false);

                        // The clip rectangle is one pixel larger on every side than the drawn
                        // outline, so the line stops just outside the border instead of drawing
                        // over it.
                        rect.X--;
                        rect.Y--;
                        rect.Width += 2;
                        rect.Height += 2;


                        // The line starts at the box centre and is then clipped to the box edge,
                        // so it appears to leave the box toward the entity.
                        float x1 = coords.X + boxWidth * scale / 2;
                        float y1 = coords.Y + boxHeight * scale / 2;

                        Vector2 p2 = Atomhex.virtualCameraPos(pointToX, pointToY);
                        float x2 = p2.X;
                        float y2 = p2.Y;

                        clipLineByRectangle(rect, ref x1, ref y1, x2, y2);

                        Graphics.DrawLine(x1, y1, x2, y2);
                    }
                    else
                    {
                        coords = Atomhex.virtualCameraPos(coords);
                        Rectangle rect = new Rectangle((int)(coords.X - 2 + centreOffset / 2), (int)coords.Y - 3, width + 6, boxHeight);
                        Graphics.DrawRect(rect, false);

                    }
                }
            }


            /// <summary>
            /// For an attached entity, the box is set off from the pointer target in the direction
            /// of the screen centre, so it stays on the inner side of the entity. Centred boxes use
            /// the position set in attach.
            /// </summary>
            private Vector2 getCoords()
            {
                if (pointToEntity)
                {
                    // Example on a 1280x720 screen with the target at (100, 360): the direction is
                    // (1, 0), so X = 100 + 200*0.66*0.75 - 66 = 133 for boxWidth 200, and Y stays
                    // 360.
                    Vector2 vec = new Vector2(SCREENW / 2 - pointToX, SCREENH / 2 - pointToY);
                    vec.Normalize();
                    vec.X *= boxWidth * textSize * 0.75f;
                    vec.Y *= boxHeight * textSize * 4;
                    // Subtracting half the scaled width makes the offset point the box centre, not
                    // its left edge.
                    vec.X += pointToX - boxWidth * textSize / 2;
                    vec.Y += pointToY;
                    return vec;
                }
                else
                {
                    return new Vector2(x, y);
                }
            }

            /// <summary>
            /// Moves the start point (x1, y1) to where the segment toward (x2, y2) crosses the
            /// rectangle edge. The end point is left unchanged. Coordinates are cut to integers for
            /// the test.
            /// </summary>
            private void clipLineByRectangle(Rectangle rect, ref float x1, ref float y1, float x2, float y2)
            {
                Vector2 intersection;
                // Edges are tested top, right, bottom, left, and || stops at the first edge that
                // linesIntersect reports crossed. intersection therefore holds that edge's
                // crossing point.
                bool intersect = linesIntersect(rect.X, rect.Y, rect.X + rect.Width, rect.Y, (int)x1, (int)y1, (int)x2, (int)y2, out intersection) ||
                    linesIntersect(rect.X + rect.Width, rect.Y, rect.X + rect.Width, rect.Y + rect.Height, (int)x1, (int)y1, (int)x2, (int)y2, out intersection) ||
                    linesIntersect(rect.X, rect.Y + rect.Height, rect.X + rect.Width, rect.Y + rect.Height, (int)x1, (int)y1, (int)x2, (int)y2, out intersection) ||
                    linesIntersect(rect.X, rect.Y, rect.X, rect.Y + rect.Height, (int)x1, (int)y1, (int)x2, (int)y2, out intersection);
                // If no edge is crossed, the start point is left where it was.
                if (intersect)
                {
                    x1 = intersection.X;
                    y1 = intersection.Y;
                }
            }
        }
    }
}
