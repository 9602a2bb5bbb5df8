namespace DRANOVAN.XNA.Security.Cryptography
{
    /// <summary>
    /// The hashing algorithm that the caller passes to an IHashable.
    /// </summary>
    public interface IHashProvider
    {
        /// <summary>
        /// Hashes the bytes with this provider's algorithm.
        /// </summary>
        IHash ComputeHash(byte[] data);
    }
}
