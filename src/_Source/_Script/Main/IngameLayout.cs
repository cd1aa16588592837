/*
 * In-game screen layout. It finds a background image, the in-game group and a touch area by child
 * name, hands the group and touch area to the main frame on initialize, and takes them back on
 * release. The implement is notified after attaching and before detaching, so its callbacks run
 * while both objects are handed over.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// インゲームレイアウト
    /// </summary>
    public class IngameLayout : LayoutBase
    {
        private GameObject m_BackgroundImageGameObject  = null;     // 背景イメージ
        private GameObject  m_IngameGroupGameObject         = null;     // インゲームグループイメージ
        private GameObject  m_IngameTouchAreaGameObject     = null;     // インゲームタッチエリア

        public IngameLayout()
        {
        }

        /// <summary>
        /// 背景イメージGameObjectの取得
        /// </summary>
        /// <returns></returns>
        public GameObject getBackgroundImageGameObject()
        {
            return m_BackgroundImageGameObject;
        }

        /// <summary>
        /// インゲームグループGameObjectの取得
        /// </summary>
        /// <returns></returns>
        public GameObject getIngameGroupGameObject()
        {
            return m_IngameGroupGameObject;
        }

        /// <summary>
        /// インゲームタッチエリアGameObjectの取得
        /// </summary>
        /// <returns></returns>
        public GameObject getIngameTouchAreaGameObject()
        {
            return m_IngameTouchAreaGameObject;
        }
        
        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // 子の取得
            m_BackgroundImageGameObject     = gameObject.transform.Find("BackgroundImage").gameObject;
            m_IngameGroupGameObject         = gameObject.transform.Find("IngameGroup").gameObject;
            m_IngameTouchAreaGameObject     = gameObject.transform.Find("IngameTouchArea").gameObject;

            // インゲームタッチエリア、インゲームグループを接続
            getMainFrame().attachIngameGroup(m_IngameGroupGameObject);
            // The group is attached before the touch area; release detaches them in reverse order.
            getMainFrame().attachIngameTouchArea(m_IngameTouchAreaGameObject);

            notifyInitialize();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            // Runs before the detach calls, while the objects are still handed to the main frame.
            notifyRelease();

            // インゲームタッチエリア、インゲームグループを解除
            getMainFrame().detachIngameTouchArea(m_IngameTouchAreaGameObject);
            getMainFrame().detachIngameGroup(m_IngameGroupGameObject);

            base.release();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            // With no children of its own to update, Update only forwards to the implement.
            notifyUpdate();
        }
    }
}
