/*
 * Sends HTTP GET and POST requests through Unity's WWW and keeps an in-memory response cache that
 * every HttpClient shares. sendRequest only builds a Connection, and the Connection constructor
 * does the work: it checks the cache, then either replays a cached response at once or starts the
 * WWW request and runs proc as a coroutine on the main frame. proc waits for completion, reads the
 * status code from the response headers, stores the body, adds successful responses to the static
 * ConnectionCacheManager and then notifies the Receiver. Cache lookups match on a
 * ConnectionCacheEntryKey built from the method, URL, parameters and extra headers, and entries
 * expire by Unix time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Common
{
	/// <summary>HTTP用クライアント</summary>
	public class HttpClient : ClientBase
	{
		// ========================================================================================

		/// <summary>共有＜コネクション キャッシュ マネージャ＞</summary>
		private static ConnectionCacheManager s_ConnectionCacheManager = new ConnectionCacheManager();

		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		public HttpClient()
		{
		}

		/// <summary>リクエストを送信する</summary>
		/// <param name="method">メソッド</param>
		/// <param name="url">URL</param>
		/// <param name="parameterMap">パラメータ</param>
		/// <param name="receiver">レシーバー</param>
		/// <param name="cacheSavedTerm">キャッシュデータ保存期間（秒）/ （値が0ならキャッシュは無効）</param>
		public Connection sendRequest(
			string method,
			string url,
			Dictionary<string, string> parameterMap = null,
			Dictionary<string, string> addHeaderMap = null,
			Receiver receiver = null,
			double cacheSavedTerm = -1.0
		)
		{
			// All the work happens in the Connection constructor. After a cache hit or a failed
			// start, the receiver's onReceiveComplete runs before this line returns, so a receiver
			// can be called before the caller holds the Connection.
			Connection connection = new Connection(getMainFrame(), method, url, parameterMap, addHeaderMap, receiver, cacheSavedTerm);

			return connection;
		}

		/// <summary>初期化</summary>
		public override void initialize()
		{
			base.initialize();
		}

		/// <summary>解放</summary>
		public override void release()
		{
			base.release();
		}

		/// <summary>＜コネクション キャッシュ マネージャ＞を取得する</summary>
		public static ConnectionCacheManager getConnectionCacheManager()
		{
			return s_ConnectionCacheManager;
		}

		// ========================================================================================

		/// <summary>コネクション</summary>
		public class Connection
		{
			private MainFrame m_MainFrame = null;
			private string m_RequestMethod = null;
			private string m_RequestURL = null;
			private Dictionary<string, string> m_RequestParameterMap = null;
			private Dictionary<string, string> m_RequestAddHeaderMap = null;
			private Receiver m_Receiver = null;
			private double m_CacheSavedTerm = 0.0;
			/// <summary>
			/// Stays 0 (ResponseStatusCode.None) until proc reads a status or a cache hit copies
			/// one in, so isResponseOK is false while a request is pending or after it failed to
			/// start.
			/// </summary>
			private uint m_ResponseStatusCode = 0;
			private Dictionary<string, string> m_ResponseHeaderMap = null;
			private byte[] m_ResponseDataBinary = null;
			/// <summary>
			/// Null after a failed start. On a cache hit this is the WWW object stored with the
			/// entry, the same object used by the connection that first fetched it.
			/// </summary>
			private WWW m_WWWObject = null;

			internal Connection(
				MainFrame mainFrame,
				string method,
				string url,
				Dictionary<string, string> parameterMap,
				Dictionary<string, string> addHeaderMap,
				Receiver receiver, 
				double cacheSavedTerm
			)
			{
				m_MainFrame = mainFrame;
				m_RequestMethod = method;
				m_RequestURL = url;
				m_RequestParameterMap = parameterMap;
				m_RequestAddHeaderMap = addHeaderMap;
				m_Receiver = receiver;
				// A term of 0 turns off both cache lookup and storing. A positive term sets an
				// expiry that many seconds ahead, and the default -1 (any negative) stores entries
				// with no expiry.
				m_CacheSavedTerm = cacheSavedTerm;
				// Set only after a cache hit is replayed or the WWW request is started. Any
				// exception before that, including the ConnectionException checks below, leaves it
				// false and leads to the failure block after the catch.
				bool requestSucceeded = false;
				try
				{
					if( m_RequestMethod == null ) throw new ConnectionException("Invalid request method!");
					if( m_RequestURL == null ) throw new ConnectionException("Invalid request URL!");

					// キャッシュ確認
					ConnectionCacheEntryContents cacheEntryContents = m_CacheSavedTerm == 0.0 ? null : s_ConnectionCacheManager.findCache(
						new ConnectionCacheEntryKey(m_RequestMethod, m_RequestURL, m_RequestParameterMap, m_RequestAddHeaderMap)
					);
					// A term of 0 skips the lookup entirely, so such requests always go to the
					// network even when an entry exists.
					if( cacheEntryContents != null )
					{
						// キャッシュを返す
						m_ResponseStatusCode = cacheEntryContents.getResponseStatusCode();
						m_ResponseHeaderMap = cacheEntryContents.getResponseHeaderMap();
						m_ResponseDataBinary = cacheEntryContents.getResponseDataBinary();
						m_WWWObject = cacheEntryContents.getWWWObject();

						// The receiver is told here, synchronously and before requestSucceeded is
						// set; no coroutine runs for a cache hit.
						if( m_Receiver != null ) m_Receiver.onReceiveComplete(this);

						requestSucceeded = true;
						Debug.Log(string.Format
						(
							"Found HTTP connection cache. [{0}] [{1}] [{2}] [{3} bytes] [{4}]",
							m_RequestMethod,
							m_RequestURL,
							m_ResponseStatusCode,
							m_ResponseDataBinary.Length,
							cacheEntryContents.getExpiresUnixTime() != null
								? TimeUtility.makeLocalDateTimeFromUnixTime(cacheEntryContents.getExpiresUnixTime().Value).ToString() 
								: "-"
						));
					}
					else
					{
						// 送信データ作成
						string parameter = string.Empty;
						// Builds key=value pairs joined with & in the dictionary's enumeration
						// order, URL-escaping only the values as UTF-8. For example, {a:"1",
						// n:"2"} gives "a=1&n=2".
						if( m_RequestParameterMap != null )
						{
							StringBuilder oBuilder = new StringBuilder();
							foreach( KeyValuePair<string, string> stParameter in m_RequestParameterMap )
							{
								if( oBuilder.Length > 0 ) oBuilder.Append("&");
								oBuilder.Append(stParameter.Key);
								oBuilder.Append("=");
								oBuilder.Append(WWW.EscapeURL(stParameter.Value, Encoding.UTF8));
							}
							parameter = oBuilder.ToString();
						}

						// GETリクエスト作成
						if( string.Compare(m_RequestMethod, HttpCommon.REQUEST_METHOD_GET, true) == 0 )
						{
							// Methods are matched ignoring case, so "get" also takes this path.
							// Parameters are added to the query: "/p" becomes "/p?a=1", and
							// "/p?x=1" becomes "/p?x=1&a=1".
							string oURLGet = m_RequestURL;
							if( parameter.Length > 0 )
							{
								StringBuilder oBuilder = new StringBuilder(m_RequestURL);
								oBuilder.Append(oURLGet.IndexOf("?") >= 0 ? "&" : "?");
								oBuilder.Append(parameter);
								oURLGet = oBuilder.ToString();
							}
							// リクエスト生成・リクエスト開始
							m_WWWObject = m_RequestAddHeaderMap != null ? new WWW(oURLGet, null, m_RequestAddHeaderMap) : new WWW(oURLGet);
						}
						// POSTリクエスト作成
						else if( string.Compare(m_RequestMethod, HttpCommon.REQUEST_METHOD_POST, true) == 0 )
						{
							// 送信バイナリにデータを流し込んでおく
							byte[] oPostData = null;
							// With no parameters the body is a zero-length array, not null. WWW
							// sends a POST only when it is given a body array, so null here would
							// make the request a GET.
							if( parameter.Length > 0 )
							{
								oPostData = Encoding.UTF8.GetBytes(parameter);
							}
							if( oPostData == null )
							{
								oPostData = new byte[0];
							}
							// リクエスト生成
							m_WWWObject = new WWW(m_RequestURL, oPostData, m_RequestAddHeaderMap);
						}
						// サポートしていないリクエストメソッドなので例外をスロー
						else
						{
							// Any method other than GET or POST reaches the catch below, which
							// logs it and then runs the failure path.
							throw new ConnectionException(string.Format("Unsupported request method! [{0}]", m_RequestMethod));
						}

						// 実行待ち
						m_MainFrame.StartCoroutine(proc());

						// リクエスト開始済みフラグを立てる
						requestSucceeded = true;
						// The request is already running, and proc, started just above, delivers
						// progress and the result on later frames.
						Debug.Log(string.Format("Send HTTP request. [{0}] [{1}]", m_RequestMethod, m_RequestURL));
					}
				}
				catch( Exception oException )
				{
					// Exceptions from the steps above are logged and not rethrown.
					Debug.LogException(oException);
				}
				// リクエスト開始に失敗した時
				if( !requestSucceeded )
				{
					Debug.Log(string.Format("Failed send HTTP request! [{0}] [{1}]", m_RequestMethod, m_RequestURL));
					// Even on failure the receiver gets onReceiveComplete, with a null WWW object.
					// The status stays 0 unless a cache hit had already copied one in.
					m_WWWObject = null;
					if( m_Receiver != null ) m_Receiver.onReceiveComplete(this);
				}
			}

			/// <summary>リクエストメソッドを取得する</summary>
			public string getRequestMethod(){ return m_RequestMethod; }
			
			/// <summary>リクエストURLを取得する</summary>
			public string getRequestURL(){ return m_RequestURL; }
			
			/// <summary>リクエストパラメータを取得する</summary>
			public Dictionary<string, string> getRequestParameterMap(){ return m_RequestParameterMap; }
			
			/// <summary>リクエスト追加ヘッダを取得する</summary>
			public Dictionary<string, string> getRequestAddHeaderMap(){ return m_RequestAddHeaderMap; }

			/// <summary>レシーバーを取得する</summary>
			public Receiver getReceiver(){ return m_Receiver; }

			/// <summary>キャッシュデータ保存期間（秒）を取得する</summary>
			public double getCacheSavedTerm(){ return m_CacheSavedTerm; }

			/// <summary>レスポンスが正常かを確認する</summary>
			public bool isResponseOK()
			{
				// Only exactly 200 counts as success; other 2xx codes, and 0 when no status was
				// read, give false.
				return m_ResponseStatusCode == (uint)HttpCommon.ResponseStatusCode.OK200;
			}

			/// <summary>レスポンスステータスコードを取得する</summary>
			public uint getResponseStatusCode()
			{
				return m_ResponseStatusCode;
			}

			/// <summary>レスポンスヘッダを取得する</summary>
			public Dictionary<string, string> getResponseHeaderMap()
			{
				return m_ResponseHeaderMap;
			}

			/// <summary>受信したデータを完成したバイナリを取得する</summary>
			public Byte[] getResponseDataBinary()
			{
				return m_ResponseDataBinary;
			}

			/// <summary>メインフレームを取得する</summary>
			public MainFrame getMainFrame()
			{
				return m_MainFrame;
			}

			/// <summary>接続管理オブジェクトを取得する</summary>
			public WWW getWWWObject()
			{
				return m_WWWObject;
			}

			// ------------------------------------------------

			internal IEnumerator proc()
			{
				// ステータスが完了するまで何度もループ
				do
				{
					yield return null;
					// The loop yields once before its first check, so progress and completion
					// always arrive on a later frame than the constructor. Progress is reported
					// once per frame until isDone.
					if( m_Receiver != null ) m_Receiver.onReceiveProgress(this, m_WWWObject.progress);
				}
				while( m_WWWObject.isDone == false );

				try
				{
					// ■レスポンスヘッダ
					m_ResponseHeaderMap = m_WWWObject.responseHeaders;
					// The status comes only from the STATUS header. Without that header, and with
					// no exception, the code stays 0 and the response counts as failed.
					if( m_ResponseHeaderMap != null && m_ResponseHeaderMap.ContainsKey(HttpCommon.HEADER_NAME_RESPONSE_STATUS) )
					{
						string responseStatusString = m_ResponseHeaderMap[HttpCommon.HEADER_NAME_RESPONSE_STATUS];
						// Captures the number after the protocol token: "HTTP/1.1 404 Not Found"
						// gives 404, and "HTTP 200" gives 200.
						Regex r = new Regex(@"^HTTP(?:/[0-9]+.[0-9]|) ([0-9]+)");
						Match m = r.Match(responseStatusString);
						if( m.Success )
						{
							m_ResponseStatusCode = Convert.ToUInt32(m.Groups[1].Value);
						}
					}
				}
				catch( Exception exception )
				{
					Debug.LogException(exception);
					// If reading the headers threw but WWW reports no error text, the response is
					// treated as 200 OK.
					if( string.IsNullOrEmpty(m_WWWObject.error) )
					{
						m_ResponseStatusCode = (uint)HttpCommon.ResponseStatusCode.OK200;
					}
					else
					{
						Debug.Log(m_WWWObject.error);
					}
				}

				// ■レスポンスデータ
				m_ResponseDataBinary = m_WWWObject.bytes;

				// ■キャッシュ
				if( m_CacheSavedTerm != 0.0 && this.isResponseOK() )
				{
					// A non-negative term t sets the expiry to now + t seconds; for example, t =
					// 60 at Unix time 1000 expires at 1060. A negative term gives null, which
					// findCache treats as never expiring. Only 200 responses are stored, and a
					// later success for an equal key replaces the entry.
					double? cacheExpiresUnixTime = m_CacheSavedTerm >= 0.0 ? TimeUtility.getNowUnixTime() + m_CacheSavedTerm : (double?)null;
					s_ConnectionCacheManager.entryCache
					(
						new ConnectionCacheEntryKey(m_RequestMethod, m_RequestURL, m_RequestParameterMap, m_RequestAddHeaderMap),
						new ConnectionCacheEntryContents(cacheExpiresUnixTime, m_ResponseStatusCode, m_ResponseHeaderMap, m_ResponseDataBinary, m_WWWObject)
					);
				}

				// ■通知
				if( m_Receiver != null ) m_Receiver.onReceiveComplete(this);
				Debug.Log(string.Format(
					"Completed HTTP request. [{0}] [{1}] [{2}] [{3} bytes]",
					m_RequestMethod,
					m_RequestURL,
					m_ResponseStatusCode,
					m_ResponseDataBinary.Length)
				);
			}
		}

		/// <summary>コネクションに関する例外</summary>
		public class ConnectionException : Exception
		{
			/// <summary>
			/// Private, so every ConnectionException carries a message.
			/// </summary>
			private ConnectionException() {}
			
			public ConnectionException( String message )
			: base( message )
			{}

			public ConnectionException( String message, Exception innerException )
			: base( message, innerException )
			{}
		}

		/// <summary>コネクション キャッシュ マネージャ</summary>
		public class ConnectionCacheManager
		{
			/// <summary>
			/// Keyed by ConnectionCacheEntryKey, which compares request contents for both hashing
			/// and equality, so two separately built keys for the same request reach the same
			/// entry.
			/// </summary>
			private Dictionary<ConnectionCacheEntryKey, ConnectionCacheEntryContents> m_EntryMap = new Dictionary<ConnectionCacheEntryKey, ConnectionCacheEntryContents>();

			public ConnectionCacheManager()
			{}

			/// <summary>登録する</summary>
			public void entryCache(ConnectionCacheEntryKey entryKey, ConnectionCacheEntryContents entryContents)
			{
				// Overwrites any existing entry for an equal key.
				m_EntryMap[entryKey] = entryContents;
			}

			/// <summary>検索する</summary>
			public ConnectionCacheEntryContents findCache(ConnectionCacheEntryKey entryKey)
			{
				if( m_EntryMap.ContainsKey(entryKey) == false ) return null;

				ConnectionCacheEntryContents entryContents = m_EntryMap[entryKey];
				double? cacheEntryExpiresUnixTime = entryContents.getExpiresUnixTime();
				// Expiry is checked only on lookup: an entry is removed the first time it is found
				// at or after its expiry time. Entries that are never looked up again stay until
				// they are overwritten or cleared, and a null expiry never expires.
				if( cacheEntryExpiresUnixTime != null && TimeUtility.getNowUnixTime() >= cacheEntryExpiresUnixTime.Value )
				{
					// 期限切れ
					m_EntryMap.Remove(entryKey);
					return null;
				}
				return entryContents;
			}

			/// <summary>全てのキャッシュを破棄する</summary>
			public void clearAllCache()
			{
				m_EntryMap.Clear();
			}
		}

		/// <summary>コネクションキャッシュ登録用キー</summary>
		public class ConnectionCacheEntryKey : IEquatable<ConnectionCacheEntryKey>
		{
			private readonly string m_RequestMethod;
			private readonly string m_RequestURL;
			private readonly Dictionary<string, string> m_RequestParameterMap;
			private readonly Dictionary<string, string> m_RequestAddHeaderMap;
			/// <summary>
			/// Computed once here. The key holds references to the caller's dictionaries rather
			/// than copies, so those must not change after the key is used, or the stored hash no
			/// longer matches the contents.
			/// </summary>
			private readonly int m_HashCode;

			public ConnectionCacheEntryKey(
				string method,
				string url,
				Dictionary<string, string> parameterMap,
				Dictionary<string, string> addHeaderMap
			)
			{
				m_RequestMethod = method;
				m_RequestURL = url;
				m_RequestParameterMap = parameterMap;
				m_RequestAddHeaderMap = addHeaderMap;
				m_HashCode = calculateHashCode(
					method,
					url,
					parameterMap,
					addHeaderMap
				);
			}

			/// <summary>リクエストメソッドを取得する</summary>
			public string getRequestMethod(){ return m_RequestMethod; }
			
			/// <summary>リクエストURLを取得する</summary>
			public string getRequestURL(){ return m_RequestURL; }
			
			/// <summary>リクエストパラメータを取得する</summary>
			public Dictionary<string, string> getRequestParameterMap(){ return m_RequestParameterMap; }

			/// <summary>リクエスト追加ヘッダを取得する</summary>
			public Dictionary<string, string> getRequestAddHeaderMap(){ return m_RequestAddHeaderMap; }
			
			/// <summary>
			/// Dictionary's default comparer reaches this explicit implementation through
			/// IEquatable. A field matches when both references are equal (including both null) or
			/// when both are non-null with equal contents. Maps must have the same count and the
			/// same value for each key, whatever their insertion order. Strings are compared with
			/// CompareTo, which is case-sensitive.
			/// </summary>
			bool IEquatable<ConnectionCacheEntryKey>.Equals(ConnectionCacheEntryKey other)
			{
				if( m_RequestMethod != other.m_RequestMethod )
				{
					if( m_RequestMethod == null || other.m_RequestMethod == null ) return false;
					if( m_RequestMethod.CompareTo(other.m_RequestMethod) != 0 ) return false;
				}
				if( m_RequestURL != other.m_RequestURL )
				{
					if( m_RequestURL == null || other.m_RequestURL == null ) return false;
					if( m_RequestURL.CompareTo(other.m_RequestURL) != 0 ) return false;
				}
				if( m_RequestParameterMap != other.m_RequestParameterMap )
				{
					if( m_RequestParameterMap == null || other.m_RequestParameterMap == null ) return false;
					if( m_RequestParameterMap.Count != other.m_RequestParameterMap.Count ) return false;
					foreach( KeyValuePair<string, string> stParameter in m_RequestParameterMap )
					{
						if( other.m_RequestParameterMap.ContainsKey(stParameter.Key) == false ) return false;
						if( stParameter.Value.CompareTo(other.m_RequestParameterMap[stParameter.Key]) != 0 ) return false;
					}
				}
				if( m_RequestAddHeaderMap != other.m_RequestAddHeaderMap )
				{
					if( m_RequestAddHeaderMap == null || other.m_RequestAddHeaderMap == null ) return false;
					if( m_RequestAddHeaderMap.Count != other.m_RequestAddHeaderMap.Count ) return false;
					foreach( KeyValuePair<string, string> stParameter in m_RequestAddHeaderMap )
					{
						if( other.m_RequestAddHeaderMap.ContainsKey(stParameter.Key) == false ) return false;
						if( stParameter.Value.CompareTo(other.m_RequestAddHeaderMap[stParameter.Key]) != 0 ) return false;
					}
				}
				return true;
			}

			public override int GetHashCode()
			{
				return m_HashCode;
			}

			// --------------------------------

			private static int calculateHashCode(
				string method,
				string url,
				Dictionary<string, string> parameterMap,
				Dictionary<string, string> addHeaderMap
			)
			{
				// Joins the method, the URL and each map's keys and values in ordinal key order,
				// so maps with the same pairs inserted in different orders hash alike. A null map
				// and an empty map add nothing and hash the same, while Equals still tells them
				// apart.
				StringBuilder combinedString = new StringBuilder();
				if( method != null ) combinedString.Append(method);
				if( url != null ) combinedString.Append(url);
				if( parameterMap != null )
				{
					foreach( KeyValuePair<string, string> parameter in parameterMap.OrderBy(pair => pair.Key, StringComparer.Ordinal) )
					{
						combinedString.Append(parameter.Key);
						combinedString.Append(parameter.Value);
					}
				}
				if( addHeaderMap != null )
				{
					foreach( KeyValuePair<string, string> parameter in addHeaderMap.OrderBy(pair => pair.Key, StringComparer.Ordinal) )
					{
						combinedString.Append(parameter.Key);
						combinedString.Append(parameter.Value);
					}
				}
				return combinedString.ToString().GetHashCode();
			}
		}

		/// <summary>コネクションキャッシュ登録用内容</summary>
		public class ConnectionCacheEntryContents
		{
			/// <summary>
			/// Null means the entry never expires.
			/// </summary>
			private readonly double? m_ExpiresUnixTime;
			private readonly uint m_ResponseStatusCode;
			private readonly Dictionary<string, string> m_ResponseHeaderMap;
			private readonly byte[] m_ResponseDataBinary;
			/// <summary>
			/// The WWW object of the request that produced the entry; each cache hit hands this
			/// same object to its Connection.
			/// </summary>
			private readonly WWW m_WWWObject;

			public ConnectionCacheEntryContents(
				double? expiresUnixTime,
				uint statusCode,
				Dictionary<string, string> headerMap,
				byte[] dataBinary,
				WWW wwwObject
			)
			{
				m_ExpiresUnixTime = expiresUnixTime;
				m_ResponseStatusCode = statusCode;
				m_ResponseHeaderMap = headerMap;
				m_ResponseDataBinary = dataBinary;
				m_WWWObject = wwwObject;
			}
			
			/// <summary>有効期限（UNIX時間）を取得する</summary>
			public double? getExpiresUnixTime() { return m_ExpiresUnixTime; }
			
			/// <summary>レスポンスステータスコードを取得する</summary>
			public uint getResponseStatusCode() { return m_ResponseStatusCode; }
			
			/// <summary>レスポンスヘッダを取得する</summary>
			public Dictionary<string, string> getResponseHeaderMap() { return m_ResponseHeaderMap; }
			
			/// <summary>レスポンスデータを取得する</summary>
			public byte[] getResponseDataBinary() { return m_ResponseDataBinary; }

			/// <summary>接続管理オブジェクトを取得する</summary>
			public WWW getWWWObject() { return m_WWWObject; }
		}

		/// <summary>コネクションに対するレシーバー</summary>
		public interface Receiver
		{
			/// <summary>リクエスト完了通知</summary>
			void onReceiveComplete(Connection connection);

			/// <summary>データ受信中通知</summary>
			void onReceiveProgress(Connection connection, float progressRate);
		}
	}
}
