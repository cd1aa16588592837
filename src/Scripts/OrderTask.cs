/*
 * Represents one customer order: how many takoyaki were asked for and the remaining play frame
 * count when it was placed. createTask passes both through an OptionParameter that initialize
 * reads back, and initialize then builds the balloon sprite and number text and hides them.
 * showOrderContents reveals both for a number of frames, and updateFrame, driven by
 * OrderManagerTask, counts down and hides them again. OrderManagerTask reads the count and the
 * frame when judging a delivery and deletes the task afterwards.
 */
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// 注文処理タスク.
    /// </summary>
    public class OrderTask : Common.TaskBase
    {
        //-------------------------------------------------------------------------
        /// <summary>
        /// オプションパラメータクラス.
        /// </summary>
        public class OptionParameter
        {
            /// <summary>
            /// Filled by createTask and read once in initialize.
            /// </summary>
            public int              takoyakiCount;
            /// <summary>
            /// Remaining play frames at the moment the order was made, not an elapsed count.
            /// </summary>
            public int              orderedFrame;
        }

        //-------------------------------------------------------------------------
        public static readonly Vector2      ORDER_BALLON_DRAW_POSITION = new Vector2(18.0f, 206.0f);
        /// <summary>
        /// Added to the balloon position to place the number: (18, 206) + (-28, 22) gives (-10,
        /// 228).
        /// </summary>
        public static readonly Vector2      ORDER_NUMBER_DRAW_OFFSET = new Vector2(-28.0f, 22.0f);

        //-------------------------------------------------------------------------
        private OrderBallonSprite           m_OrderBallonSprite = null;
        private OrderNumberText             m_OrderNumberText = null;
        [SerializeField]
        private int                         m_TakoyakiCount = 0;
        [SerializeField]
        private int                         m_OrderedFrame = 0;
        [SerializeField]
        private bool                        m_OrderContentsShowing = false;
        [SerializeField]
        private int                         m_OrderContentsShowTimer = 0;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public OrderTask()
        {
        }

        /// <summary>
        /// タスク作成.
        /// 関与したスプライトは全てこのタスクで削除する.
        /// </summary>
        public static OrderTask createTask(Common.MainFrame mainFrame, int takoyakiCount, int orderedFrame)
        {
            OptionParameter optionParameter = new OptionParameter();
            optionParameter.takoyakiCount = takoyakiCount;
            optionParameter.orderedFrame = orderedFrame;

            // Orders are created with task id 0; OrderManagerTask holds on to the returned
            // reference.
            OrderTask task = mainFrame.getTaskManager().createTask(typeof(OrderTask), 0, (uint)Global.GroupNumber.IngameTask, null, null, null, optionParameter) as OrderTask;
            return task;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// 注文コンテンツ表示.
        /// </summary>
        public void showOrderContents(int showFrameCount)
        {
            // Calling this again while the contents are shown restarts the timer.
            setOrderContentsVisible(true);

            m_OrderContentsShowTimer = showFrameCount;
            m_OrderContentsShowing = true;
        }

        /// <summary>
        /// たこ焼き数を参照.
        /// </summary>
        public int getTakoyakiCount()
        {
            return m_TakoyakiCount;
        }

        /// <summary>
        /// 注文されたフレーム数を参照.
        /// </summary>
        public int getOrderedFrame()
        {
            return m_OrderedFrame;
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            OptionParameter optionParameter = (getOptionParameter() as OptionParameter);
            m_TakoyakiCount = optionParameter.takoyakiCount;
            m_OrderedFrame = optionParameter.orderedFrame;

            m_OrderBallonSprite = OrderBallonSprite.createSprite(getMainFrame());
            m_OrderBallonSprite.setPosition(ORDER_BALLON_DRAW_POSITION);

            m_OrderNumberText = OrderNumberText.createText(getMainFrame());
            m_OrderNumberText.setPosition(ORDER_BALLON_DRAW_POSITION + ORDER_NUMBER_DRAW_OFFSET);
            // The number text shows the ordered count, which is fixed for the life of the task.
            m_OrderNumberText.setTakoyakiCount(m_TakoyakiCount);

            // Both elements start hidden and appear only after showOrderContents.
            setOrderContentsVisible(false);
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            base.release();

            // The text and then the sprite are deleted, each null-checked and reset, so a repeated
            // release is harmless.
            if (m_OrderNumberText != null)
            {
                getMainFrame().getTextManager().deleteText(m_OrderNumberText);
                m_OrderNumberText = null;
            }
        
            if (m_OrderBallonSprite != null)
            {
                getMainFrame().getSpriteManager().deleteSprite(m_OrderBallonSprite);
                m_OrderBallonSprite = null;
            }
        }

        /// <summary>
        /// フレーム更新.
        /// </summary>
        public void updateFrame()
        {
            processOrderContentsShow();
        }

        /// <summary>
        /// 注文コンテンツ表示の処理.
        /// </summary>
        private void processOrderContentsShow()
        {
            // Once the contents have been hidden, the timer is no longer consulted.
            if (!m_OrderContentsShowing) {
                return;
            }

            // A timer of N keeps the contents visible for N+1 updates: N decrements, then hiding
            // on the update that sees 0.
            if (m_OrderContentsShowTimer > 0) {
                --m_OrderContentsShowTimer;
                return;
            }

            setOrderContentsVisible(false);

            m_OrderContentsShowing = false;
        }

        /// <summary>
        /// 注文コンテンツの表示状態を設定.
        /// </summary>
        private void setOrderContentsVisible(bool visible)
        {
            // The balloon and the number share one visibility setting, so they always appear and
            // disappear together.
            m_OrderBallonSprite.setVisible(visible);
            m_OrderNumberText.setVisible(visible);
        }
    }
}
