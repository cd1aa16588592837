using UnityEngine;

namespace Common
{
	/// <summary>
	/// レンダーバッファ抽象クラス.
	/// </summary>
	public abstract class RenderBufferBase : GameObjectInstance
	{
		//============================================================
		// ↓ privateな変数の定義はここから.
		//============================================================

		/// <summary>
		/// 使用しているレンダーテクスチャのオブジェクト.
		/// </summary>
		private RenderTextureBase m_RenderTexture = null;

		/// <summary>
		/// レンダーテクスチャのサイズを自動調整するかどうか.
		/// </summary>
		/// <remarks>
		/// trueの場合、使用しているレンダーテクスチャのサイズに自身のサイズを自動調整する.
		/// </remarks>
		private bool m_RenderTextureSizeAutoFit = false;

		//============================================================
		// ↑ privateな変数の定義はここまで.
		//============================================================

		//============================================================
		// ↓ 抽象メソッドの定義はここから.
		//============================================================

		/// <summary>
		/// 位置を設定.
		/// </summary>
		/// <param name="position">位置.</param>
		public abstract void setPosition( Vector2 position );

		/// <summary>
		/// 位置を取得.
		/// </summary>
		/// <returns>位置.</returns>
		public abstract Vector2 getPosition();

		/// <summary>
		/// Z座標を設定.
		/// </summary>
		/// <param name="positionZ">Z座標.</param>
		public abstract void setPositionZ( float positionZ );

		/// <summary>
		/// Z座標を取得.
		/// </summary>
		/// <returns>Z座標.</returns>
		public abstract float getPositionZ();

		/// <summary>
		/// スケールを設定.
		/// </summary>
		/// <param name="scale">スケール.</param>
		public abstract void setScale( Vector2 scale );

		/// <summary>
		/// スケールを取得.
		/// </summary>
		/// <returns>スケール.</returns>
		public abstract Vector2 getScale();

		/// <summary>
		/// サイズを設定.
		/// </summary>
		/// <param name="size">サイズ.</param>
		public abstract void setSize( Vector2 size );

		/// <summary>
		/// サイズを取得.
		/// </summary>
		/// <returns>サイズ.</returns>
		public abstract Vector2 getSize();

		/// <summary>
		/// 回転を設定.
		/// </summary>
		/// <param name="rotation">回転.</param>
		public abstract void setRotation( float rotation );

		/// <summary>
		/// 回転を取得.
		/// </summary>
		/// <returns>回転.</returns>
		public abstract float getRotation();

		/// <summary>
		/// 色を設定.
		/// </summary>
		/// <param name="color">色.</param>
		public abstract void setColor( Color color );

		/// <summary>
		/// 色を取得.
		/// </summary>
		/// <returns>色.</returns>
		public abstract Color getColor();

		/// <summary>
		/// 表示状態を設定.
		/// </summary>
		/// <param name="visible">表示状態.</param>
		public abstract void setVisible( bool visible );

		/// <summary>
		/// 表示状態を取得.
		/// </summary>
		/// <returns>表示状態.</returns>
		public abstract bool getVisible();

		/// <summary>
		/// 水平方向に反転.
		/// </summary>
		/// <param name="flip">水平方向に反転するかどうか.</param>
		public abstract void setHorizontalFlip( bool flip );

		/// <summary>
		/// 水平方向に反転するかどうか.
		/// </summary>
		/// <returns>水平方向に反転するかどうか.</returns>
		public abstract bool getHorizontalFlip();

		/// <summary>
		/// 垂直方向に反転.
		/// </summary>
		/// <param name="flip">垂直方向に反転するかどうか.</param>
		public abstract void setVerticalFlip( bool flip );

		/// <summary>
		/// 垂直方向に反転するかどうか.
		/// </summary>
		/// <returns>垂直方向に反転するかどうか.</returns>
		public abstract bool getVerticalFlip();

		/// <summary>
		/// レイアウト管理での表示優先度を設定.
		/// </summary>
		/// <param name="priority">レイアウト管理での表示優先度.</param>
		public abstract void setLayoutDisplayPriority( ushort priority );

		/// <summary>
		/// レイアウト管理での表示優先度を取得.
		/// </summary>
		/// <returns>レイアウト管理での表示優先度.</returns>
		public abstract ushort getLayoutDisplayPriority();

