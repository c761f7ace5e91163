#region Using Directives

using System;

#endregion

namespace GarveNo
{
    /// <summary>
    /// Static helpers over TBank. Multi-byte values go through BitConverter, so their byte order is
    /// the host's, and data round-trips between Poke and Peek only on hosts of the same byte order.
    /// </summary>
    public class Bank
    {
        /// <summary>
        /// Creates a Bank of the specified size.
        /// </summary>
        /// <param name="size">size of the bank in bytes</param>
        /// <returns></returns>
        public static TBank Create(int size)
        {
            // A negative size makes the array allocation throw.
            return new TBank(size);
        }

        /// <summary>
        /// Reads count bytes from a TStream into a TBank,
        /// and returns the number of bytes read.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="stream">a Stream</param>
        /// <param name="offset">The start position of the bank to copy.</param>
        /// <param name="count">The number of bytes to copy.</param>
        /// <returns>The number of bytes read.</returns>
        public static int Read(TBank bank, TStream stream, int offset, int count)
        {
            // Stops after count bytes or once the stream's Eof flag is set. BraroVia.ReadByte sets
            // that flag right after returning the last byte, so the final byte is still stored; a
            // short stream returns fewer than count.
            int bytesRead = 0;

            for (; !BraroVia.Eof(stream) && bytesRead < count; bytesRead++)
            {
                bank.WriteByte(bytesRead + offset, (byte)BraroVia.ReadByte(stream));
            }

            return bytesRead;
        }

        /// <summary>
        /// Writes a specified portion of a bank into a stream,
        /// and returns the number of bytes written.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="stream">a Stream</param>
        /// <param name="offset">The start position of the bank to copy.</param>
        /// <param name="count">The number of bytes to copy.</param>
        /// <returns>The number of bytes written.</returns>
        public static int Write(TBank bank, TStream stream, int offset, int count)
        {
            int bytesWritten = 0;

            // There is no end-of-stream check: exactly count bytes are taken from the bank,
            // starting at offset.
            for (; bytesWritten < count; bytesWritten++)
            {
                BraroVia.WriteByte(stream, bank.ReadByte(bytesWritten + offset));
            }

            return bytesWritten;
        }

        /// <summary>
        /// Reads an integer from the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the (Int) address to read from</param>
        /// <returns>the integer read</returns>
        public static Int32 PeekInt(TBank bank, int offset)
        {
            byte[] byteArray;

            // Bytes are taken in bank order, so PeekInt reads back what PokeInt wrote at the same
            // offset.
            byteArray = new byte[]
            {
                bank.ReadByte(offset),
                bank.ReadByte(offset+1),
                bank.ReadByte(offset+2),
                bank.ReadByte(offset+3)
            };
            
            return BitConverter.ToInt32(byteArray, 0);
        }

        /// <summary>
        /// Reads a short from the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the (short) address to read from</param>
        /// <returns>the short int read</returns>
        public static short PeekShort(TBank bank, int offset)
        {
            byte[] byteArray;

            byteArray = new byte[]
            {
                bank.ReadByte(offset),
                bank.ReadByte(offset+1),
            };

            return BitConverter.ToInt16(byteArray, 0);
        }

        /// <summary>
        /// Reads a long from the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the (long) address to read from</param>
        /// <returns>the long int read</returns>
        public static long PeekLong(TBank bank, int offset)
        {
            byte[] byteArray = new byte[8];

            // Eight reads cover offset to offset + 7; any of them past the bank's end throws.
            for (byte b = 0; b < 8; b++)
            {
                byteArray[b] = bank.ReadByte(offset + b);
            }

            return BitConverter.ToInt64(byteArray, 0);
        }

        /// <summary>
        /// Reads a byte from the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the (short) address to read from</param>
        /// <returns>the byte read</returns>
        public static byte PeekByte(TBank bank, int offset)
        {
            return bank.ReadByte(offset);
        }

        /// <summary>
        /// Writes a long int into the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the address to write too</param>
        /// <param name="value">the long value to write</param>
        public static void PokeLong(TBank bank, int offset, long value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            
            writeIntoBank(ref bank, ref offset, ref bytes);
        }

        /// <summary>
        /// Writes an int into the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the address to write too</param>
        /// <param name="value">the int value to write</param>
        public static void PokeInt(TBank bank, int offset, int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);

            writeIntoBank(ref bank, ref offset, ref bytes);
        }

        /// <summary>
        /// Writes a short value into the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the address to write too</param>
        /// <param name="value">the value to write</param>
        public static void PokeShort(TBank bank, int offset, short value)
        {
            byte[] bytes = BitConverter.GetBytes(value);

            writeIntoBank(ref bank, ref offset, ref bytes);
        }

        /// <summary>
        /// Writes a byte into the specified address.
        /// </summary>
        /// <param name="bank">A Bank</param>
        /// <param name="offset">the address to write too</param>
        /// <param name="value">the byte value to write</param>
        public static void PokeByte(TBank bank, int offset, byte value)
        {
            // The increment changes only the local copy of offset.
            bank.WriteByte(offset++, value);
        }

        /// <summary>
        /// Writes the bytes in array order at consecutive addresses from offset. The ref parameters
        /// reach only the Poke methods' own copies, so no caller's offset moves. On a little-endian
        /// host, PokeInt(bank, 4, 1) stores 1 at address 4 and 0 at addresses 5 to 7.
        /// </summary>
        private static void writeIntoBank(ref TBank bank, ref int offset, ref byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                bank.WriteByte(offset++, b);
            }
        }
    }

    /// <summary>
    /// Fixed-size byte store, zero-filled when created. It never grows, and offsets outside 0 to
    /// size - 1 throw IndexOutOfRangeException.
    /// </summary>
    public class TBank
    {
        private byte[] bankMemory;

        public TBank(int sizeInBytes)
        {
            bankMemory = new byte[sizeInBytes];
        }

        public byte ReadByte(int offset)
        {
            return bankMemory[offset];
        }

        public void WriteByte(int offset, byte data)
        {
            bankMemory[offset] = data;
        }
    }
}
