/*
 * Shows a takoyaki count as a centered number in the in-game text group. createText registers the
 * label with the text manager. initialize sets the font, priority, anchors and height, then calls
 * applyContent, so "0" is shown at once without waiting for a setter call. setTakoyakiCount
 * rebuilds the string only when the value changes, so calling it every frame costs nothing while
 * the count stays the same.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
	public class OrderNumberText : SimpleText
	{
		//===========================================================================
		public static readonly float DRAW_HEIGHT = 68.0f;
		//===========================================================================
		private int m_TakoyakiCount = 0;
		//===========================================================================
		public OrderNumberText()
		{
		}
		public static OrderNumberText createText( MainFrame mainFrame )
		{
			OrderNumberText text = mainFrame.getTextManager().createText( typeof( OrderNumberText ), 0u, (uint)Global.GroupNumber.IngameTask, null, mainFrame.getIngameGroupGameObject(), null, null ) as OrderNumberText;
			return( text );
		}

		public void setTakoyakiCount( int takoyakiCount )
		{
			// 同じなら何もしない
			if( m_TakoyakiCount == takoyakiCount )
			{
				return;
			}
			m_TakoyakiCount = takoyakiCount;
			// 内容反映
			applyContent();
		}
		public int getTakoyakiCount()
		{
			return( m_TakoyakiCount );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// フォント設置
			FontBase font = getMainFrame().getFontManager().getFont( ( uint )Global.FontId.OrderNumber );
			setFont( font );
			// 描画優先度
			setLayoutDisplayPriority( ( ushort )IngameCommon.DisplayPriority.OrderNumber );
			// アンカー設定
			setAnchorX( TextBase.AnchorX.Center );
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
			// Plain decimal with no padding or sign prefix: 12 gives "12" and -3 gives "-3".
			string content = String.Format( "{0}", m_TakoyakiCount );
			setContent( content );
		}
		//===========================================================================
	}
}
