/*
 * Converts between Unix time in seconds and DateTime, counting from a fixed UTC epoch; the reverse
 * conversion returns local time.
 */
using System;

namespace Common
{
	/// <summary>時刻ユーティリティ</summary>
	public static class TimeUtility
	{
		private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>現在のUNIX時刻（秒）を取得する</summary>
		public static double getNowUnixTime()
		{
			return (DateTime.UtcNow - UNIX_EPOCH).TotalSeconds;
		}

		/// <summary>UNIX時刻（秒）からローカル日時を作る</summary>
		public static DateTime makeLocalDateTimeFromUnixTime(double unixTime)
		{
			return UNIX_EPOCH.AddSeconds(unixTime).ToLocalTime();
		}
	}
}
