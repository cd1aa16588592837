/*
 * Computes a SHA-256 digest of a byte range, creating and disposing a hash object on every call;
 * each result is a new 32-byte array.
 */
using System.Security.Cryptography;

namespace Common
{
    /*!
     * @brief ハッシュユーティリティ.
     */
    public static class HashUtility
    {
        //! SHA256のハッシュ値のバイトサイズ.
        public const int SHA256_HASH_BYTE_SIZE = 32;

        //! 指定範囲のバイナリからSHA256のハッシュ値を作る.
        public static byte[] makeHashBinary_SHA256(byte[] data, int offset, int count)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(data, offset, count);
            }
        }
    }
}
