/*
 * Shows the remaining play time as minutes and two-digit seconds. The value is stored in frames,
 * and the conversion assumes 60 frames per second. initialize sets the font, anchors, priority and
 * height and shows the starting value of 0 frames. setRemainingFrame reformats only when the frame
 * count changes, which during a countdown is every frame, even when the shown second stays the
 * same.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
	public class TimeNumberText : SimpleText
	{
		//===========================================================================
		public static readonly float DRAW_HEIGHT = 56.0f;
		//===========================================================================
		private int m_RemainingFrame = 0;
		//===========================================================================
		public TimeNumberText()
		{
		}
		public static TimeNumberText createText( MainFrame mainFrame )
		{
			TimeNumberText text = mainFrame.getTextManager().createText( typeof( TimeNumberText ), 0u, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject(), null, null ) as TimeNumberText;
			return( text );
		}
		//===========================================================================
		public void setRemainingFrame( int remainingFrame )
		{
			// 同じなら何もしない
			if( m_RemainingFrame == remainingFrame )
			{
				return;
			}
			m_RemainingFrame = remainingFrame;
			// 内容反映
			applyContent();
		}
		public int getRemainingFrame()
		{
			return( m_RemainingFrame );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// フォント設置
			FontBase font = getMainFrame().getFontManager().getFont( ( uint )Global.FontId.TimeNumber );
			setFont( font );
			// 描画優先度
			setLayoutDisplayPriority( ( ushort )IngameCommon.DisplayPriority.TimeNumber );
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
			// Adding 59 rounds up to the next whole second, so the display reads "0'01" until the
			// last frame. 1 frame gives 60, which is "0'01". 0 frames gives 59, which is "0'00".
			// 3600 frames gives 3659: 3659/60/60 is 1 minute and (3659/60)%60 is 0 seconds, so
			// "1'00".
			int fixedFrame = m_RemainingFrame + 59;
			int minutes = fixedFrame / 60 / 60;
			int seconds = ( fixedFrame / 60 ) % 60;
			// Minutes take at least one digit, seconds are padded to two, and an apostrophe
			// separates them.
			string content = String.Format( "{0:D1}'{1:D2}", minutes, seconds );
			setContent( content );
		}
		//===========================================================================
	}
}
