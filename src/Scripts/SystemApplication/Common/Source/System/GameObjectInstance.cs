/*
 * MonoBehaviour base for objects that a GameObjectInstanceManager creates and tracks by unique id
 * and group number. The manager calls startup to hand over the identity before initialize runs, so
 * getters that reach the manager or main frame work only after that. The class keeps a reference
 * count and a discard flag. While paused, it also holds an UpdatePauser that switches off the
 * object's behaviours and freezes its rigidbodies until resumeUpdate restores them.
 */
namespace Common {
	using System;

	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>ゲームオブジェクトインスタンス</summary>
	public abstract class GameObjectInstance : MonoBehaviour, InstanceInterface {

		private InstanceManager m_InstanceManager;
		private uint m_UniqueId;
		/// <summary>
		/// Starts at 1 for the creation itself; the manager adds one each time the same id is
		/// created again.
		/// </summary>
		private uint m_ReferenceCount					= 1;
		private uint m_GroupNumber;
		private object m_OptionParameter;
		private bool m_Discard;
		private UpdatePauser m_UpdatePauser;

		//============================================================
		// プロセス
		//============================================================
		/// <summary>コンストラクタ</summary>
		protected GameObjectInstance() {
		}

		/// <summary>メインフレームを取得</summary>
		public MainFrame getMainFrame() {
			// Goes through the manager set in startup, so it cannot be used before startup has
			// run.
			return m_InstanceManager.getMainFrame();
		}

		/// <summary>インスタンスマネージャを取得</summary>
		public InstanceManager getInstanceManager() {
			return m_InstanceManager;
		}

		/// <summary>識別番号を取得</summary>
		public uint getUniqueId() {
			return m_UniqueId;
		}

		/// <summary>所属グループ番号を取得</summary>
		public uint getGroupNumber() {
			return m_GroupNumber;
		}

		/// <summary>生成時の引数を取得</summary>
		public object getOptionParameter() {
			return m_OptionParameter;
		}

		/// <summary>ゲームオブジェクト名を取得</summary>
		public string getGameObjectName() {
			return this.gameObject.name;
		}

		/// <summary>親ゲームオブジェクトを取得</summary>
		public GameObject getParentGameObject() {
			return this.gameObject.transform.parent.gameObject;
		}

		/// <summary>更新停止</summary>
		public void pauseUpdate() {
			// A second pause while already paused is ignored, so resumeUpdate restores the state
			// captured by the first pause.
			if( m_UpdatePauser != null) {
				return;
			}
			m_UpdatePauser = new UpdatePauser(this.gameObject);
		}

		/// <summary>更新再開</summary>
		public void resumeUpdate() {
			if(m_UpdatePauser == null) {
				return;
			}

			// Dropping the pauser after resuming lets a later pauseUpdate capture fresh state.
			m_UpdatePauser.resume();
			m_UpdatePauser = null;
		}

		/// <summary>自身を削除</summary>
		public void deleteSelf() {
			// Hands removal to the manager that created this instance rather than destroying the
			// object directly.
			m_InstanceManager.deleteInstance(this);
		}

		/// <summary>初期化</summary>
		public virtual void initialize() {
		}

		/// <summary>終了</summary>
		public virtual void release() {
		}

		/// <summary>スタートアップ処理（InstanceInterfaceから参照される）</summary>
		public void startup(InstanceManager instanceManager, uint uniqueId, uint groupNumber, object optionParameter) {
			// Called by the manager before initialize, with the id already assigned.
			m_InstanceManager = instanceManager;
			m_UniqueId        = uniqueId;
			m_GroupNumber     = groupNumber;
			m_OptionParameter = optionParameter;
		}

		/// <summary>シャットダウン処理（InstanceInterfaceから参照される）</summary>
		public void shutdown() {
			// Destroys the whole game object, with its children and this component, once the
			// current frame's update has finished.
			UnityEngine.Object.Destroy(this.gameObject);
		}

		/// <summary>参照カウント数取得</summary>
		public uint getReferenceCount() {
			return m_ReferenceCount;
		}

		/// <summary>参照カウント数インクリメント</summary>
		public void incrementReferenceCount() {
			m_ReferenceCount++;
		}

		/// <summary>参照カウント数デクリメント</summary>
		public void decrementReferenceCount() {
			// Stays at 0 instead of wrapping around when decremented too often.
			if(m_ReferenceCount > 0) {
				m_ReferenceCount--;
			}
		}

		/// <summary>破棄フラグを設定</summary>
		public void discard() {
			m_Discard = true;
		}

		/// <summary>破棄フラグ取得</summary>
		public bool isDiscard() {
			return m_Discard;
		}

		/// <summary>更新停止クラス</summary>
		public class UpdatePauser {

			/// <summary>変数</summary>
			private Behaviour[] m_BehaviourArray;
			private Rigidbody2D[] m_Rigidbody2DArray;
			private Rigidbody2DContext[] m_Rigidbody2DContextArray;
			private Rigidbody[] m_RigidbodyArray;
			private RigidbodyContext[] m_RigidbodyContextArray;

