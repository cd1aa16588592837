/*
 * Binds the title screen: a background image, four UIButtons (start, about, how-to-play, facility)
 * and an optional high score display. initialize requires the background and button children. It
 * creates the high score text only when a HighScoreBackgroundImage child exists, so those two
 * getters can return null. Update ticks the four buttons every frame before notifying. release
 * notifies first, then releases the buttons and deletes the high score text through the text
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class TitleLayout : LayoutBase {
		public TitleLayout() {
		}

		public GameObject getBackgroundImageGameObject() {
			return m_BackgroundImageGameObject;
		}

		public UIButton getStartButton() {
			return m_StartButton;
		}

		public UIButton getAboutButton() {
			return m_AboutButton;
		}

		public UIButton getHowToPlayButton() {
			return m_HowToPlayButton;
		}

		public UIButton getFacilityButton() {
			return m_FacilityButton;
		}

		public GameObject getHighScoreBackgroundImageGameObject() {
			return m_HighScoreBackgroundImageGameObject;
		}

		public SimpleText getHighScoreText() {
			return m_HighScoreText;
		}

		public override void initialize() {
			base.initialize();

			{
				m_BackgroundImageGameObject = this.gameObject.transform.Find("BackgroundImage").gameObject;

				m_StartButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("StartButton").gameObject);
				m_StartButton.setTapSENo(2);

				m_AboutButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("AboutButton").gameObject);
				m_AboutButton.setTapSENo(0);

				m_HowToPlayButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("HowToPlayButton").gameObject);
				m_HowToPlayButton.setTapSENo(0);

				m_FacilityButton = new UIButton(getMainFrame(), this.gameObject.transform.Find("FacilityButton").gameObject);
				m_FacilityButton.setTapSENo(0);

				// Here the result of Find is checked for null before gameObject is read, so a
				// missing high score background leaves both high score fields null instead of
				// throwing.
				var highscoreBackgroundImage = this.gameObject.transform.Find("HighScoreBackgroundImage");
				if (highscoreBackgroundImage != null) {
					m_HighScoreBackgroundImageGameObject = highscoreBackgroundImage.gameObject;

					// The text is parented to the high score background object.
					m_HighScoreText = getMainFrame().getTextManager().createSimpleText(0, 0, "HighScoreText", m_HighScoreBackgroundImageGameObject, null, null);
					// The result is checked, so if createSimpleText returns null the layout still
					// initializes and getHighScoreText returns null.
					if (m_HighScoreText != null) {
						m_HighScoreText.setLayoutDisplayPriority(900);
						m_HighScoreText.setCharacterHeight(64.0f);
						m_HighScoreText.setAnchorX(TextBase.AnchorX.Left);
						m_HighScoreText.setAnchorY(TextBase.AnchorY.Middle);
						m_HighScoreText.setPosition(new Vector2(-25.0f, 0.0f));
					}
				}
			}

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			if (m_StartButton != null) {
				m_StartButton.release();
				m_StartButton = null;
			}

			if (m_AboutButton != null) {
				m_AboutButton.release();
				m_AboutButton = null;
			}

			if (m_HowToPlayButton != null) {
				m_HowToPlayButton.release();
				m_HowToPlayButton = null;
			}

			if (m_FacilityButton != null) {
				m_FacilityButton.release();
				m_FacilityButton = null;
			}

			// The high score text comes from the text manager and is deleted through it. The
			// background object was only looked up, so it is not freed here.
			if (m_HighScoreText != null) {
				getMainFrame().getTextManager().deleteText(m_HighScoreText);
				m_HighScoreText = null;
			}

			base.release();
		}

		private void Update() {
			// The high score text gets no per-frame tick here; only the buttons have main called.
			if (m_StartButton != null) {
				m_StartButton.main();
			}

			if (m_AboutButton != null) {
				m_AboutButton.main();
			}

			if (m_HowToPlayButton != null) {
				m_HowToPlayButton.main();
			}

			if (m_FacilityButton != null) {
				m_FacilityButton.main();
			}

			notifyUpdate();
		}

		private GameObject m_HighScoreBackgroundImageGameObject;
		private SimpleText m_HighScoreText;

		private GameObject m_BackgroundImageGameObject;
		private UIButton m_StartButton;
		private UIButton m_AboutButton;
		private UIButton m_HowToPlayButton;
		private UIButton m_FacilityButton;
	}
}
