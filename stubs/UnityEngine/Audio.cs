// Stand-in for the Unity engine (UnityEngine): audio clips and sources (state and game-time length only; no sound).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// In this stub length is internal, so game code cannot read it, unlike Unity's public
	/// AudioClip.length.
	/// </summary>
	public sealed class AudioClip : Object
	{
		// Seconds, read from the WAV header.
		internal float length { get; set; }
	}

	public class AudioBehaviour : Behaviour
	{
	}

	// A voice is the Play() sound or a PlayOneShot sound; a voice that does not loop ends after its clip's length.
	public sealed class AudioSource : AudioBehaviour
	{
		private class Voice
		{
			public AudioClip clip;
			public float volumeScale;
			public float elapsed;
		}

		[SerializeField]
		private AudioClip m_Clip;
		[SerializeField]
		private float m_Volume = 1f;
		[SerializeField]
		private float m_Pitch = 1f;
		[SerializeField]
		private bool m_Loop;

		private Voice m_Main;
		private readonly List<Voice> m_OneShots = new List<Voice>();
		private bool m_Paused;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value < 0f ? 0f : value > 1f ? 1f : value; } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		public bool isPlaying
		{
			get { return !m_Paused && (m_Main != null || m_OneShots.Count > 0); }
		}

		public void Play()
		{
			m_Paused = false;
			m_Main = m_Clip != null ? new Voice { clip = m_Clip, volumeScale = 1f } : null;
		}

		public void Stop()
		{
			m_Paused = false;
			m_Main = null;
			m_OneShots.Clear();
		}

		public void Pause()
		{
			m_Paused = true;
		}

		public void UnPause()
		{
			m_Paused = false;
		}

		/// <summary>
		/// Unity also offers PlayOneShot(clip) with a scale of 1; this stub has only the
		/// two-argument form.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if(clip != null)
			{
				m_OneShots.Add(new Voice { clip = clip, volumeScale = volumeScale });
			}
		}

		internal static void advanceAll(float deltaTime)
		{
			foreach(AudioSource source in Engine.findAll<AudioSource>())
			{
				source.advance(deltaTime);
			}
		}

		private void advance(float deltaTime)
		{
			if(m_Paused)
			{
				return;
			}
			float step = deltaTime * System.Math.Abs(m_Pitch);
			if(m_Main != null)
			{
				m_Main.elapsed += step;
				if(m_Main.clip != m_Clip || (!m_Loop && m_Main.elapsed >= m_Main.clip.length))
				{
					m_Main = null;
				}
			}
			foreach(Voice voice in m_OneShots)
			{
				voice.elapsed += step;
			}
			m_OneShots.RemoveAll(v => v.elapsed >= v.clip.length);
		}

		internal void listVoices(List<(AudioSource, AudioClip, float, bool)> list)
		{
			if(m_Paused)
			{
				return;
			}
			if(m_Main != null)
			{
				list.Add((this, m_Main.clip, m_Volume, m_Loop));
			}
			foreach(Voice voice in m_OneShots)
			{
				list.Add((this, voice.clip, m_Volume * voice.volumeScale, false));
			}
		}
	}
}
