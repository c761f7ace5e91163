/*
 * Splits an int into decimal digits held in a shared static buffer, read back one character at a
 * time.
 */
namespace GarveNo
{
    public static class NumberString
    {
        static int[] digits = new int[20];
        static int length;

        public static void NumberToArray(int number)
        {
            length = 1;
            int position = 1;
            // Finds the top power of ten; e.g. 305 gives position 100, length 3, digits 3, 0, 5.
            while (number / position >= 10)
            {
                position *= 10;
                length++;
            }
            int pos = 0;
            while (position > 0)
            {
                digits[pos] = number / position;
                number %= position;
                position = position / 10;
                pos++;
            }
        }

        public static char GetDigit(int digit)
        {
            return (char)(digits[digit] + 48);
        }

        public static int Length
        {
            get { return length; }
        }
    }
}
