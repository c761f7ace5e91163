/*
 * Declares the central game class as a partial XNA Game subclass. It holds a large set of
 * constants: score values, spark indexes, achievement ids, logo timings and flag and error values
 * for the BASS audio library. It also holds the static state that every method of the class
 * shares. Almost every field is static, so the game state, enemy and object lists, loaded images
 * and sounds, menu strings and high-score tables each exist once for the whole process;
 * controllerCache is the only instance field. Static initialisers run before the constructor, so
 * the lists, fixed-size arrays and banks already exist when it runs, while images, sounds and
 * uninitialised counters stay null or zero until assigned. The constructor initialises BraroVia
 * with this game and "Content", adds the gamer-services component, sets trial simulation from
 * runInTrial and subscribes GamerSignedIn to the SignedIn event.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using GarveNo;
using static GarveNo.Joy;
using static GarveNo.Graphics;

namespace AtomHex
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Atomhex : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Compile-time constant, so it is substituted into each expression that reads it; changing
        /// it means rebuilding, and no running code can alter it.
        /// </summary>
        private const Int32 kiInputDelay = 10;
        #region graphics defines
        /// <summary>
        /// Additive blending adds the source colour onto what is already drawn, so overlapping
        /// sprites brighten toward white; ALPHABLEND mixes by the source alpha instead. Both are
        /// enum constants, so callers can pick a blend by these names.
        /// </summary>
        public const BlendModes LIGHTBLEND = BlendModes.Additive;
        public const BlendModes ALPHABLEND = BlendModes.Alpha;
        /// <summary>
        /// Win32 SystemParametersInfo values: 17 is the action code for switching the screen saver
        /// on or off, and SPIF_SENDWININICHANGE (bit 0x0002) asks the system to broadcast the
        /// changed setting.
        /// </summary>
        public const Int32 SPI_SETSCREENSAVEACTIVE = 17;
        public const Int32 SPIF_SENDWININICHANGE = 0x0002;
        /// <summary>
        /// Base point awards are plain Int32 constants from 3 (POINTS_FREEZE, POINTS_QUARK_PETAL)
        /// up to 777 (POINTS_POWERUP_BONUS); being const they are folded into every expression at
        /// compile time.
        /// </summary>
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
        /// <summary>
        /// Two separate values for the same enemy kind: POINTS_QUARK_ALL is 7 while
        /// POINTS_QUARK_PETAL is 3, so which one is added depends on the case the scoring code
        /// picks.
        /// </summary>
        public const Int32 POINTS_QUARK_ALL = 7;
        public const Int32 POINTS_QUARK_PETAL = 3;
        public const Int32 POINTS_BIGATOM = 500;
        public const Int32 POINTS_GEM = 25;
        public const Int32 POINTS_HEX_TO_GEM = 100;
        public const Int32 POINTS_HEX_LOSE_ATOM = 50;
        public const Int32 POINTS_POWERUP_BONUS = 777;
        /// <summary>
        /// Private physics tuning values typed Single, so float arithmetic with them needs no cast;
        /// shipSize is written as the integer literal 20 and converted implicitly to 20f.
        /// </summary>
        private const Single jetStrength = 0.3f;
        private const Single velocityDrag = 0.7f;
        private const Single shipSize = 20;
        public const Int32 ICON_BIG = 1;
        /// <summary>
        /// Sizes trailarray, so valid trail slots are 0 to 999; an index of 1000 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        public const Int32 MAXTRAILS = 1000;
        private const Int32 kiScreenBorderX = 72; 	// border around the 256 wide game panel
        private const Int32 kiScreenBorderY = 32; 	// border around the 256 wide game panel
        #endregion graphics defines
        #region sparks
        /// <summary>
        /// Seventeen spark indexes with values from 0 to 7, and several share a value: HEXSPARK,
        /// CHASERSPARK and QUARKSPARK are all 6, and BMSPARK, WEBSPARK, shotSPARK and DEATHSPARK
        /// are all 0, so code that receives one of these numbers cannot tell which name it came
        /// from.
        /// </summary>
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
        /// <summary>
        /// Achievement ids run from 0 to 99 with no gaps. Each id indexes achvcomplete, achvrecent
        /// and achvdesc, which are all sized NUMACHS, so any new id must stay below NUMACHS or
        /// those arrays overflow.
        /// </summary>
        public const Int32 ACH_100HEXES = 0;
        public const Int32 ACH_200HEXES = 1;
        public const Int32 ACH_300HEXES = 2;
        public const Int32 ACH_400HEXES = 3;
        public const Int32 ACH_500HEXES = 4;
        /// <summary>
        /// The run tiers take 10, 15, 25, 35, 50 and 75 hexes at ids 5 to 10, while the total-hex
        /// tiers above step by 100 at ids 0 to 4.
        /// </summary>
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
        /// <summary>
        /// The three score blocks start at 34, 40 and 46, six apart, so a given tier sits at the
        /// same offset in each: the 1-million tier is 35, 41 and 47, and 100 million is 39, 45 and
        /// 51.
        /// </summary>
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
        /// <summary>
        /// The survival blocks follow the same six-apart layout from 52, 58 and 64: the 30 tier is
        /// 57, 63 and 69.
        /// </summary>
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
        /// <summary>
        /// The one-life and five-minute score blocks start at 70 and 76; the five-minute block tops
        /// out at 50 million (81) rather than 100 million.
        /// </summary>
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
        /// <summary>
        /// Passive (82 to 85), tranquility (86, 87) and free-men (88, 89) tiers are smaller groups
        /// than the six-tier blocks above them.
        /// </summary>
        public const Int32 ACH_PASSIVE15 = 82;
        public const Int32 ACH_PASSIVE30 = 83;
        public const Int32 ACH_PASSIVE45 = 84;
        public const Int32 ACH_PASSIVE60 = 85;
        public const Int32 ACH_TRANQUILITY5 = 86;
        public const Int32 ACH_TRANQUILITY8 = 87;
        public const Int32 ACH_5FREEMEN = 88;
        public const Int32 ACH_10FREEMEN = 89;
        /// <summary>
        /// Ids 90 to 95 are six time tiers, shrinking from 5 minutes down to 20 seconds.
        /// </summary>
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
        /// <summary>
        /// One past the highest id (ACH_3POWERUPS = 99), so it is the length to use for any
        /// per-achievement array.
        /// </summary>
        public const Int32 NUMACHS = 100;
        #endregion achievements defines
        #region logo details
        /// <summary>
        /// The logo timings are frame counts: 170 for the first hold, 40 to appear, 120 to hold and
        /// 60 to fade.
        /// </summary>
        private const Int32 kiLogoHoldStartFrames = 170;
        private const Int32 kiLogoAppearFrames = 40;
        private const Int32 kiLogoHoldFrames = 120;
        private const Int32 kiLogoFadeFrames = 60;
        /// <summary>
        /// A small cycle count, 3, kept beside the logo frame counts.
        /// </summary>
        private const Int32 kiVerticalScrollDelayCycles = 3;
        /// <summary>
        /// Static Sound reference with no initialiser, so it is null until assigned; code that
        /// plays it must run after loading.
        /// </summary>
        private static Sound logoAudio;
        #endregion logo details
        #region DotNet structs
        /// <summary>
        /// Native calls use 32-bit integers as booleans: BASSFALSE is 0 and anything else reads as
        /// true, so testing against BASSFALSE is the reliable check.
        /// </summary>
        public const Int32 BASSTRUE = 1;
        public const Int32 BASSFALSE = 0;
        // Error codes returned by BASS_ErrorGetCode
        public const Int32 BASS_OK = 0; // all is OK
        /// <summary>
        /// BASS_ErrorGetCode returns one of these numbers. BASS_ERROR_UNKNOWN is -1, so the codes
        /// cannot index an array directly; match them with a switch or comparisons.
        /// </summary>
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
        /// <summary>
        /// CD-related error codes, numbered 10 to 15 straight after BASS_ERROR_START (9).
        /// </summary>
        public const Int32 BASS_ERROR_CDINIT = 11; // BASS_CDInit failed
        public const Int32 BASS_ERROR_NOCD = 12; // No CD in drive
        public const Int32 BASS_ERROR_CDTRACK = 13; // Invalid track number
        public const Int32 BASS_ERROR_ALREADY = 14; // BASS_CDInit has already been called
        public const Int32 BASS_ERROR_CDVOL = 15; // CD has no volume control
        // 1.4 +
        public const Int32 BASS_ERROR_NOPAUSE = 16; // not paused
        /// <summary>
        /// Error codes 16 to 35 live in one Int32 space with the earlier codes, so each value means
        /// one error whichever call reported it.
        /// </summary>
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
        /// <summary>
        /// Codes 37 to 42 continue the same numbering, and BASS_ERROR_UNKNOWN below sits outside it
        /// at -1.
        /// </summary>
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
        /// <summary>
        /// The device flags are powers of two, so they combine with |: BASS_DEVICE_MONO |
        /// BASS_DEVICE_LEAVEVOL is 2 + 32 = 34, and each flag can be tested with (flags &amp; flag)
        /// != 0.
        /// </summary>
        public const Int32 BASS_DEVICE_MONO = 2; // use mono, else stereo
        public const Int32 BASS_DEVICE_3D = 4; // enable 3D functionality
        public const Int32 BASS_DEVICE_LEAVEVOL = 32; // leave the volume as it is (default = reset to max)
        public const Int32 BASS_DEVICE_NOTHREAD = 128; // no update thread (caller must use BASS_Update)
        public const Int32 BASS_DEVICE_LATENCY = 256; // calculate device latency (BASS_INFO struct)
        public const Int32 BASS_DEVICE_VOL1000 = 512; // scale volume range to 1000 instead of 100 (eg. volume=999 instead of volume=99)
        public const Int32 BASS_DEVICE_FLOATDSP = 1024; // use floating-point processing (BASS, BASSmix, and BASS_FX only)
        public const Int32 BASS_DEVICE_SPEAKERS = 2048; // force enabling of speaker assignment
        /// <summary>
        /// DirectSound capability bits in hex; a capability set is tested bit by bit, for example
        /// (caps &amp; DSCAPS_EMULDRIVER) != 0 for the 0x20 bit.
        /// </summary>
        public const Int32 DSCAPS_CONTINUOUSRATE = 0x00000010; // supports all sample rates between min/maxrate
        public const Int32 DSCAPS_EMULDRIVER = 0x00000020; // device does NOT have hardware DirectSound support
        public const Int32 DSCAPS_CERTIFIED = 0x00000040; // device driver has been certified by Microsoft
        public const Int32 DSCAPS_SECONDARYMONO = 0x00000100; // mono
        public const Int32 DSCAPS_SECONDARYSTEREO = 0x00000200; // stereo
        public const Int32 DSCAPS_SECONDARY8BIT = 0x00000400; // 8 bit
        public const Int32 DSCAPS_SECONDARY16BIT = 0x00000800; // 16 bit
        /// <summary>
        /// The capture-capability names reuse the playback bit values, so DSCCAPS_EMULDRIVER is
        /// 0x20 and DSCCAPS_CERTIFIED is 0x40.
        /// </summary>
        public const Int32 DSCCAPS_EMULDRIVER = DSCAPS_EMULDRIVER;
        public const Int32 DSCCAPS_CERTIFIED = DSCAPS_CERTIFIED;
        /// <summary>
        /// Each of the twelve WAVE_FORMAT values is its own bit from 0x1 to 0x800, so a format mask
        /// can list several at once: 0x00000C00 is WAVE_FORMAT_4M16 | WAVE_FORMAT_4S16.
        /// </summary>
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
        /// <summary>
        /// Music flags are single bits that combine with |; BASS_MUSIC_DECODE (0x200000) has the
        /// same value as BASS_STREAM_DECODE, so the bit means the same whichever name sets it.
        /// </summary>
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
        /// <summary>
        /// Sample flags from 1 to 128 are single bits, but BASS_SAMPLE_FLOAT is 256 and sits apart
        /// from the run.
        /// </summary>
        public const Int32 BASS_SAMPLE_8BITS = 1;
        public const Int32 BASS_SAMPLE_FLOAT = 256;
        public const Int32 BASS_SAMPLE_MONO = 2;
        public const Int32 BASS_SAMPLE_LOOP = 4;
        public const Int32 BASS_SAMPLE_3D = 8;
        public const Int32 BASS_SAMPLE_SOFTWARE = 16;
        public const Int32 BASS_SAMPLE_MUTEMAX = 32;
        public const Int32 BASS_SAMPLE_VAM = 64;
        public const Int32 BASS_SAMPLE_FX = 128;
        /// <summary>
        /// The three OVER_ values form a two-bit field, not independent flags: 0x30000 equals
        /// 0x10000 | 0x20000, so testing (flags &amp; BASS_SAMPLE_OVER_VOL) != 0 is also true for
        /// BASS_SAMPLE_OVER_DIST; compare (flags &amp; 0x30000) to the value instead.
        /// </summary>
        public const Int32 BASS_SAMPLE_OVER_VOL = 0x10000;
        public const Int32 BASS_SAMPLE_OVER_POS = 0x20000;
        public const Int32 BASS_SAMPLE_OVER_DIST = 0x30000;
        /// <summary>
        /// Shares 0x20000 with BASS_SAMPLE_OVER_POS, so the same number means different things
        /// depending on the call it is passed to.
        /// </summary>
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
        /// <summary>
        /// The stream flags are single bits from 0x40000 to 0x800000 and combine with |.
        /// </summary>
        public const Int32 BASS_STREAM_RESTRATE = 0x80000;
        public const Int32 BASS_STREAM_BLOCK = 0x100000;
        public const Int32 BASS_STREAM_DECODE = 0x200000;
        public const Int32 BASS_STREAM_META = 0x400000;
        public const Int32 BASS_STREAM_FILEPROC = 0x800000;
        /// <summary>
        /// The speaker groups occupy bits 24 to 27 as a small number, not as separate flags:
        /// BASS_SPEAKER_CENLFE (0x3000000) is numerically FRONT | REAR, so masking with one group
        /// constant cannot tell the groups apart.
        /// </summary>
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
        /// <summary>
        /// Each speaker name is a group OR'ed with a side bit: FRONTLEFT is 0x1000000 | 0x10000000
        /// = 0x11000000, CENTER is 0x13000000 and LFE is 0x23000000.
        /// </summary>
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
        /// <summary>
        /// Tag type selectors 0 to 5; each picks a different layout of returned data, as the
        /// comments beside them note.
        /// </summary>
        public const Int32 BASS_TAG_ID3V2 = 1; // ID3v2 tags :  variable length block
        public const Int32 BASS_TAG_OGG = 2; // OGG comments : series of null-terminated UTF-8 strings
        public const Int32 BASS_TAG_HTTP = 3; // HTTP headers :  series of null-terminated ANSI strings
        public const Int32 BASS_TAG_ICY = 4; // ICY headers  : series of null-terminated ANSI strings
        public const Int32 BASS_TAG_META = 5; // ICY metadata : ANSI string
        /// <summary>
        /// Three 3D processing modes numbered 0 to 2, used as a value rather than as flags.
        /// </summary>
        public const Int32 BASS_3DMODE_NORMAL = 0; // normal 3D processing
        public const Int32 BASS_3DMODE_RELATIVE = 1; // position is relative to the listener
        public const Int32 BASS_3DMODE_OFF = 2; // no 3D processing, the sound is played in the center
        /// <summary>
        /// Environment numbers run 0 to 25, and EAX_ENVIRONMENT_COUNT (26) is one past the last, so
        /// it serves as a loop bound or array length.
        /// </summary>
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
        /// <summary>
        /// Each preset number is its environment number plus one: EAX_PRESET_CAVE is 9 where
        /// EAX_ENVIRONMENT_CAVE is 8, and EAX_PRESET_PSYCHOTIC is 26 where the environment is 25.
        /// </summary>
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
        /// <summary>
        /// BASS_SYNC_POS and BASS_SYNC_MUSICPOS are both 0, so the two names select the same sync
        /// type.
        /// </summary>
        public const Int32 BASS_SYNC_POS = 0;
        public const Int32 BASS_SYNC_MUSICPOS = 0;
        public const Int32 BASS_SYNC_MUSICINST = 1;
        public const Int32 BASS_SYNC_END = 2;
        public const Int32 BASS_SYNC_MUSICFX = 3;
        public const Int32 BASS_SYNC_META = 4;
        public const Int32 BASS_SYNC_SLIDE = 5;
        /// <summary>
        /// The high bits combine with a sync type: BASS_SYNC_END | BASS_SYNC_MIXTIME is 0x40000002.
        /// </summary>
        public const Int32 BASS_SYNC_MESSAGE = 0x20000000;
        public const Int32 BASS_SYNC_MIXTIME = 0x40000000;
        /// <summary>
        /// 0x80000000 does not fit in a signed Int32, so unchecked wraps it to Int32.MinValue
        /// (-2147483648); BASS_SYNC_END | BASS_SYNC_ONETIME is therefore -2147483646.
        /// </summary>
        public const Int32 BASS_SYNC_ONETIME = unchecked((Int32)0x80000000);
        /*
        * BASS_StreamCreate flags
        */
        public const Int32 CDCHANNEL = 0;
        /// <summary>
        /// CDCHANNEL and RECORDCHAN are small selector values 0 and 1.
        /// </summary>
        public const Int32 RECORDCHAN = 1;
        /// <summary>
        /// Channel activity states 0 to 3 are returned as one value, so compare with == rather than
        /// masking.
        /// </summary>
        public const Int32 BASS_ACTIVE_STOPPED = 0;
        public const Int32 BASS_ACTIVE_PLAYING = 1;
        public const Int32 BASS_ACTIVE_STALLED = 2;
        public const Int32 BASS_ACTIVE_PAUSED = 3;
        /// <summary>
        /// Slide attributes are bits 1, 2 and 4, so several can be combined in one value.
        /// </summary>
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
        /// <summary>
        /// The FFT selectors set the sign bit, so unchecked turns them negative: BASS_DATA_FFT512
        /// is -2147483648 and FFT1024 is -2147483647.
        /// </summary>
        public const Int32 BASS_DATA_FFT512 = unchecked((Int32)0x80000000);
        public const Int32 BASS_DATA_FFT1024 = unchecked((Int32)0x80000001);
        public const Int32 BASS_DATA_FFT2048 = unchecked((Int32)0x80000002);
        /// <summary>
        /// The S variants add 0x10 to the plain ones, for example 0x80000001 becomes 0x80000011 for
        /// 1024.
        /// </summary>
        public const Int32 BASS_DATA_FFT512S = unchecked((Int32)0x80000010);
        public const Int32 BASS_DATA_FFT1024S = unchecked((Int32)0x80000011);
        public const Int32 BASS_DATA_FFT2048S = unchecked((Int32)0x80000012);
        public const Int32 BASS_DATA_FFT_NOWINDOW = 32;
        /// <summary>
        /// BASS_INPUT_OFF, ON and LEVEL are separate bits above the low 16 bits.
        /// </summary>
        public const Int32 BASS_INPUT_OFF = 0x10000;
        public const Int32 BASS_INPUT_ON = 0x20000;
        public const Int32 BASS_INPUT_LEVEL = 0x40000;
        /// <summary>
        /// Unchecked gives -16777216 (0xff000000); (flags &amp; BASS_INPUT_TYPE_MASK) isolates the
        /// top byte, which is then compared with a type value such as BASS_INPUT_TYPE_MIC
        /// (0x03000000).
        /// </summary>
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
        /// <summary>
        /// Small selector values; each group (NET, FILEPOS, FILE) restarts at 0, so values overlap
        /// across groups and only the call they are passed to gives them meaning.
        /// </summary>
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
        /// <summary>
        /// BASS_OBJECT_DS and DS3DL are selectors 1 and 2, while the VAM values that follow are
        /// single bits from 1 to 16.
        /// </summary>
        public const Int32 BASS_OBJECT_DS3DL = 2;
        public const Int32 BASS_VAM_HARDWARE = 1;
        public const Int32 BASS_VAM_SOFTWARE = 2;
        public const Int32 BASS_VAM_TERM_TIME = 4;
        public const Int32 BASS_VAM_TERM_DIST = 8;
        public const Int32 BASS_VAM_TERM_PRIO = 16;
        /// <summary>
        /// 3D algorithm choices 0 to 3, used as one value.
        /// </summary>
        public const Int32 BASS_3DALG_DEFAULT = 0;
        public const Int32 BASS_3DALG_OFF = 1;
        public const Int32 BASS_3DALG_FULL = 2;
        public const Int32 BASS_3DALG_LIGHT = 3;
        /// <summary>
        /// Effect type numbers 0 to 8.
        /// </summary>
        public const Int32 BASS_FX_CHORUS = 0;
        public const Int32 BASS_FX_COMPRESSOR = 1;
        public const Int32 BASS_FX_DISTORTION = 2;
        public const Int32 BASS_FX_ECHO = 3;
        public const Int32 BASS_FX_FLANGER = 4;
        public const Int32 BASS_FX_GARGLE = 5;
        public const Int32 BASS_FX_I3DL2REVERB = 6;
        public const Int32 BASS_FX_PARAMEQ = 7;
        public const Int32 BASS_FX_REVERB = 8;
        /// <summary>
        /// Phase settings 0 to 4 step from -180 to +180 degrees in 90-degree steps.
        /// </summary>
        public const Int32 BASS_FX_PHASE_NEG_180 = 0;
        public const Int32 BASS_FX_PHASE_NEG_90 = 1;
        public const Int32 BASS_FX_PHASE_ZERO = 2;
        public const Int32 BASS_FX_PHASE_90 = 3;
        public const Int32 BASS_FX_PHASE_180 = 4;
        /// <summary>
        /// CD drive capability bits; the low group runs 0x1 to 0x20 and the rest sit higher, from
        /// 0x00100000 to 0x40000000.
        /// </summary>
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
        /// <summary>
        /// BASS_CD_FREEOLD is a flag bit, while BASS_SYNC_CD_ERROR is a sync type number.
        /// </summary>
        public const Int32 BASS_CD_FREEOLD = 0x10000;
        public const Int32 BASS_SYNC_CD_ERROR = 1000;
        /// <summary>
        /// Door actions 0 to 3, passed as one value.
        /// </summary>
        public const Int32 BASS_CD_DOOR_CLOSE = 0;
        public const Int32 BASS_CD_DOOR_OPEN = 1;
        public const Int32 BASS_CD_DOOR_LOCK = 2;
        public const Int32 BASS_CD_DOOR_UNLOCK = 3;
        /// <summary>
        /// The WMA errors start at 1000, the same number as BASS_SYNC_CD_ERROR, so only the call
        /// context tells them apart.
        /// </summary>
        public const Int32 BASS_ERROR_WMA_LICENSE = 1000;
        public const Int32 BASS_ERROR_WMA_WM9 = 1001;
        public const Int32 BASS_ERROR_WMA_DENIED = 1002;
        public const Int32 BASS_ERROR_WMA_CODEC = 1003;
        /// <summary>
        /// BASS_WMA_ENCODE_TAGS and BASS_WMA_ENCODE_RATES_VBR share 0x10000, and the HEAD, DATA and
        /// DONE values 0 to 2 form a separate sequence.
        /// </summary>
        public const Int32 BASS_WMA_ENCODE_TAGS = 0x10000;
        public const Int32 BASS_WMA_ENCODE_SCRIPT = 0x20000;
        public const Int32 BASS_WMA_ENCODE_RATES_VBR = 0x10000;
        public const Int32 BASS_WMA_ENCODE_HEAD = 0;
        public const Int32 BASS_WMA_ENCODE_DATA = 1;
        public const Int32 BASS_WMA_ENCODE_DONE = 2;
        public const Int32 BASS_CTYPE_STREAM_WMA = 0x10300;

        // change this to reflect the version of BASS.DLL this module will be used with
        public const String DllName = "bass.dll"; // for Windows

        /// <summary>
        /// A 320 by 200 size, separate from SCREENW and SCREENH (1280 by 720), which size the
        /// screen and playfield.
        /// </summary>
        public const Int32 GFX_WIDTH = 320;
        public const Int32 GFX_HEIGHT = 200;

        public const Int32 BIT_DEPTH = 0; //GraphicsMode.BIT_DEPTH (0 - Matches desktop depth)
        public const Int32 HERTZ = -1; //GraphicsMode.HERTZ (-1 - matches desktop HZ)
        /// <summary>
        /// Request method selectors 1 and 2.
        /// </summary>
        public const Int32 METHOD_GET = 1;
        public const Int32 METHOD_POST = 2;

        #endregion DotNet structs
        #region variable declarations
        /// <summary>
        /// Starts as gameOver while GameState starts as start, so the two differ until one is
        /// assigned to match the other.
        /// </summary>
        public static gameState GameStateCache = gameState.gameOver;
        /// <summary>
        /// Three scale factors: 1.4 for objects, 1.2 for the background and 0.4 for the distant
        /// background; cameraScale below starts at cameraScale_objects.
        /// </summary>
        private const Single cameraScale_objects = 1.4f;
        private const Single cameraScale_bg = 1.2f;
        private const Single cameraScale_distantBG = 0.4f;
        /// <summary>
        /// Static Int32 counters start at 0 and keep their values between games unless reset.
        /// </summary>
        public static Int32 titleCounter = 0;
        public static Int32 titleCounter2 = 0;
        private static Int32 scoreCounter = 0;
        /// <summary>
        /// One declaration initialises all three counters to 0.
        /// </summary>
        public static Int32 getReadyCount = 0, gameOverLooper = 0, showScoresF = 0;
        /// <summary>
        /// Tutorial object references start null; tutHex2 has no initialiser but is also null.
        /// </summary>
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

        /// <summary>
        /// Logo scale factor, a Single starting at 3.
        /// </summary>
        private static Single mfLogoScale = 3;
        public static Int32[] cryptkey = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

        /// <summary>
        /// Twelve labels that pair by index with the twelve values in key_dataCode, so both arrays
        /// must keep the same length and order.
        /// </summary>
        public static String[] key_dataName =
        {
	        "Arcade","Up","Down","Left","Right","Fire","Smart","Hyper",
	        "Statistics", "Pause", "Mute Sound", "Xbox Live"
        };

        /// <summary>
        /// key_dataCode[i] belongs to key_dataName[i]; for example index 5 pairs "Fire" with 40, so
        /// reordering one array without the other swaps the bindings.
        /// </summary>
        public static Int32[] key_dataCode = { 112, 113, 37, 39, 38, 40, 17, 16, 32, 119, 118, 70 };
        public static Int32 showx = 0;
        /// <summary>
        /// Uninitialised statics: enemy_frozen and hwnd are 0, and mess is null until assigned.
        /// </summary>
        public static Int32 enemy_frozen;
        public static String mess;
        public static Int32 hwnd;

        /// <summary>
        /// The rumble styles are declared without initialisers and take their default value until
        /// set.
        /// </summary>
        private static GarveNo.Joy.RumbleStyle rumbleStyle_hitByPax;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_hitByXap;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_die;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_collectPowerup;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_lightningBomb;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_karkataSteal;
        private static GarveNo.Joy.RumbleStyle rumbleStyle_collectHex;
        /// <summary>
        /// Controller button images are static references, null until loaded.
        /// </summary>
        private static GarveNo.Image buttonA, buttonB, buttonX, buttonY, buttonStart, buttonLStick, buttonRStick, controller;
        private static GarveNo.Image gamerPic;
        /// <summary>
        /// The only instance field, starting at 1; every other field is shared by all instances of
        /// the class.
        /// </summary>
        private int controllerCache = 1;
        // creating parts and collision detection
        public static Atomhex.part[] partarray;
        /// <summary>
        /// Index into trailarray, so it must stay within 0 to MAXTRAILS - 1.
        /// </summary>
        public static Int32 trailIndex; 				// trail index

        /// <summary>
        /// Array of eight gfxmode slots created at type initialisation.
        /// </summary>
        public static Atomhex.gfxmode[] gfxmodearr = new Atomhex.gfxmode[8];

        public static Int32 trackfeed = 0;
        /// <summary>
        /// gxoff and gyoff start at 0.
        /// </summary>
        public static Int32 gxoff, gyoff;
        private static String msPlayerAchievements;
        private static String msPlayerBests;
        public static Int32 mx;
        public static Int32 my; // map x & y coordinates

        /// <summary>
        /// Three waves, each with a matching increment field; all start at 0f.
        /// </summary>
        public static Single wave1, wave2, wave3;
        public static Single wave1inc, wave2inc, wave3inc;
        public static String macaddress;

        /// <summary>
        /// Fixed at 1000 slots, so any index outside 0 to 999 throws.
        /// </summary>
        public static titleletter_type[] titleletters = new titleletter_type[1000];

        private static int howToCounter = 0;
        private static SignedInGamer signedInGamer;
        /// <summary>
        /// optionsCnt starts at -4, below zero, while optionsLooper and optionsRet start at 0.
        /// </summary>
        private static int optionsCnt = -4, optionsLooper = 0, optionsRet = 0;
        /// <summary>
        /// Starts at PlayerIndex.One until another pad index is stored.
        /// </summary>
        private static PlayerIndex miPlayerIndexWantsToQuit = PlayerIndex.One;
        private static String ksPurchaseError2;
        private static String msPercentage;
        private static String msAwardLevel;
        /// <summary>
        /// awardsCpt and awardsCnt start at 0.
        /// </summary>
        private static int awardsCpt, awardsCnt;
        private static int miHighScoreSel;
        private static int tabletime;
        private static int miLastScore = 0;
        private static GamerProfile gmProfile;
        private static StorageContainer gmContainer;
        private static String AchievementsTitle;
        private static int AchTwidth, AchCounter;
        private static String bestsAch;
        private static int bestCnt;
        private static String msCode;
        public static int prcol;
        public static int pgcol;
        public static int pbcol;
        private static Playlist currentPlayList;
        private static PlaylistCollection playListCollection;
        /// <summary>
        /// Null until assigned, so code must check for null before reading its Length.
        /// </summary>
        private static String[] playListNames;          // none until the media library has playlists
        private static String[] playListMenuNames;

        /// <summary>
        /// Starts false.
        /// </summary>
        private static Boolean mbInTrialModeCache = false;
        // bitmap font (gfx/font: 32x32 frames, one frame per character from ' ' (32) upwards)
        public const Int32 FONT_CHARCOUNT = 96;
        /// <summary>
        /// Each glyph is a 32-pixel frame starting at character 32, so a character maps to frame
        /// code - 32: 'A' (65) is frame 33, and the 96 frames cover codes 32 to 127.
        /// </summary>
        public const Int32 FONT_CHARSIZE = 32;
        public static GarveNo.Image font_imgs;
        /// <summary>
        /// 256 entries, so any 8-bit character code can index it directly, including codes above
        /// the 127 the font frames reach.
        /// </summary>
        public static Int32[] charwidths = new Int32[256];
        // logo
        public static GarveNo.Image logo_imgs;
        public static GarveNo.Image escapistLogo_img, escapistMan_img;
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public static Int32 logolooper = 0;
        // images loaded in LoadContent
        public static GarveNo.Image awardPopUp1_img, awardPopUp2_img, awardPopUpBG_img, awardPopUpCap_img;
        /// <summary>
        /// Static image references, null until loaded.
        /// </summary>
        public static GarveNo.Image splashScreen_img;
        public static GarveNo.Image buyMe_img;
        // images loaded in LoadImages: menus, awards, hud
        public static GarveNo.Image icon_img;
        /// <summary>
        /// Image references for menus, awards and the HUD, all null until assigned.
        /// </summary>
        public static GarveNo.Image arrows_imgs;
        public static GarveNo.Image powerups_imgs;
        public static GarveNo.Image rings_imgs;
        public static GarveNo.Image award0_img, award1_img, award2_img, award3_img, award4_img, award5_img;
        public static GarveNo.Image blob_img;
        public static GarveNo.Image particle_img;
        public static GarveNo.Image shipTrail_img;
        // images loaded in LoadImages: player, shots, pickups
        public static GarveNo.Image player_img;
        /// <summary>
        /// Player, shot and pickup images, null until assigned.
        /// </summary>
        public static GarveNo.Image pshield_img;
        public static GarveNo.Image shooter_img;
        public static GarveNo.Image shot_img;
        public static GarveNo.Image gem_img;
        public static GarveNo.Image gem_halo_img;
        public static GarveNo.Image bonus_ring_img;
        public static GarveNo.Image hexshield_img;
        // images loaded in LoadImages: enemies
        public static GarveNo.Image trispin_imgs;
        /// <summary>
        /// Enemy images, null until assigned.
        /// </summary>
        public static GarveNo.Image freeze_crystal_img;
        public static GarveNo.Image spinakercenter_img, spinakerout_img;
        public static GarveNo.Image big_hex_img;
        public static GarveNo.Image divider_img;
        public static GarveNo.Image chaser_imgs, chaser_zap_imgs;
        public static GarveNo.Image yellowjacket_img, yellowjacket_stripes_imgs, wings_imgs;
        public static GarveNo.Image exploderinner_img, exploderout_img;
        public static GarveNo.Image orbiter_imgs;
        public static GarveNo.Image pod_imgs, pod_center_imgs;
        public static GarveNo.Image atom_small_img;
        public static GarveNo.Image quark_img, grayquark_img, quark_petals_imgs;
        public static GarveNo.Image atomic_force_img;
        // music
        public static GarveNo.Sound[] musicTracks = new GarveNo.Sound[3];
        /// <summary>
        /// Holds the channel the music plays on; null until a track is started.
        /// </summary>
        public static GarveNo.Audio.Channel musicchannel;
        // sound channels (what PlaySound2 returns)
        public static GarveNo.Audio.Channel freeze_chn;
        // sound effects loaded in LoadSounds: enemies
        public static GarveNo.Sound atom_attach_snd, atom_born_snd, atom_hit_snd;
        /// <summary>
        /// Sound effects are static references, null until loaded; playing one before that would
        /// pass null.
        /// </summary>
        public static GarveNo.Sound atomic_force_born_snd;
        public static GarveNo.Sound frying_snd;
        public static GarveNo.Sound bigatom_hit_snd, bigatom_killed_snd;
        public static GarveNo.Sound bm_born_snd, bm_eat_gem_snd, bm_hit_snd, bm_killed_snd, bm_polinate_snd;
        public static GarveNo.Sound pod_born_snd, pod_hit_snd, pod_killed_snd;
        public static GarveNo.Sound chaser_born_snd, chaser_hit_snd, chaser_killed_snd, chaser_steal_snd, chaser_zap_snd;
        public static GarveNo.Sound debris_hit_snd;
        public static GarveNo.Sound divider_born_snd, divider_grow_snd, divider_hit_snd;
        public static GarveNo.Sound exploder_born_snd, exploder_pop2_snd, exploder_pop_snd;
        public static GarveNo.Sound freeze_born_snd, freeze_killed_snd, freeze_em_snd;
        public static GarveNo.Sound hex_born_snd, hex_hit_snd, hex_killed_snd;
        public static GarveNo.Sound hub_change_snd, hub_hit_snd, hub_create_gem_snd;
        public static GarveNo.Sound laser_snd, laser_warning_snd;
        public static GarveNo.Sound le_born_snd, le_hit_snd, le_killed_snd;
        public static GarveNo.Sound molecular_snd;
        public static GarveNo.Sound orbiter_born_snd, orbiter_hit_snd;
        public static GarveNo.Sound quark_hit_snd, quark_killed_snd, quark_lose_petal_snd;
        public static GarveNo.Sound spinaker_born_snd, spinaker_explode_snd, spinaker_hit_snd;
        public static GarveNo.Sound subatomic_snd;
        public static GarveNo.Sound pulledin_snd;
        public static GarveNo.Sound tricatch_snd;
        // sound effects loaded in LoadSounds: player, pickups
        public static GarveNo.Sound bonus_born_snd;
        /// <summary>
        /// Player and pickup sounds, null until assigned.
        /// </summary>
        public static GarveNo.Sound bump_snd;
        public static GarveNo.Sound extra_life_snd, extraplayerborn_snd;
        public static GarveNo.Sound gem_pickup_snd;
        public static GarveNo.Sound multiplier_pickup_snd;
        public static GarveNo.Sound plasma_bomb_snd;
        public static GarveNo.Sound player_can_shoot_snd, player_freeze_snd, player_hit_snd;
        public static GarveNo.Sound pu_collect_snd;
        public static GarveNo.Sound shield_warning_snd, shield_snd;
        public static GarveNo.Sound shot_born_snd, shot_hit_wall_snd;
        public static GarveNo.Sound rainbow_snd;
        public static GarveNo.Sound shooter_split_snd, shooter_trip_snd, shooter_fast_snd;
        // sound effects loaded in LoadSounds: game flow, menus, awards
        public static GarveNo.Sound game_over_snd, get_ready_snd, high_score_snd;
        /// <summary>
        /// Game-flow and menu sounds, null until assigned.
        /// </summary>
        public static GarveNo.Sound menu_change_snd, menu_click_snd;
        public static GarveNo.Sound message_snd;
        public static GarveNo.Sound achieve_snd, achieve_all_snd;
        public static GarveNo.Sound gwbonus_snd;
        // menu buttons and common menu words (Draw_MenuButtonA/B, MenuItem, Conf: passed by ref, so fields)
        public static String msSelectA = "Select";
        /// <summary>
        /// These are mutable static strings, not const, so reassigning one changes the text on
        /// every screen that reads it.
        /// </summary>
        public static String msSelectB = "Back";
        public static String msPurchase = "Purchase";
        public static String ksDone = "Done";
        public static String ksContinue = "Continue";
        public static String ksQuit = "Quit";
        public static String ksYes = "Yes";
        public static String ksNo = "No";
        public static String ksSure = "Are you sure?";
        public static String ksNext = "Next";
        public static String ksPrevious = "Previous";
        // splash screen, profile, storage, purchase
        public static String ksQuitGameConfirm = "Quit AtomHex?";
        /// <summary>
        /// Splash and profile prompts; the gaps of spaces in the start texts are left as written.
        /// </summary>
        public static String ksRetrievingProfile = "Retrieving profile...";
        public static String ksStartGame = "Press   to start";
        public static String ksStartTrial = "Press   to play the trial";
        public static String ksNoStorage = "Press    to choose a storage device";
        /// <summary>
        /// Static flag beside the storage prompts, starting false.
        /// </summary>
        public static String msProfileCantSave = "No storage device: progress is not saved";
        public static Boolean saveLocationDisplayed = false;
        /// <summary>
        /// Purchase error texts, the first and third; ksPurchaseError2 is a separate private field
        /// with no initialiser.
        /// </summary>
        public static String ksPurchaseError1 = "Purchase failed";
        public static String ksPurchaseError3 = "Press A to continue.";
        // title menu: [0] start a game, [1] settings, [2] hall of fame, [3] how to play, [4] quit (back to the splash screen)
        public static String[] saStartMenu = { "Start game", "Settings", "Hall of Fame", "How to play", "Quit" };
        // difficulty choice before a game (sel 0..2 -> startingdifficulty)
        public static String ksDifficultyMenu = "Choose difficulty";
        /// <summary>
        /// Three options indexed 0 to 2 by sel, matching the three entries of difficulty and the
        /// three columns of the score tables.
        /// </summary>
        public static String[] saDifficultyOptions = { "Normal", "Hard", "Insane" };
        // in-game menu: [0] title, [1] quit AtomHex, [2] settings, [3] hall of fame, [4] end the game, [5] resume
        public static String[] saGameMenu = { "Paused", "Quit AtomHex", "Settings", "Hall of Fame", "End game", "Resume game" };
        // settings menu: [0] title, [1] audio settings; rumble [mbRumbleEnabled]; difficulty [startingdifficulty], [3] ask each game; tutorial [mbFirstPlay]
        public static String[] saSettingsMenu = { "Settings", "Audio settings" };
        /// <summary>
        /// A Boolean cannot index an array, so the index is converted from the flag: false gives 0
        /// ("Rumble: Off") and true gives 1 ("Rumble: On").
        /// </summary>
        public static String[] saRumble = { "Rumble: Off", "Rumble: On" };
        /// <summary>
        /// Four entries, so startingdifficulty must stay within 0 to 3; index 3 is the one that
        /// asks each game.
        /// </summary>
        public static String[] saDifficulty = { "Difficulty: Normal", "Difficulty: Hard", "Difficulty: Insane", "Difficulty: Ask each game" };
        public static String[] saFirstPlay = { "Tutorial: Off", "Tutorial: On" };
        // audio settings: [0] title, [1] effects volume bar, [2] music volume bar; music [(int)playMusic]; shuffle [shuffle_mp3s]
        public static String[] maAudioSettings = { "Audio settings", "Effects volume", "Music volume" };
        /// <summary>
        /// Three entries, so the cast of playMusic must give 0 to 2.
        /// </summary>
        public static String[] maMusicOn = { "Music: Off", "Music: AtomHex", "Music: Playlist" };
        /// <summary>
        /// Two entries indexed by shuffle_mp3s converted to 0 or 1.
        /// </summary>
        public static String[] maSuffleSongs = { "Shuffle: Off", "Shuffle: On" };
        /// <summary>
        /// Shown when there are no playlists to list.
        /// </summary>
        public static String ksNoPlaylist = "No playlists found";
        public static String ksDpadControls = "In game: D-pad left shows the song, right skips, up/down sets the volume";
        public static String msExternalMusicPlaying = "Music from another player is playing";
        public static String ksNowPlaying = "Now playing:";
        public static String ksSkipping = "Skipping to:";
        // hall of fame: [0] title, [1] high score table
        public static String[] saAwards = { "Hall of Fame", "High scores" };
        /// <summary>
        /// Hall of Fame status texts.
        /// </summary>
        public static String ksAwardsOnlyInFullVersion = "Awards are only saved in the full game";
        public static String ksCompleted = "Completed";
        public static String ksCompletedGame = "Completed this game!";
        public static String ksNotCompleted = "Not completed";
        // personal bests: [0] title, [1] awards %, [2] player name, [3] no score in this game, [4] label of the this-game row,
        // [5] and [6] not used, [7] no score on a difficulty, [8] award level
        public static String[] ksBests = { "Personal Bests", "Awards:", "Name:", "No score this game", "This game", "", "", "No score yet", "Level:" };
        /// <summary>
        /// Const string "100", folded into each use at compile time.
        /// </summary>
        public const String ks100 = "100";
        public const String ksPassword = "AtomHex";
        public static String ks100Msg = "100% complete! Your secret code:";
        // award levels (title screen and personal bests)
        public const String ksBeginner = "Beginner";
        /// <summary>
        /// ksBeginner is const while the other levels are static fields, so only the other levels
        /// can be reassigned at run time.
        /// </summary>
        public static String ksBronze = "Bronze";
        public static String ksSilver = "Silver";
        public static String ksGold = "Gold";
        public static String ksPlatinum = "Platinum";
        public static String ksDiamond = "Diamond";
        public static String ksQuintessence = "Quintessence";
        // high score screen: only measured (FontTextWidth) to take the '^' highlight marks of msStr3 out of its width
        public static String ksHighscorePaddingLong = "^^^^^^^^^^^^^^";
        public static String ksHighscorePaddingShort = "^^";
        // power-up messages (kind 0..15 in PowerUp)
        public static String ksExtraShip = "Extra ship!";
        /// <summary>
        /// Power-up texts are const, except ksExtraShip, which is a static field.
        /// </summary>
        public const String ksFastShot = "Fast shot";
        public const String ksFastBonus = "Fast bonus!";
        public const String ksSplitShot = "Split shot";
        public const String ksSplitBonus = "Split bonus!";
        public const String ksTripleShot = "Triple shot";
        public const String ksTripleBonus = "Triple bonus!";
        public const String ksShield = "Shield!";
        public const String ksFreeze = "Freeze!";
        public const String ksRainbow = "Rainbow shots!";
        public const String ksPlasma = "Plasma bomb!";
        /// <summary>
        /// Eight multiplier texts, from 2X to 9X.
        /// </summary>
        public const String ks2X = "2X";
        public const String ks3X = "3X";
        public const String ks4X = "4X";
        public const String ks5X = "5X";
        public const String ks6X = "6X";
        public const String ks7X = "7X";
        public const String ks8X = "8X";
        public const String ks9X = "9X";
        // in-game messages
        public static String ksGotcha = "Gotcha!";
        /// <summary>
        /// In-game message texts, each a mutable static string.
        /// </summary>
        public static String ksTriCatch = "Tri-catch!";
        public static String ksSubAtomic = "SubAtomic!";
        public static String ksGridWars = "Grid Wars";
        public static String ksGluons = "Gluons";
        public static String ksMultishot = "Multishot";
        public static String ksMethuselah = "Methuselah";
        public static String ksMeter = "Meter";
        public static String ksAt = "at";
        public static String ksGameOver = "Game Over";
        public static String ksGetReady = "Get Ready";
        public static String ksUnderScore = "_";
        /// <summary>
        /// Uninitialised static Int32, so 0 until set.
        /// </summary>
        public static Int32 maxhexcolours;
        // first play (tutorial) and controller screen
        public static String ksTutorial = "Tutorial";
        /// <summary>
        /// Tutorial and controller-screen texts.
        /// </summary>
        public static String ksWeaponEnabled = "Weapon enabled!";
        public static String ksWeaponDisabled = "Weapon disabled";
        public static String ksMove = "Move";
        public static String ksFire = "Fire";
        // how-to-play picture labels
        public static String ksNaus = "Naus";
        /// <summary>
        /// Labels drawn beside the how-to-play pictures.
        /// </summary>
        public static String ksAtom = "Atom";
        public static String ksHex = "Hex";
        public static String ksShieldedHex = "Shielded Hex";
        public static String ksEnergizedHex = "Energized Hex";
        public static String ksKarkata = "Karkata";
        public static String ksWeb = "Web";
        public static String ksPos = "Pos";
        public static String ksCholox = "Cholox";
        public static String ksVespa = "Vespa";
        public static String ksGrex = "Grex";
        public static String ksDrex = "Drex";
        public static String ksXap = "Xap";
        public static String ksCrux = "Crux";
        public static String ksPax = "Pax";
        public static String ksPuncti = "Puncti";
        public static String ksPunctus = "Punctus";
        public static String ksAtomHex = "AtomHex";
        public static String ksQuark = "Quark";
        public static String ksHexHub = "Hex Hub";
        // how-to-play pages, one line per index drawn ('^' switches the highlight colour on/off in FontTextH lines)
        // page 1 (DrawPage1)
        public static String[] ksHowToPlay =
        {
            "How to play",
            "You fly the ^Naus^. Move with the ^left stick^,",
            "shoot with the ^right stick^.",
            "Atoms float around and are pulled into Hexes.",
            "Shoot a ^Shielded Hex^ to break its shield,",
            "then fly into the ^Hex^",
            "to collect it.",
            "Collect Hexes of one colour",
            "in a row to make a run.",
            "Longer runs score ^more points^.",
            "Enemies that touch you cost you a ship.",
            "You earn extra ships as your score grows.",
            "Lose every ship and it's ^game over^."
        };
        // page 2 (DrawPage2)
        public static String[] ksHowToPlay2 =
        {
            "Atoms and the Karkata",
            "^Atoms^ are pulled into",
            "nearby ^Hexes^.",
            "When two ^Atoms^ meet",
            "they form a ^Karkata^.",
            "The Karkata won't kill you, but its ^zap^",
            "^disables^ your weapon for a while.",
            "Keep moving until it works again.",
            "The Karkata spins",
            "a ^web^ between",
            "its ^joints^.",
            "Shoot a joint",
            "to ^break^ the web.",
            "Don't fly ^into^ it!"
        };
        // page 3 (DrawPage3)
        public static String[] ksHowToPlay3 =
        {
            "Energized Hexes",
            "A Hex that holds ^Atoms^ is ^energized^.",
            "It ^flashes^, then",
            "releases ^enemies^.",
            "The more ^Atoms^ it holds,",
            "the ^tougher^ the enemies.",
            "Collect it early.",
            "^One^ Atom: Pos. ^Two^: Vespa. ^Three^: Grex.",
            "Four: Xap. Five: Punctus.",
            "A Hex that gets ^six^ Atoms",
            "takes you ^Subatomic^.",
            "Keep the Atoms ^apart^ to",
            "stop them making a ^Karkata^."
        };
        // page 4 (DrawPage3b)
        public static String[] ksHowToPlay4 =
        {
            "Enemies",
            "^One^ Atom in a Hex",
            "releases ^Pos^. They drift",
            "slowly towards ^you^.",
            "^Cholox^ grow",
            "and ^divide^.",
            "Shoot them",
            "while they are ^small^.",
            "Don't let them spread.",
            "A Hex with ^two^ Atoms",
            "releases ^Vespa^.",
            "Vespa ^eat^ the Hexes",
            "you leave lying around",
            "and ^spread^ them.",
            "Collect Hexes ^quickly^."
        };
        // page 5 (DrawPage4)
        public static String[] ksHowToPlay5 =
        {
            "More enemies",
            "A Hex with ^three^ Atoms releases ^Grex^.",
            "Grex ^explode^",
            "when shot, so keep",
            "your ^distance^.",
            "^Drex^ spin in groups of ^three^.",
            "Shoot them one by one.",
            "^Four^ Atoms release an orbiter.",
            "With its arms open",
            "it is a ^Xap^ and fires",
            "^beams^. Closed, it is",
            "a ^Crux^. Stay out",
            "of its ^lines^.",
            "^Pax^ crystals ^freeze^ your ship for a moment.",
            "Shoot them before they ^reach^ you."
        };
        // page 6 (DrawPage5)
        public static String[] ksHowToPlay6 =
        {
            "The AtomHex",
            "^Five^ Atoms release a ^Punctus^.",
            "Shot, it splits into many ^Puncti^.",
            "Clear the small ones",
            "before they swarm you.",
            "A Hex that holds ^six^",
            "Atoms is an ^AtomHex^.",
            "It takes you ^Subatomic^:",
            "the other enemies ^wait^.",
            "Go Subatomic when you need a ^breather^."
        };
        // page 7 (DrawPage6)
        public static String[] ksHowToPlay7 =
        {
            "Subatomic",
            "In ^Subatomic^ mode",
            "you fly inside an ^Atom^.",
            "Three ^Quarks^ circle",
            "around its core.",
            "Shooting a ^Quark^",
            "^pushes^ it away.",
            "A Quark loses a ^petal^",
            "with every ^hit^.",
            "Strip the Quarks to",
            "escape the Atom.",
            "Escape ^fast^: the ^Hex Hub^",
            "then makes ^new Hexes^.",
            "^Gluons^ fly at your ship.",
            "Let them ^catch^ you for a",
            "^Grid Wars^ bonus: Multishot."
        };
        // page 8 (DrawPage7, beside the power-up icons; plain FontText lines)
        public static String[] ksHowToPlay8 =
        {
            "Power ups",
            "Extra ship",
            "Triple shot",
            "Freeze",
            "Split shot",
            "Shield",
            "Fast shot",
            "Rainbow shots",
            "Plasma bomb",
            "Multipliers",
            "A multiplier from 2X to 9X",
            "multiplies every point",
            "you score while it lasts.",
            "Collect a shot you already have for a bonus."
        };
        // page 9 (DrawPage8)
        public static String[] ksHowToPlay9 =
        {
            "Controls",
            "^Left stick^: move the Naus",
            "Right stick: shoot",
            "START: pause the game and open the menu",
            "B: go back in menus",
            "^Music^ in game",
            "D-pad up / down: music volume",
            "^Playlist^ music",
            "D-pad left: show the song, right: skip it",
            "^Awards^",
            "See all 100 awards in the Hall of Fame."
        };
        // page 10 (DrawPage9): [0..11]; [12] is the last line of page 9 (DrawPage8)
        public static String[] ksCredits =
        {
            "Credits",
            "^AtomHex^ for Xbox 360",
            "^Design and code^: the AtomHex team",
            "^Graphics^: the AtomHex team",
            "^Music and sound^: the AtomHex team",
            "^Made with^ XNA Game Studio",
            "^Ported to^ MonoGame",
            "^Engine^: GarveNo",
            "^Thanks to^",
            "our ^testers^ and families",
            "and ^you^ for playing.",
            "Thanks to ^everyone^ who played",
            "Thanks for playing ^AtomHex^!"
        };
        // PC edition registration error strings: filled (and cleared) by SetStrings/UnSetStrings
        public static String es_invalidmac, es_notreg, es_regpending, es_reg, es_macmismatch, es_invalidemail;
        // screen and playfield
        public const Int32 SCREENW = 1280;
        /// <summary>
        /// The playfield has the same 1280 by 720 size as the screen.
        /// </summary>
        public const Int32 SCREENH = 720;
        public const Int32 PLAYFIELDW = 1280;
        public const Int32 PLAYFIELDH = 720;
        /// <summary>
        /// Starts at cameraScale_objects (1.4f) and is a static field, so it can be changed at run
        /// time while the three source constants cannot.
        /// </summary>
        public static Single cameraScale = cameraScale_objects;
        /// <summary>
        /// Starts at 1f.
        /// </summary>
        public static Single hscale = 1f;
        // game state
        public static gameState GameState = gameState.start;
        /// <summary>
        /// Uninitialised counter, 0 at startup.
        /// </summary>
        public static Int32 gcount;
        public static Boolean dying;
        /// <summary>
        /// Starts true.
        /// </summary>
        public static Boolean firsttimetitle = true;
        public static Int32 howToPlayPage;
        public static Int32 controllerCounter = 0;
        public static Boolean guideVisibleCache;
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public static Int32 AbortGame = 0;
        /// <summary>
        /// Null until filled; errornumber starts at 0.
        /// </summary>
        public static String[] errormessages;
        public static Int32 errornumber;
        /// <summary>
        /// Null until a storage device is obtained.
        /// </summary>
        public static Microsoft.Xna.Framework.Storage.StorageDevice gmStorageDevice;
        /// <summary>
        /// Starts at 0 and reads atomHexLettersData by position, so it must stay below that array's
        /// length.
        /// </summary>
        public static Int32 atomHexLettersDataIndex = 0;
        // cheats
        public static Boolean cheat;
        /// <summary>
        /// cheat and cheatenabled start false.
        /// </summary>
        public static Boolean cheatenabled;
        /// <summary>
        /// Nine flags, all false from creation.
        /// </summary>
        public static Boolean[] cheatarray = new Boolean[9];
        // colours
        public static Int32 gcol, bcol;
        public static Single gcoldelta = 2f, bcoldelta = 3f;
        /// <summary>
        /// colr, colg and colb each have 4096 entries, so they are indexed together with the same
        /// value from 0 to 4095.
        /// </summary>
        public static Int32[] colr = new Int32[4096];
        public static Int32[] colg = new Int32[4096];
        public static Int32[] colb = new Int32[4096];
        /// <summary>
        /// 1024 integer entries, so an angle index must be reduced into 0 to 1023 before use.
        /// </summary>
        public static Int32[] cosinus = new Int32[1024];
        /// <summary>
        /// Twelve entries each for achievement colours.
        /// </summary>
        public static Int32[] AchColr = new Int32[12];
        public static Int32[] AchColg = new Int32[12];
        public static Int32[] AchColb = new Int32[12];
        /// <summary>
        /// The Color(int, int, int) constructor sets alpha to 255, so this blue is fully opaque.
        /// </summary>
        public static Microsoft.Xna.Framework.Color gcDeepBlue = new Microsoft.Xna.Framework.Color(0, 80, 255);
        /// <summary>
        /// Seven shot colour ids, numbered 0 to 6.
        /// </summary>
        public const Int32 SHOT_RED = 0;
        public const Int32 SHOT_GREEN = 1;
        public const Int32 SHOT_BLUE = 2;
        public const Int32 SHOT_YELLOW = 3;
        public const Int32 SHOT_PURPLE = 4;
        public const Int32 SHOT_CYAN = 5;
        public const Int32 SHOT_WHITE = 6;
        // messages
        public const Int32 MESSAGE_FONT_STATE = 0;
        /// <summary>
        /// Message font ids are 0, 1, 2 and 5; 3 and 4 are not named.
        /// </summary>
        public const Int32 MESSAGE_FONT_SITUATION = 1;
        public const Int32 MESSAGE_FONT_BIG = 2;
        public const Int32 MESSAGE_FONT_SHIP = 5;
        // achievements
        public static Boolean[] achvcomplete = new Boolean[NUMACHS];
        /// <summary>
        /// Same length as achvcomplete, so both are indexed by the same ACH_ id.
        /// </summary>
        public static Boolean[] achvrecent = new Boolean[NUMACHS];
        /// <summary>
        /// Entries start null until each description is set.
        /// </summary>
        public static String[] achvdesc = new String[NUMACHS];
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public static Int32 achievementset = 0;
        // scores and players
        public static player_type current_player;
        /// <summary>
        /// Int64 holds scores above Int32's limit of about 2.1 billion.
        /// </summary>
        public static Int64 hiscore;
        public static Int32 hiscoredirtyflag;
        public static String hiscorestring;
        public static String[] difficulty = { "Normal", "Hard", "Insane" };
        /// <summary>
        /// The score tables are [100 entries, 3 difficulties]; gemsrun adds a third dimension of 6.
        /// </summary>
        public static String[,] clocktime = new String[100, 3];
        public static Int32[,] gemstot = new Int32[100, 3];
        public static Int32[,,] gemsrun = new Int32[100, 3, 6];
        /// <summary>
        /// A bank created at type initialisation with size 600, so it exists before any method
        /// runs.
        /// </summary>
        public static TBank inbuff = Bank.Create(600);
        /// <summary>
        /// Const version text, "1.0", the same as localversion below.
        /// </summary>
        public const String gameVersion = "1.0";
        // settings and controls
        public static Int32 controltype;
        /// <summary>
        /// Five control-method slots.
        /// </summary>
        public static String[] control_method = new String[5];
        public static Boolean autofire;
        public static Int32 h_config, j_config;
        public static Int32 j_pad_1, j_pad_2, j_pad_3, j_pad_4, j_pad_option;
        public static Microsoft.Xna.Framework.Input.Keys k_fire_left, k_fire_down;
        /// <summary>
        /// Four bbjoypad slots, indexed 0 to 3.
        /// </summary>
        public static bbjoypad[] j = new bbjoypad[4];
        /// <summary>
        /// Sixteen label slots.
        /// </summary>
        public static String[] joy_label = new String[16];
        public static Single jdmx, jdmy, jdfx, jdfy;
        /// <summary>
        /// Starts at 0.6f.
        /// </summary>
        public static Single game_music_vol = 0.6f;
        /// <summary>
        /// Sizes stringinput, so text input is limited to 20 chars.
        /// </summary>
        public const Int32 MAXSTRINPUT = 20;
        // player
        public const Single MAXPLAYERSPEED = 10f;
        /// <summary>
        /// Uninitialised player counters, all 0 at startup.
        /// </summary>
        public static Int32 freeze_speed;
        public static Int32 bombtime;
        public static Int32 extralife;
        public static Int32 gwbonus;
        public static Int32 NOSHOOTBONUSTIME;
        // particles
        public const Int32 MAXPARTICLES = 2000;
        // enemies
        public static LinkedList<enemy_atom> enemy_atom_list = new LinkedList<enemy_atom>();
        /// <summary>
        /// Each enemy list is created at type initialisation, so none is null at startup. Removing
        /// from a LinkedList inside a foreach over it throws InvalidOperationException, so removal
        /// during a pass must go through LinkedListNode links.
        /// </summary>
        public static LinkedList<enemy_atomic_force> enemy_atomic_force_list = new LinkedList<enemy_atomic_force>();
        public static LinkedList<enemy_barriermaker> enemy_barriermaker_list = new LinkedList<enemy_barriermaker>();
        public static LinkedList<enemy_bigatom> enemy_bigatom_list = new LinkedList<enemy_bigatom>();
        public static LinkedList<enemy_chaser> enemy_chaser_list = new LinkedList<enemy_chaser>();
        public static LinkedList<enemy_debris> enemy_debris_list = new LinkedList<enemy_debris>();
        public static LinkedList<enemy_divider> enemy_divider_list = new LinkedList<enemy_divider>();
        public static LinkedList<enemy_exploder> enemy_exploder_list = new LinkedList<enemy_exploder>();
        public static LinkedList<enemy_freeze> enemy_freeze_list = new LinkedList<enemy_freeze>();
        public static LinkedList<enemy_hex> enemy_hex_list = new LinkedList<enemy_hex>();
        public static LinkedList<enemy_orbiter> enemy_orbiter_list = new LinkedList<enemy_orbiter>();
        public static LinkedList<enemy_pod> enemy_pod_list = new LinkedList<enemy_pod>();
        public static LinkedList<enemy_quark> enemy_quark_list = new LinkedList<enemy_quark>();
        public static LinkedList<enemy_spinaker> enemy_spinaker_list = new LinkedList<enemy_spinaker>();
        /// <summary>
        /// Gems are kept in the same kind of list as the enemies.
        /// </summary>
        public static LinkedList<gem> gem_list = new LinkedList<gem>();
        /// <summary>
        /// Starts false.
        /// </summary>
        public static Boolean colorchangehex = false;
        /// <summary>
        /// Const Single timing of 60f.
        /// </summary>
        public const Single ENEMYMEGAFREEZE_TIMING_PERFADE = 60f;
        public const Int32 FREEZE_CRYSTAL_DURATION = 120;
        public const Int32 DIVIDER_GROWTH_RATE = 30;
        public const Int32 MAXLEDISTANCE = 48;
        /// <summary>
        /// CHASER_FREEZE_TIME is 120 and CHASER_RETREAT_TIME is 90; CHASER_WEB_TIME and
        /// SPINAKER_SPLIT_TIME below are non-const fields starting at 0.
        /// </summary>
        public const Int32 CHASER_FREEZE_TIME = 120;
        public const Int32 CHASER_RETREAT_TIME = 90;
        public static Int32 CHASER_WEB_TIME;
        public static Int32 SPINAKER_SPLIT_TIME;
        // hex release timings (set per difficulty in SetSpeeds)
        public static Int32 POD_RELEASETIME, BM_RELEASETIME, EXPLODER_RELEASETIME, ORBITER_RELEASETIME, SPINAKER_RELEASETIME;
        /// <summary>
        /// The release counters rise from 30 (pod) to 130 (spinaker), while the RELEASETIME fields
        /// above stay 0 until SetSpeeds assigns them.
        /// </summary>
        public const Int32 POD_RELEASECOUNTER = 30;
        public const Int32 BM_RELEASECOUNTER = 60;
        public const Int32 EXPLODER_RELEASECOUNTER = 80;
        public const Int32 ORBITER_RELEASECOUNTER = 90;
        public const Int32 SPINAKER_RELEASECOUNTER = 130;
        // keyboard / mouse config (SetDefaults)
        public static Keys k_move_left, k_move_right, k_move_up, k_move_down;
        public static Keys k_fire_right, k_fire_up, k_fire_stop;
        public static Single m_sensitivity;
        /// <summary>
        /// Mouse values start at 0.
        /// </summary>
        public static Int32 m_fire, m_fire2, m_fire3;
        /// <summary>
        /// 300 string slots, all null at creation.
        /// </summary>
        public static String[] keystring = new String[300];
        // config / settings
        public static String lastplayername = "";
        /// <summary>
        /// Both start as empty strings, not null.
        /// </summary>
        public static String musicplaylist = "";
        /// <summary>
        /// Starts at musicSelection.Internal.
        /// </summary>
        public static musicSelection playMusic = musicSelection.Internal;
        public static Int32 playListIndex = 0;
        public static Int32 playListCount = 0;
        public static Boolean overRideMusic = false;
        /// <summary>
        /// mbStartMusic, mbFirstPlay and mbRumbleEnabled start true, while mbAskForDifficulty
        /// starts false.
        /// </summary>
        public static Boolean mbStartMusic = true;
        public static Boolean mbFirstPlay = true;
        public static Boolean mbAskForDifficulty;
        public static Boolean mbRumbleEnabled = true;
        /// <summary>
        /// Const "1.0", the same text as gameVersion.
        /// </summary>
        public const String localversion = "1.0";
        // playfield sizes (pairs w,h; entry 0 is the user's size)
        public static Int32 playsize = 0;
        /// <summary>
        /// playsizew and playsizeh start at 0.
        /// </summary>
        public static Int32 playsizew, playsizeh;
        /// <summary>
        /// Pairs are stored flat: pair i sits at [2i] and [2i + 1], so pair 0 is 1280 by 720 and
        /// the array holds exactly one pair.
        /// </summary>
        public static Int32[] playfieldsizes = { PLAYFIELDW, PLAYFIELDH };
        /// <summary>
        /// Starts at 0 even though playfieldsizes holds one pair.
        /// </summary>
        public static Int32 numplayfieldsizes = 0;
        // particles and trails (part, trail)
        public static LinkedList<part> part_list = new LinkedList<part>();
        /// <summary>
        /// particlelife starts at 50 and particledecay at 0.95f.
        /// </summary>
        public static Int32 particlelife = 50;
        public static Single particledecay = 0.95f;
        /// <summary>
        /// MAXTRAILS slots created at type initialisation.
        /// </summary>
        public static trail[] trailarray = new trail[MAXTRAILS];
        // music file extensions a playlist folder takes
        public static String filefilter = ".mp3.wma.ogg.wav";
        // menu / front-end state flags
        public static logoState LogoState = logoState.escapistHoldStart;
        /// <summary>
        /// Menu selection and timer fields all start at 0.
        /// </summary>
        public static Int32 oldsel = 0;
        public static Int32 miParentMenuSel = 0;
        public static Int32 miInputTimer = 0;
        public static Int32 memSelectCount = 0;
        public static Int32 miPlayerSigningInIndex = 0;
        /// <summary>
        /// Menu flags start false.
        /// </summary>
        public static Boolean mbInSubMenu = false;
        public static Boolean mbInputScrolling = false;
        public static Boolean mbConfirmQuit = false;
        public static Boolean mbQuit = false;
        public static Boolean mbQuitRequest = false;
        public static Boolean mbPaused = false;
        public static Boolean mbPausedLastFrame = false;
        public static Boolean mbPlayingGame = false;
        public static Boolean mbShowAchievements = false;
        public static Boolean mbShowingPurchase = false;
        public static Boolean playgame = false;
        // profile / storage
        public static Boolean mbGameDataLoaded = false;
        /// <summary>
        /// Profile and storage flags start false.
        /// </summary>
        public static Boolean mbProfileRetrieved = false;
        public static Boolean mbRetrievingProfile = false;
        public static Boolean mbSafeToShowStorage = false;
        public static Boolean mbSplashScreenReached = false;
        public static Boolean mbStorageShown = false;
        // tutorial
        public static Int32 miFirstPlayStage = 0;
        /// <summary>
        /// Tutorial counters start at 0 and the tutorial flags start false.
        /// </summary>
        public static Int32 miShootDelayCount = 0;
        public static Int32 miMoveBackWarnings = 0;
        public static Boolean mbTutorialCounterActive = false;
        public static Boolean mbRedShotsMessageDone = false;
        // game state / counters
        public static Single mfGlobalSpeedMultiplier = 1.0f;
        /// <summary>
        /// Starts at 0 and is a Single.
        /// </summary>
        public static Single megafreeze = 0;
        public static Int32 killCount = 0;
        public static Int32 numplayers;
        public static Int32 numshots;
        /// <summary>
        /// player_shield, nodeathcount and notshooting start at 0; nokillme starts false.
        /// </summary>
        public static Int32 player_shield = 0;
        public static Boolean nokillme = false;
        public static Boolean nodeath;
        public static Int32 nodeathcount = 0;
        public static Int32 notshooting = 0;
        public static Int32 notshootbonus = 0;
        public static Int32 oldgcount = 0;
        public static Int32 oldshocked = 0;
        public static Int32 pattern_next;
        public static Int32 laststartingdifficulty = 0;
        /// <summary>
        /// 4096 entries, the same length as colr.
        /// </summary>
        public static Int32[] mrgb = new Int32[4096];
        // high-score table (hiscores.dat: 100 records x 3 difficulties) and file buffer
        public static Int64 lowesthiscore;
        /// <summary>
        /// Names share the [100, 3] shape of the other score tables.
        /// </summary>
        public static String[,] names = new String[100, 3];
        public static Int32[,] playtimes_int = new Int32[100, 3];
        /// <summary>
        /// Output bank of size 600, the same size as inbuff.
        /// </summary>
        public static TBank outbuff = Bank.Create(600);
        // object lists
        public static LinkedList<laser> laser_list = new LinkedList<laser>();
        /// <summary>
        /// Object lists created at type initialisation, non-null at startup.
        /// </summary>
        public static LinkedList<le> le_list = new LinkedList<le>();
        public static LinkedList<lebond> lebond_list = new LinkedList<lebond>();
        public static LinkedList<lightning> lightning_list = new LinkedList<lightning>();
        public static LinkedList<multiplier> multiplier_list = new LinkedList<multiplier>();
        public static LinkedList<Message_type> message_type_list = new LinkedList<Message_type>();
        public static LinkedList<playlist_type> playlist_type_list = new LinkedList<playlist_type>();
        // player position, direction and movement
        public static Single px, py;
        /// <summary>
        /// px and py are Single while pr is Int32.
        /// </summary>
        public static Int32 pr;
        /// <summary>
        /// Vector2 is a struct, so these fields start at (0, 0).
        /// </summary>
        public static Vector2 velocity;
        public static Vector2 virtualCamera;
        // player state during a game (reset in ResetGame)
        public static Int64 pscore;
        /// <summary>
        /// Player game-state fields start at 0 or false.
        /// </summary>
        public static Boolean subatomic;
        public static Int32 subatomiccount;
        public static Int32 shocked;
        public static Int32 shooterfrozen;
        public static Int32 shottimer;
        public static Int32 shotspeed;
        public static Int32 shot_back, shot_side;
        public static Boolean shot_split;
        public static Int32 rainbowshots;
        public static Int32 upgradetime;
        public static Int32 releasecounter;
        public static Int32 spawncnt, spawninc;
        public static Int32 survivalinc;
        public static Int32 survival_bonus;
        public static Int32 tranquilcount;
        public static Int32 screenflash, screenflashcol;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public static String timer;
        public static Boolean valid;
        public static Boolean showdebug;
        /// <summary>
        /// 300, ten times POD_RELEASECOUNTER (30).
        /// </summary>
        public const Int32 POD_RELEASECOUNTER_Tutorial = 300;
        // enemy speeds (set in SetSpeeds)
        public static Single speed_enemy_freeze, speed_enemy_spinaker, speed_enemy_exploder, speed_enemy_orbiter;
        public static Single speed_enemy_atom, speed_enemy_hex, speed_enemy_barriermaker, speed_enemy_quark;
        public static Single speed_enemy_chaser, speed_enemy_divider, speed_enemy_debris;
        public static Single speed_le, speed_pod;
        public static Single speed_enemy_atomic_force, speed_enemy_bigatom;
        // object lists
        public static LinkedList<powerup> pu_list = new LinkedList<powerup>();
        public static LinkedList<shot> shot_list = new LinkedList<shot>();
        public static LinkedList<trail> trail_list = new LinkedList<trail>();
        public static LinkedList<score> score_list = new LinkedList<score>();
        // score display
        public static Int32 scoredirtyflag;
        public static String scorestring;
        // high score table of class score: [entry 0..99, difficulty 0..2]
        public static Int64[,] scores_long = new Int64[100, 3];
        public static String[,] scores_string = new String[100, 3];
        public static String[,] playtimes_string = new String[100, 3];
        public static String[,] scoresetting = new String[100, 3];
        // colour cycling (CycleColours) and title colours
        public static Int32 rcol = 128;
        public static Single rcoldelta = 3.0f;
        /// <summary>
        /// Ten entries each for title colours.
        /// </summary>
        public static Int32[] titleColr = new Int32[10];
        public static Int32[] titleColg = new Int32[10];
        public static Int32[] titleColb = new Int32[10];
        // plasma background
        public static Int32[] sinus = new Int32[1024];
        /// <summary>
        /// 32 by 32 Single grids, one per colour channel, all starting at 0f.
        /// </summary>
        public static Single[,] rgb_r = new Single[32, 32];
        public static Single[,] rgb_g = new Single[32, 32];
        public static Single[,] rgb_b = new Single[32, 32];
        // menus and front end
        public static Int32 sel = 0;
        public static Int32 pressYCount = 0;
        /// <summary>
        /// Starts false.
        /// </summary>
        public static Boolean waitForPlayerSignIn = false;
        public static Int32 windoffset = 0;
        // settings (SetDefaults, SaveConfig, LoadConfig)
        public static Single sfxvol = 1.0f;
        public static Int32 startingdifficulty = 0;
        public static Boolean shuffle_mp3s = false;
        public static Boolean resetAllData = false;
        /// <summary>
        /// The constructor reads this value, and static initialisers run before it, so it is false
        /// there unless something sets it before construction.
        /// </summary>
        public static Boolean runInTrial = false;
        // PC edition leftovers (written, hardly read)
        public static Boolean windowed;
        /// <summary>
        /// Uninitialised, so 0.
        /// </summary>
        public static Int32 screensize;
        public static Int32 screensizew, screensizeh;
        /// <summary>
        /// Twenty chars, sized by MAXSTRINPUT.
        /// </summary>
        public static Char[] stringinput = new Char[MAXSTRINPUT];
        /// <summary>
        /// Four strings, all null.
        /// </summary>
        public static String trial_licence_end_installed, trial_licence_registry, trial_key_name, trial_file_name;
        // MD5 of the code shown at 100% (CreateShortMD5)
        public static MD5.MD5 md = new MD5.MD5();
        #endregion variable declarations
        #region overloaded constructor
        /// <summary>
        /// Runs after all static initialisers above, so every list, array and bank already exists
        /// when the body starts.
        /// </summary>
        public Atomhex()
            : base()
        {
            // The BraroVia instance is created, initialised with this game, "Content" and true,
            // and not stored in any field.
            new BraroVia().InitBraroVia(this, "Content", true);

            // XNA gamer services, including Guide and the SignedIn event, need this component
            // registered; Guide calls made before it initialises throw
            // GamerServicesNotAvailableException.
            this.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            // Copies runInTrial into the Guide's trial simulation; with the static default false,
            // the game starts in full mode unless the flag is set before construction.
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = runInTrial;
            // SignedIn is a static event, so each Atomhex constructed adds another handler, and
            // each handler stays subscribed for the life of the process.
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(GamerSignedIn);
        }
        #endregion overloaded constructor
    }
}
