/*
 * Shifts printable characters by a key around a 95-character ring that starts at space, and passes
 * control characters through; deciphering reverses a shift by applying its complement.
 */
namespace CimSyntaxGen.Utilities
{
    class CeasarCipher
    {
        private char Cipher(char ch, int key)
        {
            if (char.IsControl(ch)) return ch;

            char offset = ' ';
            // ch + key - offset is index in the 95-char alphabet
            return (char)((ch + key - offset) % 95 + offset);
        }

        public string Encipher(string input, int key)
        {
            string output = string.Empty;

            foreach (char ch in input)
                output += Cipher(ch, key).ToString();

            return output;
        }

        public string Decipher(string input, int key)
        {
            return Encipher(input, 95 - key);
        }

    }
}
