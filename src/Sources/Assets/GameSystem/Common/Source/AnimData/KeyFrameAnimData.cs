/*
 * Holds one keyframe animation definition and lets callers look up the sequence for each element.
 * The definition is either passed in directly or parsed with JsonUtility from a TextAsset under
 * Resources. An Animation holds Sequences, and each one drives one ElementType through an array of
 * KeyFrames with optional loop points; Sequence steps keyframe indices forward and back, wrapping
 * to those loop points at the ends. Both setup methods and release go through releaseAnimation, so
 * an instance never holds more than one loaded asset. getElementDefaultValue gives 1 for scales
 * and colour channels and 0 for every other element.
 */
using System;
using UnityEngine;

namespace Common
{
	/// <summary>キーフレームアニメーションデータ</summary>
	public class KeyFrameAnimData : AnimDataBase
	{
		// ========================================================================================

		/// <summary>無効なループ値</summary>
		public static readonly int LOOP_INVALID = -1;

		/// <summary>一番先頭のインデックス</summary>
		public static readonly int LOOP_TOP = 0;

		/// <summary>一番最後のインデックス</summary>
		public static readonly int LOOP_END = int.MaxValue;

		/// <summary>内部処理用：要素ごとの初期値</summary>
		private static readonly float[] ELEMENT_DEFAULT_VALUE_ARRAY = new float[(byte)ElementType.CountMax]
		{
			0.0f,	// SpritePatternIndex
			0.0f,	// PositionX
			0.0f,	// PositionY
			1.0f,	// ScaleX
			1.0f,	// ScaleY
			0.0f,	// Rotation
			1.0f,	// ColorR
			1.0f,	// ColorG
			1.0f,	// ColorB
			1.0f,	// ColorA
			0.0f,	// HorizontalFlip
			0.0f,	// VerticalFlip
			0.0f,	// Option1
			0.0f,	// Option2
			0.0f,	// Option3
			0.0f,	// Option4
		};

		// ---- Public(JSON serialize target) ---------

		/// <summary>アニメーション</summary>
		[Serializable]
		public class Animation
		{
			/// <summary>シーケンス配列</summary>
			public Sequence[] sequenceArray;

			/// <summary>コンストラクタ</summary>
			public Animation()
			{
				sequenceArray = null;
			}

			/// <summary>コンストラクタ</summary>
			public Animation(Sequence[] sequenceArray)
			{
				this.sequenceArray = sequenceArray;
			}
		}

		/// <summary>シーケンス</summary>
		[Serializable]
		public class Sequence
		{
			/// <summary>要素種別</summary>
			public ElementType elementType;

			/// <summary>キーフレーム配列</summary>
			public KeyFrame[] keyFrameArray;

			/// <summary>ループオフセット</summary>
			public int loopTopKeyFrameIndex;

			/// <summary>ループオフセット</summary>
			public int loopEndKeyFrameIndex;

			/// <summary>コンストラクタ</summary>
			public Sequence()
			{
				// With both loop points disabled, stepping stops at either end of the keyframe
				// array.
				elementType = ElementType.Invalid;
				keyFrameArray = null;
				loopTopKeyFrameIndex = LOOP_INVALID;
				loopEndKeyFrameIndex = LOOP_INVALID;
			}

			/// <summary>コンストラクタ</summary>
			public Sequence(ElementType elementType, KeyFrame[] keyFrameArray)
			{
				this.elementType = elementType;
				this.keyFrameArray = keyFrameArray;
				this.loopTopKeyFrameIndex = LOOP_INVALID;
				this.loopEndKeyFrameIndex = LOOP_INVALID;
			}

			/// <summary>コンストラクタ</summary>
			public Sequence(ElementType elementType, KeyFrame[] keyFrameArray, int loopTopKeyFrameIndex)
			{
				this.elementType = elementType;
				this.keyFrameArray = keyFrameArray;
				this.loopTopKeyFrameIndex = loopTopKeyFrameIndex;
				this.loopEndKeyFrameIndex = LOOP_INVALID;
			}

