/*
 * Paged how-to-play layout. Pages are pushed at runtime through addHowToPlayPage into a
 * PageScrollRect, and a row of indicator markers shows one "on" marker plus cloned "off" markers,
 * one for each other page. Next and back requests go straight to the scroll rect. The buttons and
 * markers are updated in Update instead, which compares the scroll rect's page index with the last
 * seen index and, on a change, toggles the buttons and repositions the markers. Both buttons and
 * all markers start hidden and appear as pages are added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// 遊び方レイアウト
    /// </summary>
    public class HowToPlayLayout : LayoutBase
    {
        private GameObject m_InframeGroupGameObject = null;     // Inframeグループ
        private GameObject m_BackgroundImageGameObject  = null;     // 背景イメージ

        private UIButton   m_PageNextButton              = null;     // 次へボタン
        private UIButton   m_PageBackButton              = null;     // 戻るボタン

        private GameObject m_ScrollViewGameObject        = null;     // スクロールビュー
        private PageScrollRect m_PageScrollRect          = null;     // ページスクロール
        /// <summary>
        /// The last page index seen by Update; a difference from the scroll rect's index triggers
        /// the button and marker refresh.
        /// </summary>
        private int        m_NowPageIndex                = 0;        // 現在のページのインデックス

        private GameObject m_PagePointOnGameObject       = null;     // ページポインターOn
        private GameObject m_PagePointOffGameObject      = null;     // ページポインターOff
        /// <summary>
        /// Starts with the template off marker, and a clone is added for every page from the third
        /// on. With n ≥ 2 pages it therefore holds n - 1 markers, one for every page except the
        /// current one.
        /// </summary>
        private List<GameObject> m_PagePointOffList      = null;     // ページポインターOffリスト

        public HowToPlayLayout()
        {
        }

        /// <summary>
        /// Inframeグループ
        /// </summary>
        /// <returns></returns>
        public GameObject getInframeGroupGameObject()
        {
            return m_InframeGroupGameObject;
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
        /// 次へボタン
        /// </summary>
        /// <returns></returns>
        public UIButton getPageNextButton()
        {
            return m_PageNextButton;
        }

        /// <summary>
        /// 前へボタン
        /// </summary>
        /// <returns></returns>
        public UIButton getPageBackButton()
        {
            return m_PageBackButton;
        }

        /// <summary>
        /// ページポインターOn
        /// </summary>
        /// <returns></returns>
        public GameObject getPagePointOnGameObject()
        {
            return m_PagePointOnGameObject;
        }

        /// <summary>
        /// ページポインターOff
        /// </summary>
        /// <returns></returns>
        public GameObject getPagePointOffGameObject()
        {
            return m_PagePointOffGameObject;
        }

        /// <summary>
        /// 遊び方ページを追加
        /// </summary>
        /// <param name="sprite"></param>
        public void addHowToPlayPage(CanvasSprite sprite)
        {
            if ( m_PageScrollRect != null )
            {
                m_PageScrollRect.addPage(sprite);

                // From the second page on, the next button and the first off marker become
                // visible.
                if ( 2 <= m_PageScrollRect.getPageMax() )
                {
                    m_PageNextButton.setActive(true);
                    m_PagePointOffGameObject.SetActive(true);
                }
                if ( 3 <= m_PageScrollRect.getPageMax() )
                {
                    // The clone copies the template, which is already active at this point, and is
                    // parented to InframeGroup.
                    GameObject pagePointOff = GameObject.Instantiate(m_PagePointOffGameObject, m_InframeGroupGameObject.transform);
                    m_PagePointOffList.Add(pagePointOff);
                }

                // Shown even with a single page, where it is the only marker.
                m_PagePointOnGameObject.SetActive(true);

                updatePagePointPos();
            }
        }

        /// <summary>
        /// 遊び方ページの次へ
        /// </summary>
        public void nextHowToPlayPage()
        {
            if ( m_PageScrollRect != null )
            {
                // Only moves the scroll rect; the buttons and markers follow in the next Update
                // that sees the new index.
                m_PageScrollRect.nextPage();
            }
        }

        /// <summary>
        /// 遊び方ページの戻る
        /// </summary>
        public void backHowToPlayPage()
        {
            if ( m_PageScrollRect != null )
            {
                m_PageScrollRect.backPage();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            // 子の取得
            m_InframeGroupGameObject = gameObject.transform.Find("InframeGroup").gameObject;
            m_BackgroundImageGameObject = m_InframeGroupGameObject.transform.Find("BackgroundImage").gameObject;
            m_PageNextButton = new UIButton(getMainFrame(), m_InframeGroupGameObject.transform.Find("PageNextButton").gameObject);
            m_PageNextButton.setTapSENo(0);
            m_PageBackButton = new UIButton(getMainFrame(), m_InframeGroupGameObject.transform.Find("PageBackButton").gameObject);
            m_PageBackButton.setTapSENo(1);
            m_ScrollViewGameObject = m_InframeGroupGameObject.transform.Find("ScrollView").gameObject;
            if ( m_ScrollViewGameObject != null )
            {
                m_PageScrollRect = m_ScrollViewGameObject.GetComponent<PageScrollRect>();
                // With the index at 0, Update does nothing until the scroll rect reports a
                // different page.
                m_NowPageIndex = 0;
            }

            m_PagePointOnGameObject  = m_InframeGroupGameObject.transform.Find("PagePointOn").gameObject;
            m_PagePointOffGameObject = m_InframeGroupGameObject.transform.Find("PagePointOff").gameObject;
            m_PagePointOnGameObject.SetActive(false);
            // Both markers stay hidden until addHowToPlayPage adds pages.
            m_PagePointOffGameObject.SetActive(false);

            m_PagePointOffList = new List<GameObject>();
            // The template itself is the first off marker used by updatePagePointPos.
            m_PagePointOffList.Add(m_PagePointOffGameObject);

            m_PageNextButton.setActive(false);
            m_PageBackButton.setActive(false);

            notifyInitialize();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            notifyRelease();

            if ( m_PagePointOffList != null )
            {
                // Clear only drops the references; the cloned markers remain as children of
                // InframeGroup.
                m_PagePointOffList.Clear();
                m_PagePointOffList = null;
            }
            if ( m_PageNextButton != null )
            {
                m_PageNextButton.release();
                m_PageNextButton = null;
            }
            if ( m_PageBackButton != null )
            {
                m_PageBackButton.release();
                m_PageBackButton = null;
            }

            base.release();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            if ( m_PageNextButton != null )
            {
                m_PageNextButton.main();
            }
            if ( m_PageBackButton != null )
            {
                m_PageBackButton.main();
            }

            // The refresh of buttons and markers runs only when the page index has changed since
            // the last Update.
            if ( m_PageScrollRect.getPageIndex() != m_NowPageIndex )
            {
                m_NowPageIndex = m_PageScrollRect.getPageIndex();
                if ( 0 < m_PageScrollRect.getPageIndex() )
                {
                    m_PageBackButton.setActive(true);
                }
                // Example with 4 pages: at index 3, (4 - 1) - 3 = 0 hides the next button. At
                // index 1 the else branch shows it, because 4 ≥ 2 and 3 ≥ 1.
                if ( 0 == (m_PageScrollRect.getPageMax() - 1) - m_PageScrollRect.getPageIndex())
                {
                    m_PageNextButton.setActive(false);
                }
                else if ( 2 <= m_PageScrollRect.getPageMax() && m_PageScrollRect.getPageMax() - 1 >= m_PageScrollRect.getPageIndex() )
                {
                    m_PageNextButton.setActive(true);
                }
                if ( 0 == m_PageScrollRect.getPageIndex() )
                {
                    // Index 0 hides the back button; any higher index has already shown it.
                    m_PageBackButton.setActive(false);
                }

                updatePagePointPos();
            }
            
            notifyUpdate();
        }

        /// <summary>
        /// ページポインターの位置を更新
        /// </summary>
        private void updatePagePointPos()
        {
            // The gap in local units between neighbouring markers.
            const float     distance = 18.0f;   //ページポインター間の距離

            int pageIndex = m_PageScrollRect.getPageIndex();
            RectTransform onTransform = m_PagePointOnGameObject.GetComponent<RectTransform>();
            // Every slot, on or off, is spaced using the on marker's width.
            float   width = onTransform.rect.width;
            float   offset = 0.0f;
            float   x = 0.0f;
            float   y = m_PagePointOnGameObject.transform.localPosition.y;

            float wholeWidth = width * (float)m_PageScrollRect.getPageMax() + distance * (float)(m_PageScrollRect.getPageMax() - 1);
            // Markers are centred on x = 0. With width 20 and 3 pages, wholeWidth = 60 + 36 = 96
            // and the first centre is -48 + 10 = -38, giving centres at -38, 0 and 38.
            x = -(wholeWidth / 2.0f) + width / 2.0f;

            int pagePointOffCount = 0;
            for ( int i = 0; i < m_PageScrollRect.getPageMax(); ++i )
            {
                if ( i == pageIndex )
                {
                    onTransform.transform.localPosition = new Vector3(x, y, 0.0f);
                }
                else
                {
                    // Off markers fill the slots other than the current page in list order, so the
                    // list needs at least pageMax - 1 entries.
                    m_PagePointOffList[pagePointOffCount].transform.localPosition = new Vector3(x, y, 0.0f);
                    pagePointOffCount++;
                }

                // offset stays 0, so each step is width + distance, 38 in the example above.
                x += width + offset + distance;
            }
        }
    }
}
