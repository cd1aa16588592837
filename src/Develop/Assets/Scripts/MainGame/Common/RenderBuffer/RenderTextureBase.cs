using System;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// レンダーテクスチャ抽象クラス.
	/// </summary>
	public abstract class RenderTextureBase : SimpleInstance
	{
		/// <summary>
		/// レンダーテクスチャの深度フォーマット.
		/// </summary>
		public enum DepthFormat
		{
			/// <summary>
			/// 無し.
			/// </summary>
			None = 0,

			/// <summary>
			/// 16ビットの深度.（"Z16 - 16 bit depth"）.
			/// </summary>
			Z16 = 16,

			/// <summary>
			/// 24ビットの深度.（"Z24 - 24 bit depth"）.
			/// </summary>
			Z24 = 24,

			/// <summary>
			/// 24ビットの深度、8ビットのステンシル非符号付き整数.（"Z24S8 - 24 bit depth, 8 bits stencil"）.
			/// </summary>
			Z24Stencil8 = 32,
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		protected RenderTextureBase()
		{
		}

		/// <summary>
		/// 使用しているレンダーテクスチャのオブジェクトを取得.
		/// <returns>使用しているレンダーテクスチャのオブジェクト.</returns>
		/// </summary>
		public abstract RenderTexture getRenderTextureObject();

		/// <summary>
		/// レンダーテクスチャのサイズを取得.
		/// <returns>レンダーテクスチャのサイズ.</returns>
		/// </summary>
		public Vector2Int getTextureSize()
		{
			RenderTexture renderTextureObject = getRenderTextureObject();
			// Without a RenderTexture object the size is 1x1, matching the RenderBufferBase
			// fallback.
			return renderTextureObject != null ? new Vector2Int( renderTextureObject.width, renderTextureObject.height ) : Vector2Int.one;
		}

		/// <summary>
		/// カラーフォーマットを取得.
		/// <returns>カラーフォーマット.</returns>
		/// </summary>
		public RenderTextureFormat getColorFormat()
		{
			RenderTexture renderTextureObject = getRenderTextureObject();
			// ARGB32 is the fallback color format when no object exists.
			return renderTextureObject != null ? renderTextureObject.format : RenderTextureFormat.ARGB32;
		}

		/// <summary>
		/// デプスフォーマットを取得.
		/// <returns>デプスフォーマット.</returns>
		/// </summary>
		public DepthFormat getDepthFormat()
		{
			RenderTexture renderTextureObject = getRenderTextureObject();
			if ( renderTextureObject == null )
			{
				// A missing object reports None, not an exception.
				return DepthFormat.None;
			}

			try
			{
				// DepthFormat values equal the depth bit count, so the depth maps directly: 24
				// gives Z24 and 32 gives Z24Stencil8.
				return (DepthFormat)Enum.ToObject( typeof( DepthFormat ), renderTextureObject.depth );
			}
			catch ( Exception exception )
			{
				// A failed conversion is logged and falls through to None.
				Debug.LogException( exception );
			}

			return DepthFormat.None;
		}

		/// <summary>
		/// レンダーテクスチャ管理を取得.
		/// </summary>
		/// <returns>レンダーテクスチャ管理.</returns>
		public RenderTextureManager getRenderTextureManager()
		{
			return getInstanceManager() as RenderTextureManager;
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
