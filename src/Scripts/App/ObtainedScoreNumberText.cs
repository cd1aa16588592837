/*
 * Shows a signed score change as text, with one font for gains and another for losses. createText
 * registers the label with the text manager in the in-game group, under the in-game group object.
 * initialize sets the draw priority, right and middle anchoring and the character height, but it
 * sets no font and no content. Nothing shows until setObtainedScore is called. Each call that
 * changes the value or finds no font picks a font by the sign and rebuilds the string.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
	public class ObtainedScoreNumberText : SimpleText
	{
		//===========================================================================
		public static readonly float DRAW_HEIGHT = 52.0f;
		//===========================================================================
		private int m_ObtainedScore = 0;
		//===========================================================================
		public ObtainedScoreNumberText()
		{
		}
		public static ObtainedScoreNumberText createText( MainFrame mainFrame )
		{
			ObtainedScoreNumberText text = mainFrame.getTextManager().createText( typeof( ObtainedScoreNumberText ), 0u, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject(), null, null ) as ObtainedScoreNumberText;
			return( text );
		}

		public void setObtainedScore( int obtainedScore )
		{
			// 同じでフォント設定済みなら何もしない
			if( ( m_ObtainedScore == obtainedScore ) && ( getFont() != null ) )
			{
				return;
			}
			// プラスとマイナスでフォントを切り替え
			m_ObtainedScore = obtainedScore;
			// Zero counts as a gain and gets the plus font, which matches the "+" prefix that
			// applyContent gives to zero.
			FontBase font = getMainFrame().getFontManager().getFont( ( uint )( ( m_ObtainedScore >= 0 ) ? Global.FontId.ObtainedPlusScoreNumber : Global.FontId.ObtainedMinusScoreNumber ) );
			setFont( font );
			// 内容反映
			applyContent();
		}
		public int getObtainedScore()
		{
			return( m_ObtainedScore );
		}

		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// 描画優先度
			setLayoutDisplayPriority( ( ushort )IngameCommon.DisplayPriority.ObtainedScoreNumber );
			// アンカー設定
			setAnchorX( TextBase.AnchorX.Right );
			setAnchorY( TextBase.AnchorY.Middle );
			// 文字の高さを設定
			setCharacterHeight( DRAW_HEIGHT );
		}
		public override void release()
		{
			base.release();
		}
		//===========================================================================
		private void applyContent()
		{
			// プラスならプラス記号を付ける
			string content;
			// The plus sign is added by hand and the minus sign comes from normal integer
			// formatting: 150 gives "+150", 0 gives "+0" and -30 gives "-30".
			if( m_ObtainedScore >= 0 )
			{
				content = String.Format( "+{0}", m_ObtainedScore );
			}
			else
			{
				content = String.Format( "{0}", m_ObtainedScore );
			}
			// 設定
			setContent( content );
		}
		//===========================================================================
	}
}
