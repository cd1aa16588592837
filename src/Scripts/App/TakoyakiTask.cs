/*
 * Models one takoyaki piece: its cooking state, its position easing toward a target, lifting, a
 * scale pulse on touch, and whether it sits in a hot plate hole or a tray place. createTask passes
 * the start position through OptionParameter, which initialize reads back after creating the
 * sprite. Each call to updateFrame advances the fry timer, promotes the fried level, moves the
 * piece and animates the touch pulse, in that order. Callers drive the rest through tryTurnOver,
 * tryPutSauce, tryLiftUp, letGo, moveToPosition and the relate methods. Every state change
 * reapplies the sprite's pattern or draw priority.
 */
using System;
using UnityEngine;
using Common;

namespace App
{
	public class TakoyakiTask : TaskBase
	{
		//===========================================================================
		public class OptionParameter
		{
			public Vector2 initialPosition;
		}
		//===========================================================================
		private TakoyakiSprite m_TakoyakiSprite;
		/// <summary>
		/// m_Moving is true while m_Position eases toward m_TargetPosition. Lifting and moving both
		/// raise the draw priority and both stop the fry timer.
		/// </summary>
		[SerializeField] private bool m_Moving = false;
		[SerializeField] private Vector2 m_Position = Vector2.zero;
		[SerializeField] private Vector2 m_TargetPosition = Vector2.zero;
		[SerializeField] private bool m_Lifting = false;
		[SerializeField] private Vector2 m_LiftUpPosition = Vector2.zero;
		/// <summary>
		/// m_FriedTimer counts frames spent frying. m_FirstTurnOverFrame records the timer value at
		/// the first turn-over, and the Fried level is measured from that point.
		/// </summary>
		[SerializeField] private int m_FriedTimer = 0;
		[SerializeField] private int m_FirstTurnOverFrame = 0;
		/// <summary>
		/// m_TouchReacting and m_TouchReactionTimer run the scale pulse that reactTouch starts.
		/// </summary>
		[SerializeField] private bool m_TouchReacting = false;
		[SerializeField] private int m_TouchReactionTimer = 0;
		[SerializeField] private IngameCommon.TakoyakiFriedLevel m_FriedLevel = IngameCommon.TakoyakiFriedLevel.Uncooked;
		[SerializeField] private IngameCommon.TakoyakiRoundLevel m_RoundLevel = IngameCommon.TakoyakiRoundLevel.HalfBall;
		[SerializeField] private bool m_SaucePut = false;
		/// <summary>
		/// -1 means the piece is not in a hot plate hole. A hole and a tray place never both hold:
		/// relateToHotPlate clears the tray fields and relateToTray clears the hole index.
		/// </summary>
		[SerializeField] private int m_RelatedHotPlateHoleIndex = -1;
		[SerializeField] private TrayTask m_RelatedTrayTask;
		[SerializeField] private int m_RelatedTrayPlaceIndex = -1;
		//===========================================================================
		public TakoyakiTask()
		{
		}
		public static TakoyakiTask createTask( MainFrame mainFrame, Vector2 initialPosition )
		{
			OptionParameter optionParameter = new OptionParameter();
			optionParameter.initialPosition = initialPosition;
			TakoyakiTask task = mainFrame.getTaskManager().createTask( typeof( TakoyakiTask ), 0u, (uint)Global.GroupNumber.IngameTask, null, null, null, optionParameter ) as TakoyakiTask;
			return( task );
		}
		//===========================================================================
		public bool tryTurnOver()
		{
			// ホットプレートの鉄板上でないなら失敗
			if( m_RelatedHotPlateHoleIndex < 0 )
			{
				return( false );
			}
			// 反応させる
			reactTouch();
			// 未加熱なら失敗(SE無し)
			if( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Uncooked )
			{
				return( false );
			}
			// 焦げてたら失敗
			if( isCharred() )
			{
				return( false );
			}
			// 丸めていなかったら最初にひっくり返した時点を記録しておく
			if( m_RoundLevel != IngameCommon.TakoyakiRoundLevel.Ball )
			{
				m_FirstTurnOverFrame = m_FriedTimer;
			}
			// 丸めた状態に変更
			changeRoundLevel( IngameCommon.TakoyakiRoundLevel.Ball );
			// SE
			getMainFrame().getSoundManager().playSE( ( int )SoundSeList.SE_NO.TURN );
			// 成功
			return( true );
		}
		public bool tryPutSauce()
		{
			// ソース済みなら失敗
			if( m_SaucePut )
			{
				return( false );
			}
			// たこ焼き皿の上でないなら失敗
			if( m_RelatedTrayTask == null )
			{
				return( false );
			}
			// 焼けている以外の状態なら失敗
			if( isFried() == false )
			{
				return( false );
			}
			// ソース完了に変更
			changeSaucePut( true );
			// ソースで反応させる
			reactTouch();
			// SE
			getMainFrame().getSoundManager().playSE( ( int )SoundSeList.SE_NO.FURIKAKE );
			// 成功
			return( true );
		}
		//===========================================================================
		public bool isCharred()
		{
			return( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Charred );
		}
		public bool isFried()
		{
			return( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Fried );
		}
		public bool isCookingDone()
		{
			// Done means Fried with sauce. This is the state that tryLiftUp refuses and that the
			// CookingDone display pattern shows.
			return( isFried() && m_SaucePut );
		}
		//===========================================================================
		public void moveToPosition( Vector2 position )
		{
			// Only sets the goal; processMove eases toward it over the following frames. The draw
			// priority goes to the front right away and drops again when the move ends.
			m_TargetPosition = position;
			m_Moving = true;
			// 動作に応じて表示優先度を変更
			applyDisplayPriorityAtLiftingAndMoving();
		}
		public void adjustPosition( Vector2 offset )
		{
			// Moves the current and target positions by the same amount. A piece in the middle of
			// a move keeps its remaining path, and a resting piece stays at rest at its new spot.
			m_Position += offset;
			m_TargetPosition += offset;
			applyPositionToSprite();
		}
		public Vector2 getPosition()
		{
			return( m_Position );
		}
		public Vector2 getTargetPosition()
		{
			return( m_TargetPosition );
		}
		public bool isMoving()
		{
			return( m_Moving );
		}
		//---------------------------------------------------------------------------
		public bool tryLiftUp()
		{
			// 既に持ち上げていたら失敗
			if( m_Lifting )
			{
				return( false );
			}
			// 焼けていない状態なら失敗
			if( m_FriedLevel != IngameCommon.TakoyakiFriedLevel.Fried )
			{
				return( false );
			}
			// ソース調理済みなら失敗
			if( isCookingDone() )
			{
				return( false );
			}
			// 持ち上げる
			m_Lifting = true;
			// 動作に応じて描画優先度を変更
			applyDisplayPriorityAtLiftingAndMoving();
			// 現在のターゲットを持ち上げ座標として記録しておく
			m_LiftUpPosition = m_TargetPosition;
			// 成功
			return( true );
		}
		public bool isLifting()
		{
			return( m_Lifting );
		}
		public Vector2 getLiftUpPosition()
		{
			return( m_LiftUpPosition );
		}
		/// <summary>
		/// Does not change the position. The draw priority drops only if the piece is no longer
		/// moving.
		/// </summary>
		public void letGo()
		{
			// 持ち上げ状態でなかったらreturn
			if( m_Lifting == false )
			{
				return;
			}
			// 持ち上げ状態をOff
			m_Lifting = false;
			// 動作に応じて描画優先度を変更
			applyDisplayPriorityAtLiftingAndMoving();
		}
		//===========================================================================
		/// 反応
		public void reactTouch()
		{
			// Resetting the timer restarts a pulse that is already running instead of adding a
			// second one.
			m_TouchReacting = true;
			m_TouchReactionTimer = 0;
		}
		//===========================================================================
		public void relateToHotPlate( int holeIndex )
		{
			// 関連付け解除
			m_RelatedTrayTask = null;
			m_RelatedTrayPlaceIndex = -1;
			// 関連付け
			m_RelatedHotPlateHoleIndex = holeIndex;
		}
		public int getRelatedHotPlateHoleIndex()
		{
			return( m_RelatedHotPlateHoleIndex );
		}
		//---------------------------------------------------------------------------
		public void relateToTray( TrayTask trayTask, int placeIndex )
		{
			// HotPlateとの関連付けを解除
			m_RelatedHotPlateHoleIndex = -1;
			// 関連付け
			m_RelatedTrayTask = trayTask;
			m_RelatedTrayPlaceIndex = placeIndex;
		}
		public TrayTask getRelatedTrayTask()
		{
			return( m_RelatedTrayTask );
		}
		public int getRelatedTrayPlaceIndex()
		{
			return( m_RelatedTrayPlaceIndex );
		}
		//===========================================================================
		public override void initialize()
		{
			base.initialize();
			// The option parameter is the one that createTask passed in.
			OptionParameter optionParameter = getOptionParameter() as OptionParameter;
			// たこ焼きスプライト生成
			m_TakoyakiSprite = TakoyakiSprite.createSprite( getMainFrame() );
			// 初期座標を取り込む
			m_Position = optionParameter.initialPosition;
			// Setting the target equal to the start position means the piece begins at rest.
			m_TargetPosition = m_Position;
			applyPositionToSprite();
			// 準備状態に応じて描画優先度を更新
			applyDisplayPriorityAtLiftingAndMoving();
			// 調理状態に応じて見た目を更新
			applyDisplayPatternAtCookingState();
			// たこ焼きを作成した時点で湯気エフェクトを発生させる
			showPopEffect( IngameCommon.PopEffectKind.Steam );
		}
		public override void release()
		{
			// The base is released first, then the sprite this task created is deleted and cleared
			// so a second release does nothing.
			base.release();
			// たこ焼きスプライトを削除
			if( m_TakoyakiSprite != null )
			{
				getMainFrame().getSpriteManager().deleteSprite( m_TakoyakiSprite );
				m_TakoyakiSprite = null;
			}
		}
		//===========================================================================
		public void updateFrame()
		{
			// Frying runs before the level check so promotions use this frame's timer. A piece
			// that starts moving this frame has already counted its frying for the frame.
			processFrying();
			checkFriedLevelProgressing();
			processMove();
			processTouchReaction();
		}
		//===========================================================================
		private void applyPositionToSprite()
		{
			// The sprite shows m_Position, not the target.
			m_TakoyakiSprite.setPosition( m_Position );
		}
		//---------------------------------------------------------------------------
		// 動作状態に応じて表示優先度を変更
		private void applyDisplayPriorityAtLiftingAndMoving()
		{
			// 持ち上げているか動かしている状態なら、最前面
			IngameCommon.DisplayPriority displayPriority = ( m_Lifting || m_Moving ) ? IngameCommon.DisplayPriority.LiftingTakoyaki : IngameCommon.DisplayPriority.PuttingTakoyaki;
			m_TakoyakiSprite.setLayoutDisplayPriority( ( ushort )displayPriority );
		}
		private void applyDisplayPatternAtCookingState()
		{
			// The first matching branch wins. A HalfFried piece that has not been turned reaches
			// the last HalfBall branch and keeps the uncooked look. Only turning it shows the
			// half-fried state.
			IngameCommon.TakoyakiDisplayPattern tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.UncookedHalfBall;
			if( isCookingDone() )
			{
				tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.CookingDone;
			}
			else if( ( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Charred ) && ( m_RoundLevel == IngameCommon.TakoyakiRoundLevel.HalfBall ) )
			{
				tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.CharredHalfBall;
			}
			else if( ( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Charred ) && ( m_RoundLevel == IngameCommon.TakoyakiRoundLevel.Ball ) )
			{
				tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.CharredBall;
			}
			else if( ( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Fried ) && ( m_RoundLevel == IngameCommon.TakoyakiRoundLevel.Ball ) )
			{
				tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.FriedBall;
			}
			else if( ( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.HalfFried ) && ( m_RoundLevel == IngameCommon.TakoyakiRoundLevel.Ball ) )
			{
				tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.HalfFriedBall;
			}
			else if( m_RoundLevel == IngameCommon.TakoyakiRoundLevel.HalfBall )
			{
				tmpTakoyakiDisplayPattern = IngameCommon.TakoyakiDisplayPattern.UncookedHalfBall;
			}
			m_TakoyakiSprite.setDisplayPattern( tmpTakoyakiDisplayPattern );
		}
		private void processMove()
		{
			// 移動していなかったら何もしない
			if( m_Moving == false )
			{
				return;
			}
			// Straight-line distance that is left to travel.
			float distance = Vector2.Distance( m_Position, m_TargetPosition );
			// 近かったら移動終了
			if( distance <= IngameCommon.TAKOYAKI_MOVE_END_BORDER_DISTANCE )
			{
				// Within the end distance the piece snaps to the target. The easing below only
				// shrinks the gap and would never reach it exactly.
				m_Position = m_TargetPosition;
				m_Moving = false;
				// 動作に応じて描画優先度を変更
				applyDisplayPriorityAtLiftingAndMoving();
			}
			// 移動中
			else
			{
				// 持ち上げている場合と単に移動している場合で速度を変更
				float speedRate = ( m_Lifting ) ? IngameCommon.TAKOYAKI_LIFTING_MOVE_RATE : IngameCommon.TAKOYAKI_NOT_LIFTING_MOVE_RATE;
				// 移動
				m_Position += ( m_TargetPosition - m_Position ) * speedRate;
			}
			// スプライトに座標を反映
			applyPositionToSprite();
		}
		private void processFrying()
		{
			// The timer advances only during play, in a hole, while the piece is neither lifted
			// nor moving. Pausing play therefore freezes cooking.
			IngameTask tmpIngameTask = IngameTask.getTask( getMainFrame() );
			// プレイ中で無いなら何もしない
			if( tmpIngameTask.isPlayAllowing() == false )
			{
				return;
			}
			// ホットプレートの鉄板上でないなら何もしない
			if( m_RelatedHotPlateHoleIndex < 0 )
			{
				return;
			}
			// 持ち上げている状態なら何もしない
			if( m_Lifting )
			{
				return;
			}
			// 移動中なら何もしない
			if( isMoving() )
			{
				return;
			}
			m_FriedTimer++;
		}
		private void checkFriedLevelProgressing()
		{
			// もう焦げてたら何もしない
			if( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Charred )
			{
				return;
			}
			// 焼き時間が焦げ時間に達したら焦げる
			if( m_FriedTimer >= IngameCommon.TAKOYAKI_CHARRED_FRAME_COUNT )
			{
				changeFriedLevel( IngameCommon.TakoyakiFriedLevel.Charred );
				showPopEffect( IngameCommon.PopEffectKind.BlackSmoke );
				// SE
				getMainFrame().getSoundManager().playSE( ( int )SoundSeList.SE_NO.COOK );
				return;
			}
			// 未加熱なら
			if( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.Uncooked )
			{
				// 焼き時間が半焼け時間に達したら半焼けにする
				if( m_FriedTimer >= IngameCommon.TAKOYAKI_HALF_FRIED_FRAME_COUNT )
				{
					changeFriedLevel( IngameCommon.TakoyakiFriedLevel.HalfFried );
					showPopEffect( IngameCommon.PopEffectKind.Steam );
					// SE
					getMainFrame().getSoundManager().playSE( ( int )SoundSeList.SE_NO.COOK );
				}
				return;
			}
			// 半焼けなら
			if( m_FriedLevel == IngameCommon.TakoyakiFriedLevel.HalfFried )
			{
				// 丸めてたら
				if( m_RoundLevel == IngameCommon.TakoyakiRoundLevel.Ball )
				{
					// 焼ける時間を計算
					int fryingTime = m_FriedTimer - m_FirstTurnOverFrame;
					// しっかり焼けたら焼けにする
					if( fryingTime >= IngameCommon.TAKOYAKI_FRIED_FRAME_COUNT )
					{
						changeFriedLevel( IngameCommon.TakoyakiFriedLevel.Fried );
						showPopEffect( IngameCommon.PopEffectKind.Steam );
						// SE
						getMainFrame().getSoundManager().playSE( ( int )SoundSeList.SE_NO.COOK );
					}
				}
			}
		}
		//---------------------------------------------------------------------------
		private void changeFriedLevel( IngameCommon.TakoyakiFriedLevel newFriedLevel )
		{
			m_FriedLevel = newFriedLevel;
			// 見栄えを変える
			applyDisplayPatternAtCookingState();
		}
		private void changeRoundLevel( IngameCommon.TakoyakiRoundLevel newRoundLevel )
		{
			m_RoundLevel = newRoundLevel;
			// 見栄えを変える
			applyDisplayPatternAtCookingState();
		}
		private void changeSaucePut( bool newSaucePut )
		{
			m_SaucePut = newSaucePut;
			// 見栄えを変える
			applyDisplayPatternAtCookingState();
		}
		private void processTouchReaction()
		{
			IngameTask tmpIngameTask = IngameTask.getTask( getMainFrame() );
			// The pulse freezes when play is not allowed and carries on from the same frame
			// afterwards.
			if( tmpIngameTask.isPlayAllowing() == false )
			{
				return;
			}
			// 反応していなかったら何もしない
			if( m_TouchReacting == false )
			{
				return;
			}
			// 時間を進める
			m_TouchReactionTimer++;
			float scale = 1.0f;
			// 反応中
			if( m_TouchReactionTimer < IngameCommon.TAKOYAKI_TOUCH_REACTION_FRAME_COUNT )
			{
				// time runs from 0 toward 1 over the pulse. sin(pi*time) rises to 1 at the halfway
				// point and falls back, so the scale peaks at TAKOYAKI_TOUCH_REACTION_SCALE there.
				// With a 10-frame pulse, frame 5 gives the full reaction scale.
				float time = ( float )m_TouchReactionTimer / ( float )IngameCommon.TAKOYAKI_TOUCH_REACTION_FRAME_COUNT;
				time = Math.Min( Math.Max( time, 0.0f ), 1.0f );
				float scaleRate = ( float )Math.Sin( Math.PI * time );
				float normalScale = 1.0f;
				float reactingScale = IngameCommon.TAKOYAKI_TOUCH_REACTION_SCALE;
				scale = normalScale + ( reactingScale - normalScale ) * scaleRate;
			}
			// 終了
			else
			{
				// When the timer reaches the frame count the pulse ends, and the scale set below
				// goes back to exactly 1.
				m_TouchReacting = false;
			}
			// スケールを設定
			m_TakoyakiSprite.setScale( new Vector2( scale, scale ) );
		}
		//===========================================================================
		private void showPopEffect( IngameCommon.PopEffectKind popEffectKind )
		{
			PopEffectManagerTask tmpPopEffectManagerTask = PopEffectManagerTask.getTask( getMainFrame() );
			// The effect is placed at the current position, not the target.
			tmpPopEffectManagerTask.addPopEffect( popEffectKind, m_Position );
		}
		//===========================================================================
	}
}
