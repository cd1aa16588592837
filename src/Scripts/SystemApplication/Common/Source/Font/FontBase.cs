/*
 * Common base for fonts managed by FontManager: subclasses supply the Unity Font object and its
 * sizes, and the base adds a check for usable size data and a typed route back to the owning
 * manager.
 */
namespace Common {

	using UnityEngine;

	/// <summary>フォント</summary>
	public abstract class FontBase : SimpleInstance {

		//============================================================
		// プロセス
		//============================================================
		/// <summary>コンストラクタ</summary>
		protected FontBase() {
		}

		/// <summary>フォントオブジェクトを取得</summary>
		public abstract Font getFontObject();

		/// <summary>フォントの高さを取得できるか？</summary>
		public bool isFontObjectHeightInfoEnable() {
			Font font_object = getFontObject();
			// Returns false when there is no font or its fontSize is 0, even though the subclass
			// height getters clamp such cases to 1.
			return font_object != null && font_object.fontSize > 0;
		}

		/// <summary>フォントの文字高さ（ドット単位）を取得</summary>
		public abstract int getFontHeight();

		/// <summary>フォントの行高さ（ドット単位）を取得</summary>
		public abstract int getFontLineHeight();

		/// <summary>フォントマネージャを取得</summary>
		public FontManager getFontManager() {
			// Null when the owning manager is not a FontManager.
			return getInstanceManager() as FontManager;
		}

		/// <summary>初期化</summary>
		public override void initialize() {
			base.initialize();
		}

		/// <summary>解放</summary>
		public override void release() {
			base.release();
		}
	}
}
