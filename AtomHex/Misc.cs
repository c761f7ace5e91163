/*
 * Handles start and end of the program: saving on quit, dropping the storage container when its
 * device is gone, and reading config.txt into the static settings. LoadConfig calls MemCardCheck
 * first and returns early without a container.
 */
using System;
using System.IO;
using GarveNo;
using Microsoft.Xna.Framework.Storage;



namespace AtomHex
{
    public partial class Atomhex
    {
        /// <summary>
        /// The pointer is shown first, then settings and player IDs are saved.
        /// </summary>
        public static void CleanupAndQuit()
        {
            Mouse.ShowPointer();
            SaveConfig();
            player_type.SavePlayerIDs();
        }

        /// <summary>
        /// Disposes the container and sets gmContainer to null when its device is disconnected, so
        /// later loads see no container.
        /// </summary>
        public static void MemCardCheck()
        {
            if (gmContainer != null)
            {
                if (!gmContainer.StorageDevice.IsConnected)
                {
                    gmContainer.Dispose();
                    gmContainer = null;
                }
            }
        }

        #region LoadSave Config
		/// <summary>
		/// Reads key and value lines in pairs. Unknown keys are skipped, and non-numeric values
		/// make Convert throw. When the file can't be opened or resetAllData is set, SetDefaults
		/// runs and the failure is logged. Volumes are stored as percentages, so 80 becomes 0.8.
		/// </summary>
		public static void LoadConfig()
		{
			MemCardCheck();
            if (gmContainer == null)
                return;

			string filePath = Path.Combine(gmContainer.Path, "config.txt");
			TStream f;
			f = BraroVia.OpenFile(filePath);
			if ((f != null) && (!resetAllData))
			{
				while (!BraroVia.Eof(f))
				{
					string key, value;
					key = BraroVia.ReadLine(f);
					value = BraroVia.ReadLine(f);

					switch (key)
					{
						case "[First Play]":
                            mbFirstPlay = Convert.ToBoolean(Convert.ToInt32(value));
                            break;
						case "[Last Player]":
							lastplayername = value;
							break;
						case "[Music Playlist]":
							musicplaylist = value;
							break;
						case "[Music Type]":
							playMusic = (musicSelection)Convert.ToInt32(value);
							break;
						case "[Shuffle MP3s]":
							shuffle_mp3s = (Convert.ToInt32(value) != 0);
							break;
						case "[Playlist Index]":
							playListIndex = Convert.ToInt32(value);
							break;
						case "[SFX Volume]":
							sfxvol = Convert.ToSingle(value) / 100.0f;
							break;
						case "[Game Music Volume]":
							game_music_vol = Convert.ToSingle(value) / 100;
							break;
						case "[DifficultyAsk]":
							mbAskForDifficulty = (Convert.ToInt32(value) != 0);
							break;
						case "[Difficulty]":
							startingdifficulty = Convert.ToInt32(value);
							break;
						case "[Rumble]":
							mbRumbleEnabled = (Convert.ToInt32(value) != 0);
							break;
					}
				}
			}
			else
			{
                SetDefaults();
                AppendErrorFile("Config Load failed.  Using default values.");
			}

			if (f != null)
			{
				BraroVia.CloseFile(f);
			}
        }
        #endregion
    }
}
