/*
 * Holds the persisted high score as binary save data. initialize runs the base setup and then
 * configures the binary file with a name and two byte arrays. resetData sets the score back to
 * zero, and getSaveDataVersion reports SAVE_DATA_VERSION. The failure and upgrade hooks pass
 * straight to the base class.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// レコードのセーブデータクラス
  /// </summary>
  [System.Serializable]
  public class RecordSaveData : BinaryFileSaveData
  {
    /// <summary>
    /// Reported by getSaveDataVersion. onSaveDataUpgrade is given the version that was read back
    /// from the file.
    /// </summary>
    public static readonly uint SAVE_DATA_VERSION = 0x00010000;

    /// <summary>
    /// Serialized field; resetData returns it to 0.
    /// </summary>
    public int highScore = 0;

    /// <summary>
    /// データのリセット
    /// </summary>
    public override void resetData()
    {
      this.highScore = 0;
    }

    /// <summary>
    /// セーブデータバージョンを取得
    /// </summary>
    public override uint getSaveDataVersion()
    {
      return SAVE_DATA_VERSION;
    }

    /// <summary>
    /// バイナリファイルの読み込みに失敗した際に呼ばれる
    /// </summary>
    protected override void onBinaryFileReadFailed(System.Exception exception)
    {
      // Each of these hooks only calls the base class, keeping its default handling.
      base.onBinaryFileReadFailed(exception);
    }

    /// <summary>
    /// バイナリファイルの書き込みに失敗した際に呼ばれる
    /// </summary>
    protected override void onBinaryFileWriteFailed(System.Exception exception)
    {
      base.onBinaryFileWriteFailed(exception);
    }

    /// <summary>
    /// オーバーライド用：セーブデータのバージョンアップデート確認後に呼ばれる
    /// </summary>
    protected override void onSaveDataUpgrade(uint readSaveDataVersion)
    {
      base.onSaveDataUpgrade(readSaveDataVersion);
    }

    /// <summary>
    /// インスタンス初期化直後に呼ばれる
    /// </summary>
    public override void initialize()
    {
      // インスタンス初期化
      base.initialize();

      // バイナリファイルデベロップ設定
      base.setupBinaryFile(
        "rc",
        new byte[] { 0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00 },
        new byte[] { 0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00 }
        );
    }
  }
}
