/*
 * Owns the trays that carry finished takoyaki to delivery. It is registered under a fixed TaskId
 * so other tasks can find it with getTask. Each updateFrame supplies a tray when none remain,
 * starts delivery of the touched tray, consumes orders for trays that finished delivering and
 * removes them, then moves the trays that are left. The first tray is placed already at its
 * resting spot; later trays start at TRAY_INITIAL_POSITION and slide in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;

namespace App
{
	/// たこ焼き皿を管理します
	public class TrayManagerTask : TaskBase
	{
		//===========================================================================
		private List<TrayTask> m_TrayTaskList;
		//===========================================================================
		public TrayManagerTask()
		{
		}
		public static TrayManagerTask createTask( MainFrame mainFrame )
		{
			TrayManagerTask task = mainFrame.getTaskManager().createTask( typeof( TrayManagerTask ), (uint)Global.TaskId.TrayManager, (uint)Global.GroupNumber.IngameTask, null, null, null, null ) as TrayManagerTask;
			return( task );
		}
		public static TrayManagerTask getTask( MainFrame mainFrame )
		{
			TrayManagerTask task = mainFrame.getTaskManager().getTask( (uint)Global.TaskId.TrayManager ) as TrayManagerTask;
			return( task );
		}
		//===========================================================================
		public TrayTask addTray( Vector2 position, Vector2 targetPosition )
		{
			// 生成
			TrayTask trayTask = TrayTask.createTask( getMainFrame(), IngameCommon.TrayKind.EightPieces, position, targetPosition );
			// リストに追加
			m_TrayTaskList.Add( trayTask );
			// 成功
			return( trayTask );
		}
		public void removeTray( TrayTask task )
		{
			// 無効なタスクだったら何もしないでreturn
			if( task == null )
			{
				return;
			}
			// プレートに乗ったたこ焼きを先に削除
			TakoyakiManagerTask takoyakiManagerTask = TakoyakiManagerTask.getTask( getMainFrame() );
			takoyakiManagerTask.removeTakoyakiAtRelatedTray( task );
			// 削除
			getMainFrame().getTaskManager().deleteTask( task );
			// 念のためリストから削除しておく
			m_TrayTaskList.Remove( task );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// たこ焼き皿リスト
			m_TrayTaskList = new List<TrayTask>();
			// 最初のたこ焼き皿をすぐ出しておく
			addTray( IngameCommon.TRAY_INITIAL_TARGET_POSITION, IngameCommon.TRAY_INITIAL_TARGET_POSITION );
		}
		public override void release()
		{
			if( m_TrayTaskList != null )
			{
				// Each tray is deleted directly rather than through removeTray, so no orders are
				// consumed and no takoyaki are removed here.
				int rawTrayTaskSize = m_TrayTaskList.Count;
				for( int i = 0; i < rawTrayTaskSize; i++ )
				{
					TrayTask tmpTrayTask = m_TrayTaskList[i];
					// 何らかの事情でもう削除済みだったらスキップ
					if( tmpTrayTask == null )
					{
						continue;
					}
					// 削除
					getMainFrame().getTaskManager().deleteTask( tmpTrayTask );
				}
				m_TrayTaskList = null;
			}
			base.release();
		}
		//===========================================================================
		public void updateFrame()
		{
			processTraySupply();
			processTrayDeliverMoving();
			processTrayDeliverCompletion();
			updateTraysFrame();
		}
		//===========================================================================
		private void processTraySupply()
		{
			// まだ出ているたこ焼き皿があったら何もしない
			if( m_TrayTaskList.Count > 0 )
			{
				return;
			}
			// たこ焼き皿追加
			addTray( IngameCommon.TRAY_INITIAL_POSITION, IngameCommon.TRAY_INITIAL_TARGET_POSITION );
		}
		//---------------------------------------------------------------------------
		private void processTrayDeliverMoving()
		{
			InputManager tmpInputManager = getMainFrame().getInputManager();
			// Acts only on frames where getTpTri returns true.
			if( tmpInputManager.getTpTri() == false )
			{
				return;
			}
			// タッチ座標
			Vector2 tpPos = tmpInputManager.getInGameTpPos();
			// A radius of 0 means the touch point itself must fall within a tray's hit rectangle.
			TrayTask targetTrayTask = findTrayAtPosition( tpPos, 0.0f );
			if( targetTrayTask == null )
			{
				return;
			}
			// 配送移動を開始
			targetTrayTask.tryDeliver();
		}
		private void processTrayDeliverCompletion()
		{
			// The index moves forward only on a skip. After removeTray drops the current tray from
			// the list, the next tray slides into index i.
			int i = 0;
			while( i < m_TrayTaskList.Count )
			{
				TrayTask tmpTrayTask = m_TrayTaskList[i];
				// まだ配送できてないのならスキップ
				if( ( tmpTrayTask == null ) || ( tmpTrayTask.isDeliveryCompleted() == false ) )
				{
					i++;
					continue;
				}
				// 配送完了したたこ焼き皿の数を取得
				TakoyakiManagerTask takoyakiManagerTask = TakoyakiManagerTask.getTask( getMainFrame() );
				// Counted before removeTray, which deletes the takoyaki on the tray.
				int takoyakiCount = takoyakiManagerTask.countTakoyakiInTray( tmpTrayTask );
				// 積んでいるたこ焼きの数だけ注文消化処理
				OrderManagerTask orderManagerTask = OrderManagerTask.getTask( getMainFrame() );
				// One order consumption per delivery, sized by the number of pieces on the tray.
				orderManagerTask.consumeOrder( takoyakiCount );
				// たこ焼き皿削除
				removeTray( tmpTrayTask );
			}
		}
		//---------------------------------------------------------------------------
		private void updateTraysFrame()
		{
			// 更新
			int tmpTrayTaskListSize = m_TrayTaskList.Count;
			for( int i = 0; i < tmpTrayTaskListSize; i++ )
			{
				TrayTask tmpTrayTask = m_TrayTaskList[i];
				// 何らかの事情でもう削除済みだったらスキップ
				if( tmpTrayTask == null )
				{
					continue;
				}
				tmpTrayTask.updateFrame();
			}
		}
		//===========================================================================
		public TrayTask findTrayAtPosition( Vector2 position, float searchRadius )
		{
			// たこ焼き皿リスト
			int rawTrayTaskListSize = m_TrayTaskList.Count;
			for( int i = 0; i < rawTrayTaskListSize; i++ )
			{
				TrayTask tmpTrayTask = m_TrayTaskList[i];
				// 当たり判定矩形取得
				Rect tmpHitRect = tmpTrayTask.getHitRect();
				// 衝突しているか調べる
				Vector2 tmpNearestPosition;
				if( CollisionUtility.isOverlapAtRectAndCircle( tmpHitRect, position, searchRadius, out tmpNearestPosition ) == false )
				{
					continue;
				}
				return( tmpTrayTask );
			}
			return( null );
		}
		//===========================================================================
	}
}
