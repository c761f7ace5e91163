using System;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using GarveNo;
using GarveNo.Input;
using GarveNo.Joy;
using GarveNo.Graphics;

namespace AtomHex
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
        private const Int32 kiInputDelay = 10;
        #region graphics defines
        public const BlendModes LIGHTBLEND = BlendModes.BM_FUSION2;
        public const BlendModes ALPHABLEND = BlendModes.BM_ADDATOP;
        public const Int32 SPI_SETSCREENSAVEACTIVE = 17;
        public const Int32 SPIF_SENDWININICHANGE = 0x0002;
        public const Int32 POINTS_POD = 40;
        public const Int32 POINTS_DEBRIS = 5;
        public const Int32 POINTS_EXPLODER = 30;
        public const Int32 POINTS_SPINAKER_BIG = 50;
        public const Int32 POINTS_SPINAKER_SMALL = 5;
        public const Int32 POINTS_FREEZE = 3;
        public const Int32 POINTS_BARRIERMAKER = 35;
        public const Int32 POINTS_DIVIDER = 20;
        public const Int32 POINTS_ORBITER = 15;
        public const Int32 POINTS_LEBOND = 7;
        public const Int32 POINTS_CHASER = 75;
        public const Int32 POINTS_QUARK_ALL = 7;
        public const Int32 POINTS_QUARK_PETAL = 3;
        public const Int32 POINTS_BIGATOM = 500;
        public const Int32 POINTS_GEM = 25;
        public const Int32 POINTS_HEX_TO_GEM = 100;
        public const Int32 POINTS_HEX_LOSE_ATOM = 50;
        public const Int32 POINTS_POWERUP_BONUS = 777;
        private const Single jetStrength = 0.3f;
        private const Single velocityDrag = 0.7f;
        private const Single shipSize = 20;
        public const Int32 ICON_BIG = 1;
        public const Int32 MAXTRAILS = 1000;
        private const Int32 kiScreenBorderX = 72; 	// border around the 256 wide game panel
        private const Int32 kiScreenBorderY = 32; 	// border around the 256 wide game panel
        #endregion graphics defines
        #region sparks
        public const Int32 FREEZESPARK = 1;
        public const Int32 SPINSPARK = 5;
        public const Int32 HEXSPARK = 6;
        public const Int32 CHASERSPARK = 6;
        public const Int32 QUARKSPARK = 6;
        public const Int32 ORBSPARK = 4;
        public const Int32 ATOMSPARK = 2;
        public const Int32 BATOMSPARK = 2;
        public const Int32 BMSPARK = 0;
        public const Int32 EXPSPARK = 3;
        public const Int32 DEBSPARK = 3;
        public const Int32 PODSPARK = 3;
        public const Int32 DIVSPARK = 7;
        public const Int32 WEBSPARK = 0;
        public const Int32 JOINTSPARK = 3;
        public const Int32 shotSPARK = 0;
        public const Int32 DEATHSPARK = 0;
        #endregion sparks
        #region achievements defines
        public const Int32 ACH_100HEXES = 0;
        public const Int32 ACH_200HEXES = 1;
        public const Int32 ACH_300HEXES = 2;
        public const Int32 ACH_400HEXES = 3;
        public const Int32 ACH_500HEXES = 4;
        public const Int32 ACH_10RUNHEXES = 5;
        public const Int32 ACH_15RUNHEXES = 6;
        public const Int32 ACH_25RUNHEXES = 7;
        public const Int32 ACH_35RUNHEXES = 8;
        public const Int32 ACH_50RUNHEXES = 9;
        public const Int32 ACH_75RUNHEXES = 10;
        public const Int32 ACH_3RUNALLHEXES = 11;
        public const Int32 ACH_6RUNALLHEXES = 12;
        public const Int32 ACH_9RUNALLHEXES = 13;
        public const Int32 ACH_12RUNALLHEXES = 14;
        public const Int32 ACH_15RUNALLHEXES = 15;
        public const Int32 ACH_10DIFFHEXES = 16;
        public const Int32 ACH_15DIFFHEXES = 17;
        public const Int32 ACH_25DIFFHEXES = 18;
        public const Int32 ACH_35DIFFHEXES = 19;
        public const Int32 ACH_50DIFFHEXES = 20;
        public const Int32 ACH_75DIFFHEXES = 21;
        public const Int32 ACH_10HEXESONSCREEN = 22;
        public const Int32 ACH_15HEXESONSCREEN = 23;
        public const Int32 ACH_25HEXESONSCREEN = 24;
        public const Int32 ACH_35HEXESONSCREEN = 25;
        public const Int32 ACH_50HEXESONSCREEN = 26;
        public const Int32 ACH_75HEXESONSCREEN = 27;
        public const Int32 ACH_10X = 28;
        public const Int32 ACH_100X = 29;
        public const Int32 ACH_500X = 30;
        public const Int32 ACH_1000X = 31;
        public const Int32 ACH_5000X = 32;
        public const Int32 ACH_10000X = 33;
        public const Int32 ACH_100THOUSANDEASY = 34;
        public const Int32 ACH_1MILLIONEASY = 35;
        public const Int32 ACH_5MILLIONEASY = 36;
        public const Int32 ACH_10MILLIONEASY = 37;
        public const Int32 ACH_50MILLIONEASY = 38;
        public const Int32 ACH_100MILLIONEASY = 39;
        public const Int32 ACH_100THOUSANDNORMAL = 40;
        public const Int32 ACH_1MILLIONNORMAL = 41;
        public const Int32 ACH_5MILLIONNORMAL = 42;
        public const Int32 ACH_10MILLIONNORMAL = 43;
        public const Int32 ACH_50MILLIONNORMAL = 44;
        public const Int32 ACH_100MILLIONNORMAL = 45;
        public const Int32 ACH_100THOUSANDHARD = 46;
        public const Int32 ACH_1MILLIONHARD = 47;
        public const Int32 ACH_5MILLIONHARD = 48;
        public const Int32 ACH_10MILLIONHARD = 49;
        public const Int32 ACH_50MILLIONHARD = 50;
        public const Int32 ACH_100MILLIONHARD = 51;
        public const Int32 ACH_ESURVIVE5 = 52;
        public const Int32 ACH_ESURVIVE10 = 53;
        public const Int32 ACH_ESURVIVE15 = 54;
        public const Int32 ACH_ESURVIVE20 = 55;
        public const Int32 ACH_ESURVIVE25 = 56;
        public const Int32 ACH_ESURVIVE30 = 57;
        public const Int32 ACH_NSURVIVE5 = 58;
        public const Int32 ACH_NSURVIVE10 = 59;
        public const Int32 ACH_NSURVIVE15 = 60;
        public const Int32 ACH_NSURVIVE20 = 61;
        public const Int32 ACH_NSURVIVE25 = 62;
        public const Int32 ACH_NSURVIVE30 = 63;
        public const Int32 ACH_HSURVIVE5 = 64;
        public const Int32 ACH_HSURVIVE10 = 65;
        public const Int32 ACH_HSURVIVE15 = 66;
        public const Int32 ACH_HSURVIVE20 = 67;
        public const Int32 ACH_HSURVIVE25 = 68;
        public const Int32 ACH_HSURVIVE30 = 69;
        public const Int32 ACH_100THOUSAND1LIFE = 70;
        public const Int32 ACH_1MILLION1LIFE = 71;
        public const Int32 ACH_5MILLION1LIFE = 72;
        public const Int32 ACH_10MILLION1LIFE = 73;
        public const Int32 ACH_50MILLION1LIFE = 74;
        public const Int32 ACH_100MILLION1LIFE = 75;
        public const Int32 ACH_100THOUSAND5MIN = 76;
        public const Int32 ACH_1MILLION5MIN = 77;
        public const Int32 ACH_5MILLION5MIN = 78;
        public const Int32 ACH_10MILLION5MIN = 79;
        public const Int32 ACH_25MILLION5MIN = 80;
        public const Int32 ACH_50MILLION5MIN = 81;
        public const Int32 ACH_PASSIVE15 = 82;
        public const Int32 ACH_PASSIVE30 = 83;
        public const Int32 ACH_PASSIVE45 = 84;
        public const Int32 ACH_PASSIVE60 = 85;
        public const Int32 ACH_TRANQUILITY5 = 86;
        public const Int32 ACH_TRANQUILITY8 = 87;
        public const Int32 ACH_5FREEMEN = 88;
        public const Int32 ACH_10FREEMEN = 89;
        public const Int32 ACH_SUB5MIN = 90;
        public const Int32 ACH_SUB3MIN = 91;
        public const Int32 ACH_SUB1MIN = 92;
        public const Int32 ACH_SUB60SECS = 93;
        public const Int32 ACH_SUB40SECS = 94;
        public const Int32 ACH_SUB20SECS = 95;
        public const Int32 ACH_KARKATA = 96;
        public const Int32 ACH_SUBNOHEXLOST = 97;
        public const Int32 ACH_SUBNOHEXCOLLECTED = 98;
        public const Int32 ACH_3POWERUPS = 99;
        public const Int32 NUMACHS = 100;
        #endregion achievements defines
        #region logo details
        private const Int32 kiLogoHoldStartFrames = 170;
        private const Int32 kiLogoAppearFrames = 40;
        private const Int32 kiLogoHoldFrames = 120;
        private const Int32 kiLogoFadeFrames = 60;
        private const Int32 kiVerticalScrollDelayCycles = 3;
        private static Sound logoAudio;
        #endregion logo details
        #region DotNet structs
        public const Int32 BASSTRUE = 1;
        public const Int32 BASSFALSE = 0;
        // Error codes returned by BASS_ErrorGetCode
        public const Int32 BASS_OK = 0; // all is OK
        public const Int32 BASS_ERROR_MEM = 1; // memory error
        public const Int32 BASS_ERROR_FILEOPEN = 2; // can't open the file
        public const Int32 BASS_ERROR_DRIVER = 3; // can't find a free/valid driver
        public const Int32 BASS_ERROR_BUFLOST = 4; // the sample buffer was lost
        public const Int32 BASS_ERROR_HANDLE = 5; // invalid handle
        public const Int32 BASS_ERROR_FORMAT = 6; // unsupported sample format
        public const Int32 BASS_ERROR_POSITION = 7; // invalid playback position
        public const Int32 BASS_ERROR_INIT = 8; // BASS_Init has not been successfully called
        public const Int32 BASS_ERROR_START = 9; // BASS/MOD Playback thread is not responding
        // all versions
        public const Int32 BASS_ERROR_INITCD = 10; // BASS_CDInit has not been successfully called
        public const Int32 BASS_ERROR_CDINIT = 11; // BASS_CDInit failed
        public const Int32 BASS_ERROR_NOCD = 12; // No CD in drive
        public const Int32 BASS_ERROR_CDTRACK = 13; // Invalid track number
        public const Int32 BASS_ERROR_ALREADY = 14; // BASS_CDInit has already been called
        public const Int32 BASS_ERROR_CDVOL = 15; // CD has no volume control
        // 1.4 +
        public const Int32 BASS_ERROR_NOPAUSE = 16; // not paused
        public const Int32 BASS_ERROR_NOTAUDIO = 17; // not an audio track
        public const Int32 BASS_ERROR_NOCHAN = 18; //can't get a free channel
        public const Int32 BASS_ERROR_ILLTYPE = 19; // An illegal type was specified
        public const Int32 BASS_ERROR_ILLPARAM = 20; // An illegal parameter was specified
        public const Int32 BASS_ERROR_NO3D = 21; // no 3D support
        public const Int32 BASS_ERROR_NOEAX = 22; // no EAX support
        public const Int32 BASS_ERROR_DEVICE = 23; // Illegal device number
        public const Int32 BASS_ERROR_NOPLAY = 24; // not playing
        public const Int32 BASS_ERROR_FREQ = 25; // illegal sample rate
        public const Int32 BASS_ERROR_NOTFILE = 27; // the stream is not a file stream
        public const Int32 BASS_ERROR_NOHW = 29; // no hardware voices available
        public const Int32 BASS_ERROR_EMPTY = 31; // the MO3 has no samples
        public const Int32 BASS_ERROR_NONET = 32; // Internet support was not installed
        public const Int32 BASS_ERROR_CREATE = 33; // can't create the file
        public const Int32 BASS_ERROR_NOFX = 34; // effects are not enabled
        public const Int32 BASS_ERROR_PLAYING = 35; // the MOD music is currently active
        // 1.5 +
        public const Int32 BASS_ERROR_NOTAVAIL = 37; // action is not available
        public const Int32 BASS_ERROR_DECODE = 38; // the channel is a "decoding channel"
        public const Int32 BASS_ERROR_DX = 39; // DirectX(or 8) is not installed
        public const Int32 BASS_ERROR_TIMEOUT = 40; // connection timedout
        public const Int32 BASS_ERROR_FILEFORM = 41; // unsupported file format
        public const Int32 BASS_ERROR_SPEAKER = 42; // unavailable speaker
        public const Int32 BASS_ERROR_UNKNOWN = -1; // some other mystery error
        /*
        * BASS_Init/BASS_SetDevice flags
        * BASS_DEVICE_8BITS	- use 8 bit resolution, else 16 bit
        * BASS_DEVICE_MONO	- use mono, else stereo
        * BASS_DEVICE_3D		- enable 3D functionality
        *						if the BASS_DEVICE_3D flag is not specified when using an
        *						HRTF/A3D driver then a non 3D driver will be selected
        * BASS_DEVICE_LEAVEVOL	- leave the volume as it is (default = reset to max)
        * BASS_DEVICE_STEREO	- enable stereo (for BASS_SetDevice)
        * BASS_DEVICE_NOTHREAD	- no update thread (caller must use BASS_Update)
        * BASS_DEVICE_LATENCY	- calculate device latency (BASS_INFO struct)
        * BASS_DEVICE_SPEAKERS - force enabling of speaker assignment
        */
        public const Int32 BASS_DEVICE_8BITS = 1; // use 8 bit resolution, else 16 bit
        public const Int32 BASS_DEVICE_MONO = 2; // use mono, else stereo
        public const Int32 BASS_DEVICE_3D = 4; // enable 3D functionality
        public const Int32 BASS_DEVICE_LEAVEVOL = 32; // leave the volume as it is (default = reset to max)
        public const Int32 BASS_DEVICE_NOTHREAD = 128; // no update thread (caller must use BASS_Update)
        public const Int32 BASS_DEVICE_LATENCY = 256; // calculate device latency (BASS_INFO struct)
        public const Int32 BASS_DEVICE_VOL1000 = 512; // scale volume range to 1000 instead of 100 (eg. volume=999 instead of volume=99)
        public const Int32 BASS_DEVICE_FLOATDSP = 1024; // use floating-point processing (BASS, BASSmix, and BASS_FX only)
        public const Int32 BASS_DEVICE_SPEAKERS = 2048; // force enabling of speaker assignment
        public const Int32 DSCAPS_CONTINUOUSRATE = 0x00000010; // supports all sample rates between min/maxrate
        public const Int32 DSCAPS_EMULDRIVER = 0x00000020; // device does NOT have hardware DirectSound support
        public const Int32 DSCAPS_CERTIFIED = 0x00000040; // device driver has been certified by Microsoft
        public const Int32 DSCAPS_SECONDARYMONO = 0x00000100; // mono
        public const Int32 DSCAPS_SECONDARYSTEREO = 0x00000200; // stereo
        public const Int32 DSCAPS_SECONDARY8BIT = 0x00000400; // 8 bit
        public const Int32 DSCAPS_SECONDARY16BIT = 0x00000800; // 16 bit
        public const Int32 DSCCAPS_EMULDRIVER = DSCAPS_EMULDRIVER;
        public const Int32 DSCCAPS_CERTIFIED = DSCAPS_CERTIFIED;
        public const Int32 WAVE_FORMAT_1M08 = 0x00000001; // 11.025 kHz, Mono,   8-bit
        public const Int32 WAVE_FORMAT_1S08 = 0x00000002; // 11.025 kHz, Stereo, 8-bit
        public const Int32 WAVE_FORMAT_1M16 = 0x00000004; // 11.025 kHz, Mono,   16-bit
        public const Int32 WAVE_FORMAT_1S16 = 0x00000008; // 11.025 kHz, Stereo, 16-bit
        public const Int32 WAVE_FORMAT_2M08 = 0x00000010; // 22.05  kHz, Mono,   8-bit
        public const Int32 WAVE_FORMAT_2S08 = 0x00000020; // 22.05  kHz, Stereo, 8-bit
        public const Int32 WAVE_FORMAT_2M16 = 0x00000040; // 22.05  kHz, Mono,   16-bit
        public const Int32 WAVE_FORMAT_2S16 = 0x00000080; // 22.05  kHz, Stereo, 16-bit
        public const Int32 WAVE_FORMAT_4M08 = 0x00000100; // 44.1   kHz, Mono,   8-bit
        public const Int32 WAVE_FORMAT_4S08 = 0x00000200; // 44.1   kHz, Stereo, 8-bit
        public const Int32 WAVE_FORMAT_4M16 = 0x00000400; // 44.1   kHz, Mono,   16-bit
        public const Int32 WAVE_FORMAT_4S16 = 0x00000800; // 44.1   kHz, Stereo, 16-bit
        public const Int32 BASS_MUSIC_RAMP = 0x1;
        public const Int32 BASS_MUSIC_RAMPS = 0x2;
        public const Int32 BASS_MUSIC_LOOP = 0x4;
        public const Int32 BASS_MUSIC_FT2MOD = 0x10;
        public const Int32 BASS_MUSIC_PT1MOD = 0x20;
        public const Int32 BASS_MUSIC_MONO = 0x40;
        public const Int32 BASS_MUSIC_3D = 0x80;
        public const Int32 BASS_MUSIC_POSRESET = 0x100;
        public const Int32 BASS_MUSIC_SURROUND = 0x200;
        public const Int32 BASS_MUSIC_SURROUND2 = 0x400;
        public const Int32 BASS_MUSIC_STOPBACK = 0x800;
        public const Int32 BASS_MUSIC_FX = 0x1000;
        public const Int32 BASS_MUSIC_CALCLEN = 0x2000;
        public const Int32 BASS_MUSIC_NONINTER = 0x4000;
        public const Int32 BASS_MUSIC_FLOAT = 0x10000;
        public const Int32 BASS_MUSIC_DECODE = 0x200000;
        public const Int32 BASS_MUSIC_NOSAMPLE = 0x400000;
        public const Int32 BASS_SAMPLE_8BITS = 1;
        public const Int32 BASS_SAMPLE_FLOAT = 256;
        public const Int32 BASS_SAMPLE_MONO = 2;
        public const Int32 BASS_SAMPLE_LOOP = 4;
        public const Int32 BASS_SAMPLE_3D = 8;
        public const Int32 BASS_SAMPLE_SOFTWARE = 16;
        public const Int32 BASS_SAMPLE_MUTEMAX = 32;
        public const Int32 BASS_SAMPLE_VAM = 64;
        public const Int32 BASS_SAMPLE_FX = 128;
        public const Int32 BASS_SAMPLE_OVER_VOL = 0x10000;
        public const Int32 BASS_SAMPLE_OVER_POS = 0x20000;
        public const Int32 BASS_SAMPLE_OVER_DIST = 0x30000;
        public const Int32 BASS_MP3_SETPOS = 0x20000;
        /*
        * BASS_StreamCreateFile/BASS_StreamCreateURL flags
        * BASS_STREAM_AUTOFREE	- automatically free the stream when it stop(or ends)
        * BASS_STREAM_RESTRATE	- restrict the download rate of internet file stream
        * BASS_STREAM_BLOCK		- download/play internet file stream in small blocks
        * BASS_STREAM_DECODE	- don't play the stream, only decode (BASS_ChannelGetData)
        * BASS_STREAM_META		- request metadata (Internet streams only)
        */
        public const Int32 BASS_STREAM_AUTOFREE = 0x40000;
        public const Int32 BASS_STREAM_RESTRATE = 0x80000;
        public const Int32 BASS_STREAM_BLOCK = 0x100000;
        public const Int32 BASS_STREAM_DECODE = 0x200000;
        public const Int32 BASS_STREAM_META = 0x400000;
        public const Int32 BASS_STREAM_FILEPROC = 0x800000;
        public const Int32 BASS_SPEAKER_FRONT = 0x1000000;
        public const Int32 BASS_SPEAKER_REAR = 0x2000000;
        public const Int32 BASS_SPEAKER_CENLFE = 0x3000000;
        public const Int32 BASS_SPEAKER_REAR2 = 0x4000000;
        /*
        * Individual speaker flags
        * bit 29: use BASS_SetEAXParameters
        * bit 30: offset/pan
        * bit 31: left/right position
        */
        public const Int32 BASS_SPEAKER_LEFT = 0x10000000;
        public const Int32 BASS_SPEAKER_RIGHT = 0x20000000;
        public const Int32 BASS_SPEAKER_FRONTLEFT = BASS_SPEAKER_FRONT | BASS_SPEAKER_LEFT;
        public const Int32 BASS_SPEAKER_FRONTRIGHT = BASS_SPEAKER_FRONT | BASS_SPEAKER_RIGHT;
        public const Int32 BASS_SPEAKER_REARLEFT = BASS_SPEAKER_REAR | BASS_SPEAKER_LEFT;
        public const Int32 BASS_SPEAKER_REARRIGHT = BASS_SPEAKER_REAR | BASS_SPEAKER_RIGHT;
        public const Int32 BASS_SPEAKER_CENTER = BASS_SPEAKER_CENLFE | BASS_SPEAKER_LEFT;
        public const Int32 BASS_SPEAKER_LFE = BASS_SPEAKER_CENLFE | BASS_SPEAKER_RIGHT;
        public const Int32 BASS_SPEAKER_REAR2LEFT = BASS_SPEAKER_REAR2 | BASS_SPEAKER_LEFT;
        public const Int32 BASS_SPEAKER_REAR2RIGHT = BASS_SPEAKER_REAR2 | BASS_SPEAKER_RIGHT;
        //
        //TAGGING
        //
        //BASS_ChannelGetTags types : what's returned
        public const Int32 BASS_TAG_ID3 = 0; // ID3v1 tags :  TAG_HEADER
        public const Int32 BASS_TAG_ID3V2 = 1; // ID3v2 tags :  variable length block
        public const Int32 BASS_TAG_OGG = 2; // OGG comments : series of null-terminated UTF-8 strings
        public const Int32 BASS_TAG_HTTP = 3; // HTTP headers :  series of null-terminated ANSI strings
        public const Int32 BASS_TAG_ICY = 4; // ICY headers  : series of null-terminated ANSI strings
        public const Int32 BASS_TAG_META = 5; // ICY metadata : ANSI string
        public const Int32 BASS_3DMODE_NORMAL = 0; // normal 3D processing
        public const Int32 BASS_3DMODE_RELATIVE = 1; // position is relative to the listener
        public const Int32 BASS_3DMODE_OFF = 2; // no 3D processing, the sound is played in the center
        public const Int32 EAX_ENVIRONMENT_GENERIC = 0;
        public const Int32 EAX_ENVIRONMENT_PADDEDCELL = 1;
        public const Int32 EAX_ENVIRONMENT_ROOM = 2;
        public const Int32 EAX_ENVIRONMENT_BATHROOM = 3;
        public const Int32 EAX_ENVIRONMENT_LIVINGROOM = 4;
        public const Int32 EAX_ENVIRONMENT_STONEROOM = 5;
        public const Int32 EAX_ENVIRONMENT_AUDITORIUM = 6;
        public const Int32 EAX_ENVIRONMENT_CONCERTHALL = 7;
        public const Int32 EAX_ENVIRONMENT_CAVE = 8;
        public const Int32 EAX_ENVIRONMENT_ARENA = 9;
        public const Int32 EAX_ENVIRONMENT_HANGAR = 10;
        public const Int32 EAX_ENVIRONMENT_CARPETEDHALLWAY = 11;
        public const Int32 EAX_ENVIRONMENT_HALLWAY = 12;
        public const Int32 EAX_ENVIRONMENT_STONECORRIDOR = 13;
        public const Int32 EAX_ENVIRONMENT_ALLEY = 14;
        public const Int32 EAX_ENVIRONMENT_FOREST = 15;
        public const Int32 EAX_ENVIRONMENT_CITY = 16;
        public const Int32 EAX_ENVIRONMENT_MOUNTAINS = 17;
        public const Int32 EAX_ENVIRONMENT_QUARRY = 18;
        public const Int32 EAX_ENVIRONMENT_PLAIN = 19;
        public const Int32 EAX_ENVIRONMENT_PARKINGLOT = 20;
        public const Int32 EAX_ENVIRONMENT_SEWERPIPE = 21;
        public const Int32 EAX_ENVIRONMENT_UNDERWATER = 22;
        public const Int32 EAX_ENVIRONMENT_DRUGGED = 23;
        public const Int32 EAX_ENVIRONMENT_DIZZY = 24;
        public const Int32 EAX_ENVIRONMENT_PSYCHOTIC = 25;
        public const Int32 EAX_ENVIRONMENT_COUNT = 26; // total number of environments
        public const Int32 EAX_PRESET_GENERIC = 1;
        public const Int32 EAX_PRESET_PADDEDCELL = 2;
        public const Int32 EAX_PRESET_ROOM = 3;
        public const Int32 EAX_PRESET_BATHROOM = 4;
        public const Int32 EAX_PRESET_LIVINGROOM = 5;
        public const Int32 EAX_PRESET_STONEROOM = 6;
        public const Int32 EAX_PRESET_AUDITORIUM = 7;
        public const Int32 EAX_PRESET_CONCERTHALL = 8;
        public const Int32 EAX_PRESET_CAVE = 9;
        public const Int32 EAX_PRESET_ARENA = 10;
        public const Int32 EAX_PRESET_HANGAR = 11;
        public const Int32 EAX_PRESET_CARPETEDHALLWAY = 12;
        public const Int32 EAX_PRESET_HALLWAY = 13;
        public const Int32 EAX_PRESET_STONECORRIDOR = 14;
        public const Int32 EAX_PRESET_ALLEY = 15;
        public const Int32 EAX_PRESET_FOREST = 16;
        public const Int32 EAX_PRESET_CITY = 17;
        public const Int32 EAX_PRESET_MOUNTAINS = 18;
        public const Int32 EAX_PRESET_QUARRY = 19;
        public const Int32 EAX_PRESET_PLAIN = 20;
        public const Int32 EAX_PRESET_PARKINGLOT = 21;
        public const Int32 EAX_PRESET_SEWERPIPE = 22;
        public const Int32 EAX_PRESET_UNDERWATER = 23;
        public const Int32 EAX_PRESET_DRUGGED = 24;
        public const Int32 EAX_PRESET_DIZZY = 25;
        public const Int32 EAX_PRESET_PSYCHOTIC = 26;
        public const Int32 BASS_SYNC_POS = 0;
        public const Int32 BASS_SYNC_MUSICPOS = 0;
        public const Int32 BASS_SYNC_MUSICINST = 1;
        public const Int32 BASS_SYNC_END = 2;
        public const Int32 BASS_SYNC_MUSICFX = 3;
        public const Int32 BASS_SYNC_META = 4;
        public const Int32 BASS_SYNC_SLIDE = 5;
        public const Int32 BASS_SYNC_MESSAGE = 0x20000000;
        public const Int32 BASS_SYNC_MIXTIME = 0x40000000;
        public const Int32 BASS_SYNC_ONETIME = unchecked((Int32)0x80000000);
        /*
        * BASS_StreamCreate flags
        */
        public const Int32 CDCHANNEL = 0;
        public const Int32 RECORDCHAN = 1;
        public const Int32 BASS_ACTIVE_STOPPED = 0;
        public const Int32 BASS_ACTIVE_PLAYING = 1;
        public const Int32 BASS_ACTIVE_STALLED = 2;
        public const Int32 BASS_ACTIVE_PAUSED = 3;
        public const Int32 BASS_SLIDE_FREQ = 1;
        public const Int32 BASS_SLIDE_VOL = 2;
        public const Int32 BASS_SLIDE_PAN = 4;
        public const Int32 BASS_CDID_IDENTITY = 0;
        public const Int32 BASS_CDID_UPC = 1;
        public const Int32 BASS_CDID_CDDB = 2;
        public const Int32 BASS_CDID_CDDB2 = 3;
        /*
        * BASS_ChannelGetData flags
        * BASS_DATA_AVAILABLE	- queues all samples requested
        * BASS_DATA_FFT512		- 512 sample FFT
        * BASS_DATA_FFT1024	- 1024 sample FFT
        * BASS_DATA_FFT2048	- 2048 sample FFT
        * BASS_DATA_FFT256		- 256 sample FFT
        * BASS_DATA_FFT128		- 128 sample FFT
        * BASS_DATA_FFT64		- 64 sample FFT
        * BASS_DATA_FFTINDIVIDUAL	- Calculate each channel separately
        * BASS_DATA_FFT_NOWINDOW	- Don't window
        */
        public const Int32 BASS_DATA_AVAILABLE = 0;
        public const Int32 BASS_DATA_FFT512 = unchecked((Int32)0x80000000);
        public const Int32 BASS_DATA_FFT1024 = unchecked((Int32)0x80000001);
        public const Int32 BASS_DATA_FFT2048 = unchecked((Int32)0x80000002);
        public const Int32 BASS_DATA_FFT512S = unchecked((Int32)0x80000010);
        public const Int32 BASS_DATA_FFT1024S = unchecked((Int32)0x80000011);
        public const Int32 BASS_DATA_FFT2048S = unchecked((Int32)0x80000012);
        public const Int32 BASS_DATA_FFT_NOWINDOW = 32;
        public const Int32 BASS_INPUT_OFF = 0x10000;
        public const Int32 BASS_INPUT_ON = 0x20000;
        public const Int32 BASS_INPUT_LEVEL = 0x40000;
        public const Int32 BASS_INPUT_TYPE_MASK = unchecked((Int32)0xff000000);
        public const Int32 BASS_INPUT_TYPE_UNDEF = 0x00000000;
        public const Int32 BASS_INPUT_TYPE_DIGITAL = 0x01000000;
        public const Int32 BASS_INPUT_TYPE_LINE = 0x02000000;
        public const Int32 BASS_INPUT_TYPE_MIC = 0x03000000;
        public const Int32 BASS_INPUT_TYPE_SYNTH = 0x04000000;
        public const Int32 BASS_INPUT_TYPE_CD = 0x05000000;
        public const Int32 BASS_INPUT_TYPE_PHONE = 0x06000000;
        public const Int32 BASS_INPUT_TYPE_SPEAKER = 0x07000000;
        public const Int32 BASS_INPUT_TYPE_WAVE = 0x08000000;
        public const Int32 BASS_INPUT_TYPE_AUX = 0x09000000;
        public const Int32 BASS_INPUT_TYPE_ANALOG = 0x0a000000;
        public const Int32 BASS_NET_TIMEOUT = 0;
        public const Int32 BASS_NET_BUFFER = 1;
        public const Int32 BASS_FILEPOS_DECODE = 0;
        public const Int32 BASS_FILEPOS_DOWNLOAD = 1;
        public const Int32 BASS_FILEPOS_END = 2;
        public const Int32 BASS_FILE_CLOSE = 0;
        public const Int32 BASS_FILE_READ = 1;
        public const Int32 BASS_FILE_QUERY = 2;
        public const Int32 BASS_FILE_LEN = 3;
        /*
        * BASS_SetEAXParameters flags
        */
        public const Int32 BASS_OBJECT_DS = 1;
        public const Int32 BASS_OBJECT_DS3DL = 2;
        public const Int32 BASS_VAM_HARDWARE = 1;
        public const Int32 BASS_VAM_SOFTWARE = 2;
        public const Int32 BASS_VAM_TERM_TIME = 4;
        public const Int32 BASS_VAM_TERM_DIST = 8;
        public const Int32 BASS_VAM_TERM_PRIO = 16;
        public const Int32 BASS_3DALG_DEFAULT = 0;
        public const Int32 BASS_3DALG_OFF = 1;
        public const Int32 BASS_3DALG_FULL = 2;
        public const Int32 BASS_3DALG_LIGHT = 3;
        public const Int32 BASS_FX_CHORUS = 0;
        public const Int32 BASS_FX_COMPRESSOR = 1;
        public const Int32 BASS_FX_DISTORTION = 2;
        public const Int32 BASS_FX_ECHO = 3;
        public const Int32 BASS_FX_FLANGER = 4;
        public const Int32 BASS_FX_GARGLE = 5;
        public const Int32 BASS_FX_I3DL2REVERB = 6;
        public const Int32 BASS_FX_PARAMEQ = 7;
        public const Int32 BASS_FX_REVERB = 8;
        public const Int32 BASS_FX_PHASE_NEG_180 = 0;
        public const Int32 BASS_FX_PHASE_NEG_90 = 1;
        public const Int32 BASS_FX_PHASE_ZERO = 2;
        public const Int32 BASS_FX_PHASE_90 = 3;
        public const Int32 BASS_FX_PHASE_180 = 4;
        public const Int32 BASS_CD_RWFLAG_READCDR = 0x00000001;
        public const Int32 BASS_CD_RWFLAG_READCDRW = 0x00000002;
        public const Int32 BASS_CD_RWFLAG_READCDRW2 = 0x00000004;
        public const Int32 BASS_CD_RWFLAG_READDVD = 0x00000008;
        public const Int32 BASS_CD_RWFLAG_READDVDR = 0x00000010;
        public const Int32 BASS_CD_RWFLAG_READDVDRAM = 0x00000020;
        public const Int32 BASS_CD_RWFLAG_READM2F1 = 0x00100000;
        public const Int32 BASS_CD_RWFLAG_READM2F2 = 0x00200000;
        public const Int32 BASS_CD_RWFLAG_READMULTI = 0x00400000;
        public const Int32 BASS_CD_RWFLAG_READCDDA = 0x01000000;
        public const Int32 BASS_CD_RWFLAG_READCDDASIA = 0x02000000;
        public const Int32 BASS_CD_RWFLAG_READUPC = 0x40000000;
        public const Int32 BASS_CD_FREEOLD = 0x10000;
        public const Int32 BASS_SYNC_CD_ERROR = 1000;
        public const Int32 BASS_CD_DOOR_CLOSE = 0;
        public const Int32 BASS_CD_DOOR_OPEN = 1;
        public const Int32 BASS_CD_DOOR_LOCK = 2;
        public const Int32 BASS_CD_DOOR_UNLOCK = 3;
        public const Int32 BASS_ERROR_WMA_LICENSE = 1000;
        public const Int32 BASS_ERROR_WMA_WM9 = 1001;
        public const Int32 BASS_ERROR_WMA_DENIED = 1002;
        public const Int32 BASS_ERROR_WMA_CODEC = 1003;
        public const Int32 BASS_WMA_ENCODE_TAGS = 0x10000;
        public const Int32 BASS_WMA_ENCODE_SCRIPT = 0x20000;
        public const Int32 BASS_WMA_ENCODE_RATES_VBR = 0x10000;
        public const Int32 BASS_WMA_ENCODE_HEAD = 0;
        public const Int32 BASS_WMA_ENCODE_DATA = 1;
        public const Int32 BASS_WMA_ENCODE_DONE = 2;
        public const Int32 BASS_CTYPE_STREAM_WMA = 0x10300;

        // change this to reflect the version of BASS.DLL this module will be used with
        public const String DllName = "bass.dll"; // for Windows

        public const Int32 GFX_WIDTH = 320;
        public const Int32 GFX_HEIGHT = 200;

        public const Int32 BIT_DEPTH = 0; //GraphicsMode.BIT_DEPTH (0 - Matches desktop depth)
        public const Int32 HERTZ = -1; //GraphicsMode.HERTZ (-1 - matches desktop HZ)
        public const Int32 METHOD_GET = 1;
        public const Int32 METHOD_POST = 2;

        #endregion DotNet structs
        #region variable declarations
        public static gameState GameStateCache = gameState.GAME_OVER;
        private const Single cameraScale_objects = 1.4f;
        private const Single cameraScale_bg = 1.2f;
        private const Single cameraScale_distantBG = 0.4f;
        public static Int32 titleCounter = 0;
        public static Int32 titleCounter2 = 0;
        private static Int32 scoreCounter = 0;
        public static Int32 getReadyCount = 0, gameOverLooper = 0, showScoresF = 0;
        private static enemy_atom tutAtom = null;
        private static enemy_hex tutHex = null, tutHex2;
        public static Int32[] atomHexLettersData = {37,39,36,32,24,27,40,8,16,46,131,11,14,21,32
	        ,44,38,36, 5,21,45,55,56,27, 5, 5, 4, 7, 7, 8,11 ,47,37
	        ,54,33,15,56,13,56,29,25,34,71,35,35,32,1000,26,15,34,22,17,14
	        ,33,15, 1,31,58,79,32,47,29,32,25, 5,15,38,55,16,71,   44,19,21
	        ,22,23,19, 3,13,58,59, 8,16,29,65,11, 5,38,38,54,31,40,59,2
	        ,40,14,61,37,43,27,20,-1,20,35,36,22,15,58,33,33,0,44,29,48,71
	        ,29,66,20,49,49,54,31,40,59,3,41,15,61,33,43,27,24,-1,16,32,36
	        ,22,11,58,71,33,2,41,29,44,42,29,63,20, 5,67,10, 2,16, 5,27,35
	        ,33,47,11,52,62,36,30,17,70,44,42,1,42,38,44,64,3,53,27,52,76
            ,36,15,39,43,39,60,48,14,48,51,42,37,16,59,45,45,7,47,36,52,76
	        ,36,16,39,74,14,60,17,33,37,-1
        };

        private static Single mfLogoScale = 3;
        public static Int32[] cryptkey = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

        public static String[] key_dataName =
        {
	        "Arcade","Up","Down","Left","Right","Fire","Smart","Hyper",
	        "Statistics", "Pause", "Mute Sound", "Xbox Live"
        };

        public static Int32[] key_dataCode = { 112, 113, 37, 39, 38, 40, 17, 16, 32, 119, 118, 70 };
        public static Int32 showx = 0;
        public static Int32 enemy_frozen;
        public static String mess;
        public static Int32 hwnd;

        private static GarveNo.Joy.RumbleStyle rumbleStyle_hitByPax;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_hitByXap;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_die;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_collectPowerup;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_lightningBomb;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_tarkarnaSteal;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_collectHex;
        private static GarveNo.Image buttonA, buttonB, buttonX, buttonY, buttonStart, buttonLStick, buttonRStick, controller;
        private static GarveNo.Image gamerPic;
        private int controllerCache = 1;
        // creating parts and collision detection
        public static Atomhex.part[] partarray;
        public static Int32 trailIndex; 				// trail index

        public static Atomhex.gfxmode[] gfxmodearr = new Atomhex.gfxmode[8];

        public static Int32 trackfeed = 0;
        public static Int32 gxoff, gyoff;
        private static String msPlayerAchievements;
        private static String msPlayerBests;
        public static Int32 mx;
        public static Int32 my; // map x & y coordinates

        public static Single wave1, wave2, wave3;
        public static Single wave1inc, wave2inc, wave3inc;
        public static String macaddress;

        public static titleletter_type[] titleletters = new titleletter_type[1000];

        private static int howToCounter = 0;
        private static SignedInGamer signedInGamer;
        private static int optionsCnt = -4, optionsLooper = 0, optionsRet = 0;
        private static PlayerIndex miPlayerIndexWantsToQuit = PlayerIndex.One;
        private static String ksPurchaseError2;
        private static String msPercentage;
        private static String msAwardLevel;
        private static int awardsCpt, awardsCnt;
        private static int miHighScoreSel;
        private static int tabletime;
        private static int miLastScore = 0;
        private static GamerProfile gmProfile;
        private static StorageContainer gmContainer;
        private static String AchievementsAch;
        private static int AchTwidth, AchCounter;
        private static String bestsAch;
        private static int bestCnt;
        private static String msCode;
        public static int prcol;
        public static int pgcol;
        public static int pbcol;
        private static Playlist currentPlayList;
        private static PlaylistCollection playListCollection;
        private static String[] playListNames = { "1", "2", "3", "4" };
        private static String[] playListMenuNames = { "Cool", "The Surf", "Veezy", "Neptune" };

        private static Boolean mbInTrialModeCache = false;
        #endregion variable declarations
        #region overloaded constructor
        public Atomhex()
            : base()
        {
            BraroVia braroVia = new BraroVia();
            braroVia.InitBraroVia(this, "Content", true);

            this.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = runInTrial;
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(GamerSignedIn);
        }
        #endregion overloaded constructor
    }
}
