/*
 * Encrypts and decrypts a byte range with AES using a 256-bit key, a 128-bit block, CBC mode and
 * PKCS7 padding. Both directions get their cipher object from the shared factory method, so mode
 * and padding stay matched on both sides. A null buffer, key or IV, or a key shorter than 32 bytes
 * or an IV shorter than 16 bytes, gives null instead of an exception. Encryption pushes the range
 * through a writing CryptoStream into memory, while decryption pulls it through a reading
 * CryptoStream in chunks.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace Common
{
    /** 암호화 유틸 클래스 */
    public static class EncryptionUtility
    {
        /** AES128 비트 길이 (암호화 블럭 크기) */
        public static readonly int AES_BLOCK_BIT_LENGTH = 128;
        /** AES128 바이트 크기 (암호화 블럭 크기) */
        public static readonly int AES_BLOCK_BYTE_SIZE = AES_BLOCK_BIT_LENGTH >> 3;

        /** AES256 비트 길이 (암호화 키 크기) */
        public static readonly int AES256_KEY_BIT_LENGTH = 256;
        /** AES256 바이트 크기 (암호화 키 크기) */
        public static readonly int AES256_KEY_BYTE_SIZE = AES256_KEY_BIT_LENGTH >> 3;

        /** AES128 비트 길이 (암호화 초기화 벡터 크기) */
        public static readonly int AES_IV_BIT_LENGTH = AES_BLOCK_BIT_LENGTH;
        /** AES128 바이트 크기 (암호화 초기화 벡터 크기) */
        public static readonly int AES_IV_BYTE_SIZE = AES_IV_BIT_LENGTH >> 3;

        /**
         * AES256 - CBC, PKCS7Padding 암호화 수행
         */
        public static Byte[] encrypt_AES256_CBC_PKCS7Padding(Byte[] plainBinary, int plainBinaryOffset, int plainBinarySize, Byte[] keyBinary, Byte[] ivBinary)
        {
            // Only minimum lengths are checked. Longer key or IV arrays pass and go to
            // CreateEncryptor as they are, and offset and size are not checked against the buffer.
            if (plainBinary == null || keyBinary == null || keyBinary.Length < AES256_KEY_BYTE_SIZE || ivBinary == null || ivBinary.Length < AES_IV_BYTE_SIZE)
                return null;

            Byte[] encryptedBinary = null;

            using (RijndaelManaged aesManagedObject = createObject_AES256_CBC_PKCS7Padding())
            {
                ICryptoTransform encryptionTransform = aesManagedObject.CreateEncryptor(keyBinary, ivBinary);
                using (MemoryStream encryptionStream = new MemoryStream())
                {
                    // The CryptoStream must be disposed before ToArray, because disposal writes
                    // the final padded block. For example, 20 plain bytes become 32 encrypted
                    // bytes, and 16 plain bytes also become 32 because PKCS7 then adds a whole
                    // block of padding.
                    using (CryptoStream writeStream = new CryptoStream(encryptionStream, encryptionTransform, CryptoStreamMode.Write))
                    {
                        writeStream.Write(plainBinary, plainBinaryOffset, plainBinarySize);
                    }

                    // MemoryStream.ToArray still works after the CryptoStream has closed the
                    // stream, so the ciphertext is read here, outside the inner using.
                    encryptedBinary = encryptionStream.ToArray();
                }
            }

            return encryptedBinary;
        }

        /**
         * AES256 - CBC, PKCS7Padding 복호화 수행
         */
        public static Byte[] decrypt_AES256_CBC_PKCS7Padding(Byte[] encryptedBinary, int encryptedBinaryOffset, int encryptedBinarySize, Byte[] keyBinary, Byte[] ivBinary)
        {
            if (encryptedBinary == null || keyBinary == null || keyBinary.Length < AES256_KEY_BYTE_SIZE || ivBinary == null || ivBinary.Length < AES_IV_BYTE_SIZE)
                return null;

            Byte[] plainBinary = null;

            using (RijndaelManaged aesManagedObject = createObject_AES256_CBC_PKCS7Padding())
            {
                ICryptoTransform decryptorTransform = aesManagedObject.CreateDecryptor(keyBinary, ivBinary);
                using (MemoryStream encryptedStream = new MemoryStream(encryptedBinary, encryptedBinaryOffset, encryptedBinarySize))
                {
                    using (CryptoStream readStream = new CryptoStream(encryptedStream, decryptorTransform, CryptoStreamMode.Read))
                    {
                        using (MemoryStream plainStream = new MemoryStream())
                        {
                            // The loop reads in 64 KiB chunks until Read returns 0, which happens
                            // after the final block has been unpadded.
                            Byte[] temporaryBuffer = new Byte[65536];
                            while (true)
                            {
                                // If the last block's padding does not check out, for example
                                // after a wrong key or corrupted data, this read throws a
                                // CryptographicException instead of giving null.
                                int readSize = readStream.Read(temporaryBuffer, 0, temporaryBuffer.Length);
                                if (readSize <= 0)
                                    break;

                                plainStream.Write(temporaryBuffer, 0, readSize);
                            }

                            plainBinary = plainStream.ToArray();
                        }
                    }
                }
            }

            return plainBinary;
        }

        /**
         * AES256 - CBC, PKCS7Padding 암호화 객체 생성
         */
        public static RijndaelManaged createObject_AES256_CBC_PKCS7Padding()
        {
            // Each call returns a new object that the caller owns and must dispose; both methods
            // above do so with using blocks.
            RijndaelManaged aesManagedObject = new RijndaelManaged();
            aesManagedObject.KeySize = AES256_KEY_BIT_LENGTH;
            aesManagedObject.BlockSize = AES_BLOCK_BIT_LENGTH;

            // AES-CBC Mode (DEFAULT OPTION)
            aesManagedObject.Mode = CipherMode.CBC;
            // PKCS7Padding (DEFAULT OPTION)
            aesManagedObject.Padding = PaddingMode.PKCS7;

            return aesManagedObject;
        }
    }
}
