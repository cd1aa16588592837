/*
 * Holds the fixed rules and data of play: enum kinds, lookup tables indexed by those enums, tuning
 * numbers for movement, cooking and scoring, and helpers that turn play results into numbers. Each
 * get...Info method casts its enum to byte and clamps it to CountMax - 1 before indexing, so every
 * table must list one row per enum value, in enum order. calculateOrderOkScore combines base,
 * per-takoyaki and time points using ORDER_EXPECTATION_CONSUMED_FRAME_COUNT_TABLE.
 * decideResultTextEvaluation walks RESULT_TEXT_PATTERN_INFO_TABLE in ascending order.
 * getRandomGenerator keeps one System.Random per id in a static dictionary and never removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace App
{
	//==============================================================
	/* アプリ内部共通. */
	//==============================================================
	public static class IngameCommon
	{
		//==============================================================
		/* ホットプレートの種類に対応する情報を保持したクラス. */
		public class HotPlateKindInfo
		{
			/// <summary>
			/// readonly fixes only the array reference. The elements can still be overwritten, and
			/// the constructor keeps the caller's array without copying it, so every user of a
			/// table row shares the same positions.
			/// </summary>
			public readonly UnityEngine.Vector2[] holePositionArray;

			public HotPlateKindInfo(UnityEngine.Vector2[] holePositionArray)
			{
				this.holePositionArray = holePositionArray;
			}
		}


		//==============================================================
		/* トレイの種類に対応する情報を保持したクラス. */
		public class TrayKindInfo
		{
			/// <summary>
			/// Shares the caller's array in the same way as holePositionArray. The one defined row
			/// has eight entries, matching ORDER_TAKOYAKI_COUNT_MAX and the eight hole positions.
			/// </summary>
			public readonly UnityEngine.Vector2[] placeOffsetArray;

			public TrayKindInfo(UnityEngine.Vector2[] placeOffsetArray)
			{
				this.placeOffsetArray = placeOffsetArray;
			}
		}


		//==============================================================
		/* たこ焼きの見た目のパターンに対応する情報を保持したクラス. */
		public class TakoyakiDisplayInfo
		{
			/// <summary>
			/// Row i of TAKOYAKI_DISPLAY_INFO_TABLE is read for TakoyakiDisplayPattern value i, so
			/// this id is the texture for that pattern.
			/// </summary>
			public readonly Global.TextureId textureId;

			public TakoyakiDisplayInfo(Global.TextureId textureId)
			{
				this.textureId = textureId;
			}
		}


		//==============================================================
		/* ポップエフェクトの種類に対応する情報を保持したクラス. */
		public class PopEffectKindInfo
		{
			public readonly Global.TextureId textureId;

			public readonly UnityEngine.Vector2 drawSize;

			/// <summary>
			/// Each row pairs its texture with its animation: Steam with SteamShow and BlackSmoke
			/// with BlackSmokeShow. Both are read together through getPopEffectKindInfo.
			/// </summary>
			public readonly Global.AnimationId animationId;

			public PopEffectKindInfo(Global.TextureId textureId, UnityEngine.Vector2 drawSize, Global.AnimationId animationId)
			{
				this.textureId = textureId;
				this.drawSize = drawSize;
				this.animationId = animationId;
			}
		}


		//==============================================================
		/* 結果テキストのパターンに対応する情報を保持したクラス. */
		public class ResultTextPatternInfo
		{
			/* 指定パターンの表示に必要なスコア下限値. */
			/* 上限値は、次のパターンの下限値(次のパターンが無い場合はスコアの上限値). */
			public readonly int scoreBorderLowerLimit;

			/// <summary>
			/// The value is stored without checks. The table rows must rise in this value for the
			/// early break in decideResultTextEvaluation to pick the right pattern.
			/// </summary>
			public ResultTextPatternInfo(int scoreBorderLowerLimit)
			{
				this.scoreBorderLowerLimit = scoreBorderLowerLimit;
			}
		}


		//==============================================================
		/* 描画の優先度. */
		public enum DisplayPriority : ushort
		{
			Dummy = 1,				/* 0は使用不可. */

			/* 背景. */
			GameBackground = 100,

			/* スコアボード. */
			ScoreBoard = 120,
			/// <summary>
			/// Members without a value count up from the one before: ScoreNumber is 121,
			/// ObtainedScoreNumber 122, TimeNumber 131, OrderNumber 501, ResultScoreNumber 941 and
			/// ResultText 942. The gaps between group bases leave room to insert members without
			/// renumbering later groups.
			/// </summary>
			ScoreNumber,
			ObtainedScoreNumber,

			/* 時刻. */
			TimeCaption = 130,
			TimeNumber,

			/* トレイ. */
			Tray = 200,

			/* 焼き途中のたこ焼き. */
			PuttingTakoyaki = 300,

			/* エフェクト. */
			PopEffect = 350,

			/* 配置途中のたこ焼き. */
			LiftingTakoyaki = 400,

			/* 注文. */
			OrderBallon = 500,
			OrderNumber,

			/* 結果. */
			ResultWindow = 940,
			ResultScoreNumber,
			ResultText,

			/* メッセージテキスト. */
			MessageText = 950,
		}


		//==============================================================
		/* ホットプレートの種類. */
		public enum HotPlateKind : byte
		{
			EightHoles = 0,		/* 穴8つ. */

			/// <summary>
			/// Equals the number of real kinds (1 here) and is the clamp bound in
			/// getHotPlateKindInfo, so HOT_PLATE_KIND_INFO_TABLE must hold exactly that many rows,
			/// in this order.
			/// </summary>
			CountMax			/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* トレイの種類. */
		public enum TrayKind : byte
		{
			EightPieces = 0,	/* 8つ. */

			/// <summary>
			/// 1 here, matching the single row of TRAY_KIND_INFO_TABLE that getTrayKindInfo clamps
			/// to.
			/// </summary>
			CountMax			/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* たこ焼きの表示パターン. */
		public enum TakoyakiDisplayPattern : byte
		{
			/// <summary>
			/// Enum order is row order in TAKOYAKI_DISPLAY_INFO_TABLE: value 0 reads the
			/// UncookedHalfBallTakoyaki row and CookingDone (5) reads the CookingDoneTakoyaki row.
			/// </summary>
			UncookedHalfBall = 0,	/* 焼いていない半球. */
			HalfFriedBall,			/* 焼けかかりの半球. */
			FriedBall,				/* 焼けた半球. */
			CharredHalfBall,		/* 焦げかかりの半球. */
			CharredBall,			/* 焦げた半球. */
			CookingDone,			/* 完成した球. */

			/// <summary>
			/// 6 here; any value at or beyond it is clamped to CookingDone by
			/// getTakoyakiDisplayInfo.
			/// </summary>
			CountMax				/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* たこ焼きの丸みレベル. */
		public enum TakoyakiRoundLevel : byte
		{
			/// <summary>
			/// Values are 0 and 1, with CountMax 2; no table in this class is indexed by this enum.
			/// </summary>
			HalfBall = 0,	/* 半球. */
			Ball,			/* 球. */

			CountMax		/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* たこ焼きの焼け具合レベル. */
		public enum TakoyakiFriedLevel : byte
		{
			/// <summary>
			/// Levels run 0 to 3 with CountMax 4, and, like the round level, no table here is
			/// indexed by them.
			/// </summary>
			Uncooked = 0,	/* 焼けていない. */
			HalfFried,		/* 焼けかかり. */
			Fried,			/* 焼けた. */
			Charred,		/* 焦げかかり. */

			CountMax		/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* ポップエフェクトの種類. */
		public enum PopEffectKind : byte
		{
			Steam = 0,		/* 蒸気. */
			BlackSmoke,		/* 黒い煙. */

			/// <summary>
			/// 2 here, matching the two rows of POP_EFFECT_KIND_INFO_TABLE.
			/// </summary>
			CountMax		/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* メッセージテキストの表示パターン. */
		public enum MessageTextPattern : byte
		{
			/// <summary>
			/// This enum has no CountMax and no table in this class; its values are 0 to 2.
			/// </summary>
			Ready = 0,	/* 準備. */
			Start,		/* 開始. */
			End,		/* 終了. */
		}


		//==============================================================
		/* 結果テキストの表示パターン. */
		public enum ResultTextPattern : byte
		{
			/// <summary>
			/// Each value indexes the same row of RESULT_TEXT_PATTERN_INFO_TABLE, whose lower
			/// limits are 0, 20000, 35000, 50000, 65000 and 80000.
			/// </summary>
			Evaluation1 = 0,	/* 評価１. */
			Evaluation2,		/* 評価２. */
			Evaluation3,		/* 評価３. */
			Evaluation4,		/* 評価４. */
			Evaluation5,		/* 評価５. */
			Evaluation6,		/* 評価６. */

			/// <summary>
			/// 6 here. decideResultTextEvaluation loops up to but not including it, and
			/// getResultTextPatternInfo clamps to one below it.
			/// </summary>
			CountMax			/* 本定義で定義している種類の数.（列挙の意味では無く、ただ種類を数えるための値）. */
		}


		//==============================================================
		/* 乱数生成クラスのID. */
		public enum RandomGeneratorId : byte
		{
			/// <summary>
			/// Each value keys its own cached System.Random in getRandomGenerator, so draws under
			/// OrderDecision do not advance the Any sequence.
			/// </summary>
			Any = 0,			/* 任意. */
			OrderDecision,		/* 注文決定. */
		}


		//==============================================================
		/* ホットプレートの種類の情報を取得します. */
		public static HotPlateKindInfo getHotPlateKindInfo(HotPlateKind hotPlateKind)
		{
			// Clamping with Math.Min makes any out-of-range kind, CountMax included, fall back to
			// the last row instead of throwing. With one kind defined, every input reads row 0.
			return HOT_PLATE_KIND_INFO_TABLE[Math.Min((byte)hotPlateKind, (byte)(HotPlateKind.CountMax - 1))];
		}


		//==============================================================
		/* トレイの種類の情報を取得します. */
		public static TrayKindInfo getTrayKindInfo(TrayKind trayKind)
		{
			// Uses the same clamp; with only EightPieces defined, every tray kind resolves to row
			// 0.
			return TRAY_KIND_INFO_TABLE[Math.Min((byte)trayKind, (byte)(TrayKind.CountMax - 1))];
		}


		//==============================================================
		/* たこ焼きの見た目のパターンの情報を取得します. */
		public static TakoyakiDisplayInfo getTakoyakiDisplayInfo(TakoyakiDisplayPattern takoyakiDisplayPattern)
		{
			// For example, CountMax (6) is clamped to 5 and returns the CookingDoneTakoyaki row.
			return TAKOYAKI_DISPLAY_INFO_TABLE[Math.Min((byte)takoyakiDisplayPattern, (byte)(TakoyakiDisplayPattern.CountMax - 1))];
		}


		//==============================================================
		/* ポップエフェクトの情報を取得します. */
		public static PopEffectKindInfo getPopEffectKindInfo(PopEffectKind popEffectKind)
		{
			// Clamps to PopEffectKind.CountMax - 1, which is 1, so an undefined value reads the
			// BlackSmoke row.
			return POP_EFFECT_KIND_INFO_TABLE[Math.Min((byte)popEffectKind, (byte)(PopEffectKind.CountMax - 1))];
		}


		//==============================================================
		/* 注文した時のスコアを計算します（ --OUT-- スコア. ）. */
		public static int calculateOrderOkScore(int takoyakiCount, int consumedFrameCount)
		{
			/* スコア計算方法. */
			/*	要素｜		計算式											｜最大値｜最小値	*/
			/*	--------------------------------------------------------------------------	*/
			/*	基本点｜		基本点											｜2000	｜2000	*/
			/*	個数点｜	500 * 個数										｜4000	｜500	*/
			/*	時間点｜	{猶予フレーム数 - 消費フレーム数} * 2.0833333	｜2000	｜-2000	*/
			/*	--------------------------------------------------------------------------	*/

			int baseScore = ORDER_OK_BASE_SCORE;																										/* 基本点. */

			// Not limited by the order bounds: 8 takoyaki give 4000, a count above
			// ORDER_TAKOYAKI_COUNT_MAX would keep adding 500 each, and a count of 0 adds nothing.
			int takoyakiScore = ORDER_OK_TAKOYAKI_UNIT_SCORE * takoyakiCount;																		/* 個数点. */

			// Count n reads row n - 1, clamped into 0..7, so a count of 0 or less uses the 1-piece
			// grace and a count above 8 uses the 8-piece grace.
			int expectationTableIndex = Math.Min(Math.Max(takoyakiCount - 1, 0), (ORDER_EXPECTATION_CONSUMED_FRAME_COUNT_TABLE.Length - 1));		/* 注文のたこ焼き数から猶予を探索. */
			// The grace rows rise by 170 frames per takoyaki, from 590 for one to 1780 for eight.
			int expectationFrameCount = ORDER_EXPECTATION_CONSUMED_FRAME_COUNT_TABLE[expectationTableIndex];										/* 猶予フレーム数. */

			// Positive when the order was served within the grace. For example, 3 takoyaki (grace
			// 930) served after 800 frames give 130.
			int differenceFrameCount = (expectationFrameCount - consumedFrameCount);																/* 差分フレーム数. */
			// The int is multiplied as a float and the cast truncates toward zero: 130 * 2.0833333
			// = 270.83 becomes 270, and -130 becomes -270.
			int timeScoreTemporary = (int)(differenceFrameCount * ORDER_CONSUMED_TIME_SCORE_RATE);													/* 一時時間点（上下限の処理前）. */

			// Clamped into -2000..2000, and the bounds are reached at a difference of about 960
			// frames either way. Serving 8 takoyaki at frame 0 (1780 * 2.0833333 ≈ 3708) therefore
			// still scores only 2000.
			int timeScore = Math.Min(Math.Max(timeScoreTemporary, ORDER_CONSUMED_TIME_SCORE_MIN), ORDER_CONSUMED_TIME_SCORE_MAX);					/* 時間点（上下限の処理後）. */


			/* スコアを返す. */
			int score = baseScore + takoyakiScore + timeScore;
			// Worked case: 3 takoyaki after 800 frames give 2000 + 1500 + 270 = 3770. For counts 1
			// to 8 the sum lies between 500 and 8000, and SCORE_MAX is not applied here.
			return score;
		}


		//==============================================================
		/* 結果テキストの評価（パターン）を決定します（ --OUT-- 結果テキストのパターン. ）. */
		public static ResultTextPattern decideResultTextEvaluation(int score)
		{
			// Starts at Evaluation1, whose lower limit is never checked, so a score below every
			// other limit, negative ones included, still yields pattern 0.
			byte decidedValue = (byte)0;

			// Scans from pattern 1 upward, keeping the last pattern whose limit the score reaches.
			// A score of 42000 passes 20000 and 35000, stops at 50000, and returns Evaluation3.
			for (byte pattern = (byte)1; pattern < (byte)ResultTextPattern.CountMax; pattern++) {

				ResultTextPatternInfo patternInfo = getResultTextPatternInfo((ResultTextPattern)pattern);
				// Strict less-than makes each limit inclusive: exactly 20000 already rates
				// Evaluation2, and anything from 80000 up rates Evaluation6.
				if (score < patternInfo.scoreBorderLowerLimit) {
					// The break relies on the limits rising; after a row that is out of order,
					// later patterns would never be checked.
					break;
				}

				decidedValue = pattern;
			}


			return (ResultTextPattern)decidedValue;
		}


		//==============================================================
		/* 結果テキストのパターン情報を取得します. */
		public static ResultTextPatternInfo getResultTextPatternInfo(ResultTextPattern resultTextPattern)
		{
			// Uses the same clamp as the other getters, so CountMax maps to the Evaluation6 row.
			return RESULT_TEXT_PATTERN_INFO_TABLE[Math.Min((byte)resultTextPattern, (byte)(ResultTextPattern.CountMax - 1))];
		}


		//==============================================================
		/* 乱数生成クラスを取得します. */
		/* 既にあれば同じものを返し、無ければ新規の物を返します. */
		public static System.Random getRandomGenerator(RandomGeneratorId randomGeneratorId)
		{
			// Creates the generator on the first request for an id and stores it, so its sequence
			// continues across calls instead of restarting. The parameterless constructor is used,
			// so no seed is passed.
			if (s_RandomGeneratorMap.ContainsKey(randomGeneratorId) == false) {
				/* 既に取得済みで無ければ. */
				s_RandomGeneratorMap[randomGeneratorId] = new System.Random();
			}

			// Entries are never removed, so the same instance is returned for that id from then
			// on.
			return s_RandomGeneratorMap[randomGeneratorId];
		}


		/* ほんばんの定義. */
		public static readonly HotPlateKindInfo[] HOT_PLATE_KIND_INFO_TABLE = new HotPlateKindInfo[] {													/* ホットプレートの種類の情報テーブル. */
			new HotPlateKindInfo(																													/* 穴8つ. */
				new UnityEngine.Vector2[] {																											/* 穴の位置配列. */
					new UnityEngine.Vector2(-342f, 194f),			/* 左上. */
					new UnityEngine.Vector2(-106f, 194f),			/* 右上. */

					new UnityEngine.Vector2(-218f, 36f),			/* 上中. */

					new UnityEngine.Vector2(-342f, -114f),			/* 左中. */
					new UnityEngine.Vector2(-106f, -114f),			/* 右中. */

					new UnityEngine.Vector2(-218f, -260f),			/* 下中. */

					new UnityEngine.Vector2(-342f, -396f),			/* 左下. */
					new UnityEngine.Vector2(-106f, -396f),			/* 右下. */
				}
			),
		};


		/* ほんばんの定義. */
		public static readonly TrayKindInfo[] TRAY_KIND_INFO_TABLE = new TrayKindInfo[] {														/* トレイの種類の情報テーブル. */
			new TrayKindInfo(																											/* 8つ. */
				new UnityEngine.Vector2[] {																								/* 配置オフセット配列. */
					new UnityEngine.Vector2(-84f, 228f),			/* 左上. */
					new UnityEngine.Vector2(84f, 228f),				/* 右上. */

					new UnityEngine.Vector2(-84f, 60f),				/* 左中. */
					new UnityEngine.Vector2(84f, 60f),				/* 右中. */

					new UnityEngine.Vector2(-84f, -108f),			/* 左中. */
					new UnityEngine.Vector2(84f, -108f),			/* 右中. */

					new UnityEngine.Vector2(-84f, -276f),			/* 左下. */
					new UnityEngine.Vector2(84f, -276f),			/* 右下. */
				}
			),
		};

		/* トレイの初期位置. */
		public static readonly UnityEngine.Vector2 TRAY_INITIAL_POSITION = new UnityEngine.Vector2(700f, -84f);

		/* トレイの初期移動先位置. */
		public static readonly UnityEngine.Vector2 TRAY_INITIAL_TARGET_POSITION = new UnityEngine.Vector2(240f, -84f);

		/* トレイの提供時移動先位置. */
		public static readonly UnityEngine.Vector2 TRAY_DELIVERY_MOVE_TARGET_POSITION = new UnityEngine.Vector2(240f, 1120f);

		/* トレイの提供時移動レート. */
		public static readonly float TRAY_DELIVERY_MOVE_RATE = 0.17f;

		/* トレイの移動終了境界距離. */
		public static readonly float TRAY_DELIVERY_MOVE_END_BORDER_DISTANCE = 4f;


		/* ホットプレートの穴判定半径. */
		public static readonly float HOT_PLATE_HOLE_HIT_RADIUS = 72f;

		/* トレイの判定矩形範囲. */
		public static readonly UnityEngine.Rect TRAY_HIT_RECT = UnityEngine.Rect.MinMaxRect(-215f, -448f, 215f, 400f);


		/* たこ焼きの判定半径. */
		public static readonly float TAKOYAKI_HIT_RADIUS = 80f;


		/* たこ焼きが「半」の状態にかかるフレーム数. */
		public static readonly int TAKOYAKI_HALF_FRIED_FRAME_COUNT = 240;

		/* たこ焼きが「焼け」の状態にかかるフレーム数. */
		public static readonly int TAKOYAKI_FRIED_FRAME_COUNT = 120;

		/* たこ焼きが「焦げ」の状態にかかるフレーム数. */
		public static readonly int TAKOYAKI_CHARRED_FRAME_COUNT = 960;

		/* たこ焼きの見た目のパターンの情報テーブル. */
		public static readonly TakoyakiDisplayInfo[] TAKOYAKI_DISPLAY_INFO_TABLE = new TakoyakiDisplayInfo[] {										/* たこ焼きの見た目のパターンの情報テーブル. */
			new TakoyakiDisplayInfo(Global.TextureId.UncookedHalfBallTakoyaki),				/* 焼いていない半球. */
			new TakoyakiDisplayInfo(Global.TextureId.HalfFriedBallTakoyaki),				/* 焼けかかりの半球. */
			new TakoyakiDisplayInfo(Global.TextureId.FriedBallTakoyaki),					/* 焼けた半球. */
			new TakoyakiDisplayInfo(Global.TextureId.CharredHalfBallTakoyaki),				/* 焦げかかりの半球. */
			new TakoyakiDisplayInfo(Global.TextureId.CharredBallTakoyaki),					/* 焦げた半球. */
			new TakoyakiDisplayInfo(Global.TextureId.CookingDoneTakoyaki),					/* 完成した球. */
		};

		/* たこ焼き持ち上がり時移動レート. */
		public static readonly float TAKOYAKI_LIFTING_MOVE_RATE = 0.6f;

		/* たこ焼き持ち上がり停止時移動レート. */
		public static readonly float TAKOYAKI_NOT_LIFTING_MOVE_RATE = 0.2f;

		/* たこ焼きの移動終了境界距離. */
		public static readonly float TAKOYAKI_MOVE_END_BORDER_DISTANCE = 1f;

		/* たこ焼きの触れたリアクションのフレーム数. */
		public static readonly int TAKOYAKI_TOUCH_REACTION_FRAME_COUNT = 20;

		/* たこ焼きの触れたリアクションのスケール. */
		public static readonly float TAKOYAKI_TOUCH_REACTION_SCALE = 0.95f;


		/* ポップエフェクトの種類の情報テーブル. */
		public static readonly PopEffectKindInfo[] POP_EFFECT_KIND_INFO_TABLE = new PopEffectKindInfo[] {										/* ポップエフェクトの種類の情報テーブル. */
			/* 蒸気. */
			new PopEffectKindInfo(
				Global.TextureId.Steam,
				new UnityEngine.Vector2(168f, 168f),	/* 168 = たこ焼き1個。168の倍数にすると、きっちりたこ焼きのサイズになる. */
				Global.AnimationId.SteamShow
			),
			/* 黒い煙. */
			new PopEffectKindInfo(
				Global.TextureId.BlackSmoke,
				new UnityEngine.Vector2(168f, 168f),	/* 168 = たこ焼き1個。168の倍数にすると、きっちりたこ焼きのサイズになる. */
				Global.AnimationId.BlackSmokeShow
			),
		};


		/* 注文のたこ焼きの個数. */
		public static readonly int ORDER_TAKOYAKI_COUNT_MIN = 1;
		/// <summary>
		/// Eight matches the eight rows of ORDER_EXPECTATION_CONSUMED_FRAME_COUNT_TABLE, the eight
		/// hole positions and the eight tray offsets. Raising it without new grace rows leaves
		/// larger orders on the 8-piece grace of 1780 frames.
		/// </summary>
		public static readonly int ORDER_TAKOYAKI_COUNT_MAX = 8;

		/* 注文内容の表示フレーム数. */
		public static readonly int ORDER_CONTENTS_SHOW_FRAME_COUNT = 90;

		/* スコアの上限. */
		public static readonly int SCORE_MAX = 999999;

		/* 注文が OK だった時のスコア計算定義. */
		public static readonly int ORDER_OK_BASE_SCORE = 2000;
		public static readonly int ORDER_OK_TAKOYAKI_UNIT_SCORE = 500;
		/// <summary>
		/// These bounds apply only to the time points in calculateOrderOkScore, after the rate is
		/// applied; they do not bound the total score.
		/// </summary>
		public static readonly int ORDER_CONSUMED_TIME_SCORE_MIN = -2000;
		public static readonly int ORDER_CONSUMED_TIME_SCORE_MAX = 2000;
		/// <summary>
		/// About 2000 / 960, so a 960-frame difference comes to roughly the ±2000 bound.
		/// </summary>
		public static readonly float ORDER_CONSUMED_TIME_SCORE_RATE = 2.0833333f;	/* 1フレームあたりのスコア. */

		/* 注文に対して猶予となる消費フレーム数のテーブル（注文したたこ焼きの数ごと）. */
		public static readonly int[] ORDER_EXPECTATION_CONSUMED_FRAME_COUNT_TABLE = new int[] {
			590,	/* 1個. */
			760,	/* 2個. */
			930,	/* 3個. */
			1100,	/* 4個. */
			1270,	/* 5個. */
			1440,	/* 6個. */
			1610,	/* 7個. */
			1780,	/* 8個. */
		};

		/* 注文が NG だった時のスコア計算定義. */
		public static readonly int ORDER_WRONG_PENALTY_SCORE = -2000;

		/* 注文時にたこ焼きが焦げていた時のスコア計算定義. */
		public static readonly int TAKOYAKI_CHARRED_PENALTY_SCORE = -500;


		/* 獲得したスコアの表示フレーム数. */
		public static readonly int OBTAINED_SCORE_SHOW_FRAME_COUNT = 90;


		/* ゲームの時間. */
		public static readonly int PLAY_FRAME_COUNT = 7200;


		/* 結果テキストのパターン情報テーブル. */
		public static readonly ResultTextPatternInfo[] RESULT_TEXT_PATTERN_INFO_TABLE = new ResultTextPatternInfo[] {							/* 結果テキストのパターン情報テーブル. */
			new ResultTextPatternInfo(0),		/* 評価１. */
			new ResultTextPatternInfo(20000),	/* 評価２. */
			new ResultTextPatternInfo(35000),	/* 評価３. */
			new ResultTextPatternInfo(50000),	/* 評価４. */
			new ResultTextPatternInfo(65000),	/* 評価５. */
			new ResultTextPatternInfo(80000),	/* 評価６. */
		};


		/* 乱数生成クラスのマップ. */
		private static Dictionary<RandomGeneratorId, System.Random> s_RandomGeneratorMap = new Dictionary<RandomGeneratorId, System.Random>();
	}
}
