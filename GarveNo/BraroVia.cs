using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Collections;
using System.Text;
using System.Linq;
using Microsoft.Xna.Framework.Content;

namespace GarveNo
{
    /// <summary>
    /// A value paired with the time it applies at.
    /// </summary>
    public struct KeyFrame
    {
        public float value;
        public TimeSpan time;

        public KeyFrame(float value, TimeSpan time)
        {
            this.value = value;
            this.time = time;
        }
    }
    /// <summary>
    /// Blitz-style core commands: start-up, random numbers, trigonometry in degrees, fonts, directories,
    /// file streams, string functions, time and a debug log.
    /// </summary>
    /// Notes:
    ///      - As this is essentially a code port, not everything will necessarily act identical.
    ///      - Z axis is treated as facing the user by default.
    ///      - Graphic mode constants will likely cease to function.
    ///      - Coordinate values are not flipped.
    ///      - Colors can be fuzzy.
    ///      - Z test will likely not work as intended.
    ///      - Graphics functions will differ in that you must start, and end your scene.
    ///      - Left hand coordinates not currently implemented.
    public class BraroVia
    {
        /// <summary>
        /// Amount of millisecond based off 1 second.
        /// </summary>
        const int kiSecondsInMilliseconds = 1000;
        /// <summary>
        /// Amount of millisecond based off 1 minute.
        /// </summary>
        const int kiMinutesInMilliseconds = 60000;
        /// <summary>
        /// Amount of millisecond based off 1 hour
        /// </summary>
        const int kiHoursInMilliseconds = 3600000;
        /// <summary>
        /// Enumeration of numerical values that represent entity classes.
        /// </summary>
        internal enum entityClasses
        {
            Pivot,
            Light,
            Camera,
            Mirror,
            Listener,
            Sprite,
            Terrain,
            Plane,
            Mesh,
            MD2,
            BSP,
        }

        internal static bool gbLefthandedCoords = false;                               // whether to force left-handed coordinates.         
        /// <summary>
        /// 180 when left-handed coordinates were requested at start-up, otherwise 0.
        /// </summary>
        internal static float gfRotateModifier = 0;
        public static Game gmGame = null;                                           // Monogame game instance
        static private GameTime gmGameTime = new GameTime();                        // A time handler used by delay().
        internal static ContentManager gmContent = null;                            // Monogame content manager.
        private static Random gmRandom = new Random();                              // Random number instance.
        internal static string gsContentPathExtension = "";                         // Directory identifier used for loading from a sub directory.
        

        /// <summary>
        /// Starts null, so the measuring methods need SetFont to have been called first.
        /// </summary>
        internal static SpriteFont gmFont = null;                                   // Current font in use.
        static ArrayList maFontList = new ArrayList();                              // List of loaded fonts.
        /// <summary>
        /// Indices popped by assignFontID before it grows the font list.
        /// </summary>
        static Stack freeFonts = new Stack();                                       // List of unused indices in the font list.

        /// <summary>
        /// Reported by RndSeed. SeedRnd sets it together with the generator.
        /// </summary>
        static int gmRandomSeed = 0;                                                // Random value that can be retrieved and used for future random number generation.
        static Vector3 TFormed = new Vector3(0, 0, 0);

        private static string gsCurrentDir;                                         // Current path
        private static StringBuilder stringBuilder = new StringBuilder();           // Used for converting between strings and character values.

        public static ArrayList DebugLogMessages = new ArrayList();

        //-----------------------------GarveNo Graphics-----------------------------//

        /// <summary>
        /// Initialises this BraroVia instance. Must be done before any method should be called.
        /// </summary>
        /// <param name="thisGame">The game instance being initialised. This is required for other methods that create graphical compnents.</param>
        public void InitBraroVia(Game thisGame, string contentFolder)
        {
            InitBraroVia(thisGame, contentFolder, false);
        }

        /// <summary>
        /// Must run before any other member. It sets the game, the content manager and the current
        /// directory, which the rest of the class reads without null checks.
        /// </summary>
        public void InitBraroVia(Game thisGame, string contentFolder, bool lefthandedCoords)
        {
            gmGame = thisGame;
            Graphics.Init(thisGame);
            // A content manager of its own, rooted at contentFolder. ChangeContentDir and
            // CurrentContentDir build on its RootDirectory.
            gmContent = new ContentManager(gmGame.Services, contentFolder);
            gbLefthandedCoords = lefthandedCoords;

            if (gbLefthandedCoords)
                gfRotateModifier = 180;
            // Variable time step: the game updates once per frame at whatever rate frames arrive,
            // rather than at a fixed interval.
            gmGame.IsFixedTimeStep = false;

            Joy.Init();
            // Starting point for relative paths given to ChangeDir.
            gsCurrentDir = StorageContainer.TitleLocation;

            // getTempPath returns an empty string, so this deletes DebugLog.txt from the process's
            // working directory.
            debugLogDelete();

            // Get a random value for an initial seed.
            gmRandomSeed = (int)Rnd(0.0f, int.MaxValue);           
        }       

        /// <summary>
        /// Set the title of the application.
        /// </summary>
        /// <param name="title">Title of the application to be displayed.</param>
        public static void AppTitle(string title)
        {
            gmGame.Window.Title = title;
        }

        /// <summary>
        /// Get the current time expressed as milliseconds.
        /// </summary>
        /// <returns>Milliseconds</returns>
        public static int MilliSecs()
        {
            // Milliseconds since local midnight, read from the wall clock. For example,
            // 01:02:03.004 gives 4 + 3,000 + 120,000 + 3,600,000 = 3,723,004. The count falls back
            // to 0 at midnight and jumps when the clock is changed, so differences taken across
            // midnight come out negative. The largest value, 86,399,999, fits in an int.
            int iMilliseconds;

            System.DateTime now = System.DateTime.Now;
            iMilliseconds = now.Millisecond;
            iMilliseconds += now.Second * kiSecondsInMilliseconds;
            iMilliseconds += now.Minute * kiMinutesInMilliseconds;
            iMilliseconds += now.Hour * kiHoursInMilliseconds;

            return iMilliseconds;
        }

