/*
 * FadeVolume runs two independent linear fades, a main volume rate and a separate fade rate, each
 * advanced one step per FadeVolCalc call. It multiplies them with the max and master rates into a
 * volume clamped to 0..1. SoundChannel wraps one AudioSource with a play, pause or stop state, a
 * priority and a nested pause counter. Its main method must be called repeatedly: each call
 * advances the fades, applies the new volume, completes fade-out stops or pauses, and notices
 * clips that ended without a stop call.
 */
using UnityEngine;

namespace Common
{
     /// <summary>
     /// 音源のフェード情報.
     /// </summary>
	public class FadeVolume
	{
         //! フェード種類.
		public enum FADE_NO
		{
			NONE = 0,       //!< フェードなし.
			VOL,            //!< 音量によるフェードを行う.
			OUT_STOP,       //!< フェードさせて停止(ストップ)する.
			OUT_PAUSE,      //!< フェードさせて一時中断(ポーズ)する.
		}

		//! 音量フェードの常駐処理を行う.
		public FADE_NO FadeVolCalc()
		{
			// When several outcomes occur in one call, the result follows the order OUT_STOP, then
			// OUT_PAUSE, then VOL, then NONE.
			bool vol_change_flg = false;
			bool out_stop_onoff = false;
			bool out_pause_onoff = false;

			if(m_FadeNo!=FADE_NO.NONE)
			{
				if(m_FadeTimeCount>0)
				{
					--m_FadeTimeCount;
				}

				// Linear progress through the fade. For example, with m_FadeTime 4 the first call
				// leaves the count at 3 and ratio 0.25, so fading from 1 to 0 gives 0.75; when the
				// count reaches 0 the ratio is 1.
				float ratio = 1f - ((float)m_FadeTimeCount/m_FadeTime);

				m_NowVolRate = m_OldVolRate + (m_NextVolRate-m_OldVolRate)*ratio;

				if(m_FadeTimeCount==0)
				{
					switch( m_FadeNo )
					{
						case FADE_NO.OUT_STOP:
							out_stop_onoff = true;
						 	break;

						case FADE_NO.OUT_PAUSE:
							out_pause_onoff = true;
							m_NextVolRate = m_OldVolRate;	// 再開時はフェード前の音量に戻す.
						 	break;
					}
					m_FadeNo = FADE_NO.NONE;
					// Snaps to the exact target so the finished fade leaves no float rounding
					// error.
					m_NowVolRate = m_NextVolRate;
				}

				vol_change_flg = true;
			}

			// The second fade only changes the volume; it never stops or pauses the channel, and
			// it ends by clearing its fade type when the count reaches 0.
			if(m_VolRateFadeNo!=FADE_NO.NONE)
			{
				if(m_VolRateFadeTimeCount>0)
				{
					--m_VolRateFadeTimeCount;
				}

				float ratio = 1f - ((float)m_VolRateFadeTimeCount/m_VolRateFadeTime);

				m_NowVolFadeRate = m_OldVolFadeRate + (m_NextVolFadeRate-m_OldVolFadeRate)*ratio;

				if(m_VolRateFadeTimeCount==0)
				{
					m_VolRateFadeNo = FADE_NO.NONE;
				}
				vol_change_flg = true;
			}

			if(out_stop_onoff)
			{
				return FADE_NO.OUT_STOP;
			}

			if(out_pause_onoff)
			{
				return FADE_NO.OUT_PAUSE;
			}

			if(vol_change_flg)
			{
				return FADE_NO.VOL;
			}

			return FADE_NO.NONE;
		}

		//! 現在設定されているフェード音量を計算して求める.
		public float CalcFadeVol()
		{
			// The four factors multiply; for example 0.5 × 1 × 0.8 × 1 gives 0.4. The max and
			// master rates are stored without clamping, so the result is clamped here.
			float vol = m_NowVolRate * m_NowVolFadeRate * m_MaxVolRate * m_MasterVolRate;

			//音量リミッター処理.
			if(vol<0f)
			{
				vol=0f;
			}

			if(vol>1f)
			{
				vol=1f;
			}

			return vol;
		}

		//! フェードしている状態かを返す.
		public bool isFade(FADE_NO kind=FADE_NO.NONE)
		{
			// Checks only the main fade. With the default argument it returns true when no main
			// fade is running.
			return m_FadeNo == kind;
		}

        //! 変化レートを設定する.
		public void setRate(float rate)
		{
			//音量リミッター処理.
			if(rate<0f)
			{
				rate=0f;
			}

			if(rate>1f)
			{
				rate=1f;
			}

			// Does not cancel a running main fade; the next FadeVolCalc overwrites this value from
			// the fade's old and next rates.
			m_NowVolRate = rate;
		}

        //! 変化レートを返す.
		public float getRate()
		{
			return m_NowVolRate;
		}

        //! フェードマックス値用の変化レートを設定する.
        public void setMaxRate(float rate)
        {
            m_MaxVolRate = rate;
        }

