/*
 * Facility introduction popup. It finds a background image and two buttons by child name, wraps
 * the buttons in UIButton and drives them on each Update. The implement gets the initialize,
 * release and update notifications.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// 施設紹介レイアウト
    /// </summary>
    public class FacilityIntroductionLayout : LayoutBase
    {
        private GameObject      m_BackgroundImageGameObject     = null;     // 背景イメージ

        private UIButton        m_CloseButton                   = null;     // ポップアップを閉じるボタン
        private UIButton        m_OfficialSiteButton            = null;     // 公式サイトへ

        public FacilityIntroductionLayout()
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
        /// ポップアップを閉じるボタンを取得
        /// </summary>
        /// <returns></returns>
        public UIButton getCloseButton()
        {
            return m_CloseButton;
        }

        /// <summary>
        /// 公式サイトへボタンを取得
        /// </summary>
        /// <returns></returns>
        public UIButton getOfficialSiteButton()
        {
            return m_OfficialSiteButton;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // 子の取得
            m_BackgroundImageGameObject = gameObject.transform.Find("BackgroundImage").gameObject;

            m_CloseButton = new UIButton(getMainFrame(), gameObject.transform.Find("CloseButton").gameObject);
            m_CloseButton.setTapSENo(1);
            // The close button is the only one here set with setCheckHWKeyBackButton(true). It
            // also uses tap number 1, while the official-site button uses 0.
            m_CloseButton.setCheckHWKeyBackButton(true);
            m_OfficialSiteButton = new UIButton(getMainFrame(), gameObject.transform.Find("OfficialSiteButton").gameObject);
            m_OfficialSiteButton.setTapSENo(0);

            // Children and buttons are all set before the implement is notified.
            notifyInitialize();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            // The implement is told before the buttons are released, so it can still use them.
            notifyRelease();

            if (m_CloseButton != null)
            {
                m_CloseButton.release();
                // Nulling the buttons lets the null checks in Update skip them after release.
                m_CloseButton = null;
            }
            if (m_OfficialSiteButton != null)
            {
                m_OfficialSiteButton.release();
                m_OfficialSiteButton = null;
            }

            base.release();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            if (m_CloseButton != null)
            {
                m_CloseButton.main();
            }
            if (m_OfficialSiteButton != null)
            {
                m_OfficialSiteButton.main();
            }

            // Runs after the buttons' main calls, so the implement sees their current state.
            notifyUpdate();
        }
    }
}
