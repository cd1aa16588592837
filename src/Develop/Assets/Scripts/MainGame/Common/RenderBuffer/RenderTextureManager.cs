using System;
using System.Collections.Generic;

namespace Common
{
	/// <summary>
	/// レンダーテクスチャ管理クラス.
	/// </summary>
	public class RenderTextureManager : SimpleInstanceManager
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="mainFrame">メインフレーム.</param>
		public RenderTextureManager( MainFrame mainFrame ) : base( mainFrame )
		{
		}

		/// <summary>
		/// シンプルレンダーテクスチャのインスタンスを作成.
		/// </summary>
		/// <returns>SimpleRenderTexture</returns>
		/// <param name="uniqueId">ユニークID.</param>
		/// <param name="groupNumber">グループ番号.</param>
		/// <param name="optionParameter">オプションパラメータ.</param>
		public SimpleRenderTexture createSimpleRenderTexture( uint uniqueId, uint groupNumber, object optionParameter = null )
		{
			// The as-cast yields null if creation fails.
			return createRenderTexture( typeof( SimpleRenderTexture ), uniqueId, groupNumber, optionParameter ) as SimpleRenderTexture;
		}

		/// <summary>
		/// レンダーテクスチャのインスタンスを作成.
		/// </summary>
		/// <returns>RenderTextureBase</returns>
		/// <param name="renderTextureClassType">レンダーテクスチャクラスタイプ.</param>
		/// <param name="uniqueId">ユニークID.</param>
		/// <param name="groupNumber">グループ番号.</param>
		/// <param name="optionParameter">オプションパラメータ.</param>
		public RenderTextureBase createRenderTexture( Type renderTextureClassType, uint uniqueId, uint groupNumber, object optionParameter = null )
		{
			// レンダーテクスチャクラスを継承しているか.
			if ( typeof( RenderTextureBase ).IsAssignableFrom( renderTextureClassType ) == false )
			{
				// Types not derived from RenderTextureBase, including null, return here before
				// anything is created.
				return null;
			}

			// Creation is delegated to the base manager, which tracks the unique ID and group
			// number.
			RenderTextureBase instance = createSimpleInstance( renderTextureClassType, uniqueId, groupNumber, optionParameter ) as RenderTextureBase;

			return instance;
		}

		/// <summary>
		/// レンダーテクスチャのインスタンスを削除.
		/// </summary>
		/// <param name="renderTexture">削除するレンダーテクスチャのインスタンス.</param>
		public void deleteRenderTexture( RenderTextureBase renderTexture )
		{
			// Deleting the instance runs its release(). For SimpleRenderTexture that destroys the
			// RenderTexture object, even if buffers still reference it.
			deleteInstance( renderTexture );
		}

		/// <summary>
		/// レンダーテクスチャのグループを削除.
		/// </summary>
		/// <param name="groupNumber">削除するレンダーテクスチャのグループ番号.</param>
		public void deleteGroupRenderTexture( uint groupNumber )
		{
			// Every texture with this group number is removed in one call.
			deleteGroupInstance( groupNumber );
		}

		/// <summary>
		/// レンダーテクスチャのインスタンスを取得.
		/// </summary>
		/// <returns>RenderTextureBase、見つからなかった場合は null.</returns>
		/// <param name="uniqueId">ユニークID.</param>
		public RenderTextureBase getRenderTexture( uint uniqueId )
		{
			// This is null when the ID is unknown or belongs to another type.
			return getInstance( uniqueId ) as RenderTextureBase;
		}

		/// <summary>
		/// グループに属するレンダーテクスチャのインスタンスリストを取得.
		/// </summary>
		/// <returns>レンダーテクスチャのインスタンスリスト、見つからなかった場合は 0 の要素数リスト.</returns>
		/// <param name="groupNumber">グループ番号.</param>
		public List<RenderTextureBase> findGroupRenderTexture( uint groupNumber )
		{
			// ConvertAll returns a new list. The direct cast throws if a group member is not a
			// RenderTextureBase.
			return findGroupInstance( groupNumber ).ConvertAll<RenderTextureBase>( delegate( InstanceInterface instance )
			{
				return (RenderTextureBase)instance;
			} );
		}
	}
}