        /// <summary>
        /// Delay the game by a specified amount of time. Not available.
        /// </summary>
        /// <param name="milliseconds"></param>
        public static void Delay(int milliseconds)
        {            
        }

        /// <summary>
        /// Load a font from file.
        /// </summary>
        /// <param name="file">Path to font data relative to root content directory.</param>
        /// <returns>Font identifier.</returns>
        public static int LoadFont(string file)
        {
            // Ids start at 1; 0 never names a font.
            font lmFont = new font(file);
            assignFontID(lmFont);
            return lmFont.index;
        }

        /// <summary>
        /// Set the current font to be used for rendering.
        /// </summary>
        /// <param name="piFont">Font identifier.</param>
        public static void SetFont(int piFont)
        {
            // An id with no font makes getFontFromIndex return null, and reading mfont then throws
            // NullReferenceException.
            font lmFont = getFontFromIndex(piFont);
            gmFont = lmFont.mfont;
        }

        /// <summary>
        /// Get the width of an example character.
        /// </summary>
        /// <returns>Character width</returns>
        public static int FontWidth()
        {
            // The width of "W" stands in for a character width, so with proportional fonts
            // narrower letters take less space. The fraction is truncated.
            return (int)gmFont.MeasureString("W").X;
        }

        /// <summary>
        /// Get the height of the current font.
        /// </summary>
        /// <returns>Font height</returns>
        public static int FontHeight()
        {
            // Line spacing rather than glyph height, so it includes the font's gap between lines.
            return gmFont.LineSpacing;
        }

        /// <summary>
        /// Get the height of a string using the current font.
        /// </summary>
        /// <param name="text"></param>
        /// <returns>Line height</returns>
        public static int StringHeight(string text)
        {
            return (int)gmFont.MeasureString(text).Y;
        }

        /// <summary>
        /// Get the width of a string using the current font.
        /// </summary>
        /// <param name="text">Text to measure</param>
        /// <returns>Line width</returns>
        public static int StringWidth(ref string text)
        {
            return (int)gmFont.MeasureString(text).X;
        }

        /// <summary>
        /// Get the width of a string using the current font.
        /// </summary>
        /// <param name="text">Text to measure</param>
        /// <returns>Line width</returns>
        public static int StringWidth(string text)
        {
            return (int)gmFont.MeasureString(text).X;
        }

        /// <summary>
        /// Wait for a keyboard key to be pressed. Not available.
        /// </summary>
        /// <returns>Always 0.</returns>
        public int WaitKey()
        {
            return 0;
        }

        /// <summary>
        /// Sets the seed for future random number generation.
        /// </summary>
        /// <param name="seed">Seed value.</param>
        public static void SeedRnd(int seed)
        {
            // The same seed gives the same sequence from Rnd and Rand afterwards.
            gmRandomSeed = seed;
            gmRandom = new Random(gmRandomSeed);
        }

        /// <summary>
        /// Gets the current random number seed.
        /// </summary>
        /// <returns>Seed value.</returns>
        public static int RndSeed()
        {
            return gmRandomSeed;
        }

        /// <summary>
        /// Get a random value from zero to another specified value.
        /// </summary>
        /// <param name="max">Maximum value the function is allowed to return.</param>
        /// <returns>Random number</returns>
        public static float Rnd(float max)
        {
            return BraroVia.Rnd(0.0f, max);
        }

        /// <summary>
        /// Get a random value from one value to another.
        /// </summary>
        /// <param name="min">Minimum value.</param>
        /// <param name="max">Maximum value.</param>
        /// <returns>Random number</returns>
        public static float Rnd(float min, float max)
        {
            // NextDouble lies in [0, 1), so the result lies in [min, max); with max below min the
            // range runs downward. Rnd(2, 5) returns values from 2 up to just under 5, although
            // float rounding can reach 5.
            float range = max - min;
            float value = (float)gmRandom.NextDouble();
            return min + (value * range);
        }

        /// <summary>
        /// Get a random value as an integer from 1 to a specified value.
        /// </summary>
        /// <param name="high_value">Maximum value</param>
        /// <returns>Random number</returns>
        public static int Rand(int high_value)
        {
            return BraroVia.Rand(1, high_value);
        }

        /// <summary>
        /// Get a random value as an integer from a specified low value and high value 
        /// </summary>
        /// <param name="low_value">Minimum value</param>
        /// <param name="high_value">Maximum value</param>
        /// <returns>Random number</returns>
        public static int Rand(int low_value, int high_value)
        {
            // The upper bound is raised by one so that truncation can land on high_value: Rand(1,
            // 6) draws from [1, 7) and yields 1 to 6. The cast truncates toward zero.
            return (int)BraroVia.Rnd(low_value, high_value + 1);
        }

        /// <summary>
        /// Get the sine for a specified angle. Angle is expressed in degrees.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <returns>Sine value.</returns>
        public static float Sin(float angle)
        {
            // Degrees are converted to radians before the library call, so 90 becomes pi / 2.
            angle *= (float)(Math.PI / 180.0f);
            return (float)Math.Sin(angle);
        }

        /// <summary>
        /// Get the cosine for a specified angle. Angle is expressed in degrees.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <returns>Cosine value.</returns>
        public static float Cos(float angle)
        {
            angle *= (float)(Math.PI / 180.0f);
            return (float)Math.Cos(angle);
        }

        /// <summary>
        /// Convert a cosine value into an angle.
        /// </summary>
        /// <param name="c">Cosine value</param>
        /// <returns>Angle expressed in degrees</returns>
        public static float ACos(float c)
        {
            // Library results are in radians and converted back to degrees. ACos and ASin give NaN
            // for input outside -1 to 1.
            return MathHelper.ToDegrees((float)Math.Acos(c));
        }