			/// <summary>コンストラクタ</summary>
			public UpdatePauser(GameObject gameObject) {
				// 振る舞い
				m_BehaviourArray = Array.FindAll<Behaviour>(gameObject.GetComponentsInChildren<Behaviour>(), (Behaviour behaviour) => {
					// UIグラフィックは対象外
					if(behaviour is Graphic) {
						// Collects only behaviours enabled at pause time, skipping UI graphics and
						// canvases so the object stays drawn. The list includes this component
						// itself if enabled, and GetComponentsInChildren skips inactive children.
						return false;
					}

					// UIキャンバスは対象外
					if(behaviour is Canvas) {
						return false;
					}

					// 停止前から無効なものは対象外（再開時に有効にしない）
					if(behaviour.enabled == false) {
						return false;
					}

					return true;
				});

				// Only the collected behaviours are switched off, so resume turns back on exactly
				// these.
				foreach(Behaviour behaviour in m_BehaviourArray) {
					behaviour.enabled = false;
				}

				// 2D物理演算
				m_Rigidbody2DArray = gameObject.GetComponentsInChildren<Rigidbody2D>();
				// Velocities are captured before Sleep, so resume can restore the pre-pause
				// motion.
				m_Rigidbody2DContextArray = new Rigidbody2DContext[m_Rigidbody2DArray.Length];
				for(int index = 0; index < m_Rigidbody2DArray.Length; index++) {
					m_Rigidbody2DContextArray[index] = new Rigidbody2DContext(m_Rigidbody2DArray[index]);
				}

				for(int index = 0; index < m_Rigidbody2DArray.Length; index++) {
					m_Rigidbody2DArray[index].Sleep();
				}

				// 3D物理演算
				m_RigidbodyArray = gameObject.GetComponentsInChildren<Rigidbody>();
				m_RigidbodyContextArray = new RigidbodyContext[m_RigidbodyArray.Length];
				for(int index = 0; index < m_RigidbodyArray.Length; index++) {
					m_RigidbodyContextArray[index] = new RigidbodyContext(m_RigidbodyArray[index]);
				}

				for(int index = 0; index < m_RigidbodyArray.Length; index++) {
					m_RigidbodyArray[index].Sleep();
					// Gravity is switched off so a sleeping 3D body is not pulled while paused;
					// the context holds its previous setting.
					m_RigidbodyArray[index].useGravity = false;
				}
			}

			/// <summary>更新再開</summary>
			public void resume() {
				foreach(Behaviour behaviour in m_BehaviourArray) {
					behaviour.enabled = true;
				}

				for(int index = 0; index < m_Rigidbody2DArray.Length; index++) {
					// Wakes each body before putting back its saved velocity and angular velocity.
					m_Rigidbody2DArray[index].WakeUp();
					m_Rigidbody2DContextArray[index].restore();
				}

				for(int index = 0; index < m_RigidbodyArray.Length; index++) {
					m_RigidbodyArray[index].WakeUp();
					m_RigidbodyContextArray[index].restore();
				}
			}

			/// <summary>2D物理演算情報</summary>
			public class Rigidbody2DContext {

				/// <summary>変数</summary>
				private Rigidbody2D m_Rigidbody2D;
				private Vector2 m_Velocity;
				private float m_AngularVelocity;

				/// <summary>コンストラクタ</summary>
				public Rigidbody2DContext(Rigidbody2D rigidbody2D) {
					m_Rigidbody2D = rigidbody2D;
					m_Velocity = rigidbody2D.velocity;
					m_AngularVelocity = rigidbody2D.angularVelocity;
				}

				/// <summary>情報を戻す</summary>
				public void restore() {
					m_Rigidbody2D.velocity = m_Velocity;
					m_Rigidbody2D.angularVelocity = m_AngularVelocity;
				}
			}

			/// <summary>3D物理演算情報</summary>
			public class RigidbodyContext {

				/// <summary>変数</summary>
				private Rigidbody m_Rigidbody;
				private Vector3 m_Velocity;
				private Vector3 m_AngularVelocity;
				private bool m_UseGravity;

				/// <summary>コンストラクタ</summary>
				public RigidbodyContext(Rigidbody rigidbody) {
					m_Rigidbody = rigidbody;
					m_Velocity = rigidbody.velocity;
					m_AngularVelocity = rigidbody.angularVelocity;
					// useGravity is saved before the pauser turns it off, so restore brings back
					// the original value.
					m_UseGravity = rigidbody.useGravity;
				}

				/// <summary>情報を戻す</summary>
				public void restore() {
					m_Rigidbody.velocity = m_Velocity;
					m_Rigidbody.angularVelocity = m_AngularVelocity;
					m_Rigidbody.useGravity = m_UseGravity;
				}
			}
		}
	}
}
