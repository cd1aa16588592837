/*
 * Shows the end-of-game result panel. initialize creates a window sprite, two number texts for the
 * score and high score, and a rating text sprite, all placed relative to one origin and hidden
 * while idling. showResult stores both scores, writes them into the texts, picks the rating
 * pattern from the score and switches to Showing, which makes all four parts visible. While the
 * panel is showing, updateFrame waits for a touch-up trigger and then returns to Idling, which
 * hides the panel again. release deletes each sprite and text and clears its field.
 */
using UnityEngine;
using Common;
using static App.IngameCommon;

namespace App
{
	//
	// リザルト表示タスク
	//
	public class ResultShowTask : TaskBase
	{
		//
		// 生成
		//
		public static ResultShowTask createTask(MainFrame mainFrame)
		{
			//
			// タスク生成
			//
			TaskManager taskManager = mainFrame.getTaskManager();
			ResultShowTask task = taskManager.createTask(typeof(ResultShowTask), 0u, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as ResultShowTask;
			
			//
			// 終了
			//
			return task;
		}
		
		//
		// 各種設定定義群
		//
		public static readonly Vector2 RESULT_WINDOW_DRAW_POSITION = new Vector2(0.0f, 0.0f);			// リザルトウィンドウ表示位置
		/// <summary>
		/// Offsets are added to RESULT_WINDOW_DRAW_POSITION. With the origin at (0,0), the score
		/// number sits at (240,10) and the high score at (240,88).
		/// </summary>
		public static readonly Vector2 RESULT_SCORE_NUMBER_DRAW_OFFSET = new Vector2(240.0f, 10.0f);	// リザルトスコアの数字表示位置
		public static readonly Vector2 RESULT_HIGH_SCORE_NUMBER_DRAW_OFFSET = new Vector2(240.0f, 88.0f);        // リザルトハイスコアの数字表示位置
		/// <summary>
		/// With the origin at (0,0), the rating text sits at (0,-152).
		/// </summary>
		public static readonly Vector2 RESULT_TEXT_DRAW_OFFSET = new Vector2(0.0f, -152.0f);			// リザルトテキストの表示位置	
		
		//
		// 表示状態
		//
		public enum ShowState : byte
		{
			/// <summary>
			/// Idling is the starting state and keeps the whole panel hidden; Showing makes all
			/// four parts visible.
			/// </summary>
			Idling = 0,
			Showing,
		}
		
		//
		// リザルト表示
		//
		public void showResult(int score, int highScore)
		{
			//
			// メモの保存
			//
			m_Score = score;
			m_HighScore = highScore;
			
			//
			// 内容の適用
			//
			applyScoreContents();
			// The rating pattern is derived from m_Score, so the score has to be stored before
			// this call.
			applyTextContents();
			
			//
			// 表示状態を切り替える
			//
			changeShowState(ShowState.Showing);
		}
		
		//
		// 表示中調査
		//
		public bool isShowing()
		{
			return m_ShowState == ShowState.Showing;
		}
		
		//
		// 表示状態取得
		//
		public ShowState getShowState()
		{
			return m_ShowState;
		}
		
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
			// ウィンドウスプライト	
			//
			m_ResultWindowSprite = ResultWindowSprite.createSprite(getMainFrame());
			m_ResultWindowSprite.setPosition(RESULT_WINDOW_DRAW_POSITION);
			
			//
			// 得点数字	
			//
			m_ResultScoreNumberText = ResultScoreNumberText.createText(getMainFrame());
			m_ResultScoreNumberText.setPosition(RESULT_WINDOW_DRAW_POSITION + RESULT_SCORE_NUMBER_DRAW_OFFSET);
			
			//
			// ハイスコア数字
			//
			m_ResultHighScoreNumberText = ResultScoreNumberText.createText(getMainFrame());
			m_ResultHighScoreNumberText.setPosition(RESULT_WINDOW_DRAW_POSITION + RESULT_HIGH_SCORE_NUMBER_DRAW_OFFSET);
			
			//
			// 個別テキストスプライト
			//
			m_ResultTextSprite = ResultTextSprite.createSprite(getMainFrame());
			m_ResultTextSprite.setPosition(RESULT_WINDOW_DRAW_POSITION + RESULT_TEXT_DRAW_OFFSET);
			
			//
			// 見た目
			//
			applyVisible();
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
			// 個別テキストスプライト
			//
			if(m_ResultTextSprite != null)
			{
				getMainFrame().getSpriteManager().deleteSprite(m_ResultTextSprite);
				m_ResultTextSprite = null;
			}

            //
            // 得点数字の抹殺
            //
            if (m_ResultHighScoreNumberText != null)
            {
                getMainFrame().getTextManager().deleteText(m_ResultHighScoreNumberText);
                m_ResultHighScoreNumberText = null;
            }

            //
            // 得点数字の抹殺
            //
            if (m_ResultScoreNumberText != null)
			{
				getMainFrame().getTextManager().deleteText(m_ResultScoreNumberText);
				m_ResultScoreNumberText = null;
			}
			
			//
			// ウィンドウスプライト
			//
			if(m_ResultWindowSprite != null)
			{
				getMainFrame().getSpriteManager().deleteSprite(m_ResultWindowSprite);
				m_ResultWindowSprite = null;
			}
		}
		
