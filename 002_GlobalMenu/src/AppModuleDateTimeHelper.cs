/*
 * Parses date strings and measures them against the presumed server time from AppNetDataContainer.
 * The gap is turned into a localized "days, hours or minutes" message, and a DateTime can also be
 * converted to Unix seconds. Each string overload parses through GetDateTime and then forwards to
 * its DateTime overload, so the parse fallback applies on every path except a null or empty string
 * given to GetMsgCalcDiff.
 */
using UnityEngine;
using System;

public class AppModuleDateTimeHelper
{
	public struct sMsgInfo
	{
		public bool isValid;
		public String message;
	}

	public AppModuleDateTimeHelper()
	{
	}

	//日時文字列からDateTimeを取得
	public static DateTime GetDateTime(string date)
	{
		DateTime dtObj = new DateTime();
		if (DateTime.TryParse(date, out dtObj))
		{
			return dtObj;
		}
		else
		{
			// When the input cannot be parsed, the result comes from parsing this fixed literal
			// instead of the input.
			return DateTime.Parse(@"001-01-01 00:00:00");
		}
	}

	//日時文字列からyy/MM/ddに変換
	public static string GetDateTimeToYYMMDD(string date)
	{
		DateTime work = GetDateTime(date);
		return work.ToString("yy/MM/dd");
	}

	//現在と文字列日時の差分
	public static TimeSpan CalcDiffDateTime(string date, bool fromNow = true)
	{
		return CalcDiffDateTime(GetDateTime(date), fromNow);
	}

	//現在の時間とdateTimeとの時間差を返す
	public static TimeSpan CalcDiffDateTime(DateTime dateTime, bool fromNow = true)
	{
		DateTime nowDateTime = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		TimeSpan ret = new TimeSpan();
		// With fromNow true the span is now minus dateTime, which is positive for past dates. With
		// false it is dateTime minus now, which is positive for future dates.
		if (fromNow)
		{
			ret = nowDateTime.Subtract(dateTime);
		}
		else
		{
			ret = dateTime.Subtract(nowDateTime);
		}
		return ret;
	}

	//時間差情報から時と分、日を判定し、該当するメッセージを返す
	public static sMsgInfo GetMsgCalcDiff(string date, bool fromNow, int localizeID)
	{
		sMsgInfo info = new sMsgInfo();
		// A null or empty string returns isValid false with a null message, without reading the
		// clock.
		if (String.IsNullOrEmpty(date))
		{
			info.isValid = false;
			return info;
		}
		return GetMsgCalcDiff(GetDateTime(date), fromNow, localizeID);
	}

	public static sMsgInfo GetMsgCalcDiff(DateTime date, bool fromNow, int localizeID)
	{
		sMsgInfo info = new sMsgInfo();
		TimeSpan work = CalcDiffDateTime(date, fromNow);

		// Any id in a group selects that group's three messages. The days message is used if Days
		// > 0, else the hours message if Hours > 0, else minutes. For example, 1 day 3 hours gives
		// message 1005 with 1, and 2 h 40 m gives 1006 with 2. A negative span such as -2 h has
		// Days 0 and Hours -2, so it falls to minutes, and Mathf.Max clamps the value to 0.
		switch (localizeID)
		{
		case 1005:
		case 1006:
		case 1007:
			info.isValid = true;
			if (work.Days > 0)
				{ info.message = String.Format(AppLocalize.GetInstance().GetMsg(1005), Mathf.Max(work.Days,0)); }
			else
			if (work.Hours > 0)
				{ info.message = String.Format(AppLocalize.GetInstance().GetMsg(1006), Mathf.Max(work.Hours,0)); }
			else
				{ info.message = String.Format(AppLocalize.GetInstance().GetMsg(1007), Mathf.Max(work.Minutes,0)); }
			break;
		case 8:
		case 9:
		case 10:
			info.isValid = true;
			if (work.Days > 0)
				{ info.message = String.Format(AppLocalize.GetInstance().GetMsg(8), Mathf.Max(work.Days,0)); }
			else
			if (work.Hours > 0)
				{ info.message = String.Format(AppLocalize.GetInstance().GetMsg(9), Mathf.Max(work.Hours,0)); }
			else
				{ info.message = String.Format(AppLocalize.GetInstance().GetMsg(10), Mathf.Max(work.Minutes,0)); }
			break;
		// Unlisted ids leave isValid false and message null.
		default:
			break;
		}

		return info;
	}

	//ローカル時間をUnixUtcに変換
	public static long GetUnixTimeUtc(DateTime time)
	{
		DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// ToUniversalTime treats an Unspecified kind as local time. The long cast drops fractional
		// seconds toward zero.
		TimeSpan diff = time.ToUniversalTime() - UnixEpoch;
		return (long)diff.TotalSeconds;
	}
}
