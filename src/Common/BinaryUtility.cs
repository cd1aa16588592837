/*
 * Compares two byte ranges in dictionary order: the first differing byte decides, otherwise the
 * shorter range sorts first.
 */
namespace Common
{
    /*!
     * @brief バイナリユーティリティ.
     */
    public static class BinaryUtility
    {
        //! 二つのバイナリの指定範囲を比較する(一致していれば0).
        public static int compareBinary(byte[] a, int aOffset, int aCount, byte[] b, int bOffset, int bCount)
        {
            int count = (aCount < bCount) ? aCount : bCount;
            for (int i = 0; i < count; i++)
            {
                int difference = a[aOffset + i] - b[bOffset + i];
                if (difference != 0)
                {
                    return difference;
                }
            }
            // Example: {1,2} against {1,2,3} gives 2 - 3 = -1.
            return aCount - bCount;
        }
    }
}