		//
		// 更新
		//
		public void updateFrame()
		{
			//
			// 表示に基づく処理
			//
			processShow();
		}
		
		//
		// 表示に基づく処理
		//
		private void processShow()
		{
			//
			// 表示状態に基づく処理
			//
			switch(m_ShowState)
			{
				case ShowState.Idling:
				{
					break;
				}
				case ShowState.Showing:
				{
					//
					// 入力調査
					//
					InputManager inputManager = getMainFrame().getInputManager();
					// This input is read only while Showing. The first frame it is true sends the
					// panel back to Idling.
					bool decide = inputManager.getTpUpTri();
					
					//
					// 終了入力
					//
					if(!decide)break;
					
					//
					// 表示状態を切り替える
					//
					changeShowState(ShowState.Idling);
					
					//
					// 終了
					//
					break;
				}
			}
		}
		
		//
		// 表示状態の切り替え
		//
		private void changeShowState(ShowState state)
		{
			m_ShowState = state;
			// Every state change passes through here, so the visibility of the parts matches
			// m_ShowState after each change.
			applyVisible();
		}
		
		//
		// 見た目の適用
		//
		private void applyVisible()
		{
			bool isVisible = (m_ShowState == ShowState.Showing);
			// The four parts are used without null checks, so this may only run after initialize
			// has created them all and before release clears them.
			m_ResultWindowSprite.setVisible(isVisible);
			m_ResultScoreNumberText.setVisible(isVisible);
			m_ResultHighScoreNumberText.setVisible(isVisible);
			m_ResultTextSprite.setVisible(isVisible);
		}
		
		//
		// 得点内容の適用
		//
		private void applyScoreContents()
		{
            // プレイヤーのスコア
			m_ResultScoreNumberText.setContent(string.Format("{0}", m_Score));
            // Both values are written as plain integers; for example, 12345 becomes the text
            // "12345".
            m_ResultHighScoreNumberText.setContent(string.Format("{0}", m_HighScore));
		}
		
		//
		// 個別テキスト内容の適用
		//
		private void applyTextContents()
		{
			// IngameCommon chooses the rating from the score alone; the high score plays no part.
			ResultTextPattern resultTextPattern = IngameCommon.decideResultTextEvaluation(m_Score);
			m_ResultTextSprite.setResultTextPattern(resultTextPattern);
		}
		
		//
		// インスタンス変数群
		//
		private ResultWindowSprite m_ResultWindowSprite = null;
		private ResultScoreNumberText m_ResultScoreNumberText = null;
        private ResultScoreNumberText m_ResultHighScoreNumberText = null;
        private ResultTextSprite m_ResultTextSprite = null;
		private ShowState m_ShowState = ShowState.Idling;
		private int m_Score = 0;
        private int m_HighScore = 0;
    }
}
