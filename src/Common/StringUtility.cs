/*
 * Turns a byte range into lowercase hexadecimal, two digits per byte, so {0x0A, 0xFF} becomes
 * "0aff"; the builder is sized to that length up front.
 */
using System.Text;

namespace Common
{
    /*!
     * @brief 文字列ユーティリティ.
     */
    public static class StringUtility
    {
        //! バイナリの指定範囲を16進数の文字列に変換する.
        public static string convertBinaryToHexString(byte[] data, int offset, int count)
        {
            StringBuilder builder = new StringBuilder(count * 2);
            for (int i = 0; i < count; i++)
            {
                builder.Append(data[offset + i].ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
