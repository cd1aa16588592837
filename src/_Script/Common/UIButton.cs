/*
 * Treats one child object of a layout as a button, and main() must run once per frame to recompute
 * its state from the MainFrame's InputManager. On a getTpTri frame it records whether the object
 * contains the pointer. On a getTpUpTri frame it reports a tap only if that record holds and the
 * object still contains the pointer; the back hardware key can also force a tap. A tap plays the
 * set SE, and the sprite is re-applied from the TextureManager every frame.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// UIボタン(レイアウトの子GameObjectをボタンとして扱う)
    /// </summary>
    public class UIButton
    {
        /// <summary>
        /// パターン形式
        /// </summary>
        public enum PatternFormat
        {
            Single,         // 常に指定パターン
            SpritePattern,  // 押している間は次のパターン
        }

        private MainFrame       m_MainFrame = null;             // メインフレーム
        private GameObject      m_ButtonObject = null;          // ボタンのGameObject
        private bool            m_Active = true;                // 有効かどうか
        /// <summary>
        /// Set only in the getTpTri branch of main(), so a press that starts outside the object
        /// stays false even if the pointer later moves onto it.
        /// </summary>
        private bool            m_Press = false;                // ボタン上で押している最中かどうか
        /// <summary>
        /// Cleared at the start of every main(), so it stays true only for the frame in which it
        /// was raised.
        /// </summary>
        private bool            m_Tap = false;                  // このフレームでタップされたかどうか
        private int             m_TapSENo = -1;                 // タップ時のSE番号
        private bool            m_CheckHWKeyBackButton = false; // BACKハードウエアキーをタップとみなすかどうか
        private PatternFormat   m_PatternFormat = PatternFormat.Single;   // パターン形式
        /// <summary>
        /// 0 means no texture, and applyTexture then leaves the object's sprite untouched.
        /// </summary>
        private uint            m_TextureUniqueId = 0u;         // テクスチャのユニークＩＤ
        private uint            m_PatternIndex = 0u;            // パターン番号

        public UIButton(MainFrame mainFrame, GameObject buttonObject)
        {
            m_MainFrame = mainFrame;
            m_ButtonObject = buttonObject;
        }

        /// <summary>
        /// タップ時のSE番号を設定
        /// </summary>
        public void setTapSENo(int seNo)
        {
            m_TapSENo = seNo;
        }

        /// <summary>
        /// BACKハードウエアキーをタップとみなすかどうかを設定
        /// </summary>
        public void setCheckHWKeyBackButton(bool check)
        {
            m_CheckHWKeyBackButton = check;
        }

        /// <summary>
        /// パターン形式を設定
        /// </summary>
        public void setPatternFormat(PatternFormat patternFormat)
        {
            m_PatternFormat = patternFormat;
        }

        /// <summary>
        /// 有効・表示を設定
        /// </summary>
        public void setActive(bool active)
        {
            m_Active = active;
            // Clearing press and tap stops a press made before the change from completing into a
            // tap afterwards.
            m_Press = false;
            m_Tap = false;
            m_ButtonObject.SetActive(active);
        }

        /// <summary>
        /// 有効かどうか
        /// </summary>
        public bool isActive()
        {
            return m_Active;
        }

        /// <summary>
        /// このフレームでタップされたかどうか
        /// </summary>
        public bool isTap()
        {
            return m_Tap;
        }

        /// <summary>
        /// テクスチャを設定
        /// </summary>
        public void setTexture(uint textureUniqueId, uint patternIndex)
        {
            m_TextureUniqueId = textureUniqueId;
            m_PatternIndex = patternIndex;
            applyTexture();
        }

        /// <summary>
        /// 毎フレーム更新
        /// </summary>
        public void main()
        {
            m_Tap = false;
            if (m_Active)
            {
                InputManager inputManager = m_MainFrame.getInputManager();
                if (inputManager.getTpTri())
                {
                    m_Press = inputManager.isGameObjectContain(m_ButtonObject);
                }
                else if (inputManager.getTpUpTri())
                {
                    // The press flag is consumed here whether or not a tap results, so one press
                    // gives at most one tap.
                    m_Tap = m_Press && inputManager.isGameObjectContain(m_ButtonObject);
                    m_Press = false;
                }

                // Checked regardless of pointer activity or press state, and it can raise a tap
                // the pointer check did not.
                if (m_CheckHWKeyBackButton && inputManager.isHWKeyButtonBack())
                {
                    m_Tap = true;
                }

                // A negative SE number, including the default -1, keeps the tap silent.
                if (m_Tap && m_TapSENo >= 0)
                {
                    m_MainFrame.getSoundManager().playSE(m_TapSENo);
                }
            }

            // Runs even while inactive, so the shown pattern always follows m_Press; once
            // setActive(false) clears the press, the base pattern returns.
            applyTexture();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void release()
        {
            m_MainFrame = null;
            m_ButtonObject = null;
        }

        /// <summary>
        /// 現在の状態のパターンをGameObjectのスプライトに反映
        /// </summary>
        private void applyTexture()
        {
            if (m_TextureUniqueId == 0u)
            {
                return;
            }

            SpriteTexture spriteTexture = m_MainFrame.getTextureManager().getSpriteTexture(m_TextureUniqueId);
            if (spriteTexture == null)
            {
                return;
            }

            uint patternIndex = m_PatternIndex;
            // Example: base pattern 2 of a four-pattern texture shows 3 while pressed; base 3
            // stays 3 because 3 + 1 is not below 4.
            if (m_Press && m_PatternFormat == PatternFormat.SpritePattern && patternIndex + 1u < spriteTexture.getSpritePatternCount())
            {
                patternIndex++;
            }
            TextureManager.changeGameObjectSpriteAtSpriteTexture(m_ButtonObject, spriteTexture, patternIndex);
        }
    }
}