        /// <summary>
        /// Convert a sine value into an angle.
        /// </summary>
        /// <param name="s">Sine value</param>
        /// <returns>Angle expressed in degrees</returns>
        public static float ASin(float s)
        {
            return MathHelper.ToDegrees((float)Math.Asin(s));
        }

        /// <summary>
        /// Convert a tangent value into an angle.
        /// </summary>
        /// <param name="t">Tangent value</param>
        /// <returns>Angle expressed in degrees</returns>
        public static float ATan(float t)
        {
            return MathHelper.ToDegrees((float)Math.Atan(t));
        }

        /// <summary>
        /// Calculate the arctangent of a specified value and angle.
        /// </summary>
        /// <param name="y">Y offset</param>
        /// <param name="x">X offset</param>
        /// <returns>Angle in degrees.</returns>
        public static float ATan2(float y, float x)
        {
            return MathHelper.ToDegrees((float)Math.Atan2(y, x));
        }

        /// <summary>
        /// Convert a quaternion to an euler angle.
        /// </summary>
        /// <param name="rotation">The quaternion to be converted.</param>
        /// <returns>Euler angle.</returns>
        public static Vector3 QuaternionToEuler(Quaternion rotation)
        {
            // The quaternion's X and Y are read into swapped slots, and the computed angles are
            // swapped again on output. So X of the result comes from the Asin term and Y from the
            // first Atan2. The identity quaternion gives (0, 0, 0).
            float q0 = rotation.W;
            float q1 = rotation.Y;
            float q2 = rotation.X;
            float q3 = rotation.Z;
            Vector3 angles = new Vector3();

            angles.X = (float)Math.Atan2(2 * ((q0 * q1) + (q2 * q3)), 1 - 2 * (Math.Pow(q1, 2) + Math.Pow(q2, 2)));
            // When rounding pushes the argument past 1 in magnitude, Asin returns NaN.
            angles.Y = (float)Math.Asin(2 * ((q0 * q2) - (q3 * q1)));
            angles.Z = (float)Math.Atan2(2 * ((q0 * q3) + (q1 * q2)), 1 - 2 * (Math.Pow(q2, 2) + Math.Pow(q3, 2)));

            return new Vector3()
            {
                Y = MathHelper.ToDegrees(angles.X),
                X = MathHelper.ToDegrees(angles.Y),
                Z = MathHelper.ToDegrees(angles.Z)
            };
        }

        /// <summary>
        /// Remap a value from one scale to another.
        /// </summary>
        /// <param name="x">Value to be remapped.</param>
        /// <param name="a">Minimum value of the first scale.</param>
        /// <param name="b">Maximum value of the first scale.</param>
        /// <param name="c">Minimum value of the second scale.</param>
        /// <param name="d">Maximum value of the second scale.</param>
        /// <returns>Remapped value.</returns>
        public static float MathRemap(float x, float a, float b, float c, float d)
        {
            float lfResult;
            // Works on the magnitude and puts the sign back at the end, with zero counted as
            // positive. a must differ from b.
            int lsign = Math.Sign(x);

            if (lsign == 0) lsign = 1;
            x = Math.Abs(x);

            // Magnitudes above b clamp to d, and those below a to c. For MathRemap(-5, 0, 10, 0,
            // 100), the magnitude is 5, the ratio 0.5 and the result 50, which becomes -50 once
            // the sign is restored.
            if (x > b)
            {
                lfResult = d;
            }
            else
            {
                if (x < a) x = a;
                float lr = (x - a) / (b - a);
                lfResult = c + (d - c - (c - c)) * lr;
            }

            return lfResult * lsign;
        }

        /// <summary>
        /// Interpolates using the cosine function.
        /// </summary>
        /// <param name="Y1">Initial value.</param>
        /// <param name="Y2">Final value.</param>
        /// <param name="MU">Interpolate factor (-2 is 1 - -1)</param>
        /// <returns>Value based on interpolation.</returns>
        public static float Interpolate_Cosine(float Y1, float Y2, float MU)
        {
            float mu3;
            // MU of 0 gives Y1, 1 gives Y2, and 0.5 the midpoint, since cos 90 is 0. The curve
            // eases in and out instead of moving at a constant rate.
            mu3 = (1 - Cos(MU * 180)) / 2;
            return (Y1 * (1 - mu3) + Y2 * mu3);
        }

        /// <summary>
        /// End the game
        /// </summary>
        public void End()
        {
            gmGame.Exit();
        }

        //-----------------------------GarveNo Graphics-----------------------------//

        /// <summary>
        /// Manages the free indices in the font list. Assigns a free index to this specified font.
        /// </summary>
        /// <param name="font"></param>
        private static void assignFontID(font font)
        {
            // Ids are 1-based. After Add, the id is the new count, one more than the list
            // position, and getFontFromIndex takes that one back off. The first font gets id 1.
            int fontIndex;
            if (freeFonts.Count > 0)
            {
                fontIndex = (int)freeFonts.Pop();
                maFontList[fontIndex] = font;
            }
            else
            {
                maFontList.Add(font);
                fontIndex = maFontList.Count;
            }
            font.index = fontIndex;
        }

        /// <summary>
        /// Retrieves a font based on its index.
        /// </summary>
        /// <param name="index">Index of the font to be retireved from the font list.</param>
        /// <returns>The specified single font.</returns>
        private static font getFontFromIndex(int index)
        {
            font lmFont = null;
            // Out-of-range ids, including 0 and negatives, give null instead of throwing.
            if (index > 0 && index <= maFontList.Count)
            {
                lmFont = (font)maFontList[index - 1];
            }
            return lmFont;
        }