			/// <summary>コンストラクタ</summary>
			public Sequence(ElementType elementType, KeyFrame[] keyFrameArray, int loopTopKeyFrameIndex, int loopEndKeyFrameIndex)
			{
				this.elementType = elementType;
				this.keyFrameArray = keyFrameArray;
				this.loopTopKeyFrameIndex = loopTopKeyFrameIndex;
				this.loopEndKeyFrameIndex = loopEndKeyFrameIndex;
			}

			/// <summary>キーフレームを取得する</summary>
			public KeyFrame getKeyFrame(int keyFrameIndex)
			{
				KeyFrame keyFrame = null;
				// Out-of-range indices, including -1, and a null array return null instead of
				// throwing.
				if( keyFrameArray != null && 0 <= keyFrameIndex && keyFrameIndex < keyFrameArray.Length )
				{
					keyFrame = keyFrameArray[keyFrameIndex];
				}
				return keyFrame;
			}

			/// <summary>キーフレームインデックスを次へ進める</summary>
			public int getNextKeyFrameIndex(int keyFrameIndex)
			{
				int result = keyFrameIndex;
				if( keyFrameArray != null )
				{
					// Worked example with four keyframes and loopTop 1: 0→1→2→3→1→2. With
					// LOOP_INVALID, index 3 stays at 3. With an empty array and a loop point set,
					// the result is -1, which getKeyFrame turns into null.
					if( keyFrameIndex >= (keyFrameArray.Length - 1) )
					{
						if( loopTopKeyFrameIndex >= 0 )
						{
							// Clamping keeps an oversized loop point in range: LOOP_END on four
							// keyframes gives 3, which holds on the last keyframe. Indices already
							// past the end also come through this branch.
							result = System.Math.Min(loopTopKeyFrameIndex, keyFrameArray.Length - 1);
						}
					}
					else
					{
						result ++;
					}
				}
				return result;
			}

			/// <summary>キーフレームインデックスを前へ戻す</summary>
			public int getPrevKeyFrameIndex(int keyFrameIndex)
			{
				int result = keyFrameIndex;
				if( keyFrameArray != null )
				{
					// Mirror of getNextKeyFrameIndex: with four keyframes and loopEnd set to
					// LOOP_END, index 0 steps back to 3. Negative indices also take this branch.
					if( keyFrameIndex <= 0 )
					{
						if( loopEndKeyFrameIndex >= 0 )
						{
							result = System.Math.Min(loopEndKeyFrameIndex, keyFrameArray.Length - 1);
						}
					}
					else
					{
						result --;
					}
				}
				return result;
			}
		}

		/// <summary>キーフレーム</summary>
		[Serializable]
		public class KeyFrame
		{
			/// <summary>値</summary>
			public float value;

			/// <summary>時間</summary>
			public int time;

			/// <summary>補間方法</summary>
			public Interpolation interpolation;

			/// <summary>コンストラクタ</summary>
			public KeyFrame()
			{
				value = 0.0f;
				// Time starts at 1, and the parameterised constructor clamps it to at least 1, so
				// 0 or -3 become 1.
				time = 1;
				interpolation = Interpolation.None;
			}

			/// <summary>コンストラクタ</summary>
			public KeyFrame(float value, int time, Interpolation interpolation)
			{
				this.value = value;
				this.time = System.Math.Max(time, 1);
				this.interpolation = interpolation;
			}
		}

		/// <summary>要素種別</summary>
		public enum ElementType : byte
		{
			SpritePatternIndex		= 0,		// スプライトのパターンインデックス
			PositionX,							// X座標
			PositionY,							// Y座標
			ScaleX,								// Xスケール
			ScaleY,								// Yスケール
			Rotation,							// 回転角
			ColorR,								// 色(R)
			ColorG,								// 色(G)
			ColorB,								// 色(B)
			ColorA,								// 色(A)
			HorizontalFlip,						// 左右反転
			VerticalFlip,						// 上下反転
			Option1,							// 追加オプション1
			Option2,							// 追加オプション2
			Option3,							// 追加オプション3
			Option4,							// 追加オプション4
			/// <summary>
			/// CountMax sets the size of the default-value table and is the bound checked in
			/// getElementDefaultValue; new elements must be placed before it.
			/// </summary>
			CountMax,							// 総数
			/// <summary>
			/// Invalid lies outside the table, so getElementDefaultValue returns 0 for it. It is
			/// also the element type of a Sequence built with no arguments.
			/// </summary>
			Invalid					= 0xff,		// 無効
		}

