/*
 * Instance base that stores the manager, unique ID, group number and option parameter handed over
 * by startup, plus the reference count and discard flag that InstanceManager.deleteInstance
 * consults. SimpleInstanceManager builds instances from a Type by reflection and first resolves
 * the requested ID. If that ID is already taken, it returns the existing instance with one more
 * reference; otherwise it runs startup, registration and initialize in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// シンプルインスタンス
    /// </summary>
    public abstract class SimpleInstance : InstanceInterface
    {
        private InstanceManager m_InstanceManager   = null;   // インスタンスマネージャ
        private uint            m_UniqueId          = 0u;     // ユニークＩＤ
        private uint            m_GroupNumber       = 0u;     // 紐づいているグループ番号
        private object          m_OptionParameter   = null;   // オプション引数

        private bool            m_Discard           = false;  // 削除済みフラグ
        /// <summary>
        /// Starts at 1 so the creating call counts as the first reference. Each reuse in
        /// createSimpleInstance adds one, and each deleteInstance removes one.
        /// </summary>
        private uint            m_ReferenceCount    = 1u;     // 参照計数

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected SimpleInstance()
        {
            //NOP
        }

        /// <summary>
        /// メインフレームを取得
        /// </summary>
        /// <returns></returns>
        public MainFrame getMainFrame()
        {
            // Only valid after startup has set the manager; before that, the manager field is
            // null.
            return m_InstanceManager.getMainFrame();
        }

        /// <summary>
        /// インスタンスマネージャを取得
        /// </summary>
        /// <returns></returns>
        public InstanceManager getInstanceManager()
        {
            return m_InstanceManager;
        }

        /// <summary>
        /// ユニークＩＤを取得
        /// </summary>
        /// <returns>ユニークＩＤ</returns>
        public uint getUniqueId()
        {
            return m_UniqueId;
        }

        /// <summary>
        /// グループ番号を取得
        /// </summary>
        /// <returns>グループ番号</returns>
        public uint getGroupNumber()
        {
            return m_GroupNumber;
        }

        /// <summary>
        /// オプション引数を取得
        /// </summary>
        /// <returns></returns>
        public object getOptionParameter()
        {
            return m_OptionParameter;
        }

        /// <summary>
        /// 自身を削除
        /// </summary>
        public void deleteSelf()
        {
            // Drops one reference only; if other references remain, the instance stays registered.
            m_InstanceManager.deleteInstance(this);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void initialize()
        {
            // NOP
        }

        /// <summary>
        /// 解放
        /// </summary>
        public virtual void release()
        {
            // NOP
        }

        /// <summary>
        /// インスタンスマネージャからのスタートアップ
        /// </summary>
        /// <param name="instanceManager">インスタンスマネージャ</param>
        /// <param name="uniqueId">ユニークＩＤ</param>
        /// <param name="groupNumber">グループ番号</param>
        /// <param name="optionParameter">オプション引数</param>
        public void startup(InstanceManager instanceManager, uint uniqueId, uint groupNumber, object optionParameter)
        {
            // Must run before registerInstanceToMap, which reads the unique ID and group number
            // set here.
            m_InstanceManager = instanceManager;
            m_UniqueId = uniqueId;
            m_GroupNumber = groupNumber;
            m_OptionParameter = optionParameter;
        }

        /// <summary>
        /// インスタンスマネージャからのシャットダウン
        /// </summary>
        public void shutdown()
        {
            // NOP
        }

        /// <summary>
        /// 参照計数取得
        /// </summary>
        /// <returns></returns>
        public uint getReferenceCount()
        {
            return m_ReferenceCount;
        }

        /// <summary>
        /// 参照計数をインクリメント
        /// </summary>
        public void incrementReferenceCount()
        {
            m_ReferenceCount = m_ReferenceCount + 1u;
        }

        /// <summary>
        /// 参照計数をデクリメント
        /// </summary>
        public void decrementReferenceCount()
        {
            // Stops at 0 instead of letting the uint wrap to 0xffffffff.
            if (m_ReferenceCount > 0u)
            {
                m_ReferenceCount = m_ReferenceCount - 1u;
            }
        }

        /// <summary>
        /// 削除済みマークを付ける
        /// </summary>
        public void discard()
        {
            // One-way: nothing here clears the flag again.
            m_Discard = true;
        }

        /// <summary>
        /// 削除済みかどうかチェック
        /// </summary>
        /// <returns></returns>
        public bool isDiscard()
        {
            return m_Discard;
        }
    }

    /// <summary>
    /// シンプルインスタンスマネージャ
    /// </summary>
    public abstract class SimpleInstanceManager : InstanceManager
    {
        public SimpleInstanceManager(MainFrame mainFrame)
            : base(mainFrame)
        {
            // NOP
        }

        /// <summary>
        /// シンプルインスタンスを生成
        /// </summary>
        /// <param name="simpleInstanceClassType"></param>
        /// <param name="uniqueId"></param>
        /// <param name="groupNumber"></param>
        /// <param name="optionParameter"></param>
        /// <returns></returns>
        public SimpleInstance createSimpleInstance(Type simpleInstanceClassType, uint uniqueId, uint groupNumber, object optionParameter)
        {
            // 指定クラスチェック
            if (typeof(SimpleInstance).IsAssignableFrom(simpleInstanceClassType) == false)
            {
                // Returns null for a null type or a type not derived from SimpleInstance, since
                // IsAssignableFrom returns false for both.
                return null;
            }

            // IDを識別
            uniqueId = assignUniqueId(uniqueId);

            // 既にインスタンスがあったら参照計数を追加して終了
            SimpleInstance instance = getSimpleInstance(uniqueId);
            if (instance != null)
            {
                instance.incrementReferenceCount();
                // Reuse ignores the requested type, group number and option parameter; the caller
                // gets whatever instance already holds the ID.
                return instance;
            }

            // インスタンスを生成
            instance = System.Activator.CreateInstance(simpleInstanceClassType) as SimpleInstance;
            // The instance gets its ID and group before registration, and is registered before
            // initialize, so initialize can already find it through getInstance or its group.
            instance.startup(this, uniqueId, groupNumber, optionParameter);

            // インスタンスマップへ登録
            registerInstanceToMap(instance);

            // 初期化
            try
            {
                instance.initialize();
            }
            catch (System.Exception exception)
            {
                // A failing initialize is only logged; the instance stays registered and is still
                // returned.
                UnityEngine.Debug.LogException(exception);
            }

            return instance;
        }

        /// <summary>
        /// シンプルインスタンスを削除
        /// </summary>
        /// <param name="instance"></param>
        public void deleteSimpleInstance(SimpleInstance instance)
        {
            // Takes the same reference-counted path as deleteInstance, so one call removes one
            // reference.
            deleteInstance(instance);
        }

        /// <summary>
        /// シンプルインスタンスを取得
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public SimpleInstance getSimpleInstance(uint uniqueId)
        {
            return (getInstance(uniqueId) as SimpleInstance);
        }

        /// <summary>
        /// グループ番号に紐づくシンプルインスタンス
        /// </summary>
        /// <param name="groupNumber"></param>
        /// <returns></returns>
        public List<SimpleInstance> findGroupSimpleInstance(uint groupNumber)
        {
            return findGroupInstance(groupNumber).ConvertAll<SimpleInstance>((InstanceInterface instance) =>
            {
                // Every instance in the group must be a SimpleInstance, otherwise the cast throws
                // InvalidCastException.
                return (SimpleInstance)instance;
            });
        }
    }
}
