/*
 * Hashes each command-line argument and prints it with its SHA-256 digest in lowercase hex, or
 * prints a usage line when there are none. For each argument, Main builds a Record, which UTF-8
 * encodes its text and passes the bytes to whatever provider it is given. Sha256Provider computes
 * the 32-byte digest and wraps it in a Hash.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using DRANOVAN.XNA.Security.Cryptography;

namespace Example
{
    /// <summary>
    /// A record whose text is what gets hashed.
    /// </summary>
    internal class Record : IHashable
    {
        private readonly string text;

        public Record(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The record decides which bytes get hashed and the provider decides the algorithm, so
        /// passing another IHashProvider changes the digest without touching Record.
        /// </summary>
        public IHash ComputeHash(IHashProvider provider)
        {
            return provider.ComputeHash(Encoding.UTF8.GetBytes(this.text));
        }
    }

    /// <summary>
    /// Hashes with SHA-256.
    /// </summary>
    internal class Sha256Provider : IHashProvider
    {
        public IHash ComputeHash(byte[] data)
        {
            return new Hash(SHA256.HashData(data));
        }
    }

    internal class Hash : IHash
    {
        public Hash(byte[] value)
        {
            this.Value = value;
        }

        public byte[] Value { get; private set; }
    }

    internal static class Program
    {
        /// <summary>
        /// Prints each argument with the SHA-256 of its record, in hex.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example TEXT [TEXT ...]");
                return;
            }
            var provider = new Sha256Provider();
            foreach (var arg in args)
            {
                var hash = new Record(arg).ComputeHash(provider);
                // Convert.ToHexString writes two uppercase digits per byte, so a SHA-256 digest
                // prints as 64 lowercase characters after the argument and a space.
                Console.WriteLine(arg + " " + Convert.ToHexString(hash.Value).ToLowerInvariant());
            }
        }
    }
}
