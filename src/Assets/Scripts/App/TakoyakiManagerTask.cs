/*
 * Owns every takoyaki task and turns touch input into actions on them. Each updateFrame runs in a
 * fixed order: sauce on a held touch, discarding a charred takoyaki on a touch trigger, lifting,
 * dragging and dropping, turning over on a trigger, updating each takoyaki, then pushing
 * overlapping pairs apart. The one lifted takoyaki is held in m_LiftingTakoyakiTask, and the sauce
 * and turn-over steps skip their work while it is set. When the touch is released, the lifted
 * takoyaki snaps to the nearest free tray place or hot plate hole. Queries about trays and holes
 * scan the whole list.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using static App.IngameCommon;

namespace App
{
	// たこ焼き管理タスク
	public class TakoyakiManagerTask : TaskBase
	{
		//
		// 生成
		//
		public static TakoyakiManagerTask createTask(MainFrame mainFrame)
		{
			//
			// タスク生成
			//
			TaskManager taskManager = mainFrame.getTaskManager();
			// The task is registered under the TakoyakiManager id so that other tasks can reach it
			// with getTask.
			TakoyakiManagerTask task = taskManager.createTask(typeof(TakoyakiManagerTask), (uint)Global.TaskId.TakoyakiManager, (uint)Global.GroupNumber.IngameTask, null, null, null, null) as TakoyakiManagerTask;
			
			//
			// 終了
			//
			return task;
		}
		public static TakoyakiManagerTask getTask(MainFrame mainFrame)
		{
			return mainFrame.getTaskManager().getTask((uint)Global.TaskId.TakoyakiManager) as TakoyakiManagerTask;
		}
		
		//
		// たこ焼き追加命令
		//
        public TakoyakiTask addTakoyaki(Vector2 position)
		{
			//
			// 生成
			//
			TakoyakiTask task = TakoyakiTask.createTask(getMainFrame(), position);
			
			//
			// 追加
			//
			m_TakoyakiTaskList.Add(task);
			
			//
			// 終了
			//
			return task;
		}
		
		// たこ焼き削除命令
		public void removeTakoyaki(TakoyakiTask task)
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
			m_TakoyakiTaskList.Remove(task);
		}
		
		//
		// トレイに所属するたこ焼きの数カウント
		//
		public int countTakoyakiInTray(TrayTask trayTask)
		{
			int count = 0;
			
			// A null tray returns 0 without scanning the list.
			if(trayTask != null)
			{
				for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
				{
					TakoyakiTask takoyakiTask = m_TakoyakiTaskList[n];
					if(takoyakiTask.getRelatedTrayTask() != trayTask)continue;
					++count;
				}
			}
			
			return count;
		}
		
		//
		// トレイに所属するたこ焼きの中に１個でも焼けてないものがないか調査
		//
		public bool isAnyTakoyakiCookingUnfinishedInTray(TrayTask trayTask)
		{
			// A null tray, or a tray with no takoyaki, gives false. Otherwise the method returns
			// true at the first takoyaki on this tray whose cooking is not done.
			if(trayTask != null)
			{
				for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
				{
					TakoyakiTask takoyakiTask = m_TakoyakiTaskList[n];
					if(takoyakiTask.getRelatedTrayTask() != trayTask)continue;
					if(takoyakiTask.isCookingDone())continue;
					return true;
				}
			}
			
			return false;
		}
		
		//
		// 指定したトレイに付属するたこ焼きを、移動ベクトル分、移動
		//
		public void moveTakoyakiAtRelatedTray(TrayTask trayTask, Vector2 moveVector)
		{
			// Every takoyaki related to the tray gets the same moveVector through adjustPosition,
			// so the takoyaki keep their layout relative to the tray.
			for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
			{
				TakoyakiTask takoyakiTask = m_TakoyakiTaskList[n];
				if(takoyakiTask == null)continue;
				if(trayTask != takoyakiTask.getRelatedTrayTask())continue;
				takoyakiTask.adjustPosition(moveVector);
			}
		}
		
		//
		// 指定したトレイに付属するたこ焼きの削除
		//
		public void removeTakoyakiAtRelatedTray(TrayTask trayTask)
		{
			// i advances only when the entry is kept, because removeTakoyaki takes the current
			// entry out of the list and the next entry shifts into slot i.
			for(int i = 0; i < m_TakoyakiTaskList.Count; )
			{
				TakoyakiTask takoyakiTask = m_TakoyakiTaskList[i];
				if(takoyakiTask == null){++i;continue;}
				if(trayTask != takoyakiTask.getRelatedTrayTask()){++i;continue;}
				removeTakoyaki(takoyakiTask);
			}
		}
		
		//
		// 初期化
		//
		public override void initialize()
		{
			base.initialize();
			// The list is created here, so every other method relies on initialize having run
			// first.
			m_TakoyakiTaskList = new List<TakoyakiTask>();
		}
		
		//
		// 解放
		//
		public override void release()
		{
			//
			// 持ち上げタスクの参照をなくす
			//
			m_LiftingTakoyakiTask = null;
			
			//
			// たこ焼きタスクの抹殺
			//
			if(m_TakoyakiTaskList != null)
			{
				// Each listed task is deleted, and the list is then set to null so that a repeated
				// release skips this loop.
				for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; n++)
				{
					TakoyakiTask task = m_TakoyakiTaskList[n];
					if(task == null)continue;
					getMainFrame().getTaskManager().deleteTask(task);
				}
				m_TakoyakiTaskList = null;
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
			// ソースかける処理
			//
			processTakoyakiSaucePutting();
			
			//
			// 焦げたものの処分
			//
			processCharredTakoyakiDiscard();
			
			//
			// 持ち上げ移動処理
			//
			processTakoyakiLiftUpMoving();
			
			//
			// 裏返し
			//
			processTakoyakiTurnOver();
			
			//
			// たこ焼き自体の更新
			//
			updateTakoyakisFrame();
			
			//
			// 押し出し調停
			//
			processTakoyakiPushing();
		}
		
		//
		// ソースかける処理
		//
		private void processTakoyakiSaucePutting()
		{
			IngameTask ingameTask = IngameTask.getTask(getMainFrame());
			if(ingameTask.isPlayAllowing() == false)return; // シーン状態によっては行わない

			//
			// 持ち上げ中は行わない
			//
			if(m_LiftingTakoyakiTask != null)return;
			
			//
			// 参照
			//
			InputManager inputManager = getMainFrame().getInputManager();
			
			//
			// 入力
			//
			bool input = inputManager.getTpPress();
			// getTpPress is true on every frame a touch is held, so holding a finger on a takoyaki
			// calls tryPutSauce on each frame. Whether sauce is actually added is left to
			// tryPutSauce.
			if(!input)return;
			Vector2 inputPosition = inputManager.getInGameTpPos();
			
			//
			// 押下位置に対象が存在していないなら終了
			//
			TakoyakiTask takoyakiTask = findTakoyakiAtPosition(inputPosition, 0.0f);
			if(takoyakiTask == null)return;
			
			//
			// ソースを試みる
			//
			takoyakiTask.tryPutSauce();
		}
		
		// 焦げたたこ焼きを処分
		private void processCharredTakoyakiDiscard()
		{

			IngameTask ingameTask = IngameTask.getTask(getMainFrame());
			if(ingameTask.isPlayAllowing() == false)return; // シーン状態によっては行わない

			//
			// 参照
			//
			InputManager inputManager = getMainFrame().getInputManager();
			
			//
			// 入力
			//
			bool input = inputManager.getTpTri();
			if(!input)return;
			Vector2 inputPosition = inputManager.getInGameTpPos();
			
			//
			// 押下位置に対象が存在していないなら終了
			TakoyakiTask takoyakiTask = findTakoyakiAtPosition(inputPosition, 0.0f);
			if(takoyakiTask == null)return;
			// Only charred takoyaki are discarded. Any other takoyaki that is hit falls through to
			// the lift step on the same frame.
			if(takoyakiTask.isCharred() == false)return;
			
			//
			// 得点の減算
			//
			ingameTask.addScore(IngameCommon.TAKOYAKI_CHARRED_PENALTY_SCORE);
			
			//
			// 削除
			//
			removeTakoyaki(takoyakiTask);
			
			//
			// 簡易効果音の再生
			//
			getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.MISS, -1, 1.0f, 0, 1.0f);
		}
		
		// たこ焼きの持ち上げ移動処理
		private void processTakoyakiLiftUpMoving()
		{
			//
			// 参照
			//
			InputManager inputManager = getMainFrame().getInputManager();
			
			//
			// 持ち上げてないなら
			//
			if(m_LiftingTakoyakiTask == null)
			{
				// The play-allowed check only blocks starting a lift. Once a takoyaki is lifted,
				// the code below still runs so that it can be put down.
				IngameTask ingameTask = IngameTask.getTask(getMainFrame());
				if(ingameTask.isPlayAllowing() == false)return; // シーン状態によっては行わない

				//
				// 入力
				//
				bool input = inputManager.getTpTri();
				if(!input)return;
				Vector2 inputPosition = inputManager.getInGameTpPos();
				
				//
				// 押下位置に対象が存在していないなら終了
				//
				TakoyakiTask takoyakiTask = findTakoyakiAtPosition(inputPosition, 0.0f);
				if(takoyakiTask == null)return;
				
				//
				// 持ち上がらないなら終了
				//
				if(!takoyakiTask.tryLiftUp())return;
				
				//
				// 持ち上げたものを登録して終了
				//
				m_LiftingTakoyakiTask = takoyakiTask;
				// The method returns right after the lift, so the takoyaki only starts following
				// the touch on the next frame.
				return;
			}
			
			//
			// 持ち上げ中
			//
			bool inputHold = inputManager.getTpPress();
			

			IngameTask ingameTask2 = IngameTask.getTask(getMainFrame());
			// If play stops during a drag, the hold is treated as released and the lifted takoyaki
			// is put down at once.
			if(ingameTask2.isPlayAllowing() == false)inputHold = false; // シーン状態によっては行わない

			//
			// 下ろしていない
			//
			if(!inputHold)
			{
				Vector2 releasePosition = m_LiftingTakoyakiTask.getPosition();
				// If no free tray place or hot plate hole is found, putPosition keeps the
				// getLiftUpPosition value and the takoyaki is moved there without a new relation.
				Vector2 putPosition = m_LiftingTakoyakiTask.getLiftUpPosition();
				//
				// 置き移動先がトレイの上の場所であるか調べる
				//
				TrayManagerTask trayManagerTask = TrayManagerTask.getTask(getMainFrame());
				// The tray search uses the takoyaki's current position with TAKOYAKI_HIT_RADIUS as
				// its radius. A tray hit takes priority, and the hot plate is tried only when no
				// tray is found.
				TrayTask placeTrayTask = trayManagerTask.findTrayAtPosition(releasePosition, IngameCommon.TAKOYAKI_HIT_RADIUS);
				if(placeTrayTask != null)
				{
					//
					// すでに置いているたこ焼きがないか探しながら置き位置を候補にする
					//
					int[] placeIndices = placeTrayTask.getPlacesByNearOrder(releasePosition);
					// Places come nearest first, so the first one that is not filled wins. If the
					// nearest place is taken, the second nearest is used, and so on.
					for(int i = placeIndices.Length, n = 0; n < i; ++n)
					{
						int placeIndex = placeIndices[n];
						bool fill = isTakoyakiFillAtTrayPlace(placeTrayTask, placeIndex);
						if(fill)continue;
						Vector2 candidatePosition = placeTrayTask.getPlacePosition(placeIndex);
						putPosition = candidatePosition;
						
						//
						// 置き位置確定
						//
						m_LiftingTakoyakiTask.relateToTray(placeTrayTask, placeIndex);
						
						//
						// 簡易効果音の再生
						//
						getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.NARABERU, -1, 1.0f, 0, 1.0f);
						
						//
						// 終了
						//
						break;
					}
				}
				else
				{
					//
					// トレイの上で無かった時はホットプレートの上として置き位置を候補にする
					//
					HotPlateTask hotPlateTask = HotPlateTask.getTask(getMainFrame());
					// Holes are tried nearest first in the same way, and the first free hole is
					// taken.
					int[] holeIndices = hotPlateTask.getHolesByNearOrder(releasePosition);
					for(int i = holeIndices.Length, n = 0; n < i; ++n)
					{
						int holeIndex = holeIndices[n];
						bool fill = isTakoyakiFillAtHotPlateHole(holeIndex);
						if(fill)continue;
						Vector2 candidatePosition = hotPlateTask.getHolePosition(holeIndex);
						putPosition = candidatePosition;

						//
						// 置き位置確定
						//
						m_LiftingTakoyakiTask.relateToHotPlate(holeIndex);

						//
						// 簡易効果音の再生
						getMainFrame().getSoundManager().playSE((int)SoundSeList.SE_NO.NARABERU, -1, 1.0f, 0, 1.0f);
						
						//
						// 終了
						//
						break;
					}
				}
				
				//
				// 持ち上げ中に保持したものを解放する
				//
				m_LiftingTakoyakiTask.moveToPosition(putPosition);
				// The field is cleared after letGo, so the steps on later frames see nothing as
				// lifted.
				m_LiftingTakoyakiTask.letGo();
				m_LiftingTakoyakiTask = null;
				
				//
				// 終了
				//
				return;
			}
			
			//
			// 位置設定
			//
			Vector2 inputHoldPosition = inputManager.getInGameTpPos();
			// While the touch is held, the lifted takoyaki follows the touch position on every
			// frame.
			m_LiftingTakoyakiTask.moveToPosition(inputHoldPosition);
		}
		
		//
		// たこ焼きの裏返し
		//
		private void processTakoyakiTurnOver()
		{
			// Lifting runs earlier in updateFrame. A trigger that lifts a takoyaki sets
			// m_LiftingTakoyakiTask, so this step then returns early, and a turn over only happens
			// when tryLiftUp refused the touch.
			IngameTask ingameTask = IngameTask.getTask(getMainFrame());
			if(ingameTask.isPlayAllowing() == false)return; // シーン状態によっては行わない
			
			//
			// 持ち上げ中は行わない
			//
			if(m_LiftingTakoyakiTask != null)return;
			
			//
			// 参照
			//
			InputManager inputManager = getMainFrame().getInputManager();
			
			//
			// 入力
			//
			bool input = inputManager.getTpTri();
			if(!input)return;
			Vector2 inputPosition = inputManager.getInGameTpPos();
			
			//
			// 押下位置に対象が存在していないなら終了
			//
			TakoyakiTask takoyakiTask = findTakoyakiAtPosition(inputPosition, 0.0f);
			if(takoyakiTask == null)return;
			
			//
			// 裏返しを試みる
			//
			takoyakiTask.tryTurnOver();
		}
		
		//
		// たこ焼き自体の更新
		//
		private void updateTakoyakisFrame()
		{
			// This runs after the input steps and before pushing, so pushing works on this frame's
			// updated positions.
			for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
			{
				TakoyakiTask takoyakiTask = m_TakoyakiTaskList[n];
				if(takoyakiTask == null)continue;
				takoyakiTask.updateFrame();
			}
		}
		
		//
		// 押し出し調停
		//
		private void processTakoyakiPushing()
		{
			//
			// 総当りでお互いの位置関係を調べて
			//
			int max = m_TakoyakiTaskList.Count;
			// Each unordered pair is checked once, because i stops before max-1 and n starts at
			// i+1. A takoyaki that is lifted or moving neither pushes nor is pushed.
			for(int i = 0; i < max - 1; ++i)
			{
				//
				// 加害者
				//
				TakoyakiTask aggressor = m_TakoyakiTaskList[i];
				
				//
				// 存在チェック
				//
				if(aggressor == null)continue;
				
				//
				// 持ち上がってるなら影響を及ぼさない
				//
				if(aggressor.isLifting())continue;
				
				//
				// 移動中も影響を及ぼさない
				//
				if(aggressor.isMoving())continue;
				
				for(int n = i + 1; n < max; ++n)
				{
					//
					// 被害者
					//
					TakoyakiTask victim = m_TakoyakiTaskList[n];
					
					//
					// 存在チェック
					//
					if(victim == null)continue;
					
					//
					// 持ち上がってるなら影響を受けない
					//
					if(victim.isLifting())continue;
					
					//
					// 移動中も影響を受けない
					//
					if(victim.isMoving())continue;
					
					//
					// 相手の中心位置
					//
					Vector2 aggressorPosition = aggressor.getPosition();
					Vector2 victimPosition = victim.getPosition();
					
					//
					// 範囲確認
					//
					float radius0 = IngameCommon.TAKOYAKI_HIT_RADIUS;
					float radius1 = IngameCommon.TAKOYAKI_HIT_RADIUS;
					float distance = Vector2.Distance(aggressorPosition, victimPosition);
					// Two takoyaki overlap when their centres are closer than two hit radii. At
					// exactly that distance they only touch and are left alone.
					if(distance >= radius0 + radius1)continue;
					
					//
					// ぐりぐり押し出されるベクトルの計算
					//
					float blockRange = (radius0 + radius1) - distance;
					// Each takoyaki moves half the overlap in opposite directions, so one pass
					// clears this pair's overlap. With a radius of 20 and a distance of 30, the
					// overlap is 10 and each takoyaki moves 5 apart.
					float blockHalfRange = blockRange * 0.5f;
					// Identical centres have no direction, so Vector2.up is used to still separate
					// them: the aggressor moves up and the victim down.
					Vector2 averageDirection = aggressorPosition != victimPosition ? (aggressorPosition - victimPosition).normalized : Vector2.up;
					Vector2 p0Vector = averageDirection * blockHalfRange;
					Vector2 p1Vector = -p0Vector;
					
					//
					// 押し出し
					//
					aggressor.adjustPosition(p0Vector);
					victim.adjustPosition(p1Vector);
				}
			}
		}
		
		//
		// 指定位置付近にあるたこ焼きを取得
		//
		public TakoyakiTask findTakoyakiAtPosition(Vector2 position, float searchRadius)
		{
			TakoyakiTask result = null;
			
			//
			// 総当りで調べる
			//
			float resultDistance = float.MaxValue;
			// The method returns the candidate closest to position among those within searchRadius
			// + TAKOYAKI_HIT_RADIUS of their target position, or null if none is in range. With a
			// radius of 20 and a search radius of 0, a touch 15 away hits and a touch 25 away does
			// not.
			for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
			{
				//
				// 参照
				//
				TakoyakiTask candidate = m_TakoyakiTaskList[n];
				Vector2 candidatePosition = candidate.getTargetPosition();
				
				//
				// 距離を見る
				//
				float candidateDistance = Vector2.Distance(position, candidatePosition);
				if(candidateDistance > searchRadius + IngameCommon.TAKOYAKI_HIT_RADIUS)continue;
				// Because the comparison is <=, an equal distance keeps the earlier candidate in
				// the list.
				if(result != null && resultDistance <= candidateDistance)continue;
				result = candidate;
				resultDistance = candidateDistance;
			}
			
			//
			// 終了
			//
			return result;
		}
		
		//
		// ホットプレートの穴にたこ焼きが存在している調査
		//
		public bool isTakoyakiFillAtHotPlateHole(int holeIndex)
		{
			//
			// 総当りで指定された穴にいずれかのたこ焼きが関連付けされているか調べる
			//
			for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
			{
				//
				// 参照
				//
				TakoyakiTask candidate = m_TakoyakiTaskList[n];
				// A hole counts as filled as soon as any takoyaki has that hole index as its
				// related hole.
				if(candidate.getRelatedHotPlateHoleIndex() != holeIndex)continue;
				
				//
				// 穴にいずれかのたこ焼きが関連付けされているので
				//
				return true;
			}
			
			//
			// 穴にたこ焼きは存在しない
			//
			return false;
		}
		
		//
		// トレイの区画にたこ焼きが存在している調査
		//
		public bool isTakoyakiFillAtTrayPlace(TrayTask trayTask, int placeIndex)
		{
			//
			// 総当りで指定された穴にいずれかのたこ焼きが関連付けされているか調べる
			//
			for(int i = m_TakoyakiTaskList.Count, n = 0; n < i; ++n)
			{
				//
				// 参照
				//
				TakoyakiTask candidate = m_TakoyakiTaskList[n];
				// Both the tray and the place index must match, because the same place index
				// appears on every tray.
				if(candidate.getRelatedTrayTask() != trayTask)continue;
				if(candidate.getRelatedTrayPlaceIndex() != placeIndex)continue;
				
				//
				// 穴にいずれかのたこ焼きが関連付けされているので
				//
				return true;
			}
			
			//
			// 穴にたこ焼きは存在しない
			//
			return false;
		}
		
		//
		// インスタンス変数群
		//
		private List<TakoyakiTask> m_TakoyakiTaskList;
		/// <summary>
		/// At most one takoyaki is lifted at a time, and null means none. The sauce and turn-over
		/// steps skip their work while this is set.
		/// </summary>
		[SerializeField]
		private TakoyakiTask m_LiftingTakoyakiTask;
	}
}
