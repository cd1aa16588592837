using UnityEngine;

namespace Common
{
	/// <summary>
	/// シンプルレンダーテクスチャクラス.
	/// </summary>
	public class SimpleRenderTexture : RenderTextureBase
	{
		/// <summary>
		/// 使用しているレンダーテクスチャのオブジェクト.
		/// </summary>
		private RenderTexture m_RenderTextureObject = null;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SimpleRenderTexture()
		{
		}

		/// <summary>
		/// レンダーテクスチャのセットアップ.
		/// </summary>
		/// <param name="textureSize">レンダーテクスチャのサイズ.</param>
		/// <param name="colorFormat">レンダーテクスチャに割り当てるカラーフォーマット.</param>
		/// <param name="depthFormat">レンダーテクスチャに割り当てるデプスフォーマット.</param>
		public void setupRenderTexture( Vector2Int textureSize, RenderTextureFormat colorFormat, DepthFormat depthFormat )
		{
			// The previous texture is released first, so repeated setup does not leave objects
			// behind. The depth is passed as the enum's bit count, for example Z24 as 24.
			releaseRenderTexture();
			m_RenderTextureObject = new RenderTexture( textureSize.x, textureSize.y, (int)depthFormat, colorFormat );
		}

		/// <summary>
		/// レンダーテクスチャの解放.
		/// </summary>
		public void releaseRenderTexture()
		{
			// Releasing twice, or before setup, does nothing.
			if ( m_RenderTextureObject == null )
			{
				return;
			}

			UnityEngine.Object.Destroy( m_RenderTextureObject );
			// Clearing the field makes getRenderTextureObject report null and the size fall back
			// to 1x1.
			m_RenderTextureObject = null;
		}

		/// <summary>
		/// 使用しているレンダーテクスチャのオブジェクトを取得.
		/// <returns>使用しているレンダーテクスチャのオブジェクト.</returns>
		/// </summary>
		public override sealed RenderTexture getRenderTextureObject()
		{
			return m_RenderTextureObject;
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
			// The texture is destroyed before the base release, because this class created it.
			releaseRenderTexture();
			base.release();
		}
	}
}
