/*
 * Keeps the queue of customer orders and scores deliveries against it. While play is allowed and
 * no order is pending, processOrderSupply creates an order with a random takoyaki count and shows
 * its balloon; each order records the remaining play frames at the moment it is made. consumeOrder
 * judges the oldest order against a delivered count, adds the resulting score through IngameTask,
 * plays a sound and deletes the order. The manager owns its OrderTask children and deletes them in
 * removeOrder or release.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// 注文管理処理タスク.
    /// </summary>
    public class OrderManagerTask : Common.TaskBase
    {
        /// <summary>
        /// Orders in creation order, with index 0 being the one consumeOrder judges; the list is
        /// created in initialize and set to null in release.
        /// </summary>
        private List<OrderTask>             m_OrderTaskList = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public OrderManagerTask()
        {
        }

        /// <summary>
        /// タスク作成.
        /// 関与したスプライトは全てこのタスクで削除する.
        /// </summary>
        public static OrderManagerTask createTask(Common.MainFrame mainFrame)
        {
            OrderManagerTask task = mainFrame.getTaskManager().createTask(typeof(OrderManagerTask), (uint)Global.TaskId.OrderManager, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as OrderManagerTask;
            return task;
        }

        /// <summary>
        /// タスク取得.
        /// </summary>
        public static OrderManagerTask getTask(Common.MainFrame mainFrame)
        {
            return mainFrame.getTaskManager().getTask((uint)Global.TaskId.OrderManager) as OrderManagerTask;
        }

        /// <summary>
        /// 注文を追加.
        /// </summary>
        public OrderTask addOrder(int takoyakiCount)
        {
            IngameTask ingameTask = IngameTask.getTask(getMainFrame());
            int remainingPlayFrame = ingameTask.getRemainingPlayFrame();

            // The remaining play frame count becomes the order's timestamp, which consumeOrder
            // uses to measure how long the order took.
            OrderTask task = OrderTask.createTask(getMainFrame(), takoyakiCount, remainingPlayFrame);
            m_OrderTaskList.Add(task);

            return task;
        }

        /// <summary>
        /// 注文を除去.
        /// </summary>
        public void removeOrder(OrderTask task)
        {
            if (task == null) {
                return;
            }
            // The task is deleted whether or not it is in the list, then dropped from the list.
            getMainFrame().getTaskManager().deleteTask(task);
            m_OrderTaskList.Remove(task);
        }

        /// <summary>
        /// 注文消化.
        /// </summary>
        public void consumeOrder(int deliveredTakoyakiCount)
        {
            // Delivering when no order is pending does nothing: no score and no sound.
            if (m_OrderTaskList.Count <= 0) {
                return;
            }

            OrderTask orderTask = m_OrderTaskList[0];
            IngameTask ingameTask = IngameTask.getTask(getMainFrame());

            int orderedTakoyakiCount = orderTask.getTakoyakiCount();
            // Only an exact count match scores; any other count, higher or lower, takes the
            // wrong-order penalty.
            if (deliveredTakoyakiCount == orderedTakoyakiCount) {
                int remainingPlayFrame = ingameTask.getRemainingPlayFrame();
                int orderedFrame = orderTask.getOrderedFrame();

                // Remaining frames count down, so the elapsed frames are orderedFrame minus the
                // current value; for example an order made at 1800 and delivered at 1500 gives
                // 300.
                int progressFrameCount = orderedFrame - remainingPlayFrame;
                int orderOkScore = IngameCommon.calculateOrderOkScore(orderedTakoyakiCount, progressFrameCount);
                ingameTask.addScore(orderOkScore);
                getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.OK, -1, 1.0f, 0, 1.0f);
            } else {
                ingameTask.addScore(IngameCommon.ORDER_WRONG_PENALTY_SCORE);
                getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.MISS, -1, 1.0f, 0, 1.0f);
            }

            // The order is removed after either outcome.
            removeOrder(orderTask);
        }

        /// <summary>
        /// 開始時の初期化.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            m_OrderTaskList = new List<OrderTask>();
        }

        /// <summary>
        /// 終了時の解放.
        /// </summary>
        public override void release()
        {
            if (m_OrderTaskList != null) {
                int orderTaskCount = m_OrderTaskList.Count;
                // Deletes each child order, skipping null entries, before dropping the list.
                for (int i = 0; i < orderTaskCount; i++) {
                    OrderTask orderTask = m_OrderTaskList[i];
                    if (orderTask == null) {
                        continue;
                    }
                    getMainFrame().getTaskManager().deleteTask(orderTask);
                }
                m_OrderTaskList = null;
            }

            base.release();
        }

        /// <summary>
        /// フレーム更新.
        /// </summary>
        public void updateFrame()
        {
            processOrderSupply();
            updateOrdersFrame();
        }

        /// <summary>
        /// 注文供給の処理.
        /// </summary>
        private void processOrderSupply()
        {
            IngameTask ingameTask = IngameTask.getTask(getMainFrame());
            if (!ingameTask.isPlayAllowing()) {
                return;
            }

            // Orders are supplied only when the list is empty, so this path keeps at most one
            // order pending.
            if (m_OrderTaskList.Count > 0)
            {
                return;
            }

            System.Random random = IngameCommon.getRandomGenerator(IngameCommon.RandomGeneratorId.OrderDecision);
            // Random.Next excludes its upper bound, hence the +1 so that ORDER_TAKOYAKI_COUNT_MAX
            // itself can be drawn.
            int takoyakiCount = random.Next(IngameCommon.ORDER_TAKOYAKI_COUNT_MIN, IngameCommon.ORDER_TAKOYAKI_COUNT_MAX + 1);

            OrderTask orderTask = addOrder(takoyakiCount);
            // A new order's balloon is shown for ORDER_CONTENTS_SHOW_FRAME_COUNT frames.
            orderTask.showOrderContents(IngameCommon.ORDER_CONTENTS_SHOW_FRAME_COUNT);
        }

        /// <summary>
        /// 各注文のフレーム更新.
        /// </summary>
        private void updateOrdersFrame()
        {
            int orderTaskCount = m_OrderTaskList.Count;
            for (int i = 0; i < orderTaskCount; i++) {
                OrderTask orderTask = m_OrderTaskList[i];
                if (orderTask == null) {
                    continue;
                }
                orderTask.updateFrame();
            }
        }
    }
}
