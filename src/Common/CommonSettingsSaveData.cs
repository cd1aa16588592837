/*
 * Holds the common settings flags (first setup done, BGM enabled, SE enabled) and saves them
 * through the encrypted binary file handling of BinaryFileSaveData. initialize first resets the
 * flags to defaults and then registers the file name and raw key and IV bytes; callers still have
 * to call readBinaryFile or writeBinaryFile.
 */
using System;

namespace Common
{
    [Serializable]
    /*!
     * @brief 共通設定のセーブデータ.
     */
    public class CommonSettingsSaveData : BinaryFileSaveData
    {
        /// <summary>
        /// Written into each saved file and compared on read; raising it makes older files trigger
        /// onSaveDataUpgrade.
        /// </summary>
        public static readonly uint SAVE_DATA_VERSION = 0x00010000;   //!< セーブデータのバージョン.

        public bool firstSettingsCompleted;     //初回設定が完了しているか.
        public bool bgmEnable;                  // BGM再生可能か.
        public bool seEnable;                   // SE再生可能か.

        //! コンストラクタ.
        public CommonSettingsSaveData()
        {
        }

        //! データのリセット.
        public override void resetData()
        {
            // Defaults are applied at initialize and again whenever a read fails through the base
            // read-failure hook.
            firstSettingsCompleted = false;
            bgmEnable = true;
            seEnable = true;
        }

        //! バージョン情報を返す.
        public override uint getSaveDataVersion()
        {
            return SAVE_DATA_VERSION;
        }

        //! バイナリファイルの読み込みに失敗した時に呼ばれるイベント.
        protected override void onBinaryFileReadFailed(Exception exception)
        {
            base.onBinaryFileReadFailed(exception);
        }

        //! バイナリファイルの書き込みに失敗した時に呼ばれるイベント.
        protected override void onBinaryFileWriteFailed(Exception exception)
        {
            base.onBinaryFileWriteFailed(exception);
        }

        //! セーブデータを新バージョン用に変形する時に呼ばれるイベント.
        protected override void onSaveDataUpgrade(uint readSaveDataVersion)
        {
            base.onSaveDataUpgrade(readSaveDataVersion);
        }

        //! 初期化.
        public override void initialize()
        {
            // Runs SaveDataBase.initialize, which calls resetData, before the file is configured,
            // so defaults exist before any read.
            base.initialize();

            //バイナリファイルの設定.
            setupBinaryFile(
                "cost"
            , new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }
            , new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }
            );
        }
    }
}
