/*
 * Plays the takoyaki game end to end and also checks its scoring rules directly. Screen points are
 * in-game points offset by (480, 1024). HOLES are the plate's eight holes, PLACES are the tray's
 * eight places, and a tap on TRAY_EDGE sends the tray. Play, Fry, Drag and Serve chain command
 * lists in the order the game needs: pour, wait for half-fried, turn, wait for fried, drag onto
 * the tray, sauce each one, then send the tray. Text and Takoyaki parse dump lines, and
 * MessagePattern reads the message sprite's pattern index.
 */
using System.Collections.Generic;
using System.Linq;
using App;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayTests
	{
		// In-game points (x, y) are drawn at the screen point (480 + x, 1024 + y).
		private static readonly string[] HOLES = { "138 1218", "374 1218", "262 1060", "138 910", "374 910", "262 764", "138 628", "374 628" };
		private static readonly string[] PLACES = { "636 1168", "804 1168", "636 1000", "804 1000", "636 832", "804 832", "636 664", "804 664" };
		private const string TRAY_EDGE = "720 520";

		// A fresh save, through first settings and Title to the first frame of play (after "Ready" and "Start").
		private static Run Play()
		{
			Run run = new Run();
			// After Start, Ready shows at 5 frames, Start at 65, and the message is gone by 125,
			// so play has begun.
			run.Do("frames 62", "tap OkButton", "frames 2", "tap StartButton", "frames 125");
			return run;
		}

		// Pours into the first `count` holes and cooks them to fried (turned over when half-fried).
		private static void Fry(Run run, int count)
		{
			// All pours go in one command list and 242 frames pass the 240-frame half-fried stage.
			// The second taps turn each takoyaki over, and 122 frames pass the 120 frames to
			// fried.
			run.Do(HOLES.Take(count).Select(hole => "tap " + hole).Append("frames 242").ToArray());
			run.Do(HOLES.Take(count).Select(hole => "tap " + hole).Append("frames 122").ToArray());
		}

		private static void Drag(Run run, string from, string to)
		{
			// The 6 frames between move and release let the drag take effect, and the 30 frames
			// let the takoyaki land.
			run.Do("press " + from, "move " + to, "frames 6", "release", "frames 30");
		}

		// Fried takoyaki from the first `count` holes onto the tray, sauce on them, and the tray sent off and arrived.
		private static void Serve(Run run, int count)
		{
			for(int i = 0; i < count; i++)
			{
				Drag(run, HOLES[i], PLACES[i]);
			}
			run.Do(PLACES.Take(count).Select(place => "tap " + place).ToArray());
			// The tray is sent only when every takoyaki on it has sauce; 35 frames let it arrive
			// and the order be scored.
			run.Do("tap " + TRAY_EDGE, "frames 35");
		}

		private static string Text(string line)
		{
			// Adding 6 skips the six characters of text=" so the result runs up to the next quote.
			int start = line.IndexOf("text=\"") + 6;
			return line.Substring(start, line.IndexOf('"', start) - start);
		}

		// The centres of the drawn takoyaki, in screen pixels.
		private static List<string> Takoyaki(Run run)
		{
			// Words three to six of a sprite line are x, y, width and height, and the centre is x
			// + w/2, y + h/2, rounded. Invariant parsing reads the decimal point the same way in
			// any culture.
			return run.Do("dump").Split('\n').Where(line => line.StartsWith("sprite TakoyakiSprite "))
				.Select(line => line.Split(' ').Skip(2).Take(4).Select(word => float.Parse(word, System.Globalization.CultureInfo.InvariantCulture)).ToArray())
				.Select(r => string.Format("{0} {1}", System.Math.Round(r[0] + r[2] / 2), System.Math.Round(r[1] + r[3] / 2))).ToList();
		}

		private static uint MessagePattern()
		{
			return GameObject.Find("MessageTextSprite").GetComponent<MessageTextSprite>().getSpritePatternIndex();
		}

		[Fact]
		public void PlayFromReadyToTheResultThenTitleShowsTheNewHighScore()
		{
			Run run = new Run();
			// Checks the Ready and Start messages at their frames, then the full two-minute clock
			// and a new order once play begins.
			run.Do("frames 62", "tap OkButton", "frames 2", "tap StartButton", "frames 5");
			Assert.NotNull(run.Line("PauseButton"));
			Assert.NotNull(run.Line("FooterBackgroundImage"));
			Assert.Equal((uint)IngameCommon.MessageTextPattern.Ready, MessagePattern());
			run.Do("frames 60");
			Assert.Equal((uint)IngameCommon.MessageTextPattern.Start, MessagePattern());
			run.Do("frames 60");
			Assert.Null(run.Line("MessageTextSprite"));
			Assert.Contains("text=\"2'00\"", run.Line("TimeNumberText"));
			Assert.Contains("game_order", run.Line("OrderBallonSprite"));
			int count = int.Parse(Text(run.Line("OrderNumberText")));

			Fry(run, count);
			Serve(run, count);
			string obtained = Text(run.Line("ObtainedScoreNumberText"));
			Assert.StartsWith("+", obtained);
			int score = int.Parse(obtained);
			// A served order scores 2000, plus 500 per takoyaki, plus a time bonus, so a quick
			// serve lands between 2000 + 500n and 4000 + 500n.
			Assert.InRange(score, 2000 + 500 * count, 4000 + 500 * count);
			Assert.Equal(score.ToString(), Text(run.Line("ScoreNumberText")));

			IngameTask game = IngameTask.getTask(run.game.mainFrame);
			// Runs out the remaining clock plus 2 frames, which reaches 0'00 and the End message.
			run.Do("frames " + (game.getRemainingPlayFrame() + 2));
			Assert.Contains("text=\"0'00\"", run.Line("TimeNumberText"));
			Assert.Equal((uint)IngameCommon.MessageTextPattern.End, MessagePattern());
			Assert.Contains("sound end ", run.Do("dump"));
			run.Do("frames 300");
			string result = run.Do("dump");
			Assert.Contains("sprite ResultWindowSprite", result);
			// The result window draws the score in two ResultScoreNumberText lines.
			Assert.Equal(2, result.Split('\n').Count(line => line.StartsWith("text ResultScoreNumberText") && line.EndsWith("text=\"" + score + "\"")));
			Assert.Equal((uint)IngameCommon.decideResultTextEvaluation(score), GameObject.Find("ResultTextSprite").GetComponent<ResultTextSprite>().getSpritePatternIndex());

			// A tap on the result returns to the title, which shows the score as the six-digit
			// high score. A new Run on the same save then shows that it was stored.
			run.Do("tap 480 900", "frames 3");
			Assert.Contains("text=\"" + score.ToString("D6") + "\"", run.Line("HighScoreText"));
			Run next = new Run(run.save);
			next.Do("frames 62");
			Assert.Contains("text=\"" + score.ToString("D6") + "\"", next.Line("HighScoreText"));
		}

		[Fact]
		public void OrderScoreAddsATimeBonusWithinItsBounds()
		{
			// One takoyaki is worth 2500 with no bonus at 590 frames and 1229 more at 0 frames.
			// Eight reach +2000 at 0 frames and -2000 at 6780 frames on a 6000 base, and four at
			// 1100 frames get no bonus.
			Assert.Equal(2500, IngameCommon.calculateOrderOkScore(1, 590));
			Assert.Equal(2500 + 1229, IngameCommon.calculateOrderOkScore(1, 0));
			Assert.Equal(2000 + 4000 + 2000, IngameCommon.calculateOrderOkScore(8, 0));
			Assert.Equal(2000 + 4000 - 2000, IngameCommon.calculateOrderOkScore(8, 1780 + 5000));
			Assert.Equal(2000 + 2000 + 0, IngameCommon.calculateOrderOkScore(4, 1100));
		}

		[Fact]
		public void EvaluationChangesAtEachBorder()
		{
			// Each border is the first score of the next evaluation: border - 1 gives pattern i
			// and the border itself gives i + 1, from Evaluation1 at 0 up to Evaluation6 at
			// SCORE_MAX.
			int[] borders = { 20000, 35000, 50000, 65000, 80000 };
			Assert.Equal(IngameCommon.ResultTextPattern.Evaluation1, IngameCommon.decideResultTextEvaluation(0));
			for(int i = 0; i < borders.Length; i++)
			{
				Assert.Equal((IngameCommon.ResultTextPattern)i, IngameCommon.decideResultTextEvaluation(borders[i] - 1));
				Assert.Equal((IngameCommon.ResultTextPattern)(i + 1), IngameCommon.decideResultTextEvaluation(borders[i]));
			}
			Assert.Equal(IngameCommon.ResultTextPattern.Evaluation6, IngameCommon.decideResultTextEvaluation(IngameCommon.SCORE_MAX));
		}

		[Fact]
		public void TakoyakiCooksThroughItsStagesWithPuffsAndACharredOneIsDiscarded()
		{
			Run run = Play();
			string hole = "tap " + HOLES[0];
			string poured = run.Do(hole, "dump");
			Assert.Contains("game_steam", poured);
			// A pour plays exactly one tane sound.
			Assert.Single(poured.Split('\n'), line => line.StartsWith("sound tane "));
			Assert.Equal(1f, GameObject.Find("PopEffectSprite").transform.localScale.z);
			Assert.Contains("game_tane", run.Line("TakoyakiSprite"));
			string puff = run.Line("PopEffectSprite");
			run.Do("frames 10");
			// The pouring puff's line changes after 10 frames as it animates, and the puff is gone
			// 30 frames later.
			Assert.NotEqual(puff, run.Line("PopEffectSprite"));
			run.Do("frames 30");
			Assert.Null(run.Line("PopEffectSprite"));

			// 240 frames on the plate: half-fried (turning over fails before).
			run.Do("frames 197", hole);
			// The tap that comes before 240 frames fails to turn the takoyaki, which stays raw,
			// but steam now shows it is half-fried, so the next tap turns it.
			Assert.Contains("game_tane", run.Line("TakoyakiSprite"));
			Assert.Contains("game_steam", run.Line("PopEffectSprite"));
			run.Do(hole);
			Assert.Contains("game_undercooked", run.Line("TakoyakiSprite"));
			Assert.Contains("sound turn ", run.Do("dump"));

			// 120 frames after turning over: fried.
			run.Do("frames 116");
			// At 116 frames after the turn it is still undercooked; 2 more frames pass 120, and
			// the fried stage uses the game_burnt sprite.
			Assert.Contains("game_undercooked", run.Line("TakoyakiSprite"));
			run.Do("frames 2");
			Assert.Contains("game_burnt", run.Line("TakoyakiSprite"));

			// 960 frames on the plate: charred, with black smoke; a tap throws it away for the penalty (the score stays at 0).
			run.Do("frames 597");
			Assert.Contains("game_burnt", run.Line("TakoyakiSprite"));
			run.Do("frames 2");
			Assert.Contains("game_dispose#", run.Line("TakoyakiSprite"));
			Assert.Contains("game_smoke", run.Line("PopEffectSprite"));
			string discarded = run.Do(hole, "frames 1", "dump");
			Assert.DoesNotContain("TakoyakiSprite", discarded);
			// Discarding costs 500, yet the total reads 0, not -500.
			Assert.Equal("-500", Text(run.Line("ObtainedScoreNumberText")));
			Assert.Contains("sound miss ", discarded);
			Assert.Equal("0", Text(run.Line("ScoreNumberText")));
		}

		[Fact]
		public void FinishedAnimationStaysFinishedWhenPausedOrSteppedByLessThanAFrame()
		{
			Run run = Play();
			Common.MainFrame mainFrame = run.game.mainFrame;
			// A standalone controller in the in-game group plays the steam animation to its end. A
			// step while paused and a half-frame step after unpausing must both leave it finished.
			Common.KeyFrameAnimCtrl ctrl = mainFrame.getAnimCtrlManager().createKeyFrameAnimCtrl(0, (uint)Global.GroupNumber.IngameTask);
			uint steam = (uint)IngameCommon.getPopEffectKindInfo(IngameCommon.PopEffectKind.Steam).animationId;
			ctrl.changeAnimation(mainFrame.getAnimDataManager().getKeyFrameAnimData(steam), 0f, true);
			while(!ctrl.isAnimationFinished())
			{
				ctrl.stepAnimation(1f);
			}
			ctrl.setAnimationPause(true);
			ctrl.stepAnimation(1f);
			Assert.True(ctrl.isAnimationFinished());
			ctrl.setAnimationPause(false);
			ctrl.stepAnimation(0.5f);
			Assert.True(ctrl.isAnimationFinished());
		}

		[Fact]
		public void DroppedTakoyakiLandsInTheNearestFreePlaceOnTheTrayElseInTheNearestFreeHole()
		{
			Run run = Play();
			Fry(run, 3);
			Drag(run, HOLES[0], "620 1140");
			Drag(run, HOLES[1], "620 1140");
			// Both drops at 620 1140 land on the nearest free tray place, first 636 1168 and then
			// 636 1000, while hole 2's takoyaki stays put.
			Assert.Equal(new[] { "262 1060", "636 1000", "636 1168" }, Takoyaki(run).OrderBy(p => p));

			// Off the tray, over the new one in hole 0: hole 0 and its own hole 2 are taken, so hole 1.
			run.Do("tap " + HOLES[0], "frames 2");
			Drag(run, HOLES[2], HOLES[0]);
			Assert.Equal(new[] { "138 1218", "374 1218", "636 1000", "636 1168" }, Takoyaki(run).OrderBy(p => p));

			// On the tray's bottom edge, a pixel right of the middle: the bottom right place is nearer by less than a pixel.
			Drag(run, HOLES[1], "721 502");
			Assert.Contains("804 664", Takoyaki(run));
		}

		[Fact]
		public void DeliveredTraySettlesTheOrderRightForItsCountAndWrongOtherwise()
		{
			Run run = Play();
			int count = int.Parse(Text(run.Line("OrderNumberText")));
			Fry(run, count);
			for(int i = 0; i < count; i++)
			{
				Drag(run, HOLES[i], PLACES[i]);
			}
			// Not sent while one on the tray has no sauce.
			run.Do(PLACES.Take(count - 1).Select(place => "tap " + place).ToArray());
			string tray = run.Line("TraySprite");
			run.Do("tap " + TRAY_EDGE, "frames 10");
			// An unchanged tray line after 10 frames means the tray was not sent.
			Assert.Equal(tray, run.Line("TraySprite"));
			run.Do("tap " + PLACES[count - 1], "tap " + TRAY_EDGE, "frames 35");
			string right = run.Do("dump");
			Assert.Contains("sound ok ", right);
			int score = int.Parse(Text(run.Line("ObtainedScoreNumberText")));
			Assert.InRange(score, 2000 + 500 * count, 4000 + 500 * count);
			Assert.Equal(score.ToString(), Text(run.Line("ScoreNumberText")));

			// A new tray comes in, and a new order; send it the wrong count.
			run.Do("frames 30");
			// The next tray is drawn just as the first one was.
			Assert.Equal(tray, run.Line("TraySprite"));
			// Picks a count that differs from the order: 2 when the order is 1, otherwise 1.
			int wrong = int.Parse(Text(run.Line("OrderNumberText"))) == 1 ? 2 : 1;
			Fry(run, wrong);
			Serve(run, wrong);
			Assert.Contains("sound miss ", run.Do("dump"));
			// A wrong count costs 2000 off the earlier score.
			Assert.Equal("-2000", Text(run.Line("ObtainedScoreNumberText")));
			Assert.Equal((score - 2000).ToString(), Text(run.Line("ScoreNumberText")));
		}

		// On a screen taller than the game, the game's top edge sits below the upper margin.
		[Fact]
		public void TouchOnATallScreenIsTakenPastTheMargin()
		{
			Run run = new Run();
			run.Do("frames 1");
			// On a 2004-pixel-tall screen, the point 150 pixels below the top edge must convert to
			// game y 0.
			Engine.setScreenSize(960, 2004);
			// The main screen's RectTransform is resized as well, so the conversion uses the tall
			// size.
			run.game.mainFrame.mainScreenRectTransform.sizeDelta = new Vector2(960, 2004);
			Vector2 top = run.game.mainFrame.getInputManager().makeGamePos(new Vector3(480, 2004 - 150, 0));
			Assert.Equal(0f, top.y, 0.01f);
		}
	}
}
