/*
 * Checks start-up and saving, then the sound, texture and render-texture helpers. Runs made with
 * the same save folder behave as relaunches: the first launch shows the logo and then first
 * settings, whose choices are written to the file cost and read back by the next Run. The later
 * tests call the main frame's managers directly and check the results through the dump or the
 * objects returned.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void LogoThenFirstSettingsOnFirstLaunchThenTitleOnTheNext()
		{
			Run first = new Run();
			first.Do("frames 30");
			// The logo is up at 30 frames, and first settings show by 62.
			Assert.Contains("Textures/Common/splash", first.Line("LogoImage"));
			first.Do("frames 32");
			Assert.NotNull(first.Line("OkButton"));
			Assert.Null(first.Line("StartButton"));
			first.Do("tap OkButton", "frames 2");
			Assert.NotNull(first.Line("StartButton"));

			Run second = new Run(first.save);
			second.Do("frames 62");
			Assert.Null(second.Line("OkButton"));
			Assert.NotNull(second.Line("StartButton"));
		}

		[Fact]
		public void FirstSettingsSwitchButtonsAndVolumesAndAreSaved()
		{
			Run first = new Run();
			// Both off buttons are tapped before a single frame runs.
			first.Do("frames 62", "tap BgmOffButton", "tap SeOffButton", "frames 1");
			Assert.Contains("sound_off_button_on", first.Line("BgmOffButton"));
			Assert.Contains("sound_on_button_off", first.Line("BgmOnButton"));
			Assert.Contains("sound_off_button_on", first.Line("SeOffButton"));
			string title = first.Do("tap OkButton", "frames 2", "dump");
			Assert.Contains("sound common_bgm volume=0.00 loop=true", title);
			Assert.Contains("sound ok_button volume=0.00", title);
			// Accepting first settings writes the save file cost into the run's folder.
			Assert.True(File.Exists(Path.Combine(first.save, "cost")));

			Run second = new Run(first.save);
			Assert.Contains("sound common_bgm volume=0.00 loop=true", second.Do("frames 62", "dump"));
			Assert.Contains("sound ok_button volume=0.00", second.Do("tap StartButton", "dump"));
		}

		[Fact]
		public void FirstSettingsBgmBackOnPlaysAtFullVolume()
		{
			Run run = new Run();
			run.Do("frames 62", "tap BgmOffButton", "tap BgmOnButton", "frames 1");
			Assert.Contains("sound_on_button_on", run.Line("BgmOnButton"));
			// Switching off and then on again restores the full 1.00, not 0.
			Assert.Contains("sound common_bgm volume=1.00 loop=true", run.Do("tap OkButton", "frames 2", "dump"));
		}

		[Fact]
		public void TitleShowsTheRecordedHighScoreInSixDigits()
		{
			Run first = new Run();
			first.Do("frames 62", "tap OkButton", "frames 2");
			Assert.Contains("text=\"000000\"", first.Line("HighScoreText"));
			// Writes a high score straight into the record save data, and a relaunch reads it,
			// padded to six digits.
			App.RecordSaveData record = App.Global.referSaveData<App.RecordSaveData>(first.game.mainFrame, App.Global.SaveDataId.Record);
			record.highScore = 4321;
			record.writeBinaryFile();

			Run second = new Run(first.save);
			second.Do("frames 62");
			Assert.Contains("text=\"004321\"", second.Line("HighScoreText"));
		}

		[Fact]
		public void SaveFileIsEncryptedBehindItsSha256Header()
		{
			Run run = new Run();
			run.Do("frames 62", "tap OkButton", "frames 2");
			byte[] file = File.ReadAllBytes(Path.Combine(run.save, "cost"));
			// The first 32 bytes must be the SHA-256 of everything from byte 36 on; this test does
			// not check bytes 32 to 35.
			byte[] body = file[36..];
			Assert.Equal(SHA256.HashData(body), file[..32]);
			// The plain field name does not appear in the file bytes.
			Assert.DoesNotContain("firstSettingsCompleted", Encoding.UTF8.GetString(file));
		}

		[Theory]
		[InlineData("damaged")]
		[InlineData("foreign")]
		[InlineData("short")]
		public void BadSaveFileIsReadAsTheDefaults(string kind)
		{
			Run first = new Run();
			first.Do("frames 62", "tap BgmOffButton", "tap OkButton", "frames 2");
			string path = Path.Combine(first.save, "cost");
			byte[] file = File.ReadAllBytes(path);
			// Damaged flips bits of the last byte so the hash no longer matches. Foreign replaces
			// the file with plain JSON and no header, and short leaves 20 bytes, fewer than the
			// 32-byte hash.
			if(kind == "damaged")
			{
				file[file.Length - 1] ^= 0x55;
			}
			else if(kind == "foreign")
			{
				file = Encoding.UTF8.GetBytes("{\"firstSettingsCompleted\":true,\"bgmEnable\":false,\"seEnable\":false} written by someone else");
			}
			else
			{
				file = new byte[20];
			}
			File.WriteAllBytes(path, file);

			Run second = new Run(first.save);
			second.Do("frames 62");
			// Each bad file is read as the defaults, so first settings show again with BGM on.
			Assert.NotNull(second.Line("OkButton"));
			Assert.Contains("sound_on_button_on", second.Line("BgmOnButton"));
		}

		[Fact]
		public void SoundsPauseWithTheAppAndResume()
		{
			Run run = new Run();
			run.Do("frames 62", "tap OkButton", "frames 2");
			Assert.Contains("sound common_bgm volume=1.00 loop=true", run.Do("dump"));
			run.Do("pause");
			// While the app is paused no sound lines appear, even after 5 frames.
			Assert.DoesNotContain("sound ", run.Do("frames 5", "dump"));
			run.Do("resume");
			Assert.Contains("sound common_bgm volume=1.00 loop=true", run.Do("frames 1", "dump"));
		}

		[Fact]
		public void BgmFadesInToItsMaxVolume()
		{
			Run run = new Run();
			run.Do("frames 62", "tap OkButton", "frames 2");
			Common.SoundManager sound = run.game.mainFrame.getSoundManager();
			sound.setBGMMaxVolume(0.5f);
			// The BGM is started with a volume of 1.0 but is held at the 0.5 maximum, and reads
			// 0.50 after 12 frames.
			sound.playBGM(0, 1.0f, 10, true);
			Assert.Contains("sound common_bgm volume=0.50 loop=true", run.Do("frames 12", "dump"));
		}

		[Fact]
		public void FadeToAPauseKeepsTheVolumeToResumeWith()
		{
			Common.FadeVolume fade = new Common.FadeVolume();
			fade.setRate(0.8f);
			// Fading from 0.8 to 0 with OUT_PAUSE reports VOL on the first calc and OUT_PAUSE on
			// the second, and getRate still returns 0.8 to resume with.
			fade.changeRate(0f, 2, Common.FadeVolume.FADE_NO.OUT_PAUSE);
			Assert.Equal(Common.FadeVolume.FADE_NO.VOL, fade.FadeVolCalc());
			Assert.Equal(Common.FadeVolume.FADE_NO.OUT_PAUSE, fade.FadeVolCalc());
			Assert.Equal(0.8f, fade.getRate());
		}

		// A BGM list of sounds from the SE folder.
		private sealed class SeAsBgm : Common.SoundListBase
		{
			/// <summary>
			/// These names only load once the BGM data path points at the SE folder.
			/// </summary>
			private static readonly string[] NAMES = { "ok", "miss", "turn" };
			public override string getName(int no) { return NAMES[no]; }
			public override PARAM getParam(int no) { return new PARAM(0, Common.SoundManager.VOL_MAX, true); }
			public override int getDataNum() { return NAMES.Length; }
		}

		// Both clips cached for the two BGM channels end up bound to the second one; a third clip
		// then takes the cache entry whose channel no longer plays it.
		[Fact]
		public void NewBgmClipTakesTheCacheEntryNoChannelPlays()
		{
			Run run = new Run();
			run.Do("frames 1");
			Common.SoundManager sound = run.game.mainFrame.getSoundManager();
			sound.setBGMDataPath(Common.SoundManager.SE_DATA_BASE_PATH);
			sound.setBGMList(new SeAsBgm());
			sound.playBGM(0);
			sound.playBGM(1);
			sound.playBGM(0);
			// The calls leave clips 0 and 1 in the two cache entries, and clip 2 must take ok's
			// entry, so turn plays and no ok line remains.
			sound.playBGM(0, 1.0f, 0, true);
			sound.playBGM(2);
			string played = run.Do("frames 1", "dump");
			Assert.Contains("sound turn volume=1.00 loop=true", played);
			Assert.DoesNotContain("sound ok ", played);
		}

		[Fact]
		public void SpriteWithEditedRectKeepsAllFourBorders()
		{
			Run run = new Run();
			run.Do("frames 1");
			Common.SpriteTexture texture = run.game.mainFrame.getTextureManager().getSpriteTexture((uint)App.Global.TextureId.SplashImage);
			Sprite sprite = texture.getSpriteObjectArray()[0];
			// Swaps in a sprite with borders 1, 2, 3 and 4 and then edits its rect; the rebuilt
			// sprite must carry the same four borders.
			texture.getSpriteObjectArray()[0] = Sprite.Create(sprite.texture, sprite.rect, new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.Tight, new Vector4(1, 2, 3, 4));
			texture.setSpriteTextureRect(0, new Rect(0, 0, 8, 8));
			Assert.Equal(new Vector4(1, 2, 3, 4), texture.getSpriteObjectArray()[0].border);
		}

		[Fact]
		public void RenderTextureSetUpAgainOrDeletedIsDestroyed()
		{
			Run run = new Run();
			run.Do("frames 1");
			Common.SimpleRenderTexture renderTexture = run.game.mainFrame.getRenderTextureManager().createSimpleRenderTexture(0, 0);
			// The second setup replaces the first texture, and deleting releases the second. A
			// frame later, Unity's == shows both destroyed.
			renderTexture.setupRenderTexture(new Vector2Int(64, 64), RenderTextureFormat.ARGB32, Common.RenderTextureBase.DepthFormat.None);
			RenderTexture first = renderTexture.getRenderTextureObject();
			renderTexture.setupRenderTexture(new Vector2Int(64, 64), RenderTextureFormat.ARGB32, Common.RenderTextureBase.DepthFormat.None);
			RenderTexture second = renderTexture.getRenderTextureObject();
			run.game.mainFrame.getRenderTextureManager().deleteRenderTexture(renderTexture);
			run.Do("frames 1");
			Assert.True(first == null);
			Assert.True(second == null);
		}

		[Fact]
		public void MisspelledPlatformGetsTheUsageAndANumberOutOfRangeIsABadCommand()
		{
			// Main returns 2 for a misspelled platform, and an out-of-range frame count is echoed
			// as a bad command.
			Assert.Equal(2, Player.Program.Main(new[] { "--platform", "Andriod" }));
			Assert.Equal("bad command: frames 99999999999\n", new Run().Do("frames 99999999999"));
		}
	}
}
