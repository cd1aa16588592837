/*
 * Base for screen layouts that sit on a layer of the layout manager. The instance's unique ID is
 * read back as its LayoutLayer and its group number as its LayoutId, the same two values
 * changeLayout passes when it creates the layout. During initialize it builds the optional
 * implement object registered for its LayoutId and binds it to itself, then sets its Canvas camera
 * and base sorting order from the layer. Subclasses call the protected notify methods to forward
 * their own initialize, release, Update and event steps to that implement; with no implement
 * registered, those calls do nothing.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// レイアウトインスタンス基底クラス
    /// </summary>
    public abstract class LayoutBase : GameObjectInstance
    {
        /// <summary>
        /// Stays null when no implement type is registered for this layout's ID, which is why every
        /// notify method checks it.
        /// </summary>
        private LayoutImplementBase m_LayoutImplement = null;   // レイアウトインプリメント

        // キャンバス
        private Canvas              m_Canvas = null;

        protected LayoutBase()
        {
            //NOP
        }

        /// <summary>
        /// レイアウトマネージャ取得
        /// </summary>
        /// <returns></returns>
        public LayoutManager getLayoutManager()
        {
            return (getInstanceManager() as LayoutManager);
        }

        /// <summary>
        /// レイアウトレイヤー取得
        /// </summary>
        /// <returns></returns>
        public LayoutManager.LayoutLayer getLayoutLayer()
        {
            // This works because changeLayout creates each layout with the layer value as its
            // unique ID, so the manager's ID map holds at most one layout per layer.
            return (LayoutManager.LayoutLayer)getUniqueId();
        }

        /// <summary>
        /// レイアウトＩＤの取得
        /// </summary>
        /// <returns></returns>
        public LayoutManager.LayoutId getLayoutId()
        {
            return (LayoutManager.LayoutId)getGroupNumber();
        }

        /// <summary>
        /// レイアウトをインプリメントするインスタンス取得
        /// </summary>
        /// <returns></returns>
        public LayoutImplementBase getLayoutImplement()
        {
            return m_LayoutImplement;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // レイアウトインプリメントをインスタンス
            LayoutManager.LayoutId layoutId = getLayoutId();
            System.Type layoutImplementClassType = getLayoutManager().getLayoutImplementClassType(layoutId);
            if (layoutImplementClassType != null)
            {
                // The implement is created through its parameterless constructor and bound with
                // startup before any notify call can reach it.
                m_LayoutImplement = System.Activator.CreateInstance(layoutImplementClassType) as LayoutImplementBase;
                m_LayoutImplement.startup(this);
            }

            m_Canvas = gameObject.GetComponent<Canvas>();
            if ( m_Canvas != null )
            {
                m_Canvas.worldCamera  = getMainFrame().mainCamera;
                // Each layer starts its own band of 1000 sorting orders, so a Popup layout (layer
                // 5) gets 5000 and draws above a Main layout at 1000.
                m_Canvas.sortingOrder = LayoutManager.getLayoutLayerBaseSortingOrder(getLayoutLayer());
            }
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            base.release();
        }

        /// <summary>
        /// 初期化通知
        /// </summary>
        protected void notifyInitialize()
        {
            if (m_LayoutImplement != null)
            {
                m_LayoutImplement.onInitialize();
            }
        }

        /// <summary>
        /// 解放通知
        /// </summary>
        protected void notifyRelease()
        {
            if (m_LayoutImplement != null)
            {
                m_LayoutImplement.onRelease();
            }
        }

        /// <summary>
        /// 更新通知
        /// </summary>
        protected void notifyUpdate()
        {
            if (m_LayoutImplement != null)
            {
                m_LayoutImplement.onUpdate();
            }
        }

        /// <summary>
        /// イベント通知
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="eventParameter"></param>
        protected void notifyEvent(uint eventId, object eventParameter)
        {
            if (m_LayoutImplement != null)
            {
                m_LayoutImplement.onEvent(eventId, eventParameter);
            }
        }
    }
}
