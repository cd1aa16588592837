/*
 * Abstract base for objects managed by AnimDataManager; it adds a typed accessor for that manager,
 * and its initialize and release only defer to the base.
 */
using UnityEngine;

namespace Common
{
	public abstract class AnimDataBase : SimpleInstance
	{
		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		protected AnimDataBase()
		{
		}

		/// <summary>＜インスタンスマネージャ＞の取得</summary>
		public AnimDataManager getAnimDataManager()
		{
			// Null when the owning manager is missing or is not an AnimDataManager, because the
			// cast uses as.
			return getInstanceManager() as AnimDataManager;
		}

		/// <summary>初期化</summary>
		public override void initialize()
		{
			base.initialize();
		}

		/// <summary>解放</summary>
		public override void release()
		{
			base.release();
		}
	}
}
