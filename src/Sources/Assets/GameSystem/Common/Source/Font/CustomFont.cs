/*
 * Wraps a Font loaded from Resources together with a height given by the caller, and unloads the
 * previous font on each setup and on release.
 */
using System;
using UnityEngine;

namespace Common
{
	/// <summary>リソースから生成したフォント</summary>
	public class CustomFont : FontBase
	{
		// ========================================================================================

		private Font m_FontObject = null;
		/// <summary>
		/// Starts at 1, and setupCustomFont clamps it to at least 1, so 0 becomes 1.
		/// </summary>
		private int m_FontHeight = 1;

		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		public CustomFont()
		{
		}

		/// <summary>独自リソースフォントをセットアップする</summary>
		public void setupCustomFont(string resourcePath, int fontHeight)
		{
			if( m_FontObject != null )
			{
				Resources.UnloadAsset(m_FontObject);
				m_FontObject = null;
			}

			// Resources.Load returns null when nothing is found at the path, which leaves
			// getFontObject null and getFontLineHeight at 1.
			m_FontObject = Resources.Load<Font>(resourcePath);
			m_FontHeight = Math.Max(fontHeight, 1);
		}

		/// <summary>独自リソースフォントを解放する</summary>
		public void releaseCustomFont()
		{
			if( m_FontObject == null ) return;

			Resources.UnloadAsset(m_FontObject);
			m_FontObject = null;
		}

		/// <summary>フォント</summary>
		public override Font getFontObject()
		{
			return m_FontObject;
		}

		/// <summary>フォントサイズ</summary>
		public override int getFontHeight()
		{
			return m_FontHeight;
		}

		/// <summary>フォント毎に設定された"行間隔"</summary>
		public override int getFontLineHeight()
		{
			// Never below 1: a font that reports 0 gives 1, and so does having no font.
			return m_FontObject != null ? Math.Max(m_FontObject.lineHeight, 1) : 1;
		}

		/// <summary>初期化</summary>
		public override void initialize()
		{
			base.initialize();
		}

		/// <summary>解放</summary>
		public override void release()
		{
			releaseCustomFont();

			base.release();
		}
	}
}
