namespace DRANOVAN.XNA.Security.Cryptography
{
    /// <summary>
    /// The result of hashing, as the provider computed it.
    /// </summary>
    public interface IHash
    {
        /// <summary>
        /// The hash's bytes.
        /// </summary>
        byte[] Value { get; }
    }
}
