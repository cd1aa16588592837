/*
 * Footer banner layout whose only control is its background image, wrapped as a UIButton. It
 * follows the same order as the other layouts: find children, then notify the implement; notify
 * the implement before releasing; advance the button before the update notification.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// バナーフッターレイアウト
    /// </summary>
    public class BannerFooterLayout : LayoutBase
    {
        private UIButton  m_FooterBackgroundImageButton = null;     // フッター背景Button

        public BannerFooterLayout()
        {
            // NOP
        }

        /// <summary>
        /// フッター背景イメージボタンを取得
        /// </summary>
        /// <returns></returns>
        public UIButton getFooterBackgroundImageButton()
        {
            return m_FooterBackgroundImageButton;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // 子の取得
            m_FooterBackgroundImageButton = new UIButton(getMainFrame(), gameObject.transform.Find("FooterBackgroundImage").gameObject);
            // Unlike the buttons in the other layouts shown, this one uses the SpritePattern
            // format and gets no tap number.
            m_FooterBackgroundImageButton.setPatternFormat(UIButton.PatternFormat.SpritePattern);

            notifyInitialize();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            notifyRelease();

            if (m_FooterBackgroundImageButton != null)
            {
                m_FooterBackgroundImageButton.release();
                // Cleared so the null check in Update skips the button after release.
                m_FooterBackgroundImageButton = null;
            }

            base.release();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            if (m_FooterBackgroundImageButton != null)
            {
                m_FooterBackgroundImageButton.main();
            }

            notifyUpdate();
        }
    }
}
