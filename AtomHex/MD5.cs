using System;

namespace MD5
{
    /// <summary>
    /// Carries a private copy of the data about to be hashed, so later changes to the caller's
    /// array or string don't show up in NewData.
    /// </summary>
    public class MD5ChangingEventArgs : EventArgs
    {
        public readonly byte[] NewData;

        public MD5ChangingEventArgs(byte[] data)
        {
            // The copy is made element by element. A null data throws here, because Length is read
            // before anything is stored.
            var MyData = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) MyData[i] = data[i];
            this.NewData = MyData;
        }
        public MD5ChangingEventArgs(string data)
        {
            // Each char is cast to byte, which keeps only its low 8 bits. Characters above U+00FF
            // lose their high byte, so two different strings can give the same NewData.
            var MyData = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) MyData[i] = (byte)data[i];
            this.NewData = MyData;
        }

    }

    /// <summary>
    /// Like MD5ChangingEventArgs, but also carries the fingerprint string exactly as the caller
    /// passed it, without checking it against NewData.
    /// </summary>
    public class MD5ChangedEventArgs : EventArgs
    {
        public readonly byte[] NewData;
        public readonly string FingerPrint;

        public MD5ChangedEventArgs(byte[] data, string HashedValue)
        {
            var MyData = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) MyData[i] = data[i];
            this.NewData = MyData;
            this.FingerPrint = HashedValue;
        }
        public MD5ChangedEventArgs(string data, string HashedValue)
        {
            // Same low-8-bit cast as the string constructor above: 'A' becomes 0x41, but U+0141
            // also becomes 0x41.
            var MyData = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) MyData[i] = (byte)data[i];
            this.NewData = MyData;
            this.FingerPrint = HashedValue;
        }
    }


    /// <summary>
    /// Hashes a string: set Value, read FingerPrint (the MD5 digest as hex digits).
    /// </summary>
    public class MD5
    {
        private string value = "";
        private string fingerPrint = "";

        public string Value
        {
            get { return value; }
            set
            {
                this.value = value;
                // The hash covers one byte per char, cut to its low 8 bits, not a UTF-8 encoding.
                // Any text outside Latin-1 hashes differently than it would as UTF-8.
                var MyData = new byte[value.Length];
                for (int i = 0; i < value.Length; i++) MyData[i] = (byte)value[i];
                // Convert.ToHexString gives uppercase digits, so the 16-byte digest becomes 32
                // characters. Compare FingerPrint case-insensitively against lowercase hex.
                fingerPrint = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(MyData));
            }
        }

        public string FingerPrint
        {
            get { return fingerPrint; }
        }
    }

    /// <summary>
    /// Defines some constants used to initialise the algorithm
    /// </summary>
    public enum MD5InitializerConstant : uint
    {
        /// <summary>
        /// This constant can be represented by 0x67452301
        /// </summary>
        [Obsolete("A = 67452301", false)]
        A = 0x67452301,
        /// <summary>
        /// This constant can be represented by 0xEFCDAB89
        /// </summary>
        [Obsolete("B = EFCDAB89", false)]
        B = 0xEFCDAB89,
        /// <summary>
        /// This constant can be represented by 0x98BADCFE
        /// </summary>
        [Obsolete("C = 98BADCFE", false)]
        C = 0x98BADCFE,
        /// <summary>
        /// This constant can be represented by 0x10325476
        /// </summary>
        [Obsolete("D = 10325476", false)]
        D = 0x10325476,

    }


}
