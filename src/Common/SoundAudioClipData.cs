/*
 * Holds a resource name, its AudioClip and the SoundChannel playing it; release puts all three
 * back to the empty values the constructor sets.
 */
using UnityEngine;

namespace Common
{
    /*!
     * @brief オーディオクリップ管理用のクラス.
     */
	public class SoundAudioClipData
	{
		public string ResName;					//!< 音源のリソース名.
		public AudioClip		Clip;				//!< (Unity)音源情報.

		public SoundChannel		ChannelData;	//!< 再生しているサウンドチャンネル.

		public SoundAudioClipData()
		{
			ResName = string.Empty;
			Clip = null;
			ChannelData = null;
		}

        //! 解放.
		public void release()
		{
			ResName = string.Empty;
			Clip = null;
			ChannelData = null;
		}
	}
}
