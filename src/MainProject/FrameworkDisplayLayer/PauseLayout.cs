/*
 * Binds a pause dialog. initialize finds the blackout and window background images and wraps four
 * children as UIButtons, each with its own tap sound number. Every frame, Update calls main on
 * each live button and then sends the update notification. release notifies first, then releases
 * and nulls the buttons; the image objects are only looked up and are not released. The getters
 * return the fields directly, so they give null before initialize, and the buttons are null after
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class PauseLayout : LayoutBase {
		public PauseLayout() {
		}

		public GameObject getBlackoutImageGameObject() {
			return m_BlackoutImageGameObject;
		}

		public GameObject getWindowBackgroundImageGameObject() {
			return m_WindowBackgroundImageGameObject;
		}

		public UIButton getContinueButton() {
			return m_ContinueButton;
		}

		public UIButton getRetryButton() {
			return m_RetryButton;
		}

		public UIButton getGiveUpButton() {
			return m_GiveUpButton;
		}

		public UIButton getSoundButton() {
			return m_SoundButton;
		}

		public override void initialize() {
			base.initialize();

			{
				// Each Find must succeed: if a child is missing, transform.Find returns null and
				// reading gameObject throws, which stops initialize before notifyInitialize runs.
				m_BlackoutImageGameObject = this.gameObject.transform.Find("BlackoutImage").gameObject;
				m_WindowBackgroundImageGameObject = this.gameObject.transform.Find("WindowBackgroundImage").gameObject;

				m_ContinueButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("ContinueButton").gameObject);
				m_ContinueButton.setTapSENo(1);

				m_RetryButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("RetryButton").gameObject);
				m_RetryButton.setTapSENo(0);

				m_GiveUpButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("GiveUpButton").gameObject);
				m_GiveUpButton.setTapSENo(0);

				m_SoundButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("SoundButton").gameObject);
				m_SoundButton.setTapSENo(0);
			}

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			if (m_ContinueButton != null) {
				m_ContinueButton.release();
				m_ContinueButton = null;
			}

			if (m_RetryButton != null) {
				m_RetryButton.release();
				m_RetryButton = null;
			}

			if (m_GiveUpButton != null) {
				m_GiveUpButton.release();
				m_GiveUpButton = null;
			}

			if (m_SoundButton != null) {
				m_SoundButton.release();
				m_SoundButton = null;
			}

			base.release();
		}

		private void Update() {
			// Every button's main runs before notifyUpdate, so update handlers see the state after
			// this frame's button processing.
			if (m_ContinueButton != null) {
				m_ContinueButton.main();
			}

			if (m_RetryButton != null) {
				m_RetryButton.main();
			}

			if (m_GiveUpButton != null) {
				m_GiveUpButton.main();
			}

			if (m_SoundButton != null) {
				m_SoundButton.main();
			}

			notifyUpdate();
		}

		private GameObject m_BlackoutImageGameObject;
		private GameObject m_WindowBackgroundImageGameObject;
		private UIButton m_ContinueButton;
		private UIButton m_RetryButton;
		private UIButton m_GiveUpButton;
		private UIButton m_SoundButton;
	}
}
