/*
 * Shows one pop effect. createTask packs the kind and position into an OptionParameter, and the
 * task manager hands it back to initialize, which creates a PopEffectSprite of that kind and
 * places it. Each frame the owning manager calls updateFrame to advance the sprite and polls
 * isShowCompleted to decide when to delete the task. release then deletes the sprite.
 */
using UnityEngine;
using Common;
using static App.IngameCommon;

namespace App
{
	public class PopEffectTask : TaskBase
	{
		//
		// 生成
		//
		public static PopEffectTask createTask(MainFrame mainFrame, PopEffectKind popEffectKind, Vector2 position)
		{
			//
			// タスク生成
			//
			OptionParameter op = new OptionParameter();
			op.popEffectKind = popEffectKind;
			op.position = position;
			TaskManager taskManager = mainFrame.getTaskManager();
			// Id 0 is passed, and the owning manager keeps these tasks in its own list rather than
			// finding them by id.
			PopEffectTask task = taskManager.createTask(typeof(PopEffectTask), 0u, (uint)Global.GroupNumber.IngameTask, null, null, null, op) as PopEffectTask;
			
			//
			// 終了
			//
			return task;
		}
		
		//
		// オプションパラメータ
		//
		public class OptionParameter
		{
			public PopEffectKind popEffectKind;
			public Vector2 position;
		}
		
		//
		// ポップエフェクト表示完了調査
		//
		public bool isShowCompleted()
		{
			return m_PopEffectSprite.isAnimationFinished();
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
			// オプションパラメータ
			//
			OptionParameter op = getOptionParameter() as OptionParameter;
			// The option parameter must be the OptionParameter given to createTask. The kind has
			// to be read here, before the sprite is created below.
			m_PopEffectKind = op.popEffectKind;
			m_Position = op.position;
			
			//
			// スプライト
			//
			m_PopEffectSprite = PopEffectSprite.createSprite(getMainFrame(), m_PopEffectKind);
			applyPositionToSprite();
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
			// スプライトの抹殺
			//
			if(m_PopEffectSprite != null)
			{
				getMainFrame().getSpriteManager().deleteSprite(m_PopEffectSprite);
				m_PopEffectSprite = null;
			}
		}
		
		//
		// 更新
		//
		public void updateFrame()
		{
			//
			// ポップエフェクトの更新
			//
			m_PopEffectSprite.updateFrame();
		}
		
		//
		// スプライトへの位置の適用
		//
		private void applyPositionToSprite()
		{
			m_PopEffectSprite.setPosition(m_Position);
		}
		
		//
		// インスタンス変数群
		//
		private PopEffectSprite m_PopEffectSprite = null;
		[SerializeField]
		private PopEffectKind m_PopEffectKind;
		[SerializeField]
		private Vector2 m_Position = Vector2.zero;
	}
}
