/*
 * Defines the BGM and SE tables that the sound manager is given at startup. In each class an enum
 * supplies the index, and a name array and a parameter array list their entries in that enum
 * order. getName and getParam read by index, while getDataNum returns the enum's MAX.
 */
using UnityEngine;
using Common;

namespace App
{
  /// <summary>
  /// サウンドBGMリスト
  /// </summary>
  public class SoundBgmList : SoundListBase
  {
    public enum BGM_NO
    {
      BGM_CMN,

      MAX
    }

    /// <summary>
    /// Must stay in BGM_NO order: index 0, BGM_CMN, maps to common_bgm.
    /// </summary>
    private string[] m_NameList = {
				//--------------------------
				// BGM_NO.による定義に従って並べてください
				"common_bgm",
    };

    static private PARAM[] m_ParamList = {
				//--------------------------
				// BGM_NO.による定義に従って並べてください
				new PARAM( 0, SoundManager.VOL_MAX, true ),
    };

    /// <summary>
    /// リスト要素名を取得
    /// </summary>
    public override string getName(int no)
    {
      // An index at or past the array length falls back to entry 0 instead of throwing. For
      // example, no = 1 returns common_bgm.
      if (m_NameList.Length <= no) { return m_NameList[0]; }
      return m_NameList[no];
    }

    /// <summary>
    /// パラメータを取得
    /// </summary>
    public override PARAM getParam(int no)
    {
      if (m_ParamList.Length <= no) { return m_ParamList[0]; }
      return m_ParamList[no];
    }

    /// <summary>
    /// データ数取得
    /// </summary>
    public override int getDataNum()
    {
      // The count comes from the enum, not the arrays, so the enum and both arrays must grow
      // together.
      return (int)BGM_NO.MAX;
    }
  }

  /// <summary>
  /// サウンドSEリスト
  /// </summary>
  public class SoundSeList : SoundListBase
  {
    public enum SE_NO
    {
			DECISION = 0,
			CANCEL,
			START,
			TANE,
			TURN,
			FURIKAKE,
			COOK,
			NARABERU,
			OK,
			MISS,
			END,

      MAX
    }

    /// <summary>
    /// Order follows SE_NO. DECISION (0) and START (2) both map to ok_button.
    /// </summary>
    private string[] m_NameList = {
				//--------------------------
				// SE_NO.による定義に従って並べてください
				"ok_button",
				"cancel_button",
				"ok_button",
				"tane",
				"turn",
				"furikake",
				"cook",
				"naraberu",
				"ok",
				"miss",
				"end",
    };

    static private PARAM[] m_ParamList = {
				//--------------------------
				// SE_NO.による定義に従って並べてください
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
				new PARAM( 0, SoundManager.VOL_MAX, false	),
    };

    /// <summary>
    /// リスト要素名を取得
    /// </summary>
    public override string getName(int no)
    {
      if (m_NameList.Length <= no) { return m_NameList[0]; }
      return m_NameList[no];
    }

    /// <summary>
    /// パラメータを取得
    /// </summary>
    public override PARAM getParam(int no)
    {
      if (m_ParamList.Length <= no) { return m_ParamList[0]; }
      return m_ParamList[no];
    }

    /// <summary>
    /// データ数取得
    /// </summary>
    public override int getDataNum()
    {
      // MAX equals 11, matching the eleven names and eleven parameters.
      return (int)SE_NO.MAX;
    }
  }
}
