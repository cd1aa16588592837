/*
 * A tray whose takoyaki places are fixed offsets from its position. createTask passes the kind and
 * the start and target positions through OptionParameter. initialize reads them back and looks up
 * the kind info holding the place offsets. Each updateFrame eases the tray toward its target and
 * passes the frame's movement to TakoyakiManagerTask, so the pieces on the tray move with it.
 * tryDeliver sends the tray to the delivery position, and isDeliveryCompleted becomes true once it
 * stops there, which TrayManagerTask polls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace App
{
	/// たこ焼き皿
	public class TrayTask : TaskBase
	{
		//===========================================================================
		private struct PlaceSortWork
		{
			public readonly int placeIndex;
			public readonly float distance;
			public PlaceSortWork( int placeIndex, float distance )
			{
				this.placeIndex = placeIndex;
				this.distance = distance;
			}
		}
		private class PlaceSortWorkComparer : IComparer<PlaceSortWork>
		{
			/// <summary>
			/// A single shared comparer instance is used for every sort. It orders places by
			/// ascending distance.
			/// </summary>
			public static readonly PlaceSortWorkComparer instance = new PlaceSortWorkComparer();
			public int Compare( PlaceSortWork work1, PlaceSortWork work2 )
			{
				return( work1.distance.CompareTo( work2.distance ) );
			}
		}
		//===========================================================================
		public class OptionParameter
		{
			public IngameCommon.TrayKind trayKind;
			public Vector2 initialPosition;
			public Vector2 initialTargetPosition;
		}
		//===========================================================================
		private TraySprite m_TraySprite;
		[SerializeField] private IngameCommon.TrayKind m_TrayKind;
		/// <summary>
		/// Resolved from m_TrayKind in initialize. Its placeOffsetArray gives each place's offset
		/// from m_Position.
		/// </summary>
		[SerializeField] private IngameCommon.TrayKindInfo m_TrayKindInfo;
		[SerializeField] private bool m_Moving = false;
		[SerializeField] private Vector2 m_Position = Vector2.zero;
		[SerializeField] private Vector2 m_TargetPosition = Vector2.zero;
		/// <summary>
		/// Once set, this flag is never cleared. Together with m_Moving it marks a finished
		/// delivery.
		/// </summary>
		[SerializeField] private bool m_Delivering = false;
		/// <summary>
		/// A reused scratch list that each getPlacesByNearOrder call clears and refills.
		/// </summary>
		private List<PlaceSortWork> m_PlaceSortWorkList = new List<PlaceSortWork>();
		//===========================================================================
		public TrayTask()
		{
		}
		public static TrayTask createTask( MainFrame mainFrame, IngameCommon.TrayKind trayKind, Vector2 initialPosition, Vector2 initialTargetPosition )
		{
			OptionParameter optionParameter = new OptionParameter();
			optionParameter.trayKind = trayKind;
			optionParameter.initialPosition = initialPosition;
			optionParameter.initialTargetPosition = initialTargetPosition;
			TrayTask task = mainFrame.getTaskManager().createTask( typeof( TrayTask ), 0u, (uint)Global.GroupNumber.IngameTask, null, null, null, optionParameter ) as TrayTask;
			return( task );
		}
		//===========================================================================
		public Rect getHitRect()
		{
			// Rect is a value type, so the shared TRAY_HIT_RECT is copied here and offset by the
			// tray position without changing the shared value.
			Rect hitRect = IngameCommon.TRAY_HIT_RECT;
			hitRect.x += m_Position.x;
			hitRect.y += m_Position.y;
			return( hitRect );
		}
		public Vector2 getPlacePosition( int placeIndex )
		{
			// An out-of-range index returns the tray's own position instead of throwing.
			if( ( placeIndex < 0 ) || ( placeIndex >= m_TrayKindInfo.placeOffsetArray.Length ) )
			{
				return( m_Position );
			}
			return( m_Position + m_TrayKindInfo.placeOffsetArray[placeIndex] );
		}
		//---------------------------------------------------------------------------
		public bool tryDeliver()
		{
			// 既に配送中なら失敗
			if( m_Delivering )
			{
				return( false );
			}
			// たこ焼きが１つも積まれていないなら失敗
			TakoyakiManagerTask takoyakiManagerTask = TakoyakiManagerTask.getTask( getMainFrame() );
			// An empty tray cannot be sent.
			if( takoyakiManagerTask.countTakoyakiInTray( this ) <= 0 )
			{
				return( false );
			}
			// 調理が終わっていないたこ焼きがあるなら失敗
			if( takoyakiManagerTask.isAnyTakoyakiCookingUnfinishedInTray( this ) )
			{
				return( false );
			}
			// 目標座標セット
			m_TargetPosition = IngameCommon.TRAY_DELIVERY_MOVE_TARGET_POSITION;
			// 配送中状態へ
			m_Delivering = true;
			// 動作中状態へ
			m_Moving = true;
			// 成功
			return( true );
		}
		public bool isDeliveryCompleted()
		{
			// True only after delivery began and the tray has stopped. A tray still sliding in on
			// arrival has m_Delivering false, so it does not count.
			return( m_Delivering && ( m_Moving == false ) );
		}
		//---------------------------------------------------------------------------
		/// 指定した座標に近い配置順でソートした(たこ焼き皿基準)placeIndex配列を返却します
		public int[] getPlacesByNearOrder( Vector2 position )
		{
			// 配置数取得
			int placeCount = m_TrayKindInfo.placeOffsetArray.Length;
			// リストクリア
			m_PlaceSortWorkList.Clear();
			// 一時作業用リストに積む
			for( int i = 0; i < placeCount; i++ )
			{
				// このplaceのたこ焼き皿基準配置座標取得
				Vector2 placePosition = m_Position + m_TrayKindInfo.placeOffsetArray[i];
				// 距離を求める
				float distance = Vector2.Distance( position, placePosition );
				// 登録
				m_PlaceSortWorkList.Add( new PlaceSortWork( i, distance ) );
			}
			// ソート
			m_PlaceSortWorkList.Sort( PlaceSortWorkComparer.instance );
			// placeIndex配列を作成して返却
			int[] placeIndexArray = new int[placeCount];
			for( int i = 0; i < placeCount; i++ )
			{
				PlaceSortWork placeSortWork = m_PlaceSortWorkList[i];
				placeIndexArray[i] = placeSortWork.placeIndex;
			}
			return( placeIndexArray );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			OptionParameter optionParameter = getOptionParameter() as OptionParameter;
			// スプライト生成
			m_TraySprite = TraySprite.createSprite( getMainFrame() );
			// 種類を取り込む
			m_TrayKind = optionParameter.trayKind;
			m_TrayKindInfo = IngameCommon.getTrayKindInfo( m_TrayKind );
			// 初期座標を取り込む
			m_Position = optionParameter.initialPosition;
			m_TargetPosition = optionParameter.initialTargetPosition;
			// 座標が変わるのなら動作中扱いにする
			m_Moving = ( m_Position != m_TargetPosition );
			// スプライトに座標を反映
			applyPositionToSprite();
		}
		public override void release()
		{
			base.release();
			// スプライト削除
			if( m_TraySprite != null )
			{
				getMainFrame().getSpriteManager().deleteSprite( m_TraySprite );
				m_TraySprite = null;
			}
		}
		//===========================================================================
		public void updateFrame()
		{
			processMove();
		}
		//===========================================================================
		private void applyPositionToSprite()
		{
			m_TraySprite.setPosition( m_Position );
		}
		//---------------------------------------------------------------------------
		private void processMove()
		{
			// 移動していなかったら何もしない
			if( m_Moving == false )
			{
				return;
			}
			// 座標バックアップ
			Vector2 positionBackup = m_Position;
			float distance = Vector2.Distance( m_Position, m_TargetPosition );
			// 近かったら移動終了
			if( distance <= IngameCommon.TRAY_DELIVERY_MOVE_END_BORDER_DISTANCE )
			{
				// Snapping closes the last small gap that easing alone would never close.
				m_Position = m_TargetPosition;
				m_Moving = false;
			}
			// 移動中
			else
			{
				// 移動速度
				float speedRate = IngameCommon.TRAY_DELIVERY_MOVE_RATE;
				// 移動
				m_Position += ( m_TargetPosition - m_Position ) * speedRate;
			}
			// スプライトに座標を反映
			applyPositionToSprite();
			// 上に乗っているたこ焼きも移動させる
			Vector2 moveOffset = m_Position - positionBackup;
			TakoyakiManagerTask takoyakiManagerTask = TakoyakiManagerTask.getTask( getMainFrame() );
			takoyakiManagerTask.moveTakoyakiAtRelatedTray( this, moveOffset );
		}
		//===========================================================================
	}
}
