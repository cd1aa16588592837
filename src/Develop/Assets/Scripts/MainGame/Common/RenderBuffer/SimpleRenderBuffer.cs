using System;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
	/// <summary>
	/// シンプルレンダーバッファクラス.
	/// </summary>
	public class SimpleRenderBuffer : RenderBufferBase
	{
		//============================================================
		// ↓ publicな定数の定義はここから.
		//============================================================

		/// <summary>
		/// 意図的に作成するカメラのゲームオブジェクトの名前.
		/// </summary>
		public static readonly string CAMERA_GAME_OBJECT_NAME = "SimpleRenderBufferCamera";

		/// <summary>
		/// カメラのニアクリップ面までの距離.
		/// </summary>
		public static readonly float CAMERA_NEAR_CLIP_PLANE_DISTANCE = 0.3f;

		/// <summary>
		/// カメラのファークリップ面までの距離.
		/// </summary>
		public static readonly float CAMERA_FAR_CLIP_PLANE_DISTANCE = 3000.0f;

		//============================================================
		// ↑ publicな定数の定義はここまで.
		//============================================================

		//============================================================
		// ↓ privateな変数の定義はここから.
		//============================================================

		/// <summary>
		/// 使用しているカメラのゲームオブジェクト.
		/// </summary>
		private GameObject m_CameraGameObject = null;

		/// <summary>
		/// 使用しているカメラのコンポーネント.
		/// </summary>
		private Camera m_Camera = null;

		/// <summary>
		/// アタッチしているRawImageのコンポーネント.
		/// </summary>
		private RawImage m_RawImage = null;

		/// <summary>
		/// アタッチしているCanvasのコンポーネント.
		/// </summary>
		private Canvas m_Canvas = null;

		/// <summary>
		/// 自身のRectTransformのコンポーネント. RawImage と Canvas で使用しているコンポーネントが同一のため、重複してキャッシュしないようにする.
		/// </summary>
		private RectTransform m_RectTransform = null;

		/// <summary>
		/// レンダーバッファのZ座標.
		/// </summary>
		private float m_PositionZ = 0.0f;

		/// <summary>
		/// 水平方向に反転するかどうか.
		/// </summary>
		private bool m_HorizontalFlip = false;

		/// <summary>
		/// 垂直方向に反転するかどうか.
		/// </summary>
		private bool m_VerticalFlip = false;

		/// <summary>
		/// 自身の位置.
		/// </summary>
		private Vector2 m_Position = Vector2.zero;
		
		/// <summary>
		/// 自身のスケーリング.
		/// </summary>
		private Vector2 m_Scale = Vector2.one;

		/// <summary>
		/// レイアウト管理の表示優先度.
		/// </summary>
		private ushort m_LayoutDisplayPriority = 1;
		
		/// <summary>
		/// カメラの視点位置.
		/// </summary>
		private Vector3 m_CameraOriginPosition = Vector3.zero;

		/// <summary>
		/// カメラの注視位置.
		/// </summary>
		private Vector3 m_CameraGazingPosition = Vector3.one;

		/// <summary>
		/// カメラの視線方向.
		/// </summary>
		private Vector3 m_CameraLookingDirection = Vector3.one;

		//============================================================
		// ↑ privateな変数の定義はここまで.
		//============================================================

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SimpleRenderBuffer()
		{
		}

		/// <summary>
		/// 使用するレンダーテクスチャを設定.
		/// <param name="renderTexture">使用するレンダーテクスチャ.</param>
		/// </summary>
		public override sealed void setRenderTexture( RenderTextureBase renderTexture )
		{
			// The reference is stored first, because applyRenderTextureObject reads it back
			// through getRenderTextureObject().
			base.setRenderTexture( renderTexture );

			// This rebinds both the RawImage and the camera. Passing null clears both. It requires
			// initialize() to have run.
			applyRenderTextureObject();
		}

		/// <summary>
		/// 使用しているレンダーテクスチャを取得.
		/// <returns>使用しているレンダーテクスチャ.</returns>
		/// </summary>
		public override sealed RenderTextureBase getRenderTexture()
		{
			return base.getRenderTexture();
		}

		/// <summary>
		/// 位置を設定.
		/// </summary>
		/// <param name="position">位置.</param>
		public override sealed void setPosition( Vector2 position )
		{
			// The position is cached separately from Z, so each setter can rebuild the full local
			// position.
			m_Position = position;

			applyLocalPosition();
		}

		/// <summary>
		/// 位置を取得.
		/// </summary>
		/// <returns>位置.</returns>
		public override sealed Vector2 getPosition()
		{
			return m_Position;
		}

		/// <summary>
		/// Z座標を設定.
		/// </summary>
		/// <param name="positionZ">Z座標.</param>
		public override sealed void setPositionZ( float positionZ )
		{
			m_PositionZ = positionZ;

			applyLocalPosition();
		}

		/// <summary>
		/// Z座標を取得.
		/// </summary>
		/// <returns>Z座標.</returns>
		public override sealed float getPositionZ()
		{
			return m_PositionZ;
		}

		/// <summary>
		/// スケールを設定.
		/// </summary>
		/// <param name="scale">スケール.</param>
		public override sealed void setScale( Vector2 scale )
		{
			// Scale is kept apart from the flip flags, so flipping can be toggled without losing
			// the magnitude.
			m_Scale = scale;

			applyLocalScale();
		}

		/// <summary>
		/// スケールを取得.
		/// </summary>
		/// <returns>スケール.</returns>
		public override sealed Vector2 getScale()
		{
			return m_Scale;
		}

		/// <summary>
		/// サイズを設定.
		/// </summary>
		/// <param name="size">サイズ.</param>
		public override sealed void setSize( Vector2 size )
		{
			// The size is not cached. A later setRenderTexture with auto-fit on overwrites it.
			m_RectTransform.sizeDelta = size;
		}

		/// <summary>
		/// サイズを取得.
		/// </summary>
		/// <returns>サイズ.</returns>
		public override sealed Vector2 getSize()
		{
			return m_RectTransform.sizeDelta;
		}

		/// <summary>
		/// 回転を設定.
		/// </summary>
		/// <param name="rotation">回転.</param>
		public override sealed void setRotation( float rotation )
		{
			// % keeps the sign, so 450 becomes 90 and -30 stays -30. Unity reports
			// localEulerAngles in 0 to 360, so getRotation returns 330 for -30.
			m_RectTransform.localEulerAngles = new Vector3( m_RectTransform.localEulerAngles.x, m_RectTransform.localEulerAngles.y, rotation % 360 );
		}

		/// <summary>
		/// 回転を取得.
		/// </summary>
		/// <returns>回転.</returns>
		public override sealed float getRotation()
		{
			return m_RectTransform.localEulerAngles.z;
		}

		/// <summary>
		/// 色を設定.
		/// </summary>
		/// <param name="color">色.</param>
		public override sealed void setColor( Color color )
		{
			m_RawImage.color = color;
		}

		/// <summary>
		/// 色を取得.
		/// </summary>
		/// <returns>色.</returns>
		public override sealed Color getColor()
		{
			return m_RawImage.color;
		}

		/// <summary>
		/// 表示状態を設定.
		/// </summary>
		/// <param name="visible">表示状態.</param>
		public override void setVisible( bool visible )
		{
			// Hiding disables only the Canvas. The camera keeps rendering into the texture.
			m_Canvas.enabled = visible;
		}

		/// <summary>
		/// 表示状態を取得.
		/// </summary>
		/// <returns>表示状態.</returns>
		public override bool getVisible()
		{
			return m_Canvas.enabled;
		}

		/// <summary>
		/// 水平方向に反転.
		/// </summary>
		/// <param name="flip">水平方向に反転するかどうか.</param>
		public override sealed void setHorizontalFlip( bool flip )
		{
			m_HorizontalFlip = flip;

			// Flip and scale meet only in applyLocalScale.
			applyLocalScale();
		}

		/// <summary>
		/// 水平方向に反転するかどうか.
		/// </summary>
		/// <returns>水平方向に反転するかどうか.</returns>
		public override sealed bool getHorizontalFlip()
		{
			return m_HorizontalFlip;
		}

		/// <summary>
		/// 垂直方向に反転.
		/// </summary>
		/// <param name="flip">垂直方向に反転するかどうか.</param>
		public override sealed void setVerticalFlip( bool flip )
		{
			m_VerticalFlip = flip;

			applyLocalScale();
		}

		/// <summary>
		/// 垂直方向に反転を取得.
		/// </summary>
		/// <returns>垂直方向に反転するかどうか.</returns>
		public override sealed bool getVerticalFlip()
		{
			return m_VerticalFlip;
		}

		/// <summary>
		/// レイアウト管理での表示優先度を設定.
		/// </summary>
		/// <param name="priority">レイアウト管理での表示優先度.</param>
		public override void setLayoutDisplayPriority( ushort priority )
		{
			// 有効な範囲に収めて設定する.
			m_LayoutDisplayPriority = Math.Min( Math.Max( priority, LayoutManager.LAYOUT_DISPLAY_PRIORITY_MIN ), LayoutManager.LAYOUT_DISPLAY_PRIORITY_MAX );

			applySortingOrder();
		}

		/// <summary>
		/// レイアウト管理での表示優先度を取得.
		/// </summary>
		/// <returns>レイアウト管理での表示優先度.</returns>
		public override ushort getLayoutDisplayPriority()
		{
			return m_LayoutDisplayPriority;
		}

		/// <summary>
		/// カメラの視点位置を設定.
		/// </summary>
		/// <param name="position">カメラの視点位置.</param>
		public void setCameraOriginPosition( Vector3 position )
		{
			// Moving the origin keeps the gaze point fixed and recomputes the direction.
			m_CameraOriginPosition = position;
			m_CameraLookingDirection = ( m_CameraGazingPosition - m_CameraOriginPosition ).normalized;

			applyCameraTransform();
		}

		/// <summary>
		/// カメラの視点位置を取得.
		/// </summary>
		/// <returns>カメラの視点位置.</returns>
		public Vector3 getCameraOriginPosition()
		{
			return m_CameraOriginPosition;
		}

		/// <summary>
		/// カメラの注視位置を設定.
		/// </summary>
		/// <param name="position">カメラの注視位置.</param>
		public void setCameraGazingPosition( Vector3 position )
		{
			// Moving the gaze point keeps the origin fixed and recomputes the direction.
			m_CameraGazingPosition = position;
			m_CameraLookingDirection = ( m_CameraGazingPosition - m_CameraOriginPosition ).normalized;

			applyCameraTransform();
		}

		/// <summary>
		/// カメラの注視位置を取得.
		/// </summary>
		/// <returns>カメラの注視位置.</returns>
		public Vector3 getCameraGazingPosition()
		{
			return m_CameraGazingPosition;
		}

		/// <summary>
		/// カメラの視線方向を設定.
		/// </summary>
		/// <param name="direction">カメラの視線方向.</param>
		public void setCameraLookingDirection( Vector3 direction )
		{
			// The origin stays fixed, and the gaze point is placed one unit along the direction.
			// For example, origin (0,0,-10) with direction (0,0,5) gives gaze (0,0,-9).
			m_CameraLookingDirection = direction.normalized;
			m_CameraGazingPosition = m_CameraOriginPosition + m_CameraLookingDirection;

			applyCameraTransform();
		}

		/// <summary>
		/// カメラの視線方向を取得.
		/// </summary>
		/// <returns>カメラの視線方向.</returns>
		public Vector3 getCameraLookingDirection()
		{
			return m_CameraLookingDirection;
		}

		/// <summary>
		/// 使用しているカメラのゲームオブジェクトを取得.
		/// <returns>使用しているカメラのゲームオブジェクト.</returns>
		/// </summary>
		public GameObject getCameraGameObject()
		{
			return m_CameraGameObject;
		}

		/// <summary>
		/// 使用しているカメラのコンポーネントを取得.
		/// <returns>使用しているカメラのコンポーネント.</returns>
		/// </summary>
		public Camera getCamera()
		{
			return m_Camera;
		}

		/// <summary>
		/// アタッチしているRawImageのコンポーネントを取得.
		/// <returns>アタッチしているRawImageのコンポーネント.</returns>
		/// </summary>
		public RawImage getRawImage()
		{
			return m_RawImage;
		}

		/// <summary>
		/// アタッチしているCanvasのコンポーネントを取得.
		/// <returns>アタッチしているCanvasのコンポーネント.</returns>
		/// </summary>
		public Canvas getCanvas()
		{
			return m_Canvas;
		}

		/// <summary>
		/// 自身のRectTransformのコンポーネント. RawImage と Canvas で使用しているコンポーネントが同一のため、重複してキャッシュしないようにする.
		/// <returns>自身のRectTransformのコンポーネント.</returns>
		/// </summary>
		public RectTransform getRectTransform()
		{
			return m_RectTransform;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void initialize()
		{
			base.initialize();

			// Cameraのゲームオブジェクトを作成.
			m_CameraGameObject = new GameObject( CAMERA_GAME_OBJECT_NAME );
			// The camera is parented to the main frame, not to this object, so release() must
			// destroy it explicitly.
			m_CameraGameObject.transform.SetParent( getMainFrame().gameObject.transform, false );

			m_Camera = m_CameraGameObject.AddComponent<Camera>();
			// The clear is to transparent, so only rendered content shows through the RawImage.
			m_Camera.clearFlags = CameraClearFlags.SolidColor;
			m_Camera.backgroundColor = Color.clear;
			m_Camera.orthographic = true;
			m_Camera.nearClipPlane = CAMERA_NEAR_CLIP_PLANE_DISTANCE;
			m_Camera.farClipPlane = CAMERA_FAR_CLIP_PLANE_DISTANCE;
			m_Camera.allowHDR = false;

			Camera mainCamera = getMainFrame().mainCamera;
			// The camera copies the main camera's orthographic size. Its depth is one lower, so it
			// renders before the main camera.
			m_Camera.orthographicSize = mainCamera.orthographicSize;
			m_Camera.depth = mainCamera.depth - 1;

			// The starting pose is the main camera's: same position, with the gaze one unit ahead.
			m_CameraOriginPosition = mainCamera.transform.position;
			m_CameraGazingPosition = m_CameraOriginPosition + mainCamera.transform.forward;
			m_CameraLookingDirection = ( m_CameraGazingPosition - m_CameraOriginPosition ).normalized;

			// RawImageのコンポーネントをアタッチ.
			m_RawImage = gameObject.AddComponent<RawImage>();

			// Canvasのコンポーネントをアタッチ.
			m_Canvas = gameObject.AddComponent<Canvas>();
			// overrideSorting lets the sortingOrder set in applySortingOrder apply instead of the
			// parent canvas order.
			m_Canvas.overrideSorting = true;

			// RectTransformのコンポーネントのキャッシュ.
			m_RectTransform = gameObject.GetComponent<RectTransform>();

			// The RectTransform is reset, so the cached position, scale and flip defaults match
			// the transform.
			m_RectTransform.localPosition = Vector3.zero;
			m_RectTransform.localRotation = Quaternion.identity;
			m_RectTransform.localScale = Vector3.one;

			// No texture is bound yet; that happens in setRenderTexture.
			applySortingOrder();
			applyCameraTransform();
		}

		/// <summary>
		/// 解放.
		/// </summary>
		public override void release()
		{
			if ( m_CameraGameObject != null )
			{
				// The camera is destroyed before the base release, because it lives under the main
				// frame.
				UnityEngine.Object.Destroy( m_CameraGameObject );
				m_CameraGameObject = null;
			}

			base.release();
		}

		/// <summary>
		/// ゲームオブジェクトトランスフォーム中心に使用しているレンダーテクスチャオブジェクトの情報を反映.
		/// </summary>
		private void applyRenderTextureObject()
		{
			// レンダーテクスチャオブジェクトの反映.
			RenderTexture renderTextureObject = getRenderTextureObject();
			// The same texture is used as both the displayed image and the camera target, so the
			// buffer shows what its camera draws.
			m_RawImage.texture = renderTextureObject;
			m_Camera.targetTexture = renderTextureObject;

			// サイズの反映.
			if ( getRenderTextureSizeAutoFit() == true )
			{
				// Auto-fit resizes only here. A 512x256 texture sets the size to (512,256), and no
				// texture gives 1x1.
				setSize( getRenderTextureSize() );
			}
		}

		/// <summary>
		/// ゲームオブジェクトトランスフォーム中心に位置を反映.
		/// </summary>
		private void applyLocalPosition()
		{
			// Z comes from its own field, so setPosition never resets it.
			m_RectTransform.localPosition = new Vector3( m_Position.x, m_Position.y, m_PositionZ );
		}

		/// <summary>
		/// ゲームオブジェクトトランスフォーム中心にスケールを反映.
		/// </summary>
		private void applyLocalScale()
		{
			// Flip negates the matching axis. For example, scale (2,3) with a horizontal flip
			// gives (-2,3,1). Z is always 1.
			m_RectTransform.localScale = new Vector3( m_HorizontalFlip ? -m_Scale.x : m_Scale.x, m_VerticalFlip ? -m_Scale.y : m_Scale.y, 1.0f );
		}

		/// <summary>
		/// 自身が所属するレイアウト管理の描画順序を反映.
		/// </summary>
		private void applySortingOrder()
		{
			// This writes the canvas order, which applies only because overrideSorting was set in
			// initialize.
			m_Canvas.sortingOrder = LayoutManager.calculateLayoutGameObjectSortingOrder( gameObject, m_LayoutDisplayPriority );
		}

		/// <summary>
		/// カメラの座標変換情報を反映.
		/// </summary>
		private void applyCameraTransform()
		{
			m_CameraGameObject.transform.position = m_CameraOriginPosition;
			// Only forward is set, and Unity derives the roll.
			m_CameraGameObject.transform.forward = m_CameraLookingDirection;
		}
	}
}
