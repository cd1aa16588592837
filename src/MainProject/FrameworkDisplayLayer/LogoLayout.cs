/*
 * Wraps a layout holding one logo image. initialize looks up the LogoImage child and then
 * notifies. release notifies before the base cleanup, and Update sends an update notification
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
	public class LogoLayout : LayoutBase {
		public LogoLayout() {
		}

		public GameObject getLogoImageGameObject() {
			return m_LogoImageGameObject;
		}

		public override void initialize() {
			base.initialize();

			{
				m_LogoImageGameObject = this.gameObject.transform.Find("LogoImage").gameObject;
			}

			notifyInitialize();
		}

		public override void release() {
			notifyRelease();

			base.release();
		}

		private void Update() {
			notifyUpdate();
		}

		private GameObject m_LogoImageGameObject;
	}
}
