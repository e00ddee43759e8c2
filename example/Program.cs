using System;
using System.Linq;

namespace Swiss
{
    class Program
    {
        /// <summary>
        /// Encrypts each text with the keys given first, then decrypts the hex back
        /// </summary>
        /// <param name="args">CryptKey C1 C2 text [text ...]</param>
        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("Usage: dotnet run --project example -- CryptKey C1 C2 text [text ...]");
                return 1;
            }
            using (EncryptIt Crypt = new EncryptIt(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2])))
            {
                foreach (string aValue in args.Skip(3))
                {
                    string encrypted = Crypt.Encrypt(aValue);
                    Console.WriteLine(encrypted + "\t" + Crypt.Decrypt(encrypted));
                }
            }
            return 0;
        }
    }
}