        /// <summary>
        /// Remove the file extension from the end of a string.
        /// Usually used when loading an asset.
        /// </summary>
        /// <param name="txt">Text to manipulate.</param>
        /// <returns>Text with file extension removed.</returns>
        internal static string removeFileExtension(string txt)
        {
            // Everything from the last '.' to the end is removed, wherever that dot is.
            // "music.intro.wav" becomes "music.intro", and a name with no dot is returned
            // unchanged.
            int pos = txt.LastIndexOf(".");
            if (pos != -1)
            {
                int posEnd = txt.Length;
                posEnd -= pos;
                txt = txt.Remove(pos, posEnd);
            }
            return txt;
        }

        //-----------------------------GarveNo File System-----------------------------//

        /// <summary>
        /// Set the current directory
        /// </summary>
        /// <param name="path">Directory to be made active</param>
        /// <returns>Boolean value whether the directory succeeded in being set</returns>
        public static bool ChangeDir(string path)
        {
            bool result = true;

            // Forward slashes become backslashes, so "../" prefixes are handled the same as
            // "..\\".
            path = path.Replace("/", "\\");

            string newPath;
            if (Path.IsPathRooted(path)) // This is why this function doesn't function like the Blitz function
            {
                newPath = path;
            }
            else
            {
                newPath = gsCurrentDir;
                // Each leading "..\\" climbs one level before the rest is appended. From
                // "C:\\Game\\Data\\", "../Save" gives "C:\\Game\\Save". The comparison is ordinal,
                // so it does not depend on culture.
                while (path.StartsWith("..\\", StringComparison.Ordinal))
                {
                    newPath = parentFolder(newPath);
                    path = path.Substring(3);
                }

                newPath = Path.Combine(newPath, path);
            }

            // A missing directory leaves both the stored and the process directory unchanged, and
            // the method returns false.
            if (Directory.Exists(newPath))
            {
                gsCurrentDir = newPath;
                // Also moves the process working directory, which relative paths in the file
                // functions resolve against.
                Directory.SetCurrentDirectory(newPath);
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Get the current directory
        /// </summary>
        /// <returns>Return a string value that contains the current directory</returns>
        public static string CurrentDir()
        {
            return gsCurrentDir;
        }

        /// <summary>
        /// Change the content directory used for loading. 
        /// </summary>
        /// <param name="path">The new content directory path</param>
        /// <returns>Whether the change was successful</returns>
        public static bool ChangeContentDir(string path)
        {
            // Works on the path below the content root, not on the current directory. A lone
            // "..\\" returns straight to the content root at any depth, while "..\\" followed by a
            // name climbs one level per prefix.
            bool result = true;

            // Convert Unix directory characters to Windows directory characters.
            path = path.Replace("/", "\\");
            // Copy the string, because we may need to jump through a few hoops to maket his work identically to the original.
            string contentPath = gsContentPathExtension;
            // Check if we are at a root directory.
            if (Path.IsPathRooted(path))
                contentPath = path;
            else if (path != "..\\")
            {   // Check if we are referring to a parent directory.
                // From "levels\\one", "..\\two" gives "levels\\two". Climbing past the top leaves
                // an empty base.
                while (path.StartsWith("..\\", StringComparison.Ordinal))
                {   // We are referring to a parent folder.
                    contentPath = parentFolder(contentPath);
                    path = path.Substring(3);
                }
                // Put the current folder with what is left of the specified path.
                contentPath = Path.Combine(contentPath, path);
            }
            else if (path == "..\\")
                // This is unique to the content folder to replicate the same functionality in the original.
                contentPath = "";

            // An empty path means the content root itself and is accepted without checking the
            // disk.
            if (contentPath != "")
            {   // Check if this folder exists in the content folder. This is the main problem with emulating this function.
                // Existence is checked under the content manager's root.
                if (Directory.Exists(gmContent.RootDirectory + "\\" + contentPath))
                {   // Yes, the folder exists, change the current directory.
                    gsContentPathExtension = contentPath;
                }
                else
                {   // No, the folder doesn't exist. Don't change the current directory and return false.
                    result = false;
                }
            }
            else
                gsContentPathExtension = contentPath;

            return result;
        }

        /// <summary>
        /// Get the parent directory of a specified folder.
        /// </summary>
        /// <param name="currentPath">Directory to find parent.</param>
        /// <returns>The parent directory.</returns>
        private static string parentFolder(string currentPath)
        {
            // Trailing backslashes are trimmed first, so "a\\b\\" and "a\\b" both give "a\\". The
            // result ends with a backslash, unless the input had a single segment, which gives "".
            string parentPath = "";

            string[] parts = currentPath.TrimEnd('\\').Split('\\');

            for (int i = 0; i < parts.Length - 1; i++)
            {
                parentPath += parts[i] + "\\";
            }
            return parentPath;
        }

        /// <summary>
        /// Get the current directory used when loading.
        /// </summary>
        /// <returns>Just as it says.</returns>
        public static string CurrentContentDir()
        {
            // With no subfolder set, the result ends in a bare backslash.
            return gmContent.RootDirectory + "\\" + gsContentPathExtension;
        }

        /// <summary>
        /// Appends a trailing directory character to the content path extension when it is not empty.
        /// </summary>
        /// <returns>Content path with the trailing directory character.</returns>
        internal static string contentPathAdd()
        {
            // Nothing is added for the root, so callers can prefix the result without producing a
            // leading backslash.
            string txt = gsContentPathExtension;
            if (txt != "")
                txt = txt + "\\";
            return txt;
        }

        /// <summary>
        /// Open a file.
        /// </summary>
        /// <param name="filename">(name of the file and complete path if needed)</param>
        /// <returns>
        /// TStream object if file exists. 
        /// NULL if file couldn't be opened.
        /// </returns>
        public static TStream OpenFile(string filename)
        {
            return OpenFile(filename, false);
        }

        /// <summary>
        /// Open a file.
        /// </summary>
        /// <param name="filename">(name of the file and complete path if needed)</param>
        /// <param name="fromContentFolder">Indicates whether this file will be loaded from the content folder</param> 
        /// <returns>
        /// TStream object if file exists. 
        /// NULL if file couldn't be opened.
        /// </returns>
        public static TStream OpenFile(string filename, bool fromContentFolder)
        {
            // Opened for reading and writing without truncation. A missing file gives null rather
            // than an exception.
            TStream returnFile = null;

            fileOpenWithContentPath(ref filename, fromContentFolder);

            if (File.Exists(filename))
            {
                returnFile = openFileGeneric(filename, FileMode.Open, FileAccess.ReadWrite, fromContentFolder);
            }
            return returnFile;
        }

        /// <summary>
        /// Opens a file for writing.
        /// </summary>
        /// <param name="filename">(name of the file and complete path if needed)</param>
        /// <returns>TStream object.</returns>
        public static TStream WriteFile(string filename)
        {
            return WriteFile(filename, false);
        }

        /// <summary>
        /// Opens a file for writing
        /// </summary>
        /// <param name="filename">(name of the file and complete path if needed)</param>
        /// <param name="fromContentFolder">Indicates whether this file will be loaded from the content folder</param> 
        /// <returns>TStream object.</returns>
        public static TStream WriteFile(string filename, bool fromContentFolder)
        {
            // FileMode.Create makes the file or empties an existing one. There is no existence
            // check, so I/O errors come out as exceptions.
            fileOpenWithContentPath(ref filename, fromContentFolder);
            return openFileGeneric(filename, FileMode.Create, FileAccess.Write, fromContentFolder);
        }

        /// <summary>
        /// Open a file to be read
        /// </summary>
        /// <param name="filename">(name of the file and complete path if needed)</param>
        /// <returns>
        /// TStream object if file exists. 
        /// NULL if file couldn't be opened.
        /// </returns>
        public static TStream ReadFile(string filename)
        {
            return ReadFile(filename, false);
        }

        /// <summary>
        /// Open a file to be read
        /// </summary>
        /// <param name="filename">(name of the file and complete path if needed)</param>
        /// <param name="fromContentFolder">Indicates whether this file will be loaded from the content folder</param> 
        /// /// <returns>
        /// TStream object if file exists. 
        /// NULL if file couldn't be opened.
        /// </returns>
        public static TStream ReadFile(string filename, bool fromContentFolder)
        {
            TStream returnFile = null;

            fileOpenWithContentPath(ref filename, fromContentFolder);

            if (File.Exists(filename))
            {
                returnFile = openFileGeneric(filename, FileMode.Open, FileAccess.Read, fromContentFolder);
            }
            return returnFile;
        }

        /// <summary>
        /// Opens a file for reading or writing.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="access"></param>
        /// <param name="fromContentFolder">Indicates whether this file will be loaded from the content folder</param> 
        /// <returns></returns>
        private static TStream openFileGeneric(string filename, FileMode mode, FileAccess access, bool fromContentFolder)
        {
            return new TStream(filename, mode, access);
        }

        /// <summary>
        /// Add the content path extension to a string and append "Content\\" if loading from the content folder.
        /// </summary>
        /// <param name="filename">Name of the file to be apended with the path.</param>
        /// <param name="fromContentFolder">Whether the filename needs a "Content\\" string appending.</param>
        private static void fileOpenWithContentPath(ref string filename, bool fromContentFolder)
        {
            if (fromContentFolder)
            {
                // The literal "Content\\" is used rather than the content manager's root, and it
                // resolves against the working directory, which ChangeDir moves. Subfolder
                // "levels" and "map.txt" give "Content\\levels\\map.txt".
                filename = "Content\\" + contentPathAdd() + filename;
            }
        }

        /// <summary>
        /// Close a file.
        /// </summary>
        /// <param name="file">TStream object</param>
        public static void CloseFile(TStream file)
        {
            file.Close();
        }

        /// <summary>
        /// Read a line of text from a file till a return character is reached.
        /// </summary>
        /// <param name="file">TStream object</param>
        /// <returns>A string containing the text till the return character.</returns>
        public static string ReadLine(TStream file)
        {
            // Eof is set only by the call that returns null, after the last line has been read. So
            // a loop that tests Eof before reading receives one null at the end.
            string line = file.sr.ReadLine();
            if (line == null)
                file.eof = true;
            return line;
        }

        /// <summary>
        /// Write a line of text to a file appending return feed to the end.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <param name="mystring">Text to write to the file.</param>
        public static void WriteLine(TStream file, string mystring)
        {
            file.sw.WriteLine(mystring);
        }

        /// <summary>
        /// Read a byte from a file.
        /// </summary>
        /// <param name="file">TStream object</param>
        /// <returns>The byte value as an integer.</returns>
        public static int ReadByte(TStream file)
        {
            // Unlike ReadLine, Eof is set as soon as the last byte has been returned. Reading past
            // the end returns -1.
            int data = file.fileStream.ReadByte();
            if (file.fileStream.Position >= file.fileStream.Length)
                file.eof = true;
            return data;
        }

        /// <summary>
        /// Write a byte to a file.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <param name="mybyte">Byte value that will be converted.</param>
        public static void WriteByte(TStream file, int mybyte)
        {
            file.fileStream.WriteByte((byte)mybyte);
        }

        /// <summary>
        /// Read an integer from a file.
        /// </summary>
        /// <param name="file">TStream object</param>
        /// <returns>The integer value.</returns>
        public static int ReadInt(TStream file)
        {
            // The value is stored little-endian, matching WriteInt, and reversing the bytes on
            // big-endian hosts keeps it the same there. Past the end, each missing byte comes in
            // as 0xFF, because -1 is cast to a byte.
            byte[] bytes = new Byte[4];
            bytes[0] = (byte)file.fileStream.ReadByte();
            bytes[1] = (byte)file.fileStream.ReadByte();
            bytes[2] = (byte)file.fileStream.ReadByte();
            bytes[3] = (byte)file.fileStream.ReadByte();
            if (!BitConverter.IsLittleEndian)
                bytes = bytes.Reverse().ToArray();
            if (file.fileStream.Position >= file.fileStream.Length)
                file.eof = true;
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Write an interger to a file.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="myint"></param>
        public static void WriteInt(TStream file, int myint)
        {
            // Lowest byte first whatever the host: 0x12345678 is written as 0x78, 0x56, 0x34,
            // 0x12.
            file.fileStream.WriteByte((byte)myint);
            file.fileStream.WriteByte((byte)(myint >> 8));
            file.fileStream.WriteByte((byte)(myint >> 16));
            file.fileStream.WriteByte((byte)(myint >> 24));
        }

        /// <summary>
        /// Read a short integer (16-bit) from a file
        /// </summary>
        /// <param name="file">TStream object</param>
        /// <returns>Integer representing the value.</returns>
        public static int ReadShort(TStream file)
        {
            // The two bytes go to BitConverter in file order, so the value matches WriteShort on
            // little-endian hosts. The result is sign-extended: two 0xFF bytes read as -1.
            byte[] bytes = new Byte[2];
            bytes[0] = (byte)file.fileStream.ReadByte();
            bytes[1] = (byte)file.fileStream.ReadByte();
            if (file.fileStream.Position >= file.fileStream.Length)
                file.eof = true;
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Write a short integer (16-bit) to a file.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <param name="myint">Byte value of the object converted to the specified data type.</param>
        public static void WriteShort(TStream file, int myint)
        {
            // Lowest byte first. Only the low 16 bits of myint are kept, so 70000 reads back as
            // 4464.
            file.fileStream.WriteByte((byte)myint);
            file.fileStream.WriteByte((byte)(myint >> 8));
        }

        /// <summary>
        /// Read a string from a file.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <returns>The string that has been read.</returns>
        public static string ReadString(TStream file)
        {
            // The layout is a 4-byte little-endian length, then one byte per character. Each byte
            // becomes the character with that code, 0 to 255. A zero or negative length yields "".
            byte[] bytes = new Byte[4];
            bytes[0] = (byte)file.fileStream.ReadByte();
            bytes[1] = (byte)file.fileStream.ReadByte();
            bytes[2] = (byte)file.fileStream.ReadByte();
            bytes[3] = (byte)file.fileStream.ReadByte();
            if (!BitConverter.IsLittleEndian)
                bytes = bytes.Reverse().ToArray();
            int length = BitConverter.ToInt32(bytes, 0);
            string returnString = "";
            for (int i = 0; i < length; i++)
            {
                byte myByte = (byte)file.fileStream.ReadByte();
                returnString = returnString + (char)myByte;
            }
            if (file.fileStream.Position >= file.fileStream.Length)
                file.eof = true;
            return returnString;
        }

        /// <summary>
        /// Write a string to a file.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <param name="mystring">The string to be written.</param>
        public static void WriteString(TStream file, string mystring)
        {
            // The length counts characters, and each character is cut to its low 8 bits, so only
            // codes 0 to 255 round-trip through ReadString.
            int length = mystring.Length;

            //each string can't have a length longer than an Int's max value. eg should use an Int.
            file.fileStream.WriteByte((byte)length);
            file.fileStream.WriteByte((byte)(length >> 8));
            file.fileStream.WriteByte((byte)(length >> 16));
            file.fileStream.WriteByte((byte)(length >> 24));

            foreach (var c in mystring)
            {
                file.fileStream.WriteByte((byte)c);
            }
        }
		
		/// <summary>
        /// Read a float value from a file.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <returns>Floating point number of the read value.</returns>
        public static float ReadFloat(TStream file)
        {
            // Bytes are read in file order with no reversal, so the value matches WriteFloat only
            // between hosts of the same byte order.
            byte[] bytes = new Byte[4];
            bytes[0] = (byte)file.fileStream.ReadByte();
            bytes[1] = (byte)file.fileStream.ReadByte();
            bytes[2] = (byte)file.fileStream.ReadByte();
            bytes[3] = (byte)file.fileStream.ReadByte();
            if (file.fileStream.Position >= file.fileStream.Length)
                file.eof = true;
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Write a float to a file.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <param name="myfloat">Float value that will be converted.</param>
        public static void WriteFloat(TStream file, float myfloat)
        {
            // The bytes are in host order, as given by BitConverter.
            byte[] bytes = BitConverter.GetBytes(myfloat);
            file.fileStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Check if the end of the file has been reached.
        /// </summary>
        /// <param name="file">TStream object.</param>
        /// <returns>True is end of file has been reached. False if otherwise.</returns>
        public static bool Eof(TStream file)
        {
            // The flag is set only by the Read helpers; writing does not affect it.
            return file.eof;
        }

        /// <summary>
        /// Check the type of file specified.
        /// </summary>
        /// <param name="filename">File to check</param>
        /// <returns>0 - doesn't exist.
        /// 1 - is a file.
        /// 2 - is a directory.</returns>
        public static int FileType(string filename)
        {
            /* Not Available */
            return 0;
        }

        /// <summary>
        /// Read the contents of a directory.
        /// </summary>
        /// <param name="path">Path of the directory to read.</param>
        /// <returns>A handle to the directory is returned, this will be zero if the directory can not be read or does not exist.</returns>
        public static int ReadDir(string path)
        {
            /* Not Available */
            return 0;
        }

        /// <summary>
        /// Create a new directory.
        /// </summary>
        /// <param name="path">Path of the directory to create.</param>
        /// <returns>True if the directory was successfully created, False otherwise.</returns>
        public static bool CreateDir(string path)
        {
            /* Not Available */
            return false;
        }

        /// <summary>
        /// Get the current folder being used to get the current list of files.
        /// </summary>
        /// <param name="path">The folder path to extract contents from.</param>
        /// <returns>The number of sub-directories contained within the current directory.</returns>
        public static int ExtractDir(string path)
        {
            /* Not Available */
            return 0;
        }

        /// <summary>
        /// Stop reading from the current folder and jump back to the root directory.
        /// </summary>
        /// <param name="dir">The number of references in the current directory.</param>
        public static void CloseDir(int dir)
        {
            /* Not Available */
        }

        /// <summary>
        /// Get the name of the next file or sub-directory in the current directory.
        /// </summary>
        /// <param name="dir">The number of referneces in the current directory.</param>
        /// <returns>The name of the file, if no files remain in the current dir, an empty string is returned"".</returns>
        public static string NextFile(int dir)
        {
            /* Not Available */
            return "";
        }

        /// <summary>
        /// Delete a specified file.
        /// </summary>
        /// <param name="file">Path of the file to be deleted.</param>
        public static void DeleteFile(string file)
        {
            /* Not Available */
        }

        /// <summary>
        /// Show a file browser dialog, allowing the selection of a file.
        /// </summary>
        /// <param name="title">Title for the file browser dialog.</param>
        /// <param name="filter">Filter for the type of files show in the dialog.</param>
        /// <returns>The path of the file selected, returns "" if canceled.</returns>
        public static string RequestFile(string title, string filter)
        {
            /* Not Available */
            return "";
        }

        /// <summary>
        /// Show a file browser dialog, allowing the selection of a folder.
        /// </summary>
        /// <param name="title">Title for the file browser dialog.</param>
        /// <param name="initial_path">Initial folder location for the file browser.</param>
        /// <returns>The path of the folder selected, returns "" if canceled.</returns>
        public static string RequestDir(string title, string initial_path)
        {	/* Not Available */
            return "";
        }

        /// <summary>
        /// Set the current position in an open file stream.
        /// </summary>
        /// <param name="file">The stream to operate on.</param>
        /// <param name="pos">The position in the stream to move to.</param>
        /// <returns>The position of the stream before being moved, returns -1 on error.</returns>
        public static int SeekStream(TStream file, int pos)
        {
            /* Not Available */
            return -1;
        }

        /// <summary>
        /// Return the size of a file.
        /// </summary>
        /// <param name="file">The path to the file.</param>
        /// <returns>The size of the file in bytes. Returns -1 on error.</returns>
        public static int FileSize(string file)
        {
            /* Not Available */
            return -1;
        }

        /// <summary>
        /// Open a given URL with the default web browser.
        /// </summary>
        /// <param name="url">Complete URL to be loaded.</param>
        public static void OpenURL(string url)
        {
            /* Not Available */
        }

        //-----------------------------GarveNo String Functions-----------------------------//

        /// <summary>
        /// Get a set number of characters from the left of a string.
        /// </summary>
        /// <param name="string">The string to be processed</param>
        /// <param name="length">The number of charatcers to be retrieved</param>
        /// <returns>A string containing the specified number of characters.</returns>
        public static string Left(ref string @string, int length)
        {
            // A non-positive length or an empty string gives "". A length beyond the end returns
            // the whole string.
            if ((@string != "") && (length > 0))
            {
                if (length > @string.Length)
                    return @string;
                else
                    return @string.Substring(0, length);
            }
            else
                return "";
        }

        /// <summary>
        /// Get a set number of characters from the right of a string.
        /// </summary>
        /// <param name="string">The string to be processed.</param>
        /// <param name="length">The number of charatcers to be retrieved</param>
        /// <returns>A string containing the specified number of characters.</returns>
        public static string Right(ref string @string, int length)
        {
            // length must not be negative. Zero gives "", and anything past the string's length
            // returns the whole string; Right("Hello", 2) gives "lo".
            if (@string != "")
            {
                if (length > @string.Length)
                    return @string;
                else
                    return @string.Substring((@string.Length - length), length);
            }
            else
                return "";
        }

        /// <summary>
        /// Get a single character of a string from a specified index.
        /// </summary>
        /// <param name="string">The string to be processed</param>
        /// <param name="start">The index on which to start.</param>
        /// <returns>A string containing the character at the specified index.</returns>
        public static string Mid(ref string @string, int start)
        {
            return BraroVia.Mid(ref @string, start, 1);
        }

        /// <summary>
        /// Get the specified number of remaining characters of a string from a specified index.
        /// </summary>
        /// <param name="string">The string to be processed</param>
        /// <param name="start">The index on which to start.</param>
        /// <param name="count">Number of characters to get.</param>
        /// <returns>A string containing the specified number of characters from the specified index.</returns>
        public static string Mid(ref string @string, int start, int count)
        {
            // start is 1-based, and count is trimmed at the end of the string: Mid("Hello", 2, 3)
            // gives "ell", and Mid("Hello", 4, 10) gives "lo". A start past the end gives "", and
            // a start below 1 throws.
            if ((@string != "") && (start <= @string.Length))
            {
                if ((start - 1 + count) > @string.Length)
                    count = @string.Length - start + 1;
                return @string.Substring(start - 1, count);
            }
            else
                return "";
        }

        /// <summary>
        /// Returns the position of the first occurrence of a specified substring, searching from the start of a string.
        /// </summary>
        /// <param name="string">The string to be checked.</param>
        /// <param name="findString">The string to be found.</param>
        /// <returns>The one-based position of the substring, or 0 if it is not found.</returns>
        public static int Instr(ref string @string, ref string findString)
        {
            return BraroVia.Instr(ref @string, ref findString, 1);
        }

        /// <summary>
        /// Returns the position of the first occurrence of a specified substring, searching from a specified position.
        /// </summary>
        /// <param name="string">The string to be checked.</param>
        /// <param name="findString">The string to be found.</param>
        /// <param name="from">The position on which to start searching.</param>
        /// <returns>The one-based position of the substring, or 0 if it is not found.</returns>
        public static int Instr(ref string @string, ref string findString, int from)
        {
            if (@string != "")
            {
                // from is 1-based and shifted to 0-based for IndexOf, so a from greater than the
                // length plus one throws. Instr("banana", "na") is 3.
                int pos = @string.IndexOf(findString, from - 1, StringComparison.CurrentCultureIgnoreCase);
                if (pos != -1)
                {
                    return @string.IndexOf(findString, from - 1) + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Replaces all the occurences of a substring with another string.
        /// </summary>
        /// <param name="string">The string to be checked.</param>
        /// <param name="find">The string to find.</param>
        /// <param name="replace">The replacement string.</param>
        /// <returns>The resulting string from the replace process.</returns>
        public static string Replace(ref string @string, string find, string replace)
        {
            return @string.Replace(find, replace);
        }

        /// <summary>
        /// Return a string containing a string repeated a specified number of times.
        /// </summary>
        /// <param name="string">The string to be checked</param>
        /// <param name="integer">The number of times the string should be repeated.</param>
        /// <returns>Resultant string.</returns>
        public static string String(ref string @string, int integer)
        {
            // Zero or negative counts give "".
            string result = "";
            for (int index = 0; index < integer; index++)
            {
                result += @string;
            }
            return result;
        }

        /// <summary>
        /// Return an ASCII character.
        /// </summary>
        /// <param name="string"></param>
        /// <returns></returns>
        public static char StringToChar(ref string @string)
        {
            return BraroVia.StringToChar(ref @string, 0);
        }

        /// <summary>
        /// Return the ASCII character that represents a string at a specified index.
        /// </summary>
        /// <param name="string">The string to be checked</param>
        /// <param name="characterIndex">The index on which to start.</param>
        /// <returns>ASCII character that represents a string at a specified index.</returns>
        public static char StringToChar(ref string @string, int characterIndex)
        {
            // One shared StringBuilder backs every call, so concurrent calls can interfere. An
            // index past the end throws IndexOutOfRangeException.
            stringBuilder.Clear().Insert(0, @string);
            return stringBuilder[characterIndex];
        }

        /// <summary>
        /// Return the ASCII value that represents the given character.
        /// </summary>
        /// <param name="string">The string to be checked</param>
        /// <returns>ASCII integer that represents the given character.</returns>
        public static int Asc(ref string @string)
        {
            // Returns -1 for an empty string, otherwise the UTF-16 code of the first character,
            // which can exceed 127.
            return (@string != "") ? BraroVia.StringToChar(ref @string, 0) : -1;
        }

        /// <summary>
        /// Return an ASCII value.
        /// </summary>
        /// <param name="char">The character to be converted.</param>
        /// <returns>ASCII integer that represents the character.</returns>
        public static int Asc(char @char)
        {
            return @char;
        }

        /// <summary>
        /// Return the left justified version of a string.
        /// </summary>
        /// <param name="string">The string to be adjusted</param>
        /// <param name="length">The length to be adjusted to.</param>
        /// <returns>A left justified string.</returns>
        public static string LSet(ref string @string, int length)
        {
            // Padding never shortens: a string already longer than length is returned whole.
            return @string.PadRight(length);
        }

        /// <summary>
        /// Return the right justified version of a string.
        /// </summary>
        /// <param name="string">The length to be adjusted</param>
        /// <param name="length">The length to be adjusted to.</param>
        /// <returns>A right justified string.</returns>
        public static string RSet(ref string @string, int length)
        {
            // Padding never shortens: a string already longer than length is returned whole.
            return @string.PadLeft(length);
        }

        //-----------------------------GarveNo Time-----------------------------//

        /// <summary>
        ///Returns the current time as a string formatted as "HH:mm:ss"
        /// </summary>
        /// <returns>Time: HH:mm:ss</returns>
        public static string CurrentTime()
        {
            // 24-hour clock, in local time.
            return DateTime.Now.ToString("HH:mm:ss");
        }

        /// <summary>
        ///Returns the current date as a string formatted as "dd MMM yyyy", eg "03 Mar 2011".
        /// </summary>
        /// <returns>Date: dd MMM yyyy</returns>
        public static string CurrentDate()
        {
            // The month abbreviation follows the current culture.
            return DateTime.Today.ToString("dd MMM yyyy");
        }

        //-----------------------------GarveNo Util-----------------------------//

        /// <summary>
        /// Write a message to the debug log.
        /// </summary>
        /// <param name="message"></param>
        public static void DebugLog(string message)
        {
            // Entries stay in memory; nothing here writes them to a file. "G" formats the date and
            // time in the current culture, and a full stop is appended after the message.
            DebugLogMessages.Add(string.Format("{0:G}: {1}.", System.DateTime.Now, message));
        }

        private static void debugLogDelete()
        {
            string path = getTempPath() + "DebugLog.txt";
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// Signify a runtime error occurred.
        /// </summary>
        /// <param name="txt"></param>
        public static void RuntimeError(string txt)
        {
        }

        /// <summary>
        /// Get the designated temporary filepath.
        /// </summary>
        /// <returns>Path of temporary file folder</returns>
        private static string getTempPath()
        {
            return "";
        }

        //-----------------Application Functions

        /// <summary>
        /// Return whether this game should be terminated.
        /// NOT IN USE
        /// </summary>
        /// <returns></returns>
        public static bool AppTerminate()
        {
            return false;
        }

        /// <summary>
        /// Return whether this game is suspended. 
        /// NOT IN USE
        /// </summary>
        /// <returns></returns>
        public static bool AppSuspended()
        {
            return false;
        }
    }
}