        //! マスター用の変化レートを設定する.
        public void setMasterRate(float rate)
        {
            m_MasterVolRate = rate;
        }

        //! 指定フレーム後に指定の変化レートになるように音量フェードを行う.
		public void changeRate(float rate,ushort frame,FADE_NO fade_no_kind=FADE_NO.VOL)
		{
			// Starts from the current rate, so a call during a running fade continues smoothly
			// from wherever that fade had reached.
			m_OldVolRate = m_NowVolRate;
			m_NextVolRate = rate;

			m_FadeTime = frame;
			m_FadeTimeCount = m_FadeTime;
			m_FadeNo = fade_no_kind;
		}

        //! 指定フレーム後に指定の変化レートになるように音量フェードを行う.
        /*!
         * フェードマックス値による音量変化を行う.
         */
        public void changeFadeRate(float rate,ushort frame,FADE_NO fade_no_kind=FADE_NO.VOL)
		{
			// Runs independently of changeRate, so both fades can progress at the same time.
			m_OldVolFadeRate = m_NowVolFadeRate;
			m_NextVolFadeRate = rate;

			m_VolRateFadeTime = frame;
			m_VolRateFadeTimeCount = m_VolRateFadeTime;
			m_VolRateFadeNo = fade_no_kind;
		}

		//! コンストラクタ.
		public FadeVolume()
		{
			m_FadeNo = FADE_NO.NONE;
			m_VolRateFadeNo = FADE_NO.NONE;
			m_NowVolRate = 1.0f;
			m_OldVolRate = 1.0f;
			m_NextVolRate = 1.0f;
			m_MaxVolRate = 1f;
			m_MasterVolRate = 1f;

			m_FadeTimeCount = 1;
			m_FadeTime = 1;

			m_VolRateFadeTimeCount = 1;
			m_VolRateFadeTime = 1;
			m_NowVolFadeRate = 1.0f;
			m_OldVolFadeRate = 1.0f;
			m_NextVolFadeRate = 1.0f;
		}

		FADE_NO		m_FadeNo;
		FADE_NO		m_VolRateFadeNo;

		float	m_NowVolRate;
		float	m_OldVolRate;
		float	m_NextVolRate;

        float m_MaxVolRate;
        float m_MasterVolRate;

		ushort	m_FadeTimeCount;
		ushort	m_FadeTime;

		ushort	m_VolRateFadeTimeCount;
		ushort	m_VolRateFadeTime;
		float	m_NowVolFadeRate;
		float	m_OldVolFadeRate;
		float	m_NextVolFadeRate;

	};

    /// <summary>
    /// サウンドチャンネルのクラス.
    /// </summary>
    /*!
     * (Unity)音源(AudioSource)に対応する.
     */
    public class SoundChannel
	{
		/// <summary>
		/// Tracks this channel's own view of playback; main() compares it with
		/// AudioSource.isPlaying to notice clips that ended.
		/// </summary>
		enum STATE_KIND : byte
		{
			NONE = 0,	//!< 何も流れていない.
			PLAY,       //!< 音源が流れている.
			PAUSE,      //!< 音源が一時中断している.
		}

		//! コンストラクタ.
		internal SoundChannel( AudioSource audio_source,byte channel_no, SoundManager.CHANNEL_TYPE channel_type)
		{
			m_Data = audio_source;
			m_ChannelNo = channel_no;
			m_ChannelType = channel_type;

			m_FadeVol = new FadeVolume();

			m_State = STATE_KIND.NONE;
			m_Pri = 0;
			m_PauseCount=0;
		}

		//! 常駐処理
		internal void main()
		{
			//フェード.
			switch( m_FadeVol.FadeVolCalc() )
			{
				case FadeVolume.FADE_NO.VOL:
					m_Data.volume = m_FadeVol.CalcFadeVol();
				 	break;
				case FadeVolume.FADE_NO.OUT_STOP:
					subStop();
				 	break;
				case FadeVolume.FADE_NO.OUT_PAUSE:
					subPause();
				 	break;
			}

			//管理外の再生終了がないかをチャック.
			if(isPlay()==true
				&& m_Data.isPlaying==false
			)
			{
				setState(STATE_KIND.NONE);
				m_Data.clip = null;
				m_Data.pitch = 1f;
			}
		}

        //! 再生する.
		internal void play(AudioClip audio_clip,byte priority,bool loop_flg,float vol_rate=1f,ushort fade_frame=0,bool one_shot_flg=false,float pitch=1f)
		{
			m_Data.clip = audio_clip;
			m_Data.loop = loop_flg;
			m_Data.pitch = pitch;

			m_PauseCount = 0;

			// A fade-in starts at 0 and ramps to vol_rate over fade_frame calls to main().
			if(fade_frame>0)
			{
				setVolume(0f);
				m_FadeVol.setRate(0f);
				m_FadeVol.changeRate(vol_rate,fade_frame,FadeVolume.FADE_NO.VOL);
			}
			else
			{
				setVolume(vol_rate);
			}

			setPriority(priority);

            if (one_shot_flg)
            {
                // Passes the volume just set, which is 0 when a fade-in was requested.
                m_Data.PlayOneShot(m_Data.clip, m_Data.volume);
            }
            else
            {
                m_Data.Play();
            }

			setState(STATE_KIND.PLAY);
		}

