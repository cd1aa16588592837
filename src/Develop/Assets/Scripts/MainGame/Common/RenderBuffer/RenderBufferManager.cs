using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// レンダーバッファ管理クラス.
	/// </summary>
	public class RenderBufferManager : GameObjectInstanceManager
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="mainFrame">メインフレーム.</param>
		public RenderBufferManager( MainFrame mainFrame ) : base( mainFrame )
		{
		}

		/// <summary>
		/// シンプルレンダーバッファのインスタンスを作成.
		/// </summary>
		/// <returns>SimpleRenderBuffer</returns>
		/// <param name="uniqueId">ユニークID.</param>
		/// <param name="groupNumber">グループ番号.</param>
		/// <param name="gameObjectName">ゲームオブジェクトの名前.</param>
		/// <param name="parentGameObject">親ゲームオブジェクト.</param>
		/// <param name="prefab">使用するプレハブ.</param>
		/// <param name="optionParameter">オプションパラメータ.</param>
		public SimpleRenderBuffer createSimpleRenderBuffer( uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null )
		{
			// The as-cast yields null when creation fails or produces another type.
			return createRenderBuffer( typeof( SimpleRenderBuffer ), uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter ) as SimpleRenderBuffer;
		}

		/// <summary>
		/// レンダーバッファのインスタンスを作成.
		/// </summary>
		/// <returns>RenderBufferBase</returns>
		/// <param name="renderBufferClassType">レンダーバッファクラスタイプ.</param>
		/// <param name="uniqueId">ユニークID.</param>
		/// <param name="groupNumber">グループ番号.</param>
		/// <param name="gameObjectName">ゲームオブジェクトの名前.</param>
		/// <param name="parentGameObject">親ゲームオブジェクト.</param>
		/// <param name="prefab">使用するプレハブ.</param>
		/// <param name="optionParameter">オプションパラメータ.</param>
		public RenderBufferBase createRenderBuffer( Type renderBufferClassType, uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null )
		{
			// レンダーバッファクラスを継承しているか.
			if ( typeof( RenderBufferBase ).IsAssignableFrom( renderBufferClassType ) == false )
			{
				// Types not derived from RenderBufferBase, including null, return here before any
				// GameObject is created.
				return null;
			}

			// The as-cast keeps a failed or mismatched creation as null rather than throwing.
			RenderBufferBase instance = createGameObjectInstance( renderBufferClassType, uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter ) as RenderBufferBase;

			return instance;
		}

		/// <summary>
		/// レンダーバッファのインスタンスを削除.
		/// </summary>
		/// <param name="renderBuffer">削除するレンダーバッファのインスタンス.</param>
		public void deleteRenderBuffer( RenderBufferBase renderBuffer )
		{
			// Deletion goes through the base manager, which owns the instance lifetime.
			deleteInstance( renderBuffer );
		}
		
		/// <summary>
		/// レンダーバッファのグループを削除.
		/// </summary>
		/// <param name="groupNumber">削除するレンダーバッファのグループ番号.</param>
		public void deleteGroupRenderBuffer( uint groupNumber )
		{
			// Every buffer with this group number is removed in one call.
			deleteGroupInstance( groupNumber );
		}

		/// <summary>
		/// シンプルレンダーバッファのインスタンスを取得.
		/// </summary>
		/// <returns>SimpleRenderBuffer、見つからなかった場合は null.</returns>
		/// <param name="uniqueId">ユニークID.</param>
		public SimpleRenderBuffer getSimpleRenderBuffer( uint uniqueId )
		{
			return getInstance( uniqueId ) as SimpleRenderBuffer;
		}

		/// <summary>
		/// レンダーバッファのインスタンスを取得.
		/// </summary>
		/// <returns>RenderBufferBase、見つからなかった場合は null.</returns>
		/// <param name="uniqueId">ユニークID.</param>
		public RenderBufferBase getRenderBuffer( uint uniqueId )
		{
			return getInstance( uniqueId ) as RenderBufferBase;
		}

		/// <summary>
		/// グループに属するレンダーバッファのインスタンスリストを取得.
		/// </summary>
		/// <returns>レンダーバッファのインスタンスリスト、見つからなかった場合は 0 の要素数リスト.</returns>
		/// <param name="groupNumber">グループ番号.</param>
		public List<RenderBufferBase> findGroupRenderBuffer( uint groupNumber )
		{
			// ConvertAll builds a new list, so editing the result does not change the group. The
			// direct cast throws if a group member is not a RenderBufferBase.
			return findGroupInstance( groupNumber ).ConvertAll<RenderBufferBase>( delegate( InstanceInterface instance )
			{
				return (RenderBufferBase)instance;
			} );
		}

		/// <summary>
		/// グループに属するレンダーバッファの更新を中断.
		/// </summary>
		/// <param name="groupNumber">グループ番号.</param>
		public void pauseGroupRenderBufferUpdate( uint groupNumber )
		{
			// This pauses updates only; instances in the group keep existing.
			pauseGroupGameObjectInstanceUpdate( groupNumber );
		}

		/// <summary>
		/// グループに属するレンダーバッファの更新を再開.
		/// </summary>
		/// <param name="groupNumber">グループ番号.</param>
		public void resumeGroupRenderBufferUpdate( uint groupNumber )
		{
			// This resumes updates for a group paused with pauseGroupRenderBufferUpdate.
			resumeGroupGameObjectInstanceUpdate( groupNumber );
		}
	}
}
