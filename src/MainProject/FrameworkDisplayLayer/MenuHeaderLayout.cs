/*
 * Drives a menu header. initialize finds the background image and wraps the back, close and pause
 * children as UIButtons, all hidden until a caller activates them. Each frame, Update ticks every
 * live button before sending the update notification. setTitleString builds the title font and
 * text lazily on first use and parents them to the header background. release notifies first, then
 * frees the buttons, font and text and nulls each field. After release the getters return null and
 * the setters do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class MenuHeaderLayout : LayoutBase {
		public MenuHeaderLayout() {
		}

		public GameObject getHeaderBackgroundImageGameObject() {
			return m_HeaderBackgroundImageGameObject;
		}

		/// <summary>
		/// Returns the field as it is, so the result is null before initialize or after release.
		/// </summary>
		public UIButton getBackButton() {
			if (m_BackButton != null) {
				return m_BackButton;
			}

			return null;
		}

		public UIButton getCloseButton() {
			if (m_CloseButton != null) {
				return m_CloseButton;
			}

			return null;
		}

		public UIButton getPauseButton() {
			if (m_PauseButton != null) {
				return m_PauseButton;
			}

			return null;
		}

		/// <summary>
		/// Does nothing while the button is null, so calling it before initialize or after release
		/// has no effect.
		/// </summary>
		public void setBackButtonActive(bool flg) {
			if (m_BackButton != null) {
				m_BackButton.setActive(flg);
			}
		}

		public void setCloseButtonActive(bool flg) {
			if (m_CloseButton != null) {
				m_CloseButton.setActive(flg);
			}
		}

		public void setPauseButtonActive(bool flg) {
			if (m_PauseButton != null) {
				m_PauseButton.setActive(flg);
			}
		}

		/// <summary>
		/// The font and text are created only once per initialize, so the size and anchor set here
		/// stay fixed and later calls only replace the content.
		/// </summary>
		public void setTitleString(string title_text) {
			if (m_Font == null) {
				m_Font = getMainFrame().getFontManager().createDynamicFont(0, 0, null);
				m_Font.setupDynamicFont(new string[] { "Noto Sans JP", "Hiragino Kaku Gothic Pro", "Meiryo", "Arial" }, 42);
			}

			if (m_TitleText == null) {
				// Requires initialize to have run first, because the text is parented to the
				// header background found there.
				m_TitleText = getMainFrame().getTextManager().createSimpleText(0, 0, "HeaderTitleText", m_HeaderBackgroundImageGameObject, null, null);
				m_TitleText.setFont(m_Font);
				m_TitleText.setCharacterHeight(42.0f);
				m_TitleText.setAnchorX(TextBase.AnchorX.Center);
			}

			m_TitleText.setContent(title_text);
		}

		public override void initialize() {
			base.initialize();

			{
				m_HeaderBackgroundImageGameObject = this.gameObject.transform.Find("HeaderBackgroundImage").gameObject;

				m_BackButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("BackButton").gameObject);
				m_BackButton.setTapSENo(1);
				m_BackButton.setCheckHWKeyBackButton(true);

				m_CloseButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("CloseButton").gameObject);
				m_CloseButton.setTapSENo(1);
				m_CloseButton.setCheckHWKeyBackButton(true);

				m_PauseButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("PauseButton").gameObject);
				m_PauseButton.setTapSENo(0);

				m_BackButton.setActive(false);
				m_CloseButton.setActive(false);
				m_PauseButton.setActive(false);

				// Clearing these lets setTitleString rebuild the font and text on its first call
				// after this initialize.
				m_Font = null;
				m_TitleText = null;
			}

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			if (m_BackButton != null) {
				m_BackButton.release();
				m_BackButton = null;
			}

			if (m_CloseButton != null) {
				m_CloseButton.release();
				m_CloseButton = null;
			}

			if (m_PauseButton != null) {
				m_PauseButton.release();
				m_PauseButton = null;
			}

			if (m_Font != null) {
				getMainFrame().getFontManager().deleteFont(m_Font);
				m_Font = null;
			}

			if (m_TitleText != null) {
				getMainFrame().getTextManager().deleteText(m_TitleText);
				m_TitleText = null;
			}

			base.release();
		}

		private void Update() {
			if (m_BackButton != null) {
				m_BackButton.main();
			}

			if (m_CloseButton != null) {
				m_CloseButton.main();
			}

			if (m_PauseButton != null) {
				m_PauseButton.main();
			}

			notifyUpdate();
		}

		private GameObject m_HeaderBackgroundImageGameObject;
		private UIButton m_BackButton;
		private UIButton m_CloseButton;
		private UIButton m_PauseButton;
		private DynamicFont m_Font;
		private SimpleText m_TitleText;
	}
}
