/*
 * Binds a sound settings dialog with blackout and window images and five UIButtons: OK, plus on
 * and off buttons for BGM and SE. Every frame, Update ticks each live button before the update
 * notification, and release notifies and then releases and nulls the buttons. The two refresh
 * methods only raise an EventId event with no payload, so whatever handles the event must read the
 * current settings itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class SoundSettingsLayout : LayoutBase {
		/// <summary>
		/// These values are cast to uint for notifyEvent. Declaration order makes BgmOnOffRefresh 0
		/// and SeOnOffRefresh 1, so reordering them changes the ids that handlers receive.
		/// </summary>
		public enum EventId : uint {
			BgmOnOffRefresh,
			SeOnOffRefresh,
		}

		public SoundSettingsLayout() {
		}

		public GameObject getBlackoutImageGameObject() {
			return m_BlackoutImageGameObject;
		}

		public GameObject getWindowBackgroundImageGameObject() {
			return m_WindowBackgroundImageGameObject;
		}

		public UIButton getOkButton() {
			return m_OkButton;
		}

		public UIButton getBgmOnButton() {
			return m_BgmOnButton;
		}

		public UIButton getBgmOffButton() {
			return m_BgmOffButton;
		}

		public UIButton getSeOnButton() {
			return m_SeOnButton;
		}

		public UIButton getSeOffButton() {
			return m_SeOffButton;
		}

		/// <summary>
		/// Sends BgmOnOffRefresh with a null argument; the layout changes no button state itself.
		/// </summary>
		public void refreshBgmOnOff() {
			notifyEvent((uint)EventId.BgmOnOffRefresh, null);
		}

		public void refreshSeOnOff() {
			notifyEvent((uint)EventId.SeOnOffRefresh, null);
		}

		public override void initialize() {
			base.initialize();

			{
				m_BlackoutImageGameObject = this.gameObject.transform.Find("BlackoutImage").gameObject;
				m_WindowBackgroundImageGameObject = this.gameObject.transform.Find("WindowBackgroundImage").gameObject;

				// All five buttons use tap sound number 0. A missing child throws here and skips
				// notifyInitialize.
				m_OkButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("OkButton").gameObject);
				m_OkButton.setTapSENo(0);

				m_BgmOnButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("BgmOnButton").gameObject);
				m_BgmOnButton.setTapSENo(0);

				m_BgmOffButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("BgmOffButton").gameObject);
				m_BgmOffButton.setTapSENo(0);

				m_SeOnButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("SeOnButton").gameObject);
				m_SeOnButton.setTapSENo(0);

				m_SeOffButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("SeOffButton").gameObject);
				m_SeOffButton.setTapSENo(0);
			}

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			// Only the UIButton wrappers are released; the image objects found in initialize are
			// left as they are.
			if (m_OkButton != null) {
				m_OkButton.release();
				m_OkButton = null;
			}

			if (m_BgmOnButton != null) {
				m_BgmOnButton.release();
				m_BgmOnButton = null;
			}

			if (m_BgmOffButton != null) {
				m_BgmOffButton.release();
				m_BgmOffButton = null;
			}

			if (m_SeOnButton != null) {
				m_SeOnButton.release();
				m_SeOnButton = null;
			}

			if (m_SeOffButton != null) {
				m_SeOffButton.release();
				m_SeOffButton = null;
			}

			base.release();
		}

		private void Update() {
			if (m_OkButton != null) {
				m_OkButton.main();
			}

			if (m_BgmOnButton != null) {
				m_BgmOnButton.main();
			}

			if (m_BgmOffButton != null) {
				m_BgmOffButton.main();
			}

			if (m_SeOnButton != null) {
				m_SeOnButton.main();
			}

			if (m_SeOffButton != null) {
				m_SeOffButton.main();
			}

			notifyUpdate();
		}

		private GameObject m_BlackoutImageGameObject;
		private GameObject m_WindowBackgroundImageGameObject;
		private UIButton m_OkButton;
		private UIButton m_BgmOnButton;
		private UIButton m_BgmOffButton;
		private UIButton m_SeOnButton;
		private UIButton m_SeOffButton;
	}
}