        //! 停止する.
		public void stop(ushort fade_frame=0)
		{
			// Does nothing on a stopped channel. A second faded stop does not restart a fade-out
			// that is already running, but it does replace a running faded pause.
			if(isStop()==false)
			{
				if(fade_frame>0)
				{
					if(m_FadeVol.isFade(FadeVolume.FADE_NO.OUT_STOP)==false)
					{
						m_FadeVol.changeRate(0f,fade_frame,FadeVolume.FADE_NO.OUT_STOP);
					}
				}
				else
				{
					subStop();
				}
			}
		}

        //! 一時中断する.
		public void pause(ushort fade_frame=0)
		{
			// A faded pause raises the pause count only when its fade finishes, through subPause
			// in main().
			if(fade_frame>0)
			{
				m_FadeVol.changeRate(0f,fade_frame,FadeVolume.FADE_NO.OUT_PAUSE);
			}
			else
			{
				subPause();
			}
		}

        //! 一時中断を解除して再生を再開する.
		public void resume()
		{
			// Pauses nest. For example, two pauses raise the count to 2; the first resume leaves
			// it at 1 and the channel stays paused, and the second resume unpauses it.
			if(--m_PauseCount<=0)
			{
				if(isPause())
				{
					m_Data.UnPause();
					// After a faded pause, the rate was restored to its pre-fade value when the
					// fade finished, so resuming brings back the earlier volume.
					setVolume(m_FadeVol.getRate());
					setState(STATE_KIND.PLAY);
				}
			}
		}

        //! 音量(ボリューム値)を設定する.
		public void setVolume(float vol_rate)
		{
			m_FadeVol.setRate(vol_rate);
			// Computed from all four factors, so the AudioSource volume stays within 0..1.
			m_Data.volume = m_FadeVol.CalcFadeVol();
		}

        //! フェードマックス用の音量値を設定する.
		public void setMaxVolumeRate(float vol_rate)
		{
            m_FadeVol.setMaxRate(vol_rate);
			// Reapplies the current rate so the new factor reaches the AudioSource immediately,
			// not only at the next fade step.
			setVolume(m_FadeVol.getRate());
        }

        //! マスター用の音量値を設定する.
		public void setMasterVolumeRate(float vol_rate)
		{
            m_FadeVol.setMasterRate(vol_rate);
            setVolume(m_FadeVol.getRate());
        }

        //! ピッチを設定する.
		public void setPitch(float pitch)
		{
			m_Data.pitch = pitch;
		}

        //! 再生状態かを返す.
		public bool isPlay()
		{
			return (m_State == STATE_KIND.PLAY);
		}

        //! 停止状態かを返す.
		public bool isStop()
		{
			return (m_State == STATE_KIND.NONE);
		}

        //! 一時中断状態かを返す.
		public bool isPause()
		{
			return (m_State == STATE_KIND.PAUSE);
		}

        //! 再生優先順位を返す.
		public byte getPriority()
		{
			return m_Pri;
		}

        //! ループ再生中かを返す.
		public bool isLoop()
		{
			return m_Data.loop;
		}

        //! チャンネル番号を返す.
		public byte getChannelNo()
		{
			return m_ChannelNo;
		}

        //! チャンネル種別を返す.
		public SoundManager.CHANNEL_TYPE getChannelType()
		{
			return m_ChannelType;
		}

        //! 現在の音源を取得する.
		public AudioClip getNowAudioClip()
		{
			return m_Data.clip;
		}

        //! 停止させるプログラム.
		private void subStop()
		{
			m_Data.Stop();
			setState(STATE_KIND.NONE);
			// Clears nested pauses so a stopped channel needs no extra resume calls; play() also
			// clears the count.
			m_PauseCount = 0;
		}

        //! 一時中断させるプログラム.
		private void subPause()
		{
			// Counts every pause request, even when the channel is not playing, but calls
			// AudioSource.Pause only from the PLAY state.
			++m_PauseCount;

			if(isPlay())
			{
				m_Data.Pause();
				setState(STATE_KIND.PAUSE);
			}
		}

        //! 優先順位を設定する.
		private void setPriority(byte pri)
		{
			m_Pri = pri;
		}

        //! サウンドチャンネルの状態を設定する.
		private void setState(STATE_KIND state)
		{
			m_State = state;
		}

		AudioSource		m_Data;
		byte			m_Pri;
		FadeVolume		m_FadeVol;
		STATE_KIND		m_State;
		byte            m_ChannelNo;
		SoundManager.CHANNEL_TYPE   m_ChannelType;
		/// <summary>
		/// Number of outstanding pause requests; resume unpauses only when it drops to 0 or below.
		/// </summary>
		int             m_PauseCount;

	};
}
