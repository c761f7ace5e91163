/*
 * CreateTCP returns a new, memberless TSocket; Connect does nothing.
 */
using System.Net.Sockets;


namespace GarveNo
{
    public class Socket
    {
        public static TSocket CreateTCP()
        {
            return new TSocket();
        }

        public static void Connect()
        {
        }
    }
    public class TSocket
    {
    }
}
