/*
 * Creates MonoBehaviour-based instances on new or prefab-cloned game objects, registers them with
 * the InstanceManager base under a unique id and group, and pauses or resumes whole groups.
 * Creating with an id that already exists returns the existing instance with its reference count
 * raised, and the other arguments are ignored.
 */
namespace Common {

	using System;
	using System.Reflection;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>ゲームオブジェクトのインスタンスを管理する</summary>
	public abstract class GameObjectInstanceManager : InstanceManager {

		//============================================================
		// プロセス
		//============================================================
		/// <summary>コンストラクタ</summary>
		/// <param name="mainFrame">メインフレーム</param>
		public GameObjectInstanceManager(MainFrame mainFrame) : base(mainFrame) {
		}

		/// <summary>ゲームオブジェクトインスタンスを生成</summary>
		/// <param name="gameObjectInstanceClassType">ゲームオブジェクトインスタンスのクラス型</param>
		/// <param name="uniqueId">識別番号</param>
		/// <param name="groupNumber">所属グループ</param>
		/// <param name="gameObjectName">ゲームオブジェクト名</param>
		/// <param name="parentGameObject">親ゲームオブジェクト（nullの場合は、制約しない）</param>
		/// <param name="prefab">プレハブ（nullの場合は、制約しない）</param>
		/// <param name="optionParameter">オプション引数</param>
		public GameObjectInstance createGameObjectInstance(Type gameObjectInstanceClassType, uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab, object optionParameter) {
			// Types outside GameObjectInstance give null before any id is assigned or any object
			// is made.
			if( ! typeof(GameObjectInstance).IsAssignableFrom(gameObjectInstanceClassType)) {
				return null;
			}

			uniqueId = assignUniqueId(uniqueId);

			// For an id already in use, the name, parent, prefab and option are not applied to the
			// returned instance.
			GameObjectInstance instance = getGameObjectInstance(uniqueId);
			if(instance != null) {
				// インスタンスが存在している時
				instance.incrementReferenceCount();

				return instance;
			}

			// プレハブがあれば複製、なければ新規作成
			GameObject gameObject = prefab != null ? UnityEngine.Object.Instantiate(prefab) as GameObject : new GameObject();
			gameObject.name = gameObjectName != null ? gameObjectName : gameObjectInstanceClassType.Name;

			// 親ゲームオブジェクトを親子に設定
			if(parentGameObject != null) {
				// worldPositionStays false keeps the local position, rotation and scale, so a
				// prefab lands relative to its new parent.
				gameObject.transform.SetParent(parentGameObject.transform, false);
			}

			// ゲームオブジェクトインスタンスを追加
			instance = gameObject.AddComponent(gameObjectInstanceClassType) as GameObjectInstance;
			// Order matters. startup gives the component its manager and id, registration makes it
			// findable, and only then does initialize run, so initialize can use getMainFrame or
			// look itself up.
			instance.startup(this, uniqueId, groupNumber, optionParameter);

			// ゲームオブジェクトインスタンスデータマップに登録
			registerInstanceToMap(instance);

			// A throwing initialize is logged, and the instance still stays registered and is
			// returned.
			try {
				instance.initialize();
			} catch(Exception exception) {
				Debug.LogException(exception);
			}

			return instance;
		}

		/// <summary>ゲームオブジェクトインスタンスを削除</summary>
		/// <param name="instance">ゲームオブジェクトインスタンス</param>
		public void deleteGameObjectInstance(GameObjectInstance instance) {
			deleteInstance(instance);
		}

		/// <summary>ゲームオブジェクトインスタンスを取得</summary>
		/// <param name="uniqueId">一意番号</param>
		/// <returns>ゲームオブジェクトインスタンス</returns>
		public GameObjectInstance getGameObjectInstance(uint uniqueId) {
			return getInstance(uniqueId) as GameObjectInstance;
		}

		/// <summary>同じグループナンバーを持つゲームオブジェクトインスタンスを検索</summary>
		/// <param name="groupNumber">グループナンバー</param>
		/// <returns>ゲームオブジェクトインスタンスリスト</returns>
		public List<GameObjectInstance> findGroupGameObjectInstance(uint groupNumber) {
			// Each found instance is cast directly, so a group holding an instance of another kind
			// throws here.
			return findGroupInstance(groupNumber).ConvertAll<GameObjectInstance>((InstanceInterface instance) => {
				return (GameObjectInstance)instance;
			});
		}

		/// <summary>グループゲームオブジェクトインスタンスの更新を停止</summary>
		/// <param name="groupNumber">グループナンバー</param>
		public void pauseGroupGameObjectInstanceUpdate(uint groupNumber) {
			List<GameObjectInstance> instanceList = findGroupGameObjectInstance(groupNumber);
			// Instances already paused keep their first paused state, since pauseUpdate ignores
			// repeats.
			foreach(GameObjectInstance instance in instanceList) {
				instance.pauseUpdate();
			}
		}

		/// <summary>グループゲームオブジェクトインスタンスの更新を再開</summary>
		/// <param name="groupNumber">グループナンバー</param>
		public void resumeGroupGameObjectInstanceUpdate(uint groupNumber) {
			List<GameObjectInstance> instanceList = findGroupGameObjectInstance(groupNumber);
			// Instances that were not paused are skipped by resumeUpdate.
			foreach(GameObjectInstance instance in instanceList) {
				instance.resumeUpdate();
			}
		}
	}
}
