// Stand-in for PCLCrypto, which no package registry serves: the hash provider the app calls,
// handing on to System.Security.Cryptography.
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum HashAlgorithm
    {
        Sha256
    }

    public static class WinRTCrypto
    {
        public static HashAlgorithmProvider HashAlgorithmProvider { get; } = new HashAlgorithmProvider();
    }

    public class HashAlgorithmProvider
    {
        public HashAlgorithmInstance OpenAlgorithm(HashAlgorithm algorithm)
        {
            return new HashAlgorithmInstance();
        }
    }

    public class HashAlgorithmInstance
    {
        public byte[] HashData(byte[] data)
        {
            using (var sha256 = SHA256.Create())
                return sha256.ComputeHash(data);
        }
    }
}
