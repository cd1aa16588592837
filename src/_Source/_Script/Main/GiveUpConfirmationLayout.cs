/*
 * Give-up confirmation layout with no children of its own: initialize, release and Update only
 * forward to the implement, which carries all the behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /// <summary>
    /// リタイア確認レイアウト
    /// </summary>
    public class GiveUpConfirmationLayout : LayoutBase
    {
        public GiveUpConfirmationLayout()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void initialize()
        {
            base.initialize();


            // Called right after base.initialize, once the implement exists.
            notifyInitialize();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public override void release()
        {
            notifyRelease();

            base.release();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            notifyUpdate();
        }
    }
}
