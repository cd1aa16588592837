/*
 * Drives the title screen's how-to-play, about and facility menus through a Run, which feeds text
 * commands such as tap, frames and dump to the game and returns what it printed. Each test first
 * reaches the title with Title. It then reads the screen back from dump lines. Page finds which
 * how-to-play image sits at x 0, and Swipe builds a press, move and release drag. Assertions check
 * the drawn objects, the BGM volume, the page point position and the URLs the game reports
 * opening, so every check depends on the exact dump text.
 */
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		private static Run Title(string platform = null)
		{
			// The platform is handed to the Run, which is how the Android and IPhonePlayer tests
			// get their platform.
			Run run = new Run(platform: platform);
			// 62 frames pass the logo into first settings, OkButton accepts them, and 2 frames let
			// the title appear.
			run.Do("frames 62", "tap OkButton", "frames 2");
			return run;
		}

		// The how-to-play page shown in the scroll view (1 to 4), or 0 when none sits at x 0.
		private static int Page(Run run)
		{
			string dump = run.Do("dump");
			for(int page = 1; page <= 4; page++)
			{
				// Only the page resting at x 0 with width 960 matches this exact rect and sprite,
				// so a page caught mid-scroll matches nothing and gives 0.
				if(dump.Contains("howToPlayImage 0 464 960 1120 sprite=Textures/HowToPlay/howtoplay_" + page + "#0"))
				{
					return page;
				}
			}
			return 0;
		}

		// A horizontal drag over the pages that moves them by dx pixels once the drag has begun.
		private static void Swipe(Run run, int dx)
		{
			// Leftward drags start at 700 and rightward ones at 260, which keeps the finger inside
			// the 960-wide view. Example: dx -400 presses at 700, moves to 680 to begin the drag,
			// then moves to 280.
			int start = dx < 0 ? 700 : 260;
			int begin = start + (dx < 0 ? -20 : 20);
			// The first 20-pixel move begins the drag, so the whole dx of the second move counts.
			// The 60 frames let the pages settle before Page reads them.
			run.Do($"press {start} 1000", $"move {begin} 1000", $"move {begin + dx} 1000", "release", "frames 60");
		}

		[Fact]
		public void HowToPlayTurnsPagesByButtonsAndSwipeAndClosesToTitle()
		{
			Run run = Title();
			string shown = run.Do("tap HowToPlayButton", "frames 2", "dump");
			// Splitting on the image prefix gives one piece more than there are matches, so this
			// counts four page images, all built at once.
			Assert.Equal(4, shown.Split("image howToPlayImage ").Length - 1);
			// Opening the menu halves the BGM volume, and closing it brings it back to 1.00.
			Assert.Contains("sound common_bgm volume=0.50 loop=true", shown);
			Assert.NotNull(run.Line("CloseButton"));
			Assert.Null(run.Line("PageBackButton"));
			// The page point moves 50 pixels per page: 389 on page 1, 439 on page 2, 489 on page 3
			// and 539 on page 4.
			Assert.Contains("PagePointOn 389 528", run.Line("PagePointOn"));
			Assert.Equal(1, Page(run));

			run.Do("tap PageNextButton", "frames 2");
			Assert.Equal(2, Page(run));
			Assert.NotNull(run.Line("PageBackButton"));
			Assert.Contains("PagePointOn 439 528", run.Line("PagePointOn"));

			// 400 pixels leftward is past the move threshold, so the view turns forward by one
			// page.
			Swipe(run, -400);
			Assert.Equal(3, Page(run));
			Assert.Contains("PagePointOn 489 528", run.Line("PagePointOn"));
			run.Do("tap PageBackButton", "frames 2");
			Assert.Equal(2, Page(run));

			// The font object is fetched before closing so it can be checked afterwards. Unity's
			// == makes a destroyed object compare equal to null, so the check shows that closing
			// destroyed it.
			UnityEngine.Font headerFont = UnityEngine.GameObject.Find("HeaderTitleText").GetComponent<Common.SimpleText>().getFont().getFontObject();
			string title = run.Do("tap CloseButton", "frames 2", "dump");
			Assert.Contains("image StartButton", title);
			Assert.Contains("sound common_bgm volume=1.00 loop=true", title);
			Assert.True(headerFont == null);
		}

		[Fact]
		public void PageIndexStaysWithinTheFirstAndLastPage()
		{
			Run run = Title();
			run.Do("tap HowToPlayButton", "frames 2");
			// Page 1 has no page before it, so a rightward swipe leaves it on page 1 and still
			// without a back button.
			Swipe(run, 480);
			Assert.Equal(1, Page(run));
			Assert.Null(run.Line("PageBackButton"));

			// Three next taps go from page 1 to page 4, where the next button disappears and a
			// further leftward swipe changes nothing.
			run.Do("tap PageNextButton", "frames 2", "tap PageNextButton", "frames 2", "tap PageNextButton", "frames 2");
			Assert.Equal(4, Page(run));
			Assert.Null(run.Line("PageNextButton"));
			Assert.Contains("PagePointOn 539 528", run.Line("PagePointOn"));
			Swipe(run, -480);
			Assert.Equal(4, Page(run));
			Assert.Null(run.Line("PageNextButton"));
		}

		[Fact]
		public void DragShortOfNextMoveRateReturnsToItsPageInEitherDirection()
		{
			Run run = Title();
			run.Do("tap HowToPlayButton", "frames 2");
			// The threshold is NEXT_MOVE_RATE times the 960-pixel page width. Drags 30 pixels
			// short of it snap back, and drags 30 pixels past it turn the page, checked in both
			// directions.
			float limit = 960 * Common.PageScrollRect.NEXT_MOVE_RATE;
			Swipe(run, -(int)(limit - 30));
			Assert.Equal(1, Page(run));
			Assert.Null(run.Line("PageBackButton"));
			Swipe(run, -(int)(limit + 30));
			Assert.Equal(2, Page(run));

			Swipe(run, (int)(limit - 30));
			Assert.Equal(2, Page(run));
			Swipe(run, (int)(limit + 30));
			Assert.Equal(1, Page(run));
		}

		[Fact]
		public void AboutSharesOpensItsLinksAtHalfBgmAndBackReturnsToTitle()
		{
			Run run = Title();
			Common.MainFrame mainFrame = run.game.mainFrame;
			string shown = run.Do("tap AboutButton", "frames 2", "dump");
			Assert.Contains("image ShareButton", shown);
			Assert.Contains("image ReviewButton", shown);
			Assert.Contains("image GameGalleryButton", shown);
			Assert.Contains("image FooterBackgroundImage", shown);
			Assert.Contains("image BackButton", shown);
			Assert.Contains("sound common_bgm volume=0.50 loop=true", shown);

			// The printed share text holds a literal backslash and n between the two URLs, not a
			// line break.
			Assert.Contains("Share: " + mainFrame.getShareText() + " iPhone:" + mainFrame.getAppStoreUrl() + "\\nAndroid:" + mainFrame.getGooglePlayStoreUrl(),
				run.Do("tap ShareButton", "frames 1"));
			// On the default platform review opens getGooglePlayStoreUrl, while the IPhonePlayer
			// test below expects getAppStoreUrl.
			Assert.Contains("OpenURL: " + mainFrame.getGooglePlayStoreUrl(), run.Do("tap ReviewButton", "frames 1"));
			Assert.Contains("OpenURL: " + mainFrame.getGameGalleryBannerLinkUrl(), run.Do("tap GameGalleryButton", "frames 1"));
			Assert.Contains("OpenURL: " + mainFrame.getBannerLinkUrl(), run.Do("tap FooterBackgroundImage", "frames 1"));

			string title = run.Do("tap BackButton", "frames 2", "dump");
			Assert.Contains("image StartButton", title);
			Assert.Contains("sound common_bgm volume=1.00 loop=true", title);
		}

		[Fact]
		public void AboutReviewOnAnIPhoneOpensTheAppStore()
		{
			Run run = Title("IPhonePlayer");
			run.Do("tap AboutButton", "frames 2");
			Assert.Contains("OpenURL: " + run.game.mainFrame.getAppStoreUrl(), run.Do("tap ReviewButton", "frames 1"));
		}

		[Fact]
		public void FacilityOpensTheOfficialSiteAndClosesToTitle()
		{
			Run run = Title();
			string shown = run.Do("tap FacilityButton", "frames 2", "dump");
			Assert.Contains("sprite=Textures/Common/shisetsukensaku_background#0", shown);
			Assert.Contains("image OfficialSiteButton", shown);
			Assert.Contains("OpenURL: " + run.game.mainFrame.getFacilityOfficialSiteLinkUrl(), run.Do("tap OfficialSiteButton", "frames 1"));
			Assert.Contains("image StartButton", run.Do("tap CloseButton", "frames 2", "dump"));
		}

		[Fact]
		public void AndroidBackKeyClosesEachMenuAndIsIgnoredElsewhere()
		{
			Run android = Title("Android");
			// Each menu hides StartButton when it opens, and the back key on Android returns to
			// the title.
			foreach(string button in new[] { "AboutButton", "HowToPlayButton", "FacilityButton" })
			{
				android.Do("tap " + button, "frames 2");
				Assert.Null(android.Line("StartButton"));
				android.Do("key back", "frames 2");
				Assert.NotNull(android.Line("StartButton"));
			}

			Run other = Title();
			// Off Android the back key is ignored: the about menu stays, with BackButton drawn and
			// no StartButton.
			other.Do("tap AboutButton", "frames 2", "key back", "frames 2");
			Assert.Null(other.Line("StartButton"));
			Assert.NotNull(other.Line("BackButton"));
		}
	}
}
