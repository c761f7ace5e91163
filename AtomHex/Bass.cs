namespace AtomHex
{ 
    public class Bass
    { 
        public static int Init(int val1, int val2, int val3, int val4, int val5)
        {return 0;}
        public static void Free()
        {}
        public static int MusicLoad(int val1, string val2, int val3, int val4, int val5, int val6)
        {return 0;}
        public static int ChannelSetAttributes(int val1, int val2, float val3, int val4)
        {return 0;}
        public static void ChannelPlay(int val1, int val2)
        {}
        public static void ChannelStop(int val1)
        {}
        public static void ChannelPause(int val1)
        {}
        public static int ChannelIsActive(int val1)
        {return 0;}
        public static int StreamCreateFile(int val1, string val2, int val3, int val4, int val5)
        {return 0;}
        public static int WMA_StreamCreateFile(int val1, string val2, int val3, int val4, int val5)
        {return 0;}
    }
}
