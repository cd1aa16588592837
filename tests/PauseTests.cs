/*
 * Covers the in-game pause popup and what pausing does to the game's tasks, sprites, clock and
 * BGM. Play starts a fresh save and taps Start, which leaves the game before Ready and Start, so
 * most tests wait 130 more frames until play is counting down. Game looks up the current
 * IngameTask from the main frame each time, because Retry replaces it and Give Up removes it.
 * Pause state is read both from the dump and from the enabled flags of tasks and sprites in the
 * in-game group.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	public class PauseTests
	{
		// The hot plate's top-left hole (-342, 194) on the in-game group centred at (480, 1024) on the screen.
		private const string TAP_HOLE = "tap 138 1218";

		// A fresh save, through first settings and Title into the game (Ready and Start are still to come).
		private static Run Play()
		{
			Run run = new Run();
			run.Do("frames 62", "tap OkButton", "frames 2", "tap StartButton", "frames 2");
			return run;
		}

		private static App.IngameTask Game(Run run)
		{
			return App.IngameTask.getTask(run.game.mainFrame);
		}

		// What the screen draws (images, sprites, texts), without the frame number and the sounds.
		private static string Drawn(Run run)
		{
			// The frame line differs on every dump and sounds are listed apart from drawing, so
			// once they are removed two dumps match only if nothing drawn changed.
			return string.Join("\n", run.Do("dump").Split('\n').Where(line => !line.StartsWith("frame") && !line.StartsWith("sound")));
		}

		[Fact]
		public void PauseButtonShowsThePopupAtHalfBgmAndContinueGoesOn()
		{
			Run run = Play();
			run.Do("frames 130");
			string paused = run.Do("tap PauseButton", "frames 2", "dump");
			Assert.Contains("image ContinueButton", paused);
			Assert.Contains("image RetryButton", paused);
			Assert.Contains("image GiveUpButton", paused);
			Assert.Contains("image SoundButton", paused);
			Assert.Contains("sound common_bgm volume=0.50 loop=true", paused);

			// Sampled while paused; after Continue and 60 frames the count must have dropped below
			// it.
			int remaining = Game(run).getRemainingPlayFrame();
			string playing = run.Do("tap ContinueButton", "frames 2", "frames 60", "dump");
			Assert.DoesNotContain("ContinueButton", playing);
			Assert.Contains("sound common_bgm volume=1.00 loop=true", playing);
			Assert.True(Game(run).getRemainingPlayFrame() < remaining);
		}

		[Fact]
		public void PauseStopsCookingTheClockAndTheEffectsAndContinueResumesWhereTheyStopped()
		{
			Run run = Play();
			// The tap pours into the hole, which draws a takoyaki and its pouring puff.
			run.Do("frames 130", TAP_HOLE, "frames 2");
			Assert.NotNull(run.Line("TakoyakiSprite"));
			Assert.NotNull(run.Line("PopEffectSprite"));

			// Paused while the pouring puff is still growing: 300 frames (past half-fried at 240) change nothing.
			run.Do("tap PauseButton", "frames 2");
			int remaining = Game(run).getRemainingPlayFrame();
			string drawn = Drawn(run);
			run.Do("frames 300");
			// An unchanged drawing means no sprite moved or changed stage during the 300 paused
			// frames, and the clock also held still.
			Assert.Equal(drawn, Drawn(run));
			Assert.Equal(remaining, Game(run).getRemainingPlayFrame());
			Common.MainFrame mainFrame = run.game.mainFrame;
			uint ingame = (uint)App.Global.GroupNumber.IngameTask;
			// Pausing leaves every task and every sprite of the in-game group disabled.
			Assert.All(mainFrame.getTaskManager().findGroupTask(ingame), task => Assert.False(task.enabled));
			Assert.All(mainFrame.getSpriteManager().findGroupSprite(ingame), sprite => Assert.False(sprite.enabled));

			// Continued: the clock runs again, and the takoyaki reaches half-fried (its steam) only after
			// its own cooking frames, not counting the pause.
			run.Do("tap ContinueButton", "frames 2", "frames 200");
			// Only a few frames of cooking came before the pause, and about 204 came after, which
			// is short of 240, so no steam shows yet. The 40 further frames pass 240.
			Assert.Null(run.Line("PopEffectSprite"));
			Assert.All(mainFrame.getSpriteManager().findGroupSprite(ingame), sprite => Assert.True(sprite.enabled));
			// At least 200 frames ran since Continue, so the clock fell by 200 or more.
			Assert.True(Game(run).getRemainingPlayFrame() <= remaining - 200);
			run.Do("frames 40");
			Assert.NotNull(run.Line("PopEffectSprite"));
		}

		[Fact]
		public void ContinueLeavesOffWhatWasOffBeforeThePause()
		{
			Run run = Play();
			run.Do("frames 130");
			Common.MainFrame mainFrame = run.game.mainFrame;
			// Any in-game task other than the IngameTask is disabled before pausing. Continue must
			// then put back each task's own earlier state rather than switching the whole group
			// on.
			Common.TaskBase off = mainFrame.getTaskManager().findGroupTask((uint)App.Global.GroupNumber.IngameTask).Last(task => task != Game(run));
			off.enabled = false;
			run.Do("tap PauseButton", "frames 2", "tap ContinueButton", "frames 2");
			Assert.False(off.enabled);
			Assert.True(Game(run).enabled);
		}

		[Fact]
		public void RetryFromPauseStartsAFreshGameThatRuns()
		{
			Run run = Play();
			run.Do("frames 130", TAP_HOLE, "frames 60");
			App.IngameTask old = Game(run);

			// Retry builds a new IngameTask with a full clock and an empty plate and shows the
			// Ready message again, with the BGM back at 1.00.
			run.Do("tap PauseButton", "frames 2", "tap RetryButton", "frames 3");
			App.IngameTask fresh = Game(run);
			Assert.NotSame(old, fresh);
			Assert.Equal(App.IngameCommon.PLAY_FRAME_COUNT, fresh.getRemainingPlayFrame());
			Assert.Null(run.Line("TakoyakiSprite"));
			Assert.Null(run.Line("ContinueButton"));
			Assert.NotNull(run.Line("MessageTextSprite"));
			Assert.Contains("sound common_bgm volume=1.00 loop=true", run.Do("dump"));

			// The new game is not left paused: after Ready and Start it pours and counts down.
			run.Do("frames 130", TAP_HOLE, "frames 2");
			Assert.NotNull(run.Line("TakoyakiSprite"));
			Assert.True(fresh.getRemainingPlayFrame() < App.IngameCommon.PLAY_FRAME_COUNT);
		}

		[Fact]
		public void GiveUpFromPauseReturnsToTitleWithTheGamesTasksAndSpritesGone()
		{
			Run run = Play();
			run.Do("frames 130", TAP_HOLE, "frames 2");
			string title = run.Do("tap PauseButton", "frames 2", "tap GiveUpButton", "frames 2", "dump");
			Assert.Contains("image StartButton", title);
			Assert.DoesNotContain("ContinueButton", title);
			Assert.DoesNotContain("TakoyakiSprite", title);
			Assert.DoesNotContain("TimeNumberText", title);
			Assert.Contains("sound common_bgm volume=1.00 loop=true", title);

			Common.MainFrame mainFrame = run.game.mainFrame;
			// Once the game is given up, no IngameTask remains and the in-game group holds no
			// tasks or sprites.
			Assert.Null(Game(run));
			Assert.Empty(mainFrame.getTaskManager().findGroupTask((uint)App.Global.GroupNumber.IngameTask));
			Assert.Empty(mainFrame.getSpriteManager().findGroupSprite((uint)App.Global.GroupNumber.IngameTask));
		}

		[Fact]
		public void SoundFromPauseSwitchesAndSavesThenReturnsToThePausedPopup()
		{
			Run run = Play();
			run.Do("frames 130", "tap PauseButton", "frames 2");
			int remaining = Game(run).getRemainingPlayFrame();
			run.Do("tap SoundButton", "frames 2");
			// The sound settings replace the popup and show the current settings, so BgmOnButton
			// is drawn lit.
			Assert.Contains("sound_on_button_on", run.Line("BgmOnButton"));
			Assert.Null(run.Line("ContinueButton"));

			run.Do("tap BgmOffButton", "tap SeOffButton", "frames 1");
			Assert.Contains("sound_off_button_on", run.Line("BgmOffButton"));
			Assert.Contains("sound_off_button_on", run.Line("SeOffButton"));
			// BGM off gives volume 0. Switching it back on gives 0.50, the halved paused volume,
			// not 1.00.
			Assert.Contains("sound common_bgm volume=0.00 loop=true", run.Do("dump"));
			run.Do("tap BgmOnButton", "frames 1");
			Assert.Contains("sound common_bgm volume=0.50 loop=true", run.Do("dump"));
			run.Do("tap BgmOffButton", "frames 1");

			// OK goes back to the pause popup, not to play, and the clock has not moved.
			string popup = run.Do("tap OkButton", "frames 2", "dump");
			Assert.Contains("image ContinueButton", popup);
			Assert.DoesNotContain("BgmOnButton", popup);
			Assert.Equal(remaining, Game(run).getRemainingPlayFrame());

			run.Do("tap ContinueButton", "frames 30");
			Assert.True(Game(run).getRemainingPlayFrame() < remaining);

			// A new Run on the same save folder reads the BGM-off and SE-off choices made from the
			// pause.
			Run next = new Run(run.save);
			string title = next.Do("frames 62", "dump");
			Assert.Contains("sound common_bgm volume=0.00 loop=true", title);
			Assert.Contains("sound ok_button volume=0.00", next.Do("tap StartButton", "dump"));
		}

		[Fact]
		public void FooterBannerDuringPlayOpensTheBannerLink()
		{
			Run run = Play();
			run.Do("frames 130");
			// The footer banner opens its link during play without bringing up the pause popup.
			Assert.Contains("OpenURL: " + run.game.mainFrame.getBannerLinkUrl(), run.Do("tap FooterBackgroundImage", "frames 1"));
			Assert.Null(run.Line("ContinueButton"));
		}
	}
}
