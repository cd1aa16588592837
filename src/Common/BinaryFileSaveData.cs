/*
 * Stores a save object in one file laid out as a SHA-256 digest, then a 4-byte version number,
 * then the AES-256-CBC encrypted UTF-8 JSON of the object's fields. setupBinaryFile must run
 * first: it stores the file name and the raw key and IV bytes, and readBinaryFile and
 * writeBinaryFile do nothing while that name is null or empty. CipherKey turns the raw bytes into
 * fixed-length key and IV arrays, and both directions derive them the same way. Reading checks the
 * header length and the digest before decrypting, overwrites this object's fields from the JSON,
 * and then lets a subclass upgrade data from an older version. Any failure is logged and passed to
 * an overridable hook, and the default read hook resets the data.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// バイナリーファイルでの読み書きを行うセーブデータ基底クラス.
    /// </summary>
    public abstract class BinaryFileSaveData : SaveDataBase
    {
        //! 処理済み暗号化情報パッケージクラス.
        public class CipherKey
        {
            /// <summary>
            /// Every processed key has this length, whatever the length of the raw key bytes.
            /// </summary>
            public static readonly int KEY_BINARY_LENGTH = EncryptionUtility.AES256_KEY_BYTE_SIZE;     //!< 暗号化キー情報のバイナリサイズ.
            public static readonly int IV_BINARY_LENGTH = EncryptionUtility.AES_IV_BYTE_SIZE;         //!< 初期値情報のバイナリサイズ.

            /// <summary>
            /// Stored as given by the constructor, without a copy; null or empty selects the
            /// position-based fallback in the make methods.
            /// </summary>
            private byte[] m_RawKeyBinary;  //!< 暗号化キー情報(生データ).
            private byte[] m_RawIvBinary;   //!< 初期値情報(生データ).

            //! コンストラクタ.
            public CipherKey(byte[] rawKeyBinary, byte[] rawIvBinary)
            {
                m_RawKeyBinary = rawKeyBinary;
                m_RawIvBinary = rawIvBinary;
            }

            //! 処理済み暗号化キー情報を作成.
            public byte[] makeProcessedKeyBinary()
            {
                // Builds a new array on each call, and the same raw bytes always give the same
                // result, so writeBinaryFile and readBinaryFile agree on the key.
                byte[] binary = new byte[KEY_BINARY_LENGTH];

                if (m_RawKeyBinary != null && 0 < m_RawKeyBinary.Length)
                {
                    //生データがあったらそれをもとに作る.
                    uint index = 0;
                    // Cycles through the raw bytes: with a 3-byte raw key, output bytes 0,1,2,3,4
                    // read raw indices 0,1,2,0,1. Raw bytes past the output length are never read.
                    for (uint i = 0; i < KEY_BINARY_LENGTH; i++)
                    {
                        binary[i] = (byte)(m_RawKeyBinary[index] ^ 0xBE);   //情報の一部を隠すためにXORをかけておく.

                        // Wraps index back to 0 after the last raw byte, which keeps every read
                        // inside the array for any non-empty raw length.
                        if (index < m_RawKeyBinary.Length - 1)
                        {
                            index++;
                        }
                        else
                        {
                            index = 0;
                        }
                    }
                }
                else
                {
                    //生データがなければ適当なキー情報を作る.
                    for (uint i = 0; i < KEY_BINARY_LENGTH; i++)
                    {
                        // Depends only on i, so every instance created without raw key bytes
                        // derives the same key.
                        binary[i] = (byte)((i * 17 + 151) ^ 0xD9);   //適当な操作をかけておく.
                    }
                }

                return binary;
            }

            //! 処理済み初期値情報を作成.
            public byte[] makeProcessedIvBinary()
            {
                // Uses the same cycling scheme as the key, but with the IV length and its own XOR
                // and fallback constants.
                byte[] binary = new byte[IV_BINARY_LENGTH];

                if (m_RawIvBinary != null && 0 < m_RawIvBinary.Length)
                {
                    //生データがあったらそれをもとに作る.
                    uint index = 0;
                    for (uint i = 0; i < IV_BINARY_LENGTH; i++)
                    {
                        binary[i] = (byte)(m_RawIvBinary[index] ^ 0xA5);   //情報の一部を隠すためにXORをかけておく.

                        if (index < m_RawIvBinary.Length - 1)
                        {
                            index++;
                        }
                        else
                        {
                            index = 0;
                        }
                    }
                }
                else
                {
                    //生データがなければ適当なキー情報を作る.
                    for (uint i = 0; i < IV_BINARY_LENGTH; i++)
                    {
                        binary[i] = (byte)((i * 29 + 113) ^ 0x9E);   //適当な操作をかけておく.
                    }
                }

                return binary;
            }

            //! 生データ(キー)を取得.
            public byte[] getRawKeyBinary()
            {
                // Returns the stored array itself, so changes made by the caller alter the keys
                // derived later.
                return m_RawKeyBinary;
            }

            //! 生データ(初期値)を取得.
            public byte[] getRawIvBinary()
            {
                return m_RawIvBinary;
            }
        }

        //! 読み込み系例外クラス.
        public class ReadException : Exception
        {
            //! コンストラクタ.
            private ReadException()
                : base()
            {
            }

            //! コンストラクタ.
            public ReadException(string message)
                : base(message)
            {
            }

            //! コンストラクタ.
            public ReadException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        //! セーブデータのバージョン情報を返す.
        public abstract uint getSaveDataVersion();

        //! ファイルヘッダーのデータサイズ.
        private static readonly int FILE_HEADER_SIZE =
            HashUtility.SHA256_HASH_BYTE_SIZE //ファイルの有効性を示すダイジェスト値.
            + 4; // セーブデータのバージョン情報(uint).

        /// <summary>
        /// Relative file name, resolved under the save directory by makeSaveFilePath on every read
        /// and write.
        /// </summary>
        private string m_FilePath;          //!< バイナリファイルのパス.
        /// <summary>
        /// Set together with m_FilePath in setupBinaryFile; it stays null until then.
        /// </summary>
        private CipherKey m_CipherKey;      //!< 暗号化キー情報.

        //! コンストラクタ.
        protected BinaryFileSaveData()
        {
        }

        //! バイナリファイルの読み込みに失敗した時に呼ばれるイベント.
        protected virtual void onBinaryFileReadFailed(Exception exception)
        {
            // Runs for every kind of read failure. This includes a failure inside
            // onSaveDataUpgrade, after the JSON has already overwritten fields, so by default the
            // object never keeps a partly loaded state.
            resetData();
        }

        //! バイナリファイルの書き込みに失敗した時に呼ばれるイベント.
        protected virtual void onBinaryFileWriteFailed(Exception exception)
        {
        }

        //! セーブデータを新バージョン用に変形する時に呼ばれるイベント.
        protected virtual void onSaveDataUpgrade(uint readSaveDataVersion)
        {
        }

        //! バイナリファイルのセットアップを行う.
        public void setupBinaryFile(string filePath, byte[] rawKeyBinary, byte[] rawIvBinary)
        {
            // Only stores the settings and does not touch the file; a later call replaces both the
            // path and the key.
            m_FilePath = filePath;
            m_CipherKey = new CipherKey(rawKeyBinary, rawIvBinary);
        }

        //! バイナリファイルの読み込みを行う.
        public void readBinaryFile()
        {
            // With no path there is also no CipherKey yet (both are set in setupBinaryFile), so
            // the method returns before anything would use it.
            if (m_FilePath == null || m_FilePath.Length <= 0)
            {
                return;
            }

            try
            {
                string filePath = makeSaveFilePath(m_FilePath);

                FileInfo saveFileInfo = new FileInfo(filePath);
                // A missing file is not treated as a failure: no hook runs, and fields keep their
                // current values, which are the resetData defaults after initialize.
                if (!saveFileInfo.Exists)
                {
                    //ファイルが存在しなかったら何もしない.
                    return;
                }

                int fileSize = (int)saveFileInfo.Length;

                byte[] fileBinary = new byte[fileSize];

                using (FileStream fileStream = saveFileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Reads the whole file into one buffer, which the header, digest and
                    // decryption steps then index by offset.
                    fileStream.Read(fileBinary, 0, fileSize);
                }

                byte[] readHashBinary = new byte[HashUtility.SHA256_HASH_BYTE_SIZE];
                uint readSaveDataVersion = 0;

                //データを読み込んでいく.
                if (fileSize < FILE_HEADER_SIZE)
                {
                    // Rejects files too short to hold the digest and version before any offset
                    // into them is read.
                    throw new ReadException(string.Format("Common.BinaryFileSaveData readBinaryFile : Broken file header! [{0}] < [{1}]", fileSize, FILE_HEADER_SIZE));    //ヘッダ情報が足りてない.
                }

                //ダイジェスト値を読み込む.
                Buffer.BlockCopy(fileBinary, 0, readHashBinary, 0, HashUtility.SHA256_HASH_BYTE_SIZE);

                //セーブデータのバージョンを読み込む.
                readSaveDataVersion = BitConverter.ToUInt32(fileBinary, HashUtility.SHA256_HASH_BYTE_SIZE);

                //ダイジェスト値の検証.
                byte[] hash = HashUtility.makeHashBinary_SHA256(fileBinary, FILE_HEADER_SIZE, fileSize - FILE_HEADER_SIZE);
                // compareBinary returns 0 when the two ranges are equal. Only the bytes after the
                // header are hashed, matching writeBinaryFile, which hashes the ciphertext alone.
                if (BinaryUtility.compareBinary(readHashBinary, 0, HashUtility.SHA256_HASH_BYTE_SIZE, hash, 0, HashUtility.SHA256_HASH_BYTE_SIZE) != 0)
                {
                    throw new ReadException(string.Format("Common.BinaryFileSaveData readBinaryFile : Broken file body! [{0}] != [{1}]", StringUtility.convertBinaryToHexString(readHashBinary, 0, readHashBinary.Length), StringUtility.convertBinaryToHexString(hash, 0, hash.Length)));    //壊れている =ハッシュ値が一致していない.
                }

                //暗号処理解除.
                byte[] keyBinary = m_CipherKey.makeProcessedKeyBinary();
                byte[] ivBinary = m_CipherKey.makeProcessedIvBinary();
                // Decrypts only the body after the header, using the key and IV derived from the
                // same raw bytes as on write.
                byte[] unencryptBinary = EncryptionUtility.decrypt_AES256_CBC_PKCS7Padding(fileBinary, FILE_HEADER_SIZE, fileSize-FILE_HEADER_SIZE, keyBinary, ivBinary);

                //UTF-8のバイナリからjson文字列に変換.
                string jsonStr = Encoding.UTF8.GetString(unencryptBinary, 0, unencryptBinary.Length);

                //jsonをオブジェクトにして上書き.
                JsonUtility.FromJsonOverwrite(jsonStr, this);

                // FromJsonOverwrite has already run, and fields absent from the JSON keep their
                // previous (default) values. The upgrade hook therefore sees old data merged onto
                // defaults.
                uint nowSaveDataVersion = getSaveDataVersion();
                // The hook runs only for older files. For example, a stored version 1 with a
                // current version 2 calls onSaveDataUpgrade(1); an equal or newer stored version
                // skips it.
                if (nowSaveDataVersion > readSaveDataVersion)
                {
                    //新しいバージョンになっているのでデータを適切に変形する.
                    onSaveDataUpgrade(readSaveDataVersion);
                }
            }
            catch (Exception exception)
            {
                // Catches every exception from the steps above, including ReadException, file I/O,
                // decryption and JSON errors, and logs it before the hook runs.
                Debug.LogException(exception);
                onBinaryFileReadFailed(exception);
            }
        }

        //! バイナリファイルの書き込みを行う.
        public void writeBinaryFile()
        {
            // Same guard as readBinaryFile, so nothing is written until setupBinaryFile has
            // supplied a non-empty name.
            if (m_FilePath == null || m_FilePath.Length <= 0)
            {
                return;
            }

            try
            {
                //オブジェクトをjsonに変換.
                string jsonStr = JsonUtility.ToJson(this, false);

                //jsonをUTF-8上のバイナリに変換.
                byte[] rawBinary = Encoding.UTF8.GetBytes(jsonStr);

                //暗号化する.
                byte[] keyBinary = m_CipherKey.makeProcessedKeyBinary();
                byte[] ivBinary = m_CipherKey.makeProcessedIvBinary();
                // With PKCS7 padding the ciphertext grows to the next multiple of the 16-byte AES
                // block; for example, 40 bytes of JSON become 48.
                byte[] cipherBinary = EncryptionUtility.encrypt_AES256_CBC_PKCS7Padding(rawBinary, 0, rawBinary.Length, keyBinary, ivBinary);

                //ダイジェスト値を取る.
                byte[] hash = HashUtility.makeHashBinary_SHA256(cipherBinary, 0, cipherBinary.Length);

                //セーブデータのバージョンを取得.
                uint nowSaveDataVersion = getSaveDataVersion();

                //ファイルオープン.
                string filePath = makeSaveFilePath(m_FilePath);
                // Writes are in the same order that readBinaryFile reads: the digest at offset 0,
                // then the version from BitConverter, then the ciphertext. BitConverter uses the
                // machine's byte order for both directions.
                FileInfo saveFileInfo = new FileInfo(filePath);
                DirectoryInfo directoryInfo = saveFileInfo.Directory;
                // Creates the save directory if it is missing, because opening the file with
                // FileMode.Create needs the directory to exist.
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }

                //ファイルに書き込み.
                //byte[] { ダイジェスト値, セーブデータのバージョン, 暗号化されたBinary }
                using (FileStream fileStream = saveFileInfo.Open(FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    //ダイジェスト値.
                    fileStream.Write(hash, 0, HashUtility.SHA256_HASH_BYTE_SIZE);

                    //バージョン情報.
                    fileStream.Write(BitConverter.GetBytes(nowSaveDataVersion), 0, 4);

                    //暗号化されたBinary.
                    fileStream.Write(cipherBinary, 0, cipherBinary.Length);
                }
            }
            catch (Exception exception)
            {
                // Failures are logged and passed to the hook; the default hook does nothing, so
                // the object's in-memory fields are left as they were.
                Debug.LogException(exception);
                onBinaryFileWriteFailed(exception);
            }
        }

        //! バイナリファイルのパスを取得.
        public string getFilePath()
        {
            return m_FilePath;
        }

        //! 暗号化キー情報を取得.
        public CipherKey getCipherKey()
        {
            // Null until setupBinaryFile has been called.
            return m_CipherKey;
        }

        //! 初期化.
        public override void initialize()
        {
            // SaveDataBase.initialize calls resetData, so defaults are in place before any
            // readBinaryFile.
            base.initialize();
        }

        //! 解放.
        public override void release()
        {
            base.release();
        }
    }
}
