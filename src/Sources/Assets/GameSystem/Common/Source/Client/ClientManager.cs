/*
 * Creates, finds and deletes clients backed by game objects, and hands id and group bookkeeping to
 * GameObjectInstanceManager. createClient returns null for types not derived from ClientBase.
 * createHttpClient is a shortcut whose defaults give id 0, group 0 and no name, parent or prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public class ClientManager : GameObjectInstanceManager
	{
		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		public ClientManager(MainFrame mainFrame) : base(mainFrame)
		{
		}

		/// <summary>HTTP用クライアントを生成する</summary>
		public HttpClient createHttpClient(uint uniqueId = 0, uint groupNumber = 0, string gameObjectName = null, GameObject parentGameObject = null, UnityEngine.Object prefab = null, object optionParameter = null)
		{
			return createClient(typeof(HttpClient), uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as HttpClient;
		}

		/// <summary>クライアントを生成する</summary>
		public ClientBase createClient(System.Type clientClassType, uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null)
		{
			if( typeof(ClientBase).IsAssignableFrom(clientClassType) == false ) return null;
			ClientBase client = createGameObjectInstance(clientClassType, uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as ClientBase;
			return client;
		}

		/// <summary>クライアントを削除する</summary>
		public void deleteClient(ClientBase client)
		{
			deleteInstance(client);
		}

		/// <summary>クライアントを取得する</summary>
		public ClientBase getClient(uint uniqueId)
		{
			// Null when the id holds something other than a ClientBase.
			return getInstance(uniqueId) as ClientBase;
		}

		/// <summary>グループ番号を指定してクライアントを検索する</summary>
		public System.Collections.Generic.List<ClientBase> findGroupClient(uint groupNumber)
		{
			// This is a direct cast, so any instance in the group that is not a ClientBase makes
			// ConvertAll throw.
			return findGroupInstance(groupNumber).ConvertAll<ClientBase>
			(
				(InstanceInterface instance)=>{ return (ClientBase)instance; }
			);
		}
	}
}
