/*
 * Shared HTTP constants used by HttpClient: method names, which are matched ignoring case when
 * requests are built, header names, and status code values.
 */
namespace Common
{
	/// <summary>HTTPの共通情報</summary>
	public static class HttpCommon
	{
		// ========================================================================================

		/// <summary>リクエストメソッド（GET）</summary>
		public static readonly string REQUEST_METHOD_GET = "GET";

		/// <summary>リクエストメソッド（POST）</summary>
		public static readonly string REQUEST_METHOD_POST = "POST";

		/// <summary>ヘッダ項目名（コンテントサイズ）</summary>
		public static readonly string HEADER_NAME_CONTENT_LENGTH = "Content-Length";

		/// <summary>ヘッダ項目名（コンテントタイプ）</summary>
		public static readonly string HEADER_NAME_CONTENT_TYPE = "Content-Type";

		/// <summary>ヘッダ項目名（ステータスコード）</summary>
		public static readonly string HEADER_NAME_RESPONSE_STATUS = "STATUS";

		/// <summary>HTTPステータスコードの標準値</summary>
		public enum ResponseStatusCode : uint
		{
			/// <summary>
			/// A Connection reports None until a status is read or copied from the cache.
			/// </summary>
			None					= 0U,			// 未受信
			/// <summary>
			/// The only value isResponseOK accepts. proc also falls back to it when reading the
			/// headers throws and WWW reports no error.
			/// </summary>
			OK200					= 200U,			// 200 OK
			Unauthorized401			= 401U,			// 401 Unauthorized
			Forbidden403			= 403U,			// 403 Forbidden
			NotFound404				= 404U,			// 404 Not Found
			RequestTimeout408		= 408U,			// 408 Request Timeout
			InternalServerError500	= 500U,			// 500 Internal Server Error
		}
	}
}
