/*
 * Shows a result score as a right-anchored number, using the result font and priority. createText
 * adds it to the in-game text group. initialize configures the font, anchors and height, then
 * shows the starting value 0 at once. setScore stores a new value and reformats the text only when
 * it differs from the stored one.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
	public class ResultScoreNumberText : SimpleText
	{
		//===========================================================================
		public static readonly float DRAW_HEIGHT = 38.0f;
		//===========================================================================
		private int m_Score = 0;
		//===========================================================================
		public ResultScoreNumberText()
		{
		}
		public static ResultScoreNumberText createText( MainFrame mainFrame )
		{
			ResultScoreNumberText text = mainFrame.getTextManager().createText( typeof( ResultScoreNumberText ), 0u, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject(), null, null ) as ResultScoreNumberText;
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
			FontBase font = getMainFrame().getFontManager().getFont( ( uint )Global.FontId.ResultNumber );
			setFont( font );
			// 描画優先度
			setLayoutDisplayPriority( ( ushort )IngameCommon.DisplayPriority.ResultScoreNumber );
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
			// Unpadded decimal: 4200 gives "4200".
			string content = String.Format( "{0}", m_Score );
			setContent( content );
		}
	}
}
