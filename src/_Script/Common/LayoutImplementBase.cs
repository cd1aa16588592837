using UnityEngine;

namespace Common
{
    /// <summary>
    /// レイアウトインスタンスインプリメント基底クラス
    /// </summary>
    public abstract class LayoutImplementBase
    {
        /// <summary>
        /// Null until startup. getMainFrame and getLayoutManager dereference it, so calling them
        /// earlier throws NullReferenceException.
        /// </summary>
        private LayoutBase m_Layout = null;   // レイアウトインスタンス

        /// <summary>
        /// The owning LayoutBase creates this through reflection, so derived types need a public
        /// parameterless constructor.
        /// </summary>
        protected LayoutImplementBase()
        {
            //NOP
        }

        /// <summary>
        /// メインフレーム取得
        /// </summary>
        /// <returns></returns>
        public MainFrame getMainFrame()
        {
            return m_Layout.getMainFrame();
        }

        /// <summary>
        /// レイアウトマネージャ取得
        /// </summary>
        /// <returns></returns>
        public LayoutManager getLayoutManager()
        {
            return m_Layout.getLayoutManager();
        }

        /// <summary>
        /// レイアウトインスタンス取得
        /// </summary>
        /// <returns></returns>
        public LayoutBase getLayout()
        {
            return m_Layout;
        }

        /// <summary>
        /// 開始
        /// </summary>
        /// <param name="layout"></param>
        public void startup(LayoutBase layout)
        {
            // LayoutBase.initialize calls this right after creating the implement. It runs before
            // onInitialize or any other hook.
            m_Layout = layout;
        }

        /// <summary>
        /// 初期化通知
        /// </summary>
        public abstract void onInitialize();

        /// <summary>
        /// 解放通知
        /// </summary>
        public abstract void onRelease();

        /// <summary>
        /// 更新通知
        /// </summary>
        public abstract void onUpdate();

        /// <summary>
        /// イベント通知
        /// </summary>
        /// <param name="eventId">イベントＩＤ</param>
        /// <param name="eventParameter">イベント引数</param>
        public abstract void onEvent(uint eventId, object eventParameter);
    }
}
