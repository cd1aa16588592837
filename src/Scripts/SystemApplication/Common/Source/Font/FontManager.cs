/*
 * Creates, looks up and deletes font instances by unique id and group number, leaving storage to
 * the SimpleInstanceManager base and adding only type checks and casts. The typed create methods
 * pass a Type to createFont. createFont rejects any type not derived from FontBase before the base
 * builds the instance. The typed getters return null when the id belongs to a font of another
 * kind.
 */
namespace Common {

	using System;
	using System.Collections.Generic;

	/// <summary>フォントマネージャ</summary>
	public class FontManager : SimpleInstanceManager {

		//============================================================
		// プロセス
		//============================================================
		/// <summary>コンストラクタ</summary>
		/// <param name="mainFrame">メインフレーム</param>
		public FontManager(MainFrame mainFrame) : base(mainFrame) {
		}

		/// <summary>動的フォントを生成</summary>
		public DynamicFont createDynamicFont(uint uniqueId, uint groupNumber, object optionParameter = null) {
			return createFont(typeof(DynamicFont), uniqueId, groupNumber, optionParameter) as DynamicFont;
		}

		/// <summary>カスタムフォントを生成</summary>
		public CustomFont createCustomFont(uint uniqueId, uint groupNumber, object optionParameter = null) {
			return createFont(typeof(CustomFont), uniqueId, groupNumber, optionParameter) as CustomFont;
		}

		/// <summary>フォントを生成</summary>
		public FontBase createFont(Type fontClassType, uint uniqueId, uint groupNumber, object optionParameter = null) {
			// Returns null for a type outside FontBase, e.g. typeof(string), without touching the
			// instance storage.
			if( ! typeof(FontBase).IsAssignableFrom(fontClassType)) {
				return null;
			}
			FontBase font = createSimpleInstance(fontClassType, uniqueId, groupNumber, optionParameter) as FontBase;
			return font;
		}

		/// <summary>フォントを削除</summary>
		/// <param name="font">フォントオブジェクト</param>
		public void deleteFont(FontBase font) {
			deleteInstance(font);
		}

		/// <summary>グループフォントを削除</summary>
		/// <param name="groupNumber">グループ番号</param>
		public void deleteGroupFont(uint groupNumber) {
			deleteGroupInstance(groupNumber);
		}

		/// <summary>動的フォントを取得</summary>
		public DynamicFont getDynamicFont(uint uniqueId) {
			// Uses as, so an id held by a font of another kind, or by no instance, gives null
			// rather than throwing.
			return getInstance(uniqueId) as DynamicFont;
		}

		/// <summary>カスタムフォントを取得</summary>
		public CustomFont getCustomFont(uint uniqueId) {
			return getInstance(uniqueId) as CustomFont;
		}

		/// <summary>フォントを取得</summary>
		public FontBase getFont(uint uniqueId) {
			return getInstance(uniqueId) as FontBase;
		}

		/// <summary>同じグループナンバーを持つフォントを検索</summary>
		public List<FontBase> findGroupFont(uint groupNumber) {
			// Each found instance is cast directly, unlike the as casts in the getters, so a group
			// member that is not a FontBase throws here instead of being dropped.
			return findGroupInstance(groupNumber).ConvertAll<FontBase>((InstanceInterface instance) => {
				return (FontBase)instance;
			});
		}
	}
}
