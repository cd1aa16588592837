/*
 * Draws a mesh through a MeshRenderer that initialize adds to the game object, with an array of
 * materials that are all built from the shader named by SHADER_NAME. The per-material texture,
 * offset, scale and color accessors check the index and skip null slots. Their getters return
 * fixed defaults instead of failing. The "All" setters loop over those per-index setters, so the
 * same checks apply. Transform accessors pass straight to the base class. Visibility and layout
 * priority act on the renderer, so initialize must run before setMaterialCount, setVisible or
 * setLayoutDisplayPriority. release destroys every material before handing over to the base class.
 */
using System;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// シンプルモデルクラス.
	/// </summary>
	public class SimpleModel : ModelBase
	{
		//============================================================
		// ↓ publicな定数の定義はここから.
		//============================================================

		/// <summary>
		/// マテリアルの初期要素数.
		/// </summary>
		public static readonly int MATERIAL_INITIAL_COUNT = 1;

		/// <summary>
		/// モデルで使用するシェーダー名.
		/// </summary>
		public static readonly string SHADER_NAME = "Common/SimpleModel";

		/// <summary>
		/// モデルで使用するシェーダーのMainColorシェーダープロパティに割り当てられたID.
		/// </summary>
		public static readonly int SHADER_MAIN_COLOR_PROPERTY_NAME_ID = Shader.PropertyToID( "_MainColor" );

		//============================================================
		// ↑ publicな定数の定義はここまで.
		//============================================================

		//============================================================
		// ↓ privateな変数の定義はここから.
		//============================================================

		/// <summary>
		/// アタッチしているMeshRendererのコンポーネント.
		/// </summary>
		private MeshRenderer m_MeshRenderer = null;

		/// <summary>
		/// マテリアルの配列.
		/// </summary>
		private Material[] m_MaterialArray = new Material[ MATERIAL_INITIAL_COUNT ];

		/// <summary>
		/// レイアウト管理の表示優先度.
		/// </summary>
		private ushort m_LayoutDisplayPriority = 1;

		//============================================================
		// ↑ privateな変数の定義はここまで.
		//============================================================

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SimpleModel()
		{
		}

		/// <summary>
		/// マテリアルの要素数を再設定.
		/// </summary>
		/// <param name="materialCount">再設定するマテリアルの要素数.</param>
		public void setMaterialCount( int materialCount )
		{
			// A negative count or the current count returns at once, so the renderer's material
			// list is left untouched.
			if ( materialCount < 0 ||
			     materialCount == m_MaterialArray.Length )
			{
				return;
			}
			
			// Growing keeps the existing materials in their slots and creates new ones only for
			// the added slots. For example, going from 1 to 3 copies slot 0 and builds fresh
			// materials for slots 1 and 2.
			if ( materialCount > m_MaterialArray.Length )
			{
				// 要素数の増加.
				Material[] oldMaterialArray = m_MaterialArray;

				m_MaterialArray = new Material[ materialCount ];
				for ( int i = 0; i < oldMaterialArray.Length; ++i )
				{
					m_MaterialArray[ i ] = oldMaterialArray[ i ];
				}
				for ( int i = oldMaterialArray.Length; i < materialCount; ++i )
				{
					// Each added slot gets its own new Material, so changing one slot's color or
					// texture does not affect another slot.
					m_MaterialArray[ i ] = new Material( Shader.Find( SHADER_NAME ) );
				}
			}
			else if ( materialCount < m_MaterialArray.Length )
			{
				// 要素数の減少.
				Material[] oldMaterialArray = m_MaterialArray;

				// Shrinking keeps the leading materials and destroys the dropped ones. For
				// example, going from 3 to 1 keeps slot 0 and destroys the materials in slots 1
				// and 2.
				m_MaterialArray = new Material[ materialCount ];
				for ( int i = 0; i < materialCount; ++i )
				{
					m_MaterialArray[ i ] = oldMaterialArray[ i ];
				}
				for ( int i = materialCount; i < oldMaterialArray.Length; ++i )
				{
					// Dropped slots can already be null, for instance after release, so only live
					// materials are destroyed.
					if ( oldMaterialArray[ i ] != null )
					{
						UnityEngine.Object.Destroy( oldMaterialArray[ i ] );
						oldMaterialArray[ i ] = null;
					}
				}
			}
			
			// The array object was replaced in both branches, so it is reassigned here so the
			// renderer's material slots match the new count.
			m_MeshRenderer.materials = m_MaterialArray;
		}

		/// <summary>
		/// マテリアルの要素数を取得.
		/// </summary>
		/// <returns>マテリアルの要素数.</returns>
		public int getMaterialCount()
		{
			// The count includes slots that may be null after release.
			return m_MaterialArray.Length;
		}

		/// <summary>
		/// すべてのマテリアルのメインテクスチャを設定.
		/// </summary>
		/// <param name="texture">メインテクスチャ.</param>
		public void setAllMainTexture( Texture texture )
		{
			// Delegating to setMainTexture means out-of-range or null slots are skipped rather
			// than throwing.
			for ( int materialIndex = 0; materialIndex < m_MaterialArray.Length; ++materialIndex )
			{
				setMainTexture( materialIndex, texture );
			}
		}

		/// <summary>
		/// マテリアルのメインテクスチャを設定.
		/// </summary>
		/// <param name="materialIndex">メインテクスチャを設定するマテリアルのインデックス.</param>
		/// <param name="texture">メインテクスチャ.</param>
		public void setMainTexture( int materialIndex, Texture texture )
		{
			// An index outside 0 to count-1, or a slot emptied by release or by shrinking, is
			// silently ignored.
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				return;
			}

			m_MaterialArray[ materialIndex ].mainTexture = texture;
		}

		/// <summary>
		/// マテリアルのメインテクスチャを取得.
		/// </summary>
		/// <returns>マテリアルのメインテクスチャ.</returns>
		/// <param name="materialIndex">メインテクスチャを取得するマテリアルのインデックス.</param>
		public Texture getMainTexture( int materialIndex )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				// Invalid index or empty slot yields null rather than an exception.
				return null;
			}

			return m_MaterialArray[ materialIndex ].mainTexture;
		}

		/// <summary>
		/// すべてのマテリアルのメインテクスチャのオフセットを設定.
		/// </summary>
		/// <param name="offset">オフセット.</param>
		public void setAllMainTextureOffset( Vector2 offset )
		{
			for ( int materialIndex = 0; materialIndex < m_MaterialArray.Length; ++materialIndex )
			{
				setMainTextureOffset( materialIndex, offset );
			}
		}

		/// <summary>
		/// マテリアルのメインテクスチャのオフセットを設定.
		/// </summary>
		/// <param name="materialIndex">メインテクスチャのオフセットを設定するマテリアルのインデックス.</param>
		/// <param name="offset">オフセット.</param>
		public void setMainTextureOffset( int materialIndex, Vector2 offset )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				return;
			}

			m_MaterialArray[ materialIndex ].mainTextureOffset = offset;
		}

		/// <summary>
		/// マテリアルのメインテクスチャのオフセットを取得.
		/// </summary>
		/// <returns>マテリアルのメインテクスチャのオフセット.</returns>
		/// <param name="materialIndex">メインテクスチャのオフセットを取得するマテリアルのインデックス.</param>
		public Vector2 getMainTextureOffset( int materialIndex )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				// Invalid index or empty slot yields a zero offset, the neutral value for a
				// texture offset.
				return Vector2.zero;
			}

			return m_MaterialArray[ materialIndex ].mainTextureOffset;
		}

		/// <summary>
		/// すべてのマテリアルのメインテクスチャのスケールを設定.
		/// </summary>
		/// <param name="scale">スケール.</param>
		public void setAllMainTextureScale( Vector2 scale )
		{
			for ( int materialIndex = 0; materialIndex < m_MaterialArray.Length; ++materialIndex )
			{
				setMainTextureScale( materialIndex, scale );
			}
		}

		/// <summary>
		/// マテリアルのメインテクスチャのスケールを設定.
		/// </summary>
		/// <param name="materialIndex">メインテクスチャのスケールを設定するマテリアルのインデックス.</param>
		/// <param name="scale">スケール.</param>
		public void setMainTextureScale( int materialIndex, Vector2 scale )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				return;
			}

			m_MaterialArray[ materialIndex ].mainTextureScale = scale;
		}

		/// <summary>
		/// マテリアルのメインテクスチャのスケールを取得.
		/// </summary>
		/// <returns>マテリアルのメインテクスチャのスケール.</returns>
		/// <param name="materialIndex">メインテクスチャのスケールを取得するマテリアルのインデックス.</param>
		public Vector2 getMainTextureScale( int materialIndex )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
			     m_MaterialArray[ materialIndex ] == null )
			{
				// Invalid index or empty slot yields a scale of (1, 1), the neutral value for a
				// texture scale.
				return Vector2.one;
			}

			return m_MaterialArray[ materialIndex ].mainTextureScale;
		}

		/// <summary>
		/// すべてのマテリアルのメインカラーを設定.
		/// </summary>
		/// <param name="color">メインカラー.</param>
		public void setAllMainColor( Color color )
		{
			for ( int materialIndex = 0; materialIndex < m_MaterialArray.Length; ++materialIndex )
			{
				setMainColor( materialIndex, color );
			}
		}

		/// <summary>
		/// マテリアルのメインカラーを設定.
		/// </summary>
		/// <param name="materialIndex">メインカラーを設定するマテリアルのインデックス.</param>
		/// <param name="color">メインカラー.</param>
		public void setMainColor( int materialIndex, Color color )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				return;
			}

			// The color is written to the shader's _MainColor property through the ID cached once
			// in SHADER_MAIN_COLOR_PROPERTY_NAME_ID.
			m_MaterialArray[ materialIndex ].SetColor( SHADER_MAIN_COLOR_PROPERTY_NAME_ID, color );
		}

		/// <summary>
		/// マテリアルのメインカラーを取得.
		/// </summary>
		/// <returns>マテリアルのメインカラー.</returns>
		/// <param name="materialIndex">メインカラーを取得するマテリアルのインデックス.</param>
		public Color getMainColor( int materialIndex )
		{
			if ( materialIndex < 0 ||
			     materialIndex >= m_MaterialArray.Length ||
				 m_MaterialArray[ materialIndex ] == null )
			{
				// Invalid index or empty slot yields white, which leaves a texture's colors
				// unchanged when it is multiplied by it.
				return Color.white;
			}

			return m_MaterialArray[ materialIndex ].GetColor( SHADER_MAIN_COLOR_PROPERTY_NAME_ID );
		}

		/// <summary>
		/// 元になるメッシュオブジェクトを設定.
		/// </summary>
		/// <param name="mesh">元になるメッシュオブジェクト.</param>
		public override sealed void setMesh( MeshBase mesh )
		{
			// These sealed overrides only forward to ModelBase, so subclasses cannot change the
			// transform or mesh behavior.
			base.setMesh( mesh );
		}

		/// <summary>
		/// 元になるメッシュオブジェクトを取得.
		/// </summary>
		/// <returns>元になるメッシュオブジェクト.</returns>
		public override sealed MeshBase getMesh()
		{
			return base.getMesh();
		}

		/// <summary>
		/// 位置を設定.
		/// </summary>
		/// <param name="position">位置.</param>
		public override sealed void setPosition( Vector3 position )
		{
			base.setPosition( position );
		}

		/// <summary>
		/// 位置を取得.
		/// </summary>
		/// <returns>位置.</returns>
		public override sealed Vector3 getPosition()
		{
			return base.getPosition();
		}

		/// <summary>
		/// スケールを設定.
		/// </summary>
		/// <param name="scale">スケール.</param>
		public override sealed void setScale( Vector3 scale )
		{
			base.setScale( scale );
		}

		/// <summary>
		/// スケールを取得.
		/// </summary>
		/// <returns>スケール.</returns>
		public override sealed Vector3 getScale()
		{
			return base.getScale();
		}

		/// <summary>
		/// 回転を設定.
		/// </summary>
		/// <param name="rotation">回転.</param>
		public override sealed void setRotation( Vector3 rotation )
		{
			base.setRotation( rotation );
		}

		/// <summary>
		/// 回転を取得.
		/// </summary>
		/// <returns>回転.</returns>
		public override sealed Vector3 getRotation()
		{
			return base.getRotation();
		}

		/// <summary>
		/// Z方向を設定.
		/// </summary>
		/// <param name="directionZ">Z方向.</param>
		public override sealed void setDirectionZ( Vector3 directionZ )
		{
			base.setDirectionZ( directionZ );
		}

		/// <summary>
		/// Z方向を取得.
		/// </summary>
		/// <returns>Z方向.</returns>
		public override sealed Vector3 getDirectionZ()
		{
			return base.getDirectionZ();
		}

		/// <summary>
		/// Quaternionを設定.
		/// </summary>
		/// <param name="quaternion">Quaternion.</param>
		public override sealed void setQuaternion( Quaternion quaternion )
		{
			base.setQuaternion( quaternion );
		}

		/// <summary>
		/// Quaternionを取得.
		/// </summary>
		/// <returns>Quaternion.</returns>
		public override sealed Quaternion getQuaternion()
		{
			return base.getQuaternion();
		}

		/// <summary>
		/// 表示状態を設定.
		/// </summary>
		/// <param name="visible">表示状態.</param>
		public override void setVisible( bool visible )
		{
			// Hiding only disables the renderer; the game object and its transform stay active.
			m_MeshRenderer.enabled = visible;
		}

		/// <summary>
		/// 表示状態を取得.
		/// </summary>
		/// <returns>表示状態.</returns>
		public override bool getVisible()
		{
			return m_MeshRenderer.enabled;
		}

		/// <summary>
		/// レイアウト管理での表示優先度を設定.
		/// </summary>
		/// <param name="priority">レイアウト管理での表示優先度.</param>
		public override void setLayoutDisplayPriority( ushort priority )
		{
			// 有効な範囲に収めて設定する.
			m_LayoutDisplayPriority = Math.Min( Math.Max( priority, LayoutManager.LAYOUT_DISPLAY_PRIORITY_MIN ), LayoutManager.LAYOUT_DISPLAY_PRIORITY_MAX );
			
			// The sorting order is derived from the priority, so it has to be recomputed whenever
			// the priority changes.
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
		/// アタッチしているMeshRendererのコンポーネントを取得.
		/// </summary>
		/// <returns>アタッチしているMeshRendererのコンポーネント.</returns>
		public MeshRenderer getMeshRenderer()
		{
			return m_MeshRenderer;
		}

		/// <summary>
		/// マテリアルの配列を取得.
		/// </summary>
		/// <returns>マテリアルの配列.</returns>
		public Material[] getMaterialArray()
		{
			// Returns the live array, not a copy, so edits affect the model. After
			// setMaterialCount replaces the array, a reference held from before no longer reflects
			// the model.
			return m_MaterialArray;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void initialize()
		{
			base.initialize();

			// The renderer is created here, and every later method that touches m_MeshRenderer
			// depends on it.
			m_MeshRenderer = gameObject.AddComponent<MeshRenderer>();

			// The field starts with MATERIAL_INITIAL_COUNT empty slots, one by default, which are
			// filled before being handed to the renderer.
			for ( int i = 0; i < m_MaterialArray.Length; ++i )
			{
				m_MaterialArray[ i ] = new Material( Shader.Find( SHADER_NAME ) );
			}
			m_MeshRenderer.materials = m_MaterialArray;

			// Applies the sorting order using the current priority, which is 1 unless set earlier.
			applySortingOrder();
		}

		/// <summary>
		/// 解放.
		/// </summary>
		public override void release()
		{
			// Every material was created by this class, so each one is destroyed here. Nulling the
			// slots makes later getters return their defaults and makes later setters skip them.
			for ( int i = 0; i < m_MaterialArray.Length; ++i )
			{
				if ( m_MaterialArray[ i ] != null )
				{
					UnityEngine.Object.Destroy( m_MaterialArray[ i ] );
					m_MaterialArray[ i ] = null;
				}
			}

			// Base release runs last, after the materials are gone.
			base.release();
		}

		/// <summary>
		/// 自身が所属するレイアウト管理の描画順序を反映.
		/// </summary>
		private void applySortingOrder()
		{
			// LayoutManager computes the order from this game object and the clamped priority. The
			// renderer's sortingOrder then decides its draw order relative to other renderers.
			m_MeshRenderer.sortingOrder = LayoutManager.calculateLayoutGameObjectSortingOrder( gameObject, m_LayoutDisplayPriority );
		}
	}
}
