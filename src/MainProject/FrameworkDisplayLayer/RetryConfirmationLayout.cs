/*
 * Has no child controls. It only forwards initialize, release and the per-frame Update to the base
 * layout's notifications.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class RetryConfirmationLayout : LayoutBase {
		public RetryConfirmationLayout() {
		}

		public override void initialize() {
			base.initialize();

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			base.release();
		}

		private void Update() {
			notifyUpdate();
		}
	}
}