		/// <summary>補間方法</summary>
		public enum Interpolation : byte
		{
			None					= 0,		// 補間しない
			Linear,								// 線形補間
			Acceleration,						// 加速補間
			Deceleration,						// 減速補間
		}

		// ---- Private ------------------------------

		/// <summary>アニメーション定義</summary>
		private Animation m_Animation = null;

		/// <summary>アニメーション定義のリソースパス</summary>
		private string m_ResourcePath = null;

		/// <summary>テキストアセット保護用</summary>
		private TextAsset m_TextAsset = null;

		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		public KeyFrameAnimData()
		{
		}

		/// <summary>アニメーションをセットアップする</summary>
		public void setupAnimation(Animation animation)
		{
			// Unloads any asset from an earlier JSON load and clears the resource path, so a later
			// load of that same path reads it again.
			releaseAnimation();

			// Only the reference is stored, so later changes the caller makes to this object show
			// through findSequence.
			m_Animation = animation;
		}

		/// <summary>アニメーションをセットアップする</summary>
		public void setupAnimationFromJsonResource(string resourcePath)
		{
			// Asking for the path that is already loaded returns at once and keeps the current
			// data.
			if( this.m_ResourcePath != null && resourcePath != null && this.m_ResourcePath.Equals(resourcePath) ) return;

			releaseAnimation();

			// A null path leaves everything released.
			if( resourcePath == null ) return;

			m_TextAsset = Resources.Load<TextAsset>(resourcePath);
			// The path is recorded even when the asset is missing or its JSON fails to parse, so a
			// later call with the same path returns early without trying again.
			m_ResourcePath = resourcePath;
			if( m_TextAsset == null ) return;
			
			try
			{
				// JsonUtility fills Animation's public fields. A parse error is logged and leaves
				// m_Animation null, while the TextAsset stays loaded until release.
				m_Animation = JsonUtility.FromJson<Animation>(m_TextAsset.text);
			}
			catch( Exception exception )
			{
				Debug.LogException(exception);
			}
		}

		/// <summary>アニメーションを解放する</summary>
		public void releaseAnimation()
		{
			if( m_TextAsset != null )
			{
				Resources.UnloadAsset(m_TextAsset);
				m_TextAsset = null;
			}
			m_ResourcePath = null;
			m_Animation = null;
		}

		/// <summary>アニメーションのリソースパスを取得する</summary>
		public string getResourcePath()
		{
			return this.m_ResourcePath;
		}

		/// <summary>アニメーションのシーケンスを検索する</summary>
		public Sequence findSequence(ElementType elementType)
		{
			Sequence foundSequence = null;
			// Returns the first sequence whose element type matches, so any later duplicates are
			// ignored. Returns null when nothing is set up or nothing matches.
			if( m_Animation != null && m_Animation.sequenceArray != null )
			{
				foreach( Sequence sequence in m_Animation.sequenceArray )
				{
					if( elementType == sequence.elementType )
					{
						foundSequence = sequence;
						break;
					}
				}
			}
			return foundSequence;
		}

		/// <summary>設定済みのアニメーションを取得する</summary>
		public Animation getAnimation()
		{
			return m_Animation;
		}

		/// <summary>要素の初期値を取得する</summary>
		public static float getElementDefaultValue(ElementType elementType)
		{
			float value = 0.0f;
			// Values at or above CountMax, including Invalid, return 0.
			if( (byte)elementType < (byte)ElementType.CountMax )
			{
				value = ELEMENT_DEFAULT_VALUE_ARRAY[(byte)elementType];
			}
			return value;
		}

		/// <summary>初期化</summary>
		public override void initialize()
		{
			base.initialize();

			m_Animation = null;
		}

		/// <summary>解放</summary>
		public override void release()
		{
			// The asset is unloaded before the base release runs.
			releaseAnimation();

			base.release();
		}
	}
}
