/*
 * Manages fixed pools of sound-effect and background-music channels, each backed by an AudioSource
 * added to the main frame's GameObject. Sound lists registered per channel type map a number to a
 * resource name, priority, volume and loop flag. playSE and playBGM check that number, choose a
 * channel, then fetch the clip from a per-type cache with one slot per channel, loading it through
 * Resources only on a miss. update() must be called once per frame; it drives every playing
 * channel and advances the counters that limit how often an SE repeats. After release() no other
 * member should be used, because it nulls the arrays they index.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Common
{
public class SoundManager {
	
  /// <summary>
  /// MAX is used as the count of channel types, and the arrays below are indexed by these values.
  /// </summary>
  public enum CHANNEL_TYPE
  {
    SE = 0,
    BGM,
    MAX
  };

  public enum CMN_SE_NO {
    DECISION = 0,
    CANCEL,
    START,
  };

  public enum CMN_BGM_NO {
    APP_BGM = 0,
  };

  public static readonly string SE_DATA_BASE_PATH  = "Sound/se_data/";
  public static readonly string BGM_DATA_BASE_PATH = "Sound/bgm_data/";

  /// <summary>
  /// Sound-list volumes are fractions of this value; a Vol of 2048 gives 0.5 before vol_rate is
  /// applied.
  /// </summary>
  public  const  int VOL_MAX = 4096;
  private static readonly int SE_CHANNEL_MAX = 16;
  private static readonly int BGM_CHANNEL_MAX = 2;
  /// <summary>
  /// Entries follow CHANNEL_TYPE order: 16 SE channels, then 2 BGM channels.
  /// </summary>
  private static readonly int[] CHANNEL_NUM = new int[] {
    SE_CHANNEL_MAX,
    BGM_CHANNEL_MAX,
  };

  private static readonly string[] DEFAULT_CHANNEL_DATA_BASE_PATH = new string[] {
    SE_DATA_BASE_PATH,
    BGM_DATA_BASE_PATH,
  };

  /// <summary>
  /// The minimum number of update() frames before the same clip can restart on an explicitly chosen
  /// SE channel.
  /// </summary>
  private static readonly uint DEFAULT_CONTINUOUSLY_PLAY_FRAME = 2;
  /// <summary>
  /// Marks that no BGM is current, for m_NowBgmNo.
  /// </summary>
  public  const int SOUND_NONE_NO = -1;

  private MainFrame m_MainFrame;
  private List<SoundChannel> [] m_ChannelDataList;
  private List<SoundAudioClipData> [] m_ChannelAudioClipDataList;
  private SoundListBase[] m_SoundList;
  private uint m_ContinuouslyPlayFrame;
  /// <summary>
  /// One frame counter per SE channel. update() increments it, and playSE resets it only when it
  /// lets a repeat through.
  /// </summary>
  private uint[] m_SEPlayFrameCountList;
  private string[] m_DataBasePathList;
  private int m_NowBgmNo;

  public SoundManager(MainFrame mainFrame) {
    m_MainFrame =  mainFrame;
    m_ChannelDataList = new List<SoundChannel>[(int)CHANNEL_TYPE.MAX];
    for (int channel_type = 0; channel_type < (int)CHANNEL_TYPE.MAX; ++channel_type) {
      m_ChannelDataList[channel_type] = new List<SoundChannel>();
      for (int channel_no = 0; channel_no < CHANNEL_NUM[channel_type]; ++channel_no) {
        // Adds one AudioSource per channel, 18 in all. The channel index is narrowed to a byte,
        // and the channel keeps its own number and type.
        SoundChannel channel_data = new SoundChannel(m_MainFrame.gameObject.AddComponent<AudioSource>(),
                                                                (byte)channel_no, (CHANNEL_TYPE)channel_type);
        m_ChannelDataList[channel_type].Add(channel_data);
      }
    }
    m_ChannelAudioClipDataList = new List<SoundAudioClipData>[(int)CHANNEL_TYPE.MAX];
    for (int type = 0; type < (int)CHANNEL_TYPE.MAX; ++type) {
      m_ChannelAudioClipDataList[type] = new List<SoundAudioClipData>();
      for (int channel_no = 0; channel_no < CHANNEL_NUM[type]; ++channel_no) {
        // The clip cache has exactly one slot per channel of that type, so at most that many
        // distinct clips stay loaded per type.
        SoundAudioClipData clip_data = new SoundAudioClipData();
        m_ChannelAudioClipDataList[type].Add(clip_data);
      }
    }
    m_DataBasePathList = new string[(int)CHANNEL_TYPE.MAX];
    for (int type = 0; type < (int)CHANNEL_TYPE.MAX; ++type) {
      m_DataBasePathList[type] = DEFAULT_CHANNEL_DATA_BASE_PATH[type];
    }
    m_SoundList = new SoundListBase[(int)CHANNEL_TYPE.MAX];
    for (int type = 0; type < (int)CHANNEL_TYPE.MAX; ++type) {
      m_SoundList[type] = null;
    }
    m_SEPlayFrameCountList = new uint[CHANNEL_NUM[(int)CHANNEL_TYPE.SE]];
    for (int channel_no = 0; channel_no < CHANNEL_NUM[(int)CHANNEL_TYPE.SE]; ++channel_no) {
      m_SEPlayFrameCountList[channel_no] = 0;
    }
    m_NowBgmNo = SOUND_NONE_NO;
    m_ContinuouslyPlayFrame = DEFAULT_CONTINUOUSLY_PLAY_FRAME;
  }

  public MainFrame getMainFrame() {
    return m_MainFrame;
  }

  public void setSEDataPath(string path) {
    m_DataBasePathList[(int)CHANNEL_TYPE.SE] = path;
    return;
  }

  public void setBGMDataPath(string path) {
    m_DataBasePathList[(int)CHANNEL_TYPE.BGM] = path;
    return;
  }

  public void setSEList(SoundListBase sound_list) {
    m_SoundList[(int)CHANNEL_TYPE.SE] = sound_list;
  }

  public void setBGMList(SoundListBase sound_list) {
    m_SoundList[(int)CHANNEL_TYPE.BGM] = sound_list;
  }

  public void setContinuouslyPlayFrame(uint frame) {
    m_ContinuouslyPlayFrame = frame;
  }

  public void setSEMaxVolume(float vol_rate) {
    setMaxVolume(CHANNEL_TYPE.SE, vol_rate);
  }

  public void setBGMMaxVolume(float vol_rate) {
    // The log message reads roughly "BGM volume" followed by the rate.
    Debug.Log("BGMボリューム[" + vol_rate + "]");
    setMaxVolume(CHANNEL_TYPE.BGM, vol_rate);
  }

  public void setSEMasterVolume(float vol_rate) {
    setMasterVolume(CHANNEL_TYPE.SE, vol_rate);
  }

  public void setBGMMasterVolume(float vol_rate) {
    setMasterVolume(CHANNEL_TYPE.BGM, vol_rate);
  }

  public void playAppBGM() {
    playBGM((int)CMN_BGM_NO.APP_BGM);
  }

  public void pauseBGM() {
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)SoundManager.CHANNEL_TYPE.BGM];
    for (int index = 0; index < play_data_list.Count; ++index) {
      play_data_list[index].pause();
    }
  }

  public void resumeBGM() {
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)SoundManager.CHANNEL_TYPE.BGM];
    for (int index = 0; index < play_data_list.Count; ++index) {
      play_data_list[index].resume();
    }
  }

  public void pause() {
    for (int channel_type = 0; channel_type < (int)CHANNEL_TYPE.MAX; ++channel_type) {
      List<SoundChannel> play_data_list = m_ChannelDataList[channel_type];
      for (int index = 0; index < play_data_list.Count; ++index) {
        play_data_list[index].pause();
      }
    }
  }

  public void resume() {
    for (int channel_type = 0; channel_type < (int)CHANNEL_TYPE.MAX; ++channel_type) {
      List<SoundChannel> play_data_list = m_ChannelDataList[channel_type];
      for (int index = 0; index < play_data_list.Count; ++index) {
        play_data_list[index].resume();
      }
    }
  }

  /// <summary>
  /// channel_no -1 picks a channel automatically, and such plays skip the repeat limit. A se_no
  /// below zero, or one beyond the list, is ignored.
  /// </summary>
  public void playSE(int se_no, int channel_no = -1, float vol_rate = 1.0f, ushort fade_frame = 0, float pitch = 1.0f) {
    SoundListBase sound_list = getSoundList(CHANNEL_TYPE.SE);
    if (se_no < 0) {
      return;
    }
    if (sound_list == null) {
      Debug.Log("SEのサウンドリストが登録されていない se_no:[" + se_no + "] ->setSEList");
      return;
    }
    if (sound_list.getDataNum() <= se_no) {
      Debug.Log("データ数より大きいNoが指定されている se_no:[" + se_no + "] datanum:[" + sound_list.getDataNum() + "]");
      return;
    }
    // Rejects explicit channel numbers beyond the SE pool; the message reads roughly "SE channel
    // is above the channel maximum".
    if (channel_no > 0 && (CHANNEL_NUM[(int)CHANNEL_TYPE.SE] <= channel_no)) {
      Debug.Log("SEの指定チャンネルがチャンネル最大数より大きい channel_no:["
      + channel_no + "] MAX:[" + CHANNEL_NUM[(int)CHANNEL_TYPE.SE] + "]");
      return;
    }
    SoundListBase.PARAM param = sound_list.getParam(se_no);
    // Returns null when every channel is busy with a higher priority, and the sound is then
    // dropped.
    SoundChannel channel_data = getNotUseChannel(CHANNEL_TYPE.SE, param.Pri, channel_no);
    if (channel_data == null) {
      return;
    }

    string resource_name = sound_list.getName(se_no);
    float vol = vol_rate * ((float)param.Vol / VOL_MAX);
    AudioClip audio_clip = getAudioClip(CHANNEL_TYPE.SE, resource_name, channel_data);
    bool play_flg = true;
    // The repeat limit applies only when a channel was named and already holds this clip. With the
    // limit at 2, a play at counter 5 goes through and resets to 0, a call at counter 1 is
    // skipped, and a call at counter 2 plays again.
    if (channel_no >= 0 && channel_data.getNowAudioClip() == audio_clip) {
      if (m_ContinuouslyPlayFrame <= m_SEPlayFrameCountList[channel_no]) {
        m_SEPlayFrameCountList[channel_no] = 0;
      } else {
        play_flg = false;
      }
    }
    if (play_flg) {
      channel_data.play(audio_clip, param.Pri, param.Loop, vol, fade_frame, true, pitch);
    }
  }

  public void stopSEAll(ushort fade_frame = 0) {
    List<SoundChannel> stop_data_list = m_ChannelDataList[(int)SoundManager.CHANNEL_TYPE.SE];
    for (int index = 0; index < stop_data_list.Count; ++index) {
      stop_data_list[index].stop(fade_frame);
    }
  }

  public void playBGM(int bgm_no, float vol_rate = 1.0f, ushort fade_frame = 0, bool force_flg = false) {
    SoundListBase sound_list = getSoundList(CHANNEL_TYPE.BGM);
    if (bgm_no < 0) {
      return;
    }
    if (sound_list == null) {
      Debug.Log("BGMのサウンドリストが登録されていない bgm_no:[" + bgm_no + "] ->setBGMList");
      return;
    }
    if (sound_list.getDataNum() <= bgm_no) {
      Debug.Log("データ数より大きいNoが指定されている bgm_no:[" + bgm_no + "] datanum:[" + sound_list.getDataNum() + "]");
      return;
    }
    // Asking again for the BGM that is already current does nothing unless force_flg is set.
    if (force_flg == false && m_NowBgmNo == bgm_no) {
      return;
    }
    SoundListBase.PARAM param = sound_list.getParam(bgm_no);
    // Picks the channel before stopping anything, so a free BGM channel is preferred. Then
    // stop(fade_frame) is called on every playing BGM channel.
    SoundChannel channel_data = getPlayBGMChannel(param.Pri, fade_frame);
    if (channel_data == null) {
      return;
    }

    string resource_name = sound_list.getName(bgm_no);
    float vol = vol_rate * ((float)param.Vol / VOL_MAX);
    AudioClip audio_clip = getAudioClip(CHANNEL_TYPE.BGM, resource_name, channel_data);
    channel_data.play(audio_clip, param.Pri, param.Loop, vol, fade_frame, false, 1.0f);
    // Recorded only after play is called, so the number is left unchanged when validation or
    // channel choice fails.
    m_NowBgmNo = bgm_no;
  }

  public void stopBGM(ushort fade_frame = 0) {
    List<SoundChannel> stop_data_list = m_ChannelDataList[(int)SoundManager.CHANNEL_TYPE.BGM];
    for (int index = 0; index < stop_data_list.Count; ++index) {
      stop_data_list[index].stop(fade_frame);
    }
    m_NowBgmNo = SOUND_NONE_NO;
  }

  public void setPitchBGM(float pitch) {
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)SoundManager.CHANNEL_TYPE.BGM];
    for (int index = 0; index < play_data_list.Count; ++index) {
      play_data_list[index].setPitch(pitch);
    }
  }

  public void clearAudioClipDataList() {
    for (int type = 0; type < (int)CHANNEL_TYPE.MAX; ++type) {
      List<SoundAudioClipData> clip_data_list = m_ChannelAudioClipDataList[type];
      for (int i = 0; i < clip_data_list.Count; ++i) {
        // Each cache slot releases its clip but stays in the list for reuse.
        clip_data_list[i].release();
      }
    }
  }

  public void update() {
    for (int channel_type = 0; channel_type < (int)CHANNEL_TYPE.MAX; ++channel_type) {
      List<SoundChannel> play_data_list = m_ChannelDataList[channel_type];
      for (int index = 0; index < play_data_list.Count; ++index) {
        // Only channels that are playing get their per-frame main() step.
        if (play_data_list[index].isPlay()) {
          play_data_list[index].main();
        }
      }
    }
    for (int channel_no = 0; channel_no < CHANNEL_NUM[(int)CHANNEL_TYPE.SE]; ++channel_no) {
      // All SE counters advance every frame, whether the channel is playing or not.
      ++m_SEPlayFrameCountList[channel_no];
    }
  }

  public void release() {
    for (int channel_type = 0; channel_type < (int)CHANNEL_TYPE.MAX; ++channel_type) {
      if (m_ChannelDataList[channel_type] != null) {
        m_ChannelDataList[channel_type].Clear();
      }
    }
    m_ChannelDataList = null;
    for (int type = 0; type < (int)CHANNEL_TYPE.MAX; ++type) {
      if (m_ChannelAudioClipDataList[type] != null) {
        m_ChannelAudioClipDataList[type].Clear();
      }
    }
    m_ChannelAudioClipDataList = null;
    m_DataBasePathList        = null;
    m_SoundList               = null;
    m_SEPlayFrameCountList    = null;
  }

  private SoundChannel getNotUseChannel(CHANNEL_TYPE channel_type, byte play_pri, int channel_no = -1) {
    SoundChannel ret_channel = null;
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)channel_type];
    // A valid explicit index returns that channel even while it plays, so the new sound replaces
    // the old one.
    if (0 <= channel_no && (CHANNEL_NUM[(int)channel_type] > channel_no)) {
      ret_channel = play_data_list[channel_no];
    } else {
      for (int index = 0; index < play_data_list.Count; ++index) {
        if (play_data_list[index].isPlay() == false) {
          ret_channel = play_data_list[index];
          break;
        }
      }
      if (ret_channel == null) {
        for (int index = 0; index < play_data_list.Count; ++index) {
          // As a fallback, the first channel whose current priority is not above play_pri is
          // taken; an equal priority is enough to replace it.
          if (play_data_list[index].getPriority() <= play_pri) {
            ret_channel = play_data_list[index];
            break;
          }
        }
      }
    }
    return ret_channel;
  }

  private SoundChannel getPlayBGMChannel(byte pri, ushort fade_frame) {
    SoundChannel ret_channel = getNotUseChannel(CHANNEL_TYPE.BGM, pri);
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)SoundManager.CHANNEL_TYPE.BGM];
    for (int index = 0; index < play_data_list.Count; ++index) {
      if (play_data_list[index].isPlay()) {
        play_data_list[index].stop(fade_frame);
      }
    }
    return ret_channel;
  }

  private void setMaxVolume(CHANNEL_TYPE channel_type, float vol_rate) {
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)channel_type];
    for (int index = 0; index < play_data_list.Count; ++index) {
      play_data_list[index].setMaxVolumeRate(vol_rate);
    }
  }

  private void setMasterVolume(CHANNEL_TYPE channel_type, float vol_rate) {
    List<SoundChannel> play_data_list = m_ChannelDataList[(int)channel_type];
    for (int index = 0; index < play_data_list.Count; ++index) {
      play_data_list[index].setMasterVolumeRate(vol_rate);
    }
  }

  private AudioClip loadSoundData(string res_path) {
    return Resources.Load(res_path, typeof(AudioClip)) as AudioClip;
  }

  private AudioClip getAudioClip(CHANNEL_TYPE channel_type, string res_name, SoundChannel channel_data) {
    List<SoundAudioClipData> clip_data_list = m_ChannelAudioClipDataList[(int)channel_type];
    SoundAudioClipData work_data = null;
    for (int i = 0; i < clip_data_list.Count; ++i) {
      // A slot that already holds this resource name is reused and nothing is loaded.
      if (clip_data_list[i].ResName == res_name) {
        work_data = clip_data_list[i];
        break;
      }
    }
    if (work_data == null) {
      for (int i = 0; i < clip_data_list.Count; ++i) {
        // Next choice is an empty slot. Every filled slot has a bound channel, because ChannelData
        // is set on each load.
        if (clip_data_list[i].Clip == null) {
          work_data = clip_data_list[i];
          break;
        }
      }
      if (work_data == null) {
        for (int i = 0; i < clip_data_list.Count; ++i) {
          // Then the slot last used by this same channel, whose clip that channel is about to
          // replace.
          if (clip_data_list[i].ChannelData.getChannelNo() == channel_data.getChannelNo()) {
            work_data = clip_data_list[i];
            break;
          }
        }
      }
      if (work_data == null) {
        for (int i = 0; i < clip_data_list.Count; ++i) {
          // Then a slot whose channel is no longer playing that slot's clip.
          if (clip_data_list[i].ChannelData.getNowAudioClip() != clip_data_list[i].Clip) {
            work_data = clip_data_list[i];
            break;
          }
        }
      }
      string base_path = m_DataBasePathList[(int)channel_type];
      // The resource path is the per-type base path plus the list name, for example
      // "Sound/se_data/" + name.
      string full_path = base_path + res_name;
      work_data.Clip = loadSoundData(full_path);
      work_data.ResName = res_name;
    }
    work_data.ChannelData =  channel_data;
    return work_data.Clip;
  }

  private SoundListBase getSoundList(CHANNEL_TYPE channel_type) {
    return m_SoundList[(int)channel_type];
  }

}
}
