/*
 * Shows the running score as a right-anchored number, using the score font and score display
 * priority. createText registers it in the in-game text group under the in-game group object.
 * initialize sets up its look and shows 0 at once. setScore changes the text only when the value
 * actually changes, so it can be called every frame.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
	public class ScoreNumberText : SimpleText
	{
		//===========================================================================
		public static readonly float DRAW_HEIGHT = 56.0f;
		//===========================================================================
		private int m_Score = 0;
		//===========================================================================
		public ScoreNumberText()
		{
		}
		public static ScoreNumberText createText( MainFrame mainFrame )
		{
			ScoreNumberText text = mainFrame.getTextManager().createText( typeof( ScoreNumberText ), 0u, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject(), null, null ) as ScoreNumberText;
			return( text );
		}
		//===========================================================================
		public void setScore( int score )
		{
			// 同じなら何もしない
			if( m_Score == score )
			{
				return;
			}
			m_Score = score;
			// 内容反映
			applyContent();
		}
		public int getScore()
		{
			return( m_Score );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// フォント設置
			FontBase font = getMainFrame().getFontManager().getFont( ( uint )Global.FontId.ScoreNumber );
			setFont( font );
			// 描画優先度
			setLayoutDisplayPriority( ( ushort )IngameCommon.DisplayPriority.ScoreNumber );
			// アンカー設定
			setAnchorX( TextBase.AnchorX.Right );
			setAnchorY( TextBase.AnchorY.Middle );
			// 文字の高さを設定
			setCharacterHeight( DRAW_HEIGHT );
			// 内容反映
			applyContent();
		}
		public override void release()
		{
			base.release();
		}
		//===========================================================================
		private void applyContent()
		{
			// Plain decimal with no grouping or padding.
			string content = String.Format( "{0}", m_Score );
			setContent( content );
		}
		//===========================================================================
	}
}
