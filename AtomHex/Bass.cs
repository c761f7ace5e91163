/*
 * Static audio calls for device setup, music and stream loading and channel control. Every body is
 * empty, so Init, MusicLoad, ChannelSetAttributes, ChannelIsActive and both stream-creating
 * methods always return 0, and the others do nothing.
 */
namespace AtomHex
{ 
    public class Bass
    { 
        public static int Init(int device, int freq, int flags, int win, int dsguid)
        {return 0;}
        public static void Free()
        {}
        public static int MusicLoad(int mem, string file, int offset, int length, int flags, int freq)
        {return 0;}
        public static int ChannelSetAttributes(int handle, int freq, float volume, int pan)
        {return 0;}
        public static void ChannelPlay(int handle, int restart)
        {}
        public static void ChannelStop(int handle)
        {}
        public static void ChannelPause(int handle)
        {}
        public static int ChannelIsActive(int handle)
        {return 0;}
        /// <summary>
        /// Like every int method here, this returns 0 whatever the arguments.
        /// </summary>
        public static int StreamCreateFile(int mem, string file, int offset, int length, int flags)
        {return 0;}
        public static int WMA_StreamCreateFile(int mem, string file, int offset, int length, int flags)
        {return 0;}
    }
}
