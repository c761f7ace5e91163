/*
 * Loads every sound effect into static fields and plays them through GarveNo.Audio channels, and
 * starts, stops, pauses, resumes and sets the volume of background music. Music has two sources
 * selected by playMusic: a track from musicTracks on the shared musicchannel, or the user's
 * playlist through MediaPlayer. Every effect's volume is multiplied by sfxvol, and an sfxvol of
 * zero turns effects off. LoadSounds must run before any PlaySound2 call, because the sound fields
 * are null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;

namespace AtomHex
{
    public partial class Atomhex
    {

        /// <summary>
        /// Fills every sound field at start-up. The optional second argument of LoadSound2 is a
        /// per-sound instance count, from 1 to 8 here. Some field names differ from their files,
        /// for example message_snd loads torpedo.wav and plasma_bomb_snd loads plasma.wav.
        /// </summary>
        public static void LoadSounds()
        {
            const string snd_dir = "sounds/";
            // Set before any LoadSound2 call, so it is already in place for the loads that pass no
            // count of their own.
            GarveNo.Audio.DefaultInstanceCount = 4;
            atom_attach_snd = LoadSound2(snd_dir + "atom_attach.wav");
            atom_born_snd = LoadSound2(snd_dir + "atom_born.wav");
            atom_hit_snd = LoadSound2(snd_dir + "atom_hit.wav", 8);
            atomic_force_born_snd = LoadSound2(snd_dir + "atomic_force_born.wav", 2);
            frying_snd = LoadSound2(snd_dir + "laser_fry.wav", 4);
            bigatom_hit_snd = LoadSound2(snd_dir + "bigatom_hit.wav", 1);
            bigatom_killed_snd = LoadSound2(snd_dir + "bigatom_killed.wav", 2);
            bm_born_snd = LoadSound2(snd_dir + "bm_born.wav");
            bm_eat_gem_snd = LoadSound2(snd_dir + "bm_eat_gem.wav", 2);
            bm_hit_snd = LoadSound2(snd_dir + "bm_hit.wav", 5);
            bm_killed_snd = LoadSound2(snd_dir + "bm_killed.wav", 3);
            bm_polinate_snd = LoadSound2(snd_dir + "bm_polinate.wav", 2);
            pod_born_snd = LoadSound2(snd_dir + "pod_born.wav", 2);
            pod_hit_snd = LoadSound2(snd_dir + "pod_hit.wav", 2);
            pod_killed_snd = LoadSound2(snd_dir + "pod_killed.wav", 2);
            bonus_born_snd = LoadSound2(snd_dir + "bonus_born.wav", 2);
            bump_snd = LoadSound2(snd_dir + "bump.wav");
            chaser_born_snd = LoadSound2(snd_dir + "chaser_born.wav");
            chaser_hit_snd = LoadSound2(snd_dir + "chaser_hit.wav");
            chaser_killed_snd = LoadSound2(snd_dir + "chaser_killed.wav", 2);
            chaser_steal_snd = LoadSound2(snd_dir + "chaser_steal.wav");
            chaser_zap_snd = LoadSound2(snd_dir + "chaser_zap.wav");
            debris_hit_snd = LoadSound2(snd_dir + "debris_hit.wav", 4);
            divider_born_snd = LoadSound2(snd_dir + "divider_born.wav", 2);
            divider_grow_snd = LoadSound2(snd_dir + "divider_grow.wav", 2);
            divider_hit_snd = LoadSound2(snd_dir + "divider_hit.wav");
            exploder_born_snd = LoadSound2(snd_dir + "exploder_born.wav", 2);
            exploder_pop2_snd = LoadSound2(snd_dir + "exploder_pop2.wav", 2);
            exploder_pop_snd = LoadSound2(snd_dir + "exploder_pop.wav", 2);
            extra_life_snd = LoadSound2(snd_dir + "extra_life.wav", 1);
            freeze_born_snd = LoadSound2(snd_dir + "freeze_born.wav", 2);
            freeze_killed_snd = LoadSound2(snd_dir + "freeze_killed.wav");
            freeze_em_snd = LoadSound2(snd_dir + "freeze_em.wav", 2);
            game_over_snd = LoadSound2(snd_dir + "game_over.wav", 2);
            gem_pickup_snd = LoadSound2(snd_dir + "gem_pickup.wav", 2);
            get_ready_snd = LoadSound2(snd_dir + "get_ready.wav", 2);
            hex_born_snd = LoadSound2(snd_dir + "hex_born.wav", 2);
            hex_hit_snd = LoadSound2(snd_dir + "hex_hit.wav", 2);
            hex_killed_snd = LoadSound2(snd_dir + "hex_killed.wav");
            high_score_snd = LoadSound2(snd_dir + "high_score.wav", 2);
            hub_change_snd = LoadSound2(snd_dir + "hub_change.wav");
            hub_hit_snd = LoadSound2(snd_dir + "hub_hit.wav", 2);
            hub_create_gem_snd = LoadSound2(snd_dir + "hub_create_gem.wav");
            laser_snd = LoadSound2(snd_dir + "laser.wav");
            laser_warning_snd = LoadSound2(snd_dir + "laser_warn.wav");
            le_born_snd = LoadSound2(snd_dir + "le_born.wav");
            le_hit_snd = LoadSound2(snd_dir + "le_hit.wav", 2);
            le_killed_snd = LoadSound2(snd_dir + "le_killed.wav");
            menu_change_snd = LoadSound2(snd_dir + "menu_change.wav", 1);
            menu_click_snd = LoadSound2(snd_dir + "menu_click.wav", 1);
            molecular_snd = LoadSound2(snd_dir + "molecular.wav");
            multiplier_pickup_snd = LoadSound2(snd_dir + "multiplier_pickup.wav");
            orbiter_born_snd = LoadSound2(snd_dir + "orbiter_born.wav");
            orbiter_hit_snd = LoadSound2(snd_dir + "orbiter_hit.wav", 2);
            plasma_bomb_snd = LoadSound2(snd_dir + "plasma.wav", 2);
			player_can_shoot_snd = LoadSound2(snd_dir + "player_can_shoot.wav", 1);
            player_freeze_snd = LoadSound2(snd_dir + "player_freeze.wav", 2);
            player_hit_snd = LoadSound2(snd_dir + "player_hit.wav");
            pu_collect_snd = LoadSound2(snd_dir + "pu_collect.wav", 2);
            quark_hit_snd = LoadSound2(snd_dir + "quark_hit.wav", 2);
            quark_killed_snd = LoadSound2(snd_dir + "quark_killed.wav", 2);
            quark_lose_petal_snd = LoadSound2(snd_dir + "quark_lose_petal.wav");
            shield_warning_snd = LoadSound2(snd_dir + "shield_warning.wav");
            shot_born_snd = LoadSound2(snd_dir + "shot_born.wav", 2);
            shot_hit_wall_snd = LoadSound2(snd_dir + "shot_wall.wav", 2);
            spinaker_born_snd = LoadSound2(snd_dir + "spinaker_born.wav");
            spinaker_explode_snd = LoadSound2(snd_dir + "spinaker_explode.wav");
            spinaker_hit_snd = LoadSound2(snd_dir + "spinaker_hit.wav");
            subatomic_snd = LoadSound2(snd_dir + "subatomic.wav", 2);
            pulledin_snd = LoadSound2(snd_dir + "pulledin.wav", 2);
			rainbow_snd = LoadSound2(snd_dir + "rainbow.wav", 2);
			shield_snd = LoadSound2(snd_dir + "shield.wav", 2);
			shooter_split_snd = LoadSound2(snd_dir + "shootchangesplit.wav", 1);
			shooter_trip_snd = LoadSound2(snd_dir + "shootchangetrip.wav", 1);
			shooter_fast_snd = LoadSound2(snd_dir + "shootchangefast.wav", 1);
			extraplayerborn_snd = LoadSound2(snd_dir + "extraplayerborn.wav", 2);
			achieve_snd = LoadSound2(snd_dir + "achieve.wav", 2);
			achieve_all_snd = LoadSound2(snd_dir + "achieveall.wav", 1);
            gwbonus_snd = LoadSound2(snd_dir + "gwbonus.wav", 1);
            tricatch_snd = LoadSound2(snd_dir + "tricatch.wav", 2);
            message_snd = LoadSound2(snd_dir + "torpedo.wav", 2);
        }

        #region Sound Functions

        /// <summary>
        /// Each shorter overload fills one default and calls the next: freq 1, then pan 0, then vol
        /// 1. A bare PlaySound2(snd) plays at normal rate, centred, at full effect volume.
        /// </summary>
        public static GarveNo.Audio.Channel PlaySound2(GarveNo.Sound snd)
        {
            return PlaySound2(snd, 1);
        }

        public static GarveNo.Audio.Channel PlaySound2(GarveNo.Sound snd, float freq)
        {
            
            return PlaySound2(snd, freq, 0);
        }

        public static GarveNo.Audio.Channel PlaySound2(GarveNo.Sound snd, float freq, float pan)
        {
            return PlaySound2(snd, freq, pan, 1);
        }

        /// <summary>
        /// Returns null when effects are muted (sfxvol &lt;= 0), when snd is null or when CueSound
        /// gives no channel, so callers must check for null before using the channel.
        /// </summary>
        public static GarveNo.Audio.Channel PlaySound2(GarveNo.Sound snd, float freq, float pan, float vol)
        {
            GarveNo.Audio.Channel ch = null;
            if (sfxvol > 0 && snd != null)
            {
                ch = GarveNo.Audio.CueSound(snd);
                if (ch != null)
                {
                    // The rate is changed only when freq differs from 1, so the default call makes
                    // no rate change.
                    if (freq != 1) GarveNo.Audio.SetChannelRate(ch, freq);
                    GarveNo.Audio.SetChannelPan(ch, pan);
                    // The final volume is sfxvol times vol, for example sfxvol 0.8 and vol 0.5
                    // give 0.4. Rate, pan and volume are all set before ChannelResume.
                    GarveNo.Audio.SetChannelVolume(ch, sfxvol * vol);
                    GarveNo.Audio.ChannelResume(ch);
                }
            }
            return ch;
        }

        public static void AdjustVolume()
        {
            // Plays one fixed sample at the current sfxvol. When sfxvol is 0, PlaySound2 returns
            // without playing anything.
            PlaySound2(spinaker_hit_snd);
        }

        /// <summary>
        /// Changes a channel that PlaySound2 returned, using the same sfxvol scaling. It does
        /// nothing for a null channel or when effects are muted.
        /// </summary>
        public static void SetPanAndVolume(GarveNo.Audio.Channel ch, float pan, float vol)
        {
            if ((ch != null) && (sfxvol > 0))
            {
                GarveNo.Audio.SetChannelPan(ch, pan);
                GarveNo.Audio.SetChannelVolume(ch, sfxvol * vol);
            }
        }
        #endregion

        #region Music
        /// <summary>
        /// Does nothing when music is Off. In Internal mode song indexes musicTracks. Any other
        /// mode plays currentPlayList's songs, if a playlist is set.
        /// </summary>
        public static void StartMusic(int song)
        {
            if (playMusic != musicSelection.Off)
            {
                if (playMusic == musicSelection.Internal)
                {

                    // If musicchannel is still playing, the call returns and the current track
                    // continues, so song is ignored. A paused channel is stopped and replaced by
                    // the new track.
                    if (musicchannel != null)
                    {
                        if (musicchannel.Paused)
                        {
                            GarveNo.Audio.StopChannel(musicchannel);
                        }
                        else
                        {
                            return;
                        }
                    }
                    musicchannel = GarveNo.Audio.Play(musicTracks[song]);
                    //overRideMusic is to skip the timed queue when loading the next song, if that song is 
                    //from this program and there are no songs queued up.  If there are songs queued up, then
                    //we will let it continue, so that the music keeps playing uninterrupted if possible.
                    if (MediaPlayer.Queue.Count != 0)
                        overRideMusic = false;
                    else
                        overRideMusic = true;
                }
                else if (currentPlayList != null)
                {
                    // A null currentPlayList leaves MediaPlayer unchanged.
                    MediaPlayer.Play(currentPlayList.Songs);
                    
                }
            }
        }

        /// <summary>
        /// Unlike StartMusic, this does not check for Off. It stops the playlist in Playlist mode
        /// and then any internal channel.
        /// </summary>
        public static void StopMusic()
        {
            if (playMusic == musicSelection.Playlist)
                playlist_type.StopMusic();

            if (musicchannel != null)
            {
				GarveNo.Audio.StopChannel(musicchannel);
                // Clearing the field makes the next StartMusic start a new track instead of
                // returning early.
                musicchannel = null;
            }
        }

        /// <summary>
        /// Both sources are paused together, and each only when it exists: MediaPlayer in Playlist
        /// mode with a playlist set, and musicchannel when not null.
        /// </summary>
        public static void PauseMusic()
        {
            if (playMusic != musicSelection.Off)
            {
                if ((playMusic == musicSelection.Playlist) && (currentPlayList != null))
                {
                    MediaPlayer.Pause();
                }
                if (musicchannel != null)
                {
                    GarveNo.Audio.PauseChannel(musicchannel);
                }
            }
        }
        /// <summary>
        /// Mirrors PauseMusic, so a pause followed by a resume restores the same sources.
        /// </summary>
        public static void ResumeMusic()
        {
            if (playMusic != musicSelection.Off)
            {
                if ((playMusic == musicSelection.Playlist) && (currentPlayList != null))
                {
                    MediaPlayer.Resume();
                }
                if (musicchannel != null)
                {
                    GarveNo.Audio.ChannelResume(musicchannel);
                }
            }
        }

        public static void SetGameMusicVolume()
        {
            SetGameMusicVolume(1);
        }

		/// <summary>
		/// The value is applied directly, not multiplied by game_music_vol or sfxvol. In Playlist
		/// mode it sets MediaPlayer.Volume. Otherwise it sets the internal channel's volume, if a
		/// channel is open.
		/// </summary>
		public static void SetGameMusicVolume(float vol)
		{
			if (playMusic != musicSelection.Off)
            {
                if (playMusic == musicSelection.Playlist)
                {
                    MediaPlayer.Volume = vol;
                }
                else if (musicchannel != null)
                {
                    GarveNo.Audio.SetChannelVolume(musicchannel, vol);
                }
            }
		}

        /// <summary>
        /// Shuffles the linked list in place. Each pass picks one of the first i entries, which are
        /// the ones not yet moved, and moves it to the end. With 3 entries there are 3 passes, and
        /// every entry is moved once.
        /// </summary>
        public static void ShuffleList2()
        {
            for (int i = playlist_type_list.Count; i > 0; i--)
            {
                // The upper bound shrinks with i, so entries already moved to the tail are not
                // picked again.
                int randomIndex = GarveNo.BraroVia.Rand(0, i-1);
                playlist_type swap = playlist_type_list.ElementAt(randomIndex);
                // Removing and re-adding keeps the same number of entries. Only their order
                // changes.
                playlist_type_list.Remove(swap);
                playlist_type_list.AddLast(swap);
            }
        }

        #endregion
    }
}
