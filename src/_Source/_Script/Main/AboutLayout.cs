/*
 * About screen layout. On initialize it looks up two image objects and three buttons by child
 * name, wraps each button in a UIButton and then tells the implement it is ready. Each Update
 * advances the three buttons before forwarding the update to the implement. Release tells the
 * implement first, then releases and clears the buttons before the base release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// アバウトレイアウト
    /// </summary>
    public class AboutLayout : LayoutBase
    {
        /// <summary>
        /// Set by name lookup in initialize; the getters return null before that.
        /// </summary>
        private GameObject      m_BackgroundImageGameObject     = null;     // 背景画像
        private GameObject      m_VersionCopyrightImageGameObject     = null;     // バージョン&コピーライト

        private UIButton        m_ShareButton                   = null;     // シェアボタン
        private UIButton        m_ReviewButton                  = null;     // レビューボタン
        private UIButton        m_GameGalleryButton             = null;     // ゲームギャラリーボタン

        public AboutLayout()
        {
            // NOP
        }

        /// <summary>
        /// 背景画像GameObjectの取得
        /// </summary>
        /// <returns></returns>
        public GameObject getBackgroundImageGameObject()
        {
            return m_BackgroundImageGameObject;
        }

        /// <summary>
        /// バージョン&コピーライト画像GameObjectの取得
        /// </summary>
        /// <returns></returns>
        public GameObject getVersionCopyrightImageGameObject()
        {
            return m_VersionCopyrightImageGameObject;
        }

        /// <summary>
        /// シェアボタンを取得
        /// </summary>
        /// <returns></returns>
        public UIButton getShareButton()
        {
            return m_ShareButton;
        }

        /// <summary>
        /// レビューボタンを取得
        /// </summary>
        /// <returns></returns>
        public UIButton getReviewButton()
        {
            return m_ReviewButton;
        }

        /// <summary>
        /// ゲームギャラリーボタンを取得
        /// </summary>
        /// <returns></returns>
        public UIButton getGameGalleryButton()
        {
            return m_GameGalleryButton;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // 子の取得
            m_BackgroundImageGameObject = gameObject.transform.Find("BackgroundImage").gameObject;
            // Transform.Find returns null for a missing child, so the prefab must contain children
            // with exactly these names, or reading gameObject throws.
            m_VersionCopyrightImageGameObject = gameObject.transform.Find("VersionCopyrightImage").gameObject;

            m_ShareButton = new UIButton(getMainFrame(), gameObject.transform.Find("ShareButton").gameObject);
            m_ShareButton.setTapSENo(0);
            m_ReviewButton = new UIButton(getMainFrame(), gameObject.transform.Find("ReviewButton").gameObject);
            m_ReviewButton.setTapSENo(0);
            m_GameGalleryButton = new UIButton(getMainFrame(), gameObject.transform.Find("GameGalleryButton").gameObject);
            m_GameGalleryButton.setTapSENo(0);

            // Runs last, so the implement's onInitialize sees all children and buttons already
            // set.
            notifyInitialize();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            // Runs first, so the implement can still reach the buttons while it cleans up.
            notifyRelease();

            if (m_ShareButton != null)
            {
                m_ShareButton.release();
                // Nulling each button lets the checks in Update skip it if Update runs after
                // release.
                m_ShareButton = null;
            }
            if (m_ReviewButton != null)
            {
                m_ReviewButton.release();
                m_ReviewButton = null;
            }
            if (m_GameGalleryButton != null)
            {
                m_GameGalleryButton.release();
                m_GameGalleryButton = null;
            }

            // The base release comes last, after this layout's own buttons are released.
            base.release();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            if (m_ShareButton != null)
            {
                m_ShareButton.main();
            }
            if (m_ReviewButton != null)
            {
                m_ReviewButton.main();
            }
            if (m_GameGalleryButton != null)
            {
                m_GameGalleryButton.main();
            }

            // Called after the buttons' main calls, so the implement sees their state from this
            // update.
            notifyUpdate();
        }
    }
}
