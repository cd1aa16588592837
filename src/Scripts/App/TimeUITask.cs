/*
 * Shows the remaining play time as a caption sprite followed by a number text. initialize creates
 * both and places the number at a fixed offset to the right of the caption. Each updateFrame reads
 * the remaining frames from IngameTask and passes them to the number text, which skips rebuilding
 * when the value has not changed. release deletes the text and then the sprite through their
 * managers and clears both fields.
 */
using UnityEngine;
using Common;

namespace App
{
	public class TimeUITask : TaskBase
	{
		//===========================================================================
		public static readonly Vector2 TIME_CAPTION_DRAW_POSITION = new Vector2( -360.0f, 452.0f );
		/// <summary>
		/// The number's position is measured from the caption position.
		/// </summary>
		public static readonly Vector2 TIME_NUMBER_DRAW_OFFSET = new Vector2( 262.0f, 0.0f );
		//===========================================================================
		private TimeCaptionSprite m_TimeCaptionSprite;
		private TimeNumberText m_TimeNumberText;
		//===========================================================================
		public TimeUITask()
		{
		}
		public static TimeUITask createTask( MainFrame mainFrame )
		{
			TimeUITask task = mainFrame.getTaskManager().createTask( typeof( TimeUITask ), 0u, (uint)Global.GroupNumber.IngameTask, null, null, null, null ) as TimeUITask;
			return( task );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// TIME表示生成
			m_TimeCaptionSprite = TimeCaptionSprite.createSprite( getMainFrame() );
			m_TimeCaptionSprite.setPosition( TIME_CAPTION_DRAW_POSITION );
			// 残り時間テキスト
			m_TimeNumberText = TimeNumberText.createText( getMainFrame() );
			// This gives (-360 + 262, 452) = (-98, 452). TimeNumberText is right-anchored, so its
			// last digit ends at that point.
			m_TimeNumberText.setPosition( TIME_CAPTION_DRAW_POSITION + TIME_NUMBER_DRAW_OFFSET );
		}
		public override void release()
		{
			// The base is released first. Null checks plus clearing the fields keep a repeated
			// release from deleting anything twice.
			base.release();
			// 残り時間テキスト削除
			if( m_TimeNumberText != null )
			{
				getMainFrame().getTextManager().deleteText( m_TimeNumberText );
				m_TimeNumberText = null;
			}
			// TIME表示削除
			if( m_TimeCaptionSprite != null )
			{
				getMainFrame().getSpriteManager().deleteSprite( m_TimeCaptionSprite );
				m_TimeCaptionSprite = null;
			}
		}
		//===========================================================================
		public void updateFrame()
		{
			updateTimeContents();
		}
		//===========================================================================
		private void updateTimeContents()
		{
			// 残り時間を反映
			IngameTask ingameTask = IngameTask.getTask( getMainFrame() );
			// IngameTask must exist whenever this updates.
			int tmpRemainingFrame = ingameTask.getRemainingPlayFrame();
			m_TimeNumberText.setRemainingFrame( tmpRemainingFrame );
		}
		//===========================================================================
	}
}
