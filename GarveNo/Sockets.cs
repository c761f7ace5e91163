using System.Net.Sockets;


namespace GarveNo
{
    public class Socket
    {
        public static TSocket CreateTCP()
        {
            TSocket mySocket = new TSocket();
            return mySocket;
        }

        public static void Connect()
        {
        }
    }
    public class TSocket
    {
    }
}
