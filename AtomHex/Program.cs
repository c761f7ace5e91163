/*
 * Creates the Atomhex game, runs it, and disposes it when Run returns.
 */
namespace AtomHex
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Atomhex game = new Atomhex())
            {
                game.Run();
            }
        }
    }
}
