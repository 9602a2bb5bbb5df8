/*
 * Lets an object compute its own hash through a caller-supplied provider.
 */
namespace DRANOVAN.XNA.Security.Cryptography
{
    public interface IHashable
    {
        IHash ComputeHash(IHashProvider provider);
    }
}
