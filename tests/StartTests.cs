using System.IO;
using System.Security.Cryptography;
using System.Text;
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
			first.Do("frames 62", "tap BgmOffButton", "tap SeOffButton", "frames 1");
			Assert.Contains("sound_off_button_on", first.Line("BgmOffButton"));
			Assert.Contains("sound_on_button_off", first.Line("BgmOnButton"));
			Assert.Contains("sound_off_button_on", first.Line("SeOffButton"));
			string title = first.Do("tap OkButton", "frames 2", "dump");
			Assert.Contains("sound common_bgm volume=0.00 loop=true", title);
			Assert.Contains("sound ok_button volume=0.00", title);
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
			Assert.Contains("sound common_bgm volume=1.00 loop=true", run.Do("tap OkButton", "frames 2", "dump"));
		}

		[Fact]
		public void TitleShowsTheRecordedHighScoreInSixDigits()
		{
			Run first = new Run();
			first.Do("frames 62", "tap OkButton", "frames 2");
			Assert.Contains("text=\"000000\"", first.Line("HighScoreText"));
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
			byte[] body = file[36..];
			Assert.Equal(SHA256.HashData(body), file[..32]);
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
			Assert.DoesNotContain("sound ", run.Do("frames 5", "dump"));
			run.Do("resume");
			Assert.Contains("sound common_bgm volume=1.00 loop=true", run.Do("frames 1", "dump"));
		}
	}
}
