/*
 * Draws the in-game score board. initialize creates the board sprite and a number text offset from
 * it. updateFrame reads the current score from IngameTask every frame and passes it to the text.
 * release deletes both parts. IngameTask must be findable through the task manager whenever
 * updateFrame runs.
 */
using UnityEngine;
using Common;

namespace App
{
	public class ScoreUITask : TaskBase
	{
		//
		// 生成
		//
		public static ScoreUITask createTask(MainFrame mainFrame)
		{
			//
			// タスク生成
			//
			TaskManager taskManager = mainFrame.getTaskManager();
			ScoreUITask task = taskManager.createTask(typeof(ScoreUITask), 0u, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as ScoreUITask;
			
			//
			// 終了
			//
			return task;
		}
		
		//
		// 各種定義群
		//
		public static readonly Vector2 SCORE_BOARD_DRAW_POSITION = new Vector2(200.0f, 452.0f);	// スコアボードの表示位置の原点
		/// <summary>
		/// The number is drawn at the board origin plus this offset: (200,452)+(222,-2) =
		/// (422,450).
		/// </summary>
		public static readonly Vector2 SCORE_NUMBER_DRAW_OFFSET = new Vector2(222.0f, -2.0f);		// スコア数字の表示位置の原点からのオフセット

		//
		// 初期化
		//
		public override void initialize()
		{
			//
			// 親処理
			//
			base.initialize();
			
			//
			// スコアボード
			//
			m_ScoreBoardSprite = ScoreBoardSprite.createSprite(getMainFrame());
			m_ScoreBoardSprite.setPosition(SCORE_BOARD_DRAW_POSITION);
			
			//
			// 得点数字
			//
			m_ScoreNumberText = ScoreNumberText.createText(getMainFrame());
			m_ScoreNumberText.setPosition(SCORE_BOARD_DRAW_POSITION + SCORE_NUMBER_DRAW_OFFSET);
		}
		
		//
		// 解放
		//
		public override void release()
		{
			//
			// 親処理
			//
			base.release();
			
			//
			// 得点数字の抹殺
			//
			if(m_ScoreNumberText != null)
			{
				getMainFrame().getTextManager().deleteText(m_ScoreNumberText);
				m_ScoreNumberText = null;
			}
			
			//
			// スコアボードの抹殺
			//
			if(m_ScoreBoardSprite != null)
			{
				getMainFrame().getSpriteManager().deleteSprite(m_ScoreBoardSprite);
				m_ScoreBoardSprite = null;
			}
		}
		
		//
		// 更新
		//
		public void updateFrame()
		{
			//
			// スコア内容の更新
			//
			updateScoreContents();
		}
		
		//
		// スコア内容の更新
		//
		private void updateScoreContents()
		{
			//
			// 参照
			//
			IngameTask ingameTask = IngameTask.getTask(getMainFrame());

            //
            // スコアの更新
            //
            int score = ingameTask.getCurrentScore();
            // The score is fetched and set on every frame, not only when it changes, so the text
            // shows any score change by the next update.
            m_ScoreNumberText.setScore(score);
        }
		
		//
		// インスタンス変数群
		//
		private ScoreBoardSprite m_ScoreBoardSprite = null;
		private ScoreNumberText m_ScoreNumberText = null;
    }
}
