/*
 * Wraps a Unity font built from installed OS fonts so the font manager can hand it out like any
 * other FontBase. setupDynamicFont builds the font and replaces any earlier one.
 * releaseDynamicFont or release destroys it. Before setup, or after release, the font object is
 * null and both size getters fall back to 1.
 */
namespace Common {

	using UnityEngine;

	/// <summary>動的フォント</summary>
	public class DynamicFont : FontBase {

		//============================================================
		// 変数
		//============================================================
		/// <summary>フォントオブジェクト</summary>
		private Font m_FontObject;

		//============================================================
		// プロセス
		//============================================================
		/// <summary>コンストラクタ</summary>
		public DynamicFont() {
		}

		/// <summary>動的フォントのセットアップ</summary>
		/// <param name="fontNameArray">フォント名配列</param>
		/// <param name="fontHeight">フォントの文字高さ（ドット単位）</param>
		public void setupDynamicFont(string[] fontNameArray, int fontHeight) {
			// Destroys the font from an earlier setup first, so calling setup again replaces the
			// previous Font object instead of orphaning it.
			releaseDynamicFont();
			// Heights below 1 are raised to 1, e.g. 0 or -5 becomes 1.
			m_FontObject = Font.CreateDynamicFontFromOSFont(fontNameArray, System.Math.Max(fontHeight, 1));
		}

		/// <summary>動的フォントの解放</summary>
		public void releaseDynamicFont() {
			if(m_FontObject == null) {
				return;
			}
			Object.Destroy(m_FontObject);
			m_FontObject = null;
		}

		/// <summary>フォントオブジェクトを取得</summary>
		public override Font getFontObject() {
			return m_FontObject;
		}

		/// <summary>フォントの文字高さ（ドット単位）を取得</summary>
		public override int getFontHeight() {
			// Stays at least 1 even when Unity reports a font size of 0; use
			// isFontObjectHeightInfoEnable to tell that case apart.
			return m_FontObject != null ? System.Math.Max(m_FontObject.fontSize, 1) : 1;
		}

		/// <summary>フォントの行高さ（ドット単位）を取得</summary>
		public override int getFontLineHeight() {
			return m_FontObject != null ? System.Math.Max(m_FontObject.lineHeight, 1) : 1;
		}

		/// <summary>初期化</summary>
		public override void initialize() {
			base.initialize();
		}

		/// <summary>解放</summary>
		public override void release() {
			releaseDynamicFont();

			base.release();
		}
	}
}
