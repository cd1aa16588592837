/*
 * Abstract base for game-object clients managed by ClientManager, such as HttpClient; it adds a
 * typed manager accessor and leaves initialize and release to GameObjectInstance.
 */
using UnityEngine;

namespace Common
{
	public abstract class ClientBase : GameObjectInstance
	{
		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		protected ClientBase()
		{
		}

		/// <summary>＜インスタンスマネージャ＞の取得</summary>
		public ClientManager getClientManager()
		{
			// Null when the owning manager is not a ClientManager.
			return getInstanceManager() as ClientManager;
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
