/*
 * Tests the banner download and the HTTP response cache by running the game against a local HTTP
 * server. Server picks a free loopback port, maps the banner host to it through an environment
 * variable, clears the client's connection cache, and serves one of two generated PNGs to every
 * request while counting requests by path and header. The tests run commands through the game and
 * check the dumped sprite lines and request counts. Dispose restores the variable and clears the
 * cache again, so each test starts with an empty cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using Xunit;

namespace Tests
{
	public class BannerTests
	{
		const string BannerPath = "/appdoc/minigame20/17Takoyaki/banner_button.png";
		const string GalleryPath = "/appdoc/minigame20/gallery_banner.png";
		const string BannerUrl = "https://cdn.example" + BannerPath;
		const string GalleryUrl = "https://cdn.example" + GalleryPath;

		// Serves the banner images on 127.0.0.1 and sends cdn.example there (UNITY_STUB_HOST_MAP) for one test.
		sealed class Server : IDisposable
		{
			readonly HttpListener listener;
			/// <summary>
			/// The value before the test, restored in Dispose. It may be null, and restoring null
			/// removes the variable.
			/// </summary>
			readonly string saved = Environment.GetEnvironmentVariable("UNITY_STUB_HOST_MAP");
			public readonly ConcurrentDictionary<string, int> requests = new ConcurrentDictionary<string, int>();
			public int status = 200;
			public Version version = HttpVersion.Version11;

			public Server(bool up = true)
			{
				// Binds port 0 to get a free port from the system, then stops so the listener can
				// take that port.
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				Environment.SetEnvironmentVariable("UNITY_STUB_HOST_MAP", "cdn.example=127.0.0.1:" + port);
				// Clearing here keeps responses cached by an earlier test from answering this
				// test's requests.
				Common.HttpClient.getConnectionCacheManager().clearAllCache();
				// A down server leaves the host mapped to a port that nothing listens on, so
				// connections fail.
				if(!up)
				{
					return;
				}
				listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Start();
				new Thread(() =>
				{
					try
					{
						while(true)
						{
							HttpListenerContext context = listener.GetContext();
							string path = context.Request.Url.AbsolutePath;
							// The key is the path with the X-Test header value appended. With no
							// header, the null value adds nothing and the key is just the path.
							requests.AddOrUpdate(path + context.Request.Headers["X-Test"], 1, (_, n) => n + 1);
							byte[] body = path == GalleryPath ? Gallery : Banner;
							context.Response.ProtocolVersion = version;
							// The status and version are read on each request, and the same image
							// body is sent whatever the status.
							context.Response.StatusCode = status;
							context.Response.OutputStream.Write(body, 0, body.Length);
							context.Response.Close();
						}
					}
					catch(HttpListenerException)
					{
					}
					catch(ObjectDisposedException)
					{
					}
				}) { IsBackground = true }.Start();
			}

			public int Count(string path) => requests.TryGetValue(path, out int n) ? n : 0;

			public void Dispose()
			{
				listener?.Close();
				Environment.SetEnvironmentVariable("UNITY_STUB_HOST_MAP", saved);
				Common.HttpClient.getConnectionCacheManager().clearAllCache();
			}
		}

		// A small valid PNG (transparent RGBA) of the given size.
		static byte[] Png(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			void Chunk(string type, byte[] data)
			{
				byte[] all = new byte[4 + data.Length];
				System.Text.Encoding.ASCII.GetBytes(type).CopyTo(all, 0);
				data.CopyTo(all, 4);
				// Each chunk ends with a CRC-32 over its type and data, as PNG requires, computed
				// here bit by bit with the reflected polynomial.
				uint crc = 0xFFFFFFFF;
				foreach(byte b in all)
				{
					crc ^= b;
					for(int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
				png.Write(BigEndian((uint)data.Length));
				png.Write(all);
				png.Write(BigEndian(~crc));
			}
			byte[] header = new byte[13];
			BigEndian((uint)width).CopyTo(header, 0);
			BigEndian((uint)height).CopyTo(header, 4);
			// Bit depth 8 and colour type 6. The remaining zero bytes select the default
			// compression, filter and interlace.
			header[8] = 8;
			header[9] = 6;
			MemoryStream pixels = new MemoryStream();
			using(ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				// Each row is a filter byte followed by 4 bytes per pixel, so 482 wide gives 1929
				// bytes a row. All zeros mean no filter and transparent pixels.
				zlib.Write(new byte[(width * 4 + 1) * height]);
			}
			Chunk("IHDR", header);
			Chunk("IDAT", pixels.ToArray());
			Chunk("IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>
		/// The asserted banner rects, 480×210 at y 0 and y 211, both lie within the 482×421 image.
		/// </summary>
		static readonly byte[] Banner = Png(482, 421), Gallery = Png(880, 220);

		static byte[] BigEndian(uint value) => new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

		static Run About()
		{
			Run run = new Run();
			// Steps 62 frames, taps OkButton, then taps AboutButton, with two frames after each
			// tap.
			run.Do("frames 62", "tap OkButton", "frames 2", "tap AboutButton", "frames 2");
			return run;
		}

		[Fact]
		public void LogoPreloadsBothBannersThatAboutAndPlayShowFromTheCacheInTwoPatterns()
		{
			using Server server = new Server();
			Run run = About();
			Assert.Contains("sprite=" + GalleryUrl + "#0", run.Line("GameGalleryButton"));
			Assert.Contains("sprite=" + BannerUrl + "#0[0,211,480,210]", run.Line("FooterBackgroundImage"));
			// While the footer is pressed, the other half of the same banner texture is shown.
			run.Do("press 480 232", "frames 1");
			Assert.Contains("sprite=" + BannerUrl + "#0[0,0,480,210]", run.Line("FooterBackgroundImage"));

			run.Do("release", "frames 1", "tap BackButton", "frames 2", "tap StartButton", "frames 2");
			Assert.NotNull(run.Line("PauseButton"));
			Assert.Contains("sprite=" + BannerUrl + "#0[0,211,480,210]", run.Line("FooterBackgroundImage"));
			// One request per image across the About screen and the game shows that both screens
			// were served from the cache.
			Assert.Equal(1, server.Count(BannerPath));
			Assert.Equal(1, server.Count(GalleryPath));
		}

		[Fact]
		public void BannersShowTheirDefaultImagesWhenTheHostIsDown()
		{
			using Server server = new Server(up: false);
			Run run = About();
			// When nothing answers, each banner falls back to its built-in texture.
			Assert.Contains("sprite=Textures/Transparent#0", run.Line("GameGalleryButton"));
			Assert.Contains("sprite=Textures/Common/no_connect_banner#0", run.Line("FooterBackgroundImage"));
		}

		// The status line decides, not the body: the server sends the image whatever its status.
		[Theory]
		[InlineData("1.0", 200, true)]
		[InlineData("1.1", 404, false)]
		public void StatusLineDecidesBetweenTheDownloadedAndTheDefaultBanner(string version, int status, bool downloaded)
		{
			using Server server = new Server { status = status, version = Version.Parse(version) };
			Run run = About();
			Assert.Contains(downloaded ? "sprite=" + BannerUrl : "sprite=Textures/Common/no_connect_banner", run.Line("FooterBackgroundImage"));
			Assert.Contains(downloaded ? "sprite=" + GalleryUrl : "sprite=Textures/Transparent", run.Line("GameGalleryButton"));
			// A failed banner is requested twice here, while a successful one is requested once.
			Assert.Equal(downloaded ? 1 : 2, server.Count(BannerPath));
		}

		[Fact]
		public void CacheKeyIsMethodUrlParametersAndHeadersByContent()
		{
			Common.HttpClient.ConnectionCacheManager cache = new Common.HttpClient.ConnectionCacheManager();
			Common.HttpClient.ConnectionCacheEntryKey Key(string method, string url, string value, Dictionary<string, string> headers = null)
				=> new Common.HttpClient.ConnectionCacheEntryKey(method, url, new Dictionary<string, string> { ["a"] = value }, headers);
			Common.HttpClient.ConnectionCacheEntryContents contents = new Common.HttpClient.ConnectionCacheEntryContents(null, 200U, null, new byte[1], null);
			cache.entryCache(Key("GET", BannerUrl, "1"), contents);

			// Only a key with the same method, URL, parameters and headers finds the entry, and
			// the same contents object is returned.
			Assert.Same(contents, cache.findCache(Key("GET", BannerUrl, "1")));
			Assert.Null(cache.findCache(Key("POST", BannerUrl, "1")));
			Assert.Null(cache.findCache(Key("GET", GalleryUrl, "1")));
			Assert.Null(cache.findCache(Key("GET", BannerUrl, "2")));
			Assert.Null(cache.findCache(Key("GET", BannerUrl, "1", new Dictionary<string, string> { ["x"] = "y" })));

			cache.entryCache(Key("GET", GalleryUrl, "1", new Dictionary<string, string> { ["x"] = "y", ["z"] = "w" }), contents);
			// The headers match by content, so the same pairs in another order find the entry.
			Assert.Same(contents, cache.findCache(Key("GET", GalleryUrl, "1", new Dictionary<string, string> { ["z"] = "w", ["x"] = "y" })));
		}

		[Fact]
		public void CacheEntryPastItsTermIsDroppedAndFetchedAgain()
		{
			using Server server = new Server();
			Run run = new Run();
			run.Do("frames 1");
			Common.HttpClient client = run.game.mainFrame.getTextureManager().getHttpClient();
			string url = "https://cdn.example/term.png";
			// The last argument is the cache term, which the sleep below of 600 milliseconds
			// outlasts.
			client.sendRequest(HttpCommon.REQUEST_METHOD_GET, url, null, null, null, 0.5);
			run.Do("frames 2");
			Common.HttpClient.Connection cached = client.sendRequest(HttpCommon.REQUEST_METHOD_GET, url, null, null, null, 0.5);
			// Within the term, the second request is answered from the cache without a new request
			// to the server.
			Assert.True(cached.isResponseOK());
			Assert.Equal(1, server.Count("/term.png"));

			Thread.Sleep(600);
			client.sendRequest(HttpCommon.REQUEST_METHOD_GET, url, null, null, null, 0.5);
			run.Do("frames 2");
			Assert.Equal(2, server.Count("/term.png"));
		}

		// A GET hands its extra headers on; a term of zero takes nothing from the cache.
		[Fact]
		public void GetSendsItsHeadersAndTermZeroFetchesAgain()
		{
			using Server server = new Server();
			Run run = new Run();
			run.Do("frames 1");
			Common.HttpClient client = run.game.mainFrame.getTextureManager().getHttpClient();
			Dictionary<string, string> headers = new Dictionary<string, string> { ["X-Test"] = "1" };
			client.sendRequest(HttpCommon.REQUEST_METHOD_GET, "https://cdn.example/header.png", null, headers);
			run.Do("frames 2");
			// "/header.png1" is the path with the X-Test value 1, which shows that the header
			// reached the server.
			Assert.Equal(1, server.Count("/header.png1"));

			// A term of 0.0 skips the cache, so the same request is counted again.
			client.sendRequest(HttpCommon.REQUEST_METHOD_GET, "https://cdn.example/header.png", null, headers, null, 0.0);
			run.Do("frames 2");
			Assert.Equal(2, server.Count("/header.png1"));
		}
	}
}