		//============================================================
		// ↑ 抽象メソッドの定義はここまで.
		//============================================================

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		protected RenderBufferBase()
		{
		}

		/// <summary>
		/// 使用するレンダーテクスチャを設定.
		/// <param name="renderTexture">使用するレンダーテクスチャ.</param>
		/// </summary>
		public virtual void setRenderTexture( RenderTextureBase renderTexture )
		{
			// Only the reference is stored here. The texture is not released by this class; its
			// release() never touches it. Subclasses override this to bind the texture.
			m_RenderTexture = renderTexture;
		}

		/// <summary>
		/// 使用しているレンダーテクスチャを取得.
		/// <returns>使用しているレンダーテクスチャ.</returns>
		/// </summary>
		public virtual RenderTextureBase getRenderTexture()
		{
			return m_RenderTexture;
		}

		/// <summary>
		/// 使用しているレンダーテクスチャのサイズを取得.
		/// <returns>使用しているレンダーテクスチャのサイズ.</returns>
		/// </summary>
		public virtual Vector2Int getRenderTextureSize()
		{
			// With no texture the size falls back to 1x1, never zero, so size-based callers get a
			// non-empty size.
			return m_RenderTexture != null ? m_RenderTexture.getTextureSize() : Vector2Int.one;
		}

		/// <summary>
		/// 使用しているレンダーテクスチャのカラーフォーマットを取得.
		/// <returns>使用しているレンダーテクスチャのカラーフォーマット.</returns>
		/// </summary>
		public RenderTextureFormat getRenderTextureColorFormat()
		{
			// The ARGB32 fallback is the same value RenderTextureBase.getColorFormat returns when
			// it has no object.
			return m_RenderTexture != null ? m_RenderTexture.getColorFormat() : RenderTextureFormat.ARGB32;
		}

		/// <summary>
		/// 使用しているレンダーテクスチャのデプスフォーマットを取得.
		/// <returns>使用しているレンダーテクスチャのデプスフォーマット.</returns>
		/// </summary>
		public RenderTextureBase.DepthFormat getRenderTextureDepthFormat()
		{
			// With no texture the depth format is reported as None.
			return m_RenderTexture != null ? m_RenderTexture.getDepthFormat() : RenderTextureBase.DepthFormat.None;
		}

		/// <summary>
		/// 使用しているレンダーテクスチャのオブジェクトを取得.
		/// <returns>使用しているレンダーテクスチャのオブジェクト.</returns>
		/// </summary>
		public virtual RenderTexture getRenderTextureObject()
		{
			// This is null until a texture with a created object is set.
			return m_RenderTexture != null ? m_RenderTexture.getRenderTextureObject() : null;
		}
		
		/// <summary>
		/// レンダーテクスチャのサイズを自動調整するかどうかを設定.
		/// <param name="autoFit">trueの場合、使用しているレンダーテクスチャのサイズに自身のサイズを自動調整する.</param>
		/// </summary>
		public virtual void setRenderTextureSizeAutoFit( bool autoFit )
		{
			// Only the flag is stored and nothing is resized here. In SimpleRenderBuffer it is
			// read when a texture is applied, so set it before setRenderTexture for it to take
			// effect.
			m_RenderTextureSizeAutoFit = autoFit;
		}

		/// <summary>
		/// レンダーテクスチャのサイズを自動調整するかどうかを取得.
		/// <returns>trueの場合、使用しているレンダーテクスチャのサイズに自身のサイズを自動調整する.</returns>
		/// </summary>
		public virtual bool getRenderTextureSizeAutoFit()
		{
			return m_RenderTextureSizeAutoFit;
		}

		/// <summary>
		/// レンダーバッファ管理を取得.
		/// </summary>
		/// <returns>レンダーバッファ管理.</returns>
		public RenderBufferManager getRenderBufferManager()
		{
			// This is null when the owning manager is not a RenderBufferManager.
			return getInstanceManager() as RenderBufferManager;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void initialize()
		{
			base.initialize();
		}

		/// <summary>
		/// 解放.
		/// </summary>
		public override void release()
		{
			base.release();
		}
	}
}
