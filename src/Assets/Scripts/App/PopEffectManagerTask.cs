/*
 * Keeps a list of pop effect tasks and drives their life cycle. addPopEffect creates one through
 * the task manager and records it. Each updateFrame first advances every listed effect, then
 * deletes those whose sprite animation has finished, and release deletes any that are still
 * listed. The manager itself is registered under a fixed task id so getTask can find it from the
 * main frame, while each effect is created with id 0 and is reached only through the list.
 * initialize creates the list, so it must run before addPopEffect or updateFrame.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using static App.IngameCommon;

namespace App
{
	//
	// ポップエフェクト管理タスク
	//
	public class PopEffectManagerTask : TaskBase
	{
		//
		// 生成
		//
		public static PopEffectManagerTask createTask(MainFrame mainFrame)
		{
			//
			// タスク生成
			//
			TaskManager taskManager = mainFrame.getTaskManager();
			// The task is registered under the PopEffectManager id in the ingame group, and
			// getTask uses that same id to find it again.
			PopEffectManagerTask task = taskManager.createTask(typeof(PopEffectManagerTask), (uint)Global.TaskId.PopEffectManager, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as PopEffectManagerTask;
			
			//
			// 終了
			//
			return task;
		}
		public static PopEffectManagerTask getTask(MainFrame mainFrame)
		{
			return mainFrame.getTaskManager().getTask((uint)Global.TaskId.PopEffectManager) as PopEffectManagerTask;
		}
		
		//
		// タスク開始命令
		//
		public PopEffectTask addPopEffect(PopEffectKind popEffectKind, Vector2 position)
		{
			//
			// 生成
			//
			PopEffectTask task = PopEffectTask.createTask(getMainFrame(), popEffectKind, position);
			
			//
			// 追加
			//
			m_PopEffectTaskList.Add(task);
			
			//
			// 終了
			//
			return task;
		}
		
		//
		// タスク終了命令
		//
		public void removePopEffect(PopEffectTask task)
		{
			//
			// 存在チェック
			//
			if(task == null)return;
			
			//
			// 抹殺
			//
			getMainFrame().getTaskManager().deleteTask(task);
			
			//
			// 削除
			//
			m_PopEffectTaskList.Remove(task);
		}
		
		//
		// 初期化
		//
		public override void initialize()
		{
			base.initialize();
			m_PopEffectTaskList = new List<PopEffectTask>();
		}
		
		//
		// 解放
		//
		public override void release()
		{
			//
			// ポップエフェクトタスクの抹殺
			//
			if(m_PopEffectTaskList != null)
			{
				// Only deleteTask is called inside the loop and the list is not changed, so the
				// count is read once as the bound.
				for(int i = m_PopEffectTaskList.Count, n = 0; n < i; n++)
				{
					PopEffectTask task = m_PopEffectTaskList[n];
					if(task == null)continue;
					getMainFrame().getTaskManager().deleteTask(task);
				}
				// Setting the list to null makes a second release skip the deletion loop.
				m_PopEffectTaskList = null;
			}
			
			//
			// 親処理
			//
			base.release();
		}
		
		//
		// 更新
		//
		public void updateFrame()
		{
			//
			// ポップエフェクト自体の更新
			//
			updatePopEffectsFrame();
			
			//
			// ポップエフェクト表示完了に基づく処理
			//
			processPopEffectShowCompletion();
		}
		
		//
		// ポップエフェクト自体の更新
		//
		private void updatePopEffectsFrame()
		{
			// This runs before the completion check in updateFrame, so an effect whose animation
			// ends on this frame is removed on the same frame.
			for(int i = m_PopEffectTaskList.Count, n = 0; n < i; n++)
			{
				PopEffectTask task = m_PopEffectTaskList[n];
				if(task == null)continue;
				task.updateFrame();
			}
		}
		
		//
		// ポップエフェクト表示完了に基づく処理
		//
		private void processPopEffectShowCompletion()
		{
			// The index advances only when an entry is kept, because removePopEffect drops the
			// current entry and the next one shifts into slot i. For the list [a finished, b
			// running], a is removed and b moves to index 0. b is then kept, i becomes 1, and the
			// loop ends.
			for(int i = 0; i < m_PopEffectTaskList.Count; )
			{
				PopEffectTask task = m_PopEffectTaskList[i];
				if(task == null || !task.isShowCompleted()){++i;continue;}
				removePopEffect(task);
			}
		}
		
		//
		// インスタンス変数群
		//
		private List<PopEffectTask> m_PopEffectTaskList;
	}
}
