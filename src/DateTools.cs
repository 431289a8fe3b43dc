/*
 * Converts between DateTime values and Unix timestamps, and turns strings of epoch seconds into
 * Chinese-labelled text. Both string methods parse the same way: they add the seconds to the
 * local-time epoch, then either format the result or compare it with the current local time.
 */
using System;


public static class DateTools
{

    /// <summary>
    /// 得到标准UTC的Unix的时间戳
    /// </summary>
    /// <returns></returns>
    /// <param name="isSeconds">是否为秒</param>
    public static long GetTimeStamp(bool isSeconds = false)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // Convert.ToInt64 rounds the double to the nearest whole value instead of truncating it,
        // so 1.6 seconds becomes 2.
        return Convert.ToInt64(isSeconds ? ts.TotalSeconds : ts.TotalMilliseconds);
    }

    /// <summary>
    /// 日期转Unix时间戳
    /// </summary>
    /// <returns>The time stamp.</returns>
    /// <param name="dateTime">Date time.</param>
    public static long DateTimeToUnixTimestamp(DateTime dateTime)
    {
        // Unix timestamp is seconds past epoch
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
        // The epoch takes the input's Kind, and subtraction ignores Kind, so the seconds count in
        // whatever clock the input uses.
        return Convert.ToInt64((dateTime - startTime).TotalSeconds);
    }

    /// <summary>
    /// Unix时间戳转日期
    /// </summary>
    /// <returns>The date time.</returns>
    /// <param name="target">Target.</param>
    /// <param name="timestamp">Timestamp.</param>
    public static DateTime UnixTimestampToDateTime(DateTime target, long timestamp)
    {
        // Only the Kind of target is used; its date and time are ignored.
        var date = new DateTime(1970, 1, 1, 0, 0, 0, target.Kind);
        return date.AddSeconds(timestamp);
    }

    /// <summary>
    /// 得到当前中国时间
    /// </summary>
    /// <param name="_time">Time.</param>
    public static string getCNTime(string _time)
    {
        DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        // Appending seven zeros multiplies whole seconds by 10,000,000 ticks per second, so "60"
        // becomes 600000000 ticks, which is one minute.
        long lTime = long.Parse(_time + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dtResult = dt.Add(toNow);

        UnityEngine.Debug.Log(dtResult);

        string dtMonDay = dtResult.ToShortDateString();
        string dtTime = dtResult.ToLongTimeString();

        // Only the first two '/'-separated parts of the short date and the first two ':'-separated
        // parts of the long time are used.
        string[] Monday = dtMonDay.Split('/');
        string[] Sec = dtTime.Split(':');

        return Monday[0] + "月" + Monday[1] + "日 " + Sec[0] + "时" + Sec[1] + "分";
    }

    /// <summary>
    /// 得到距离现在的相对时间
    /// </summary>
    /// <param name="dt">The dt.</param>
    /// <returns></returns>
    public static string DateStringFromNow(string dt)
    {
        DateTime dt2 = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        long lTime = long.Parse(dt + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dtResult = dt2.Add(toNow);

        TimeSpan delta = DateTime.Now - dtResult;

        // Checks run from longest to shortest span and the first match wins, so a gap of exactly
        // one day is not over 1 and reads as "24小时前".
        if (delta.TotalDays > 90)
        {
            return "3个月前";
        }
        else if (delta.TotalDays > 60)
        {
            return "2个月前";
        }
        else if (delta.TotalDays > 30)
        {
            return "1个月前";
        }
        else if (delta.TotalDays > 14)
        {
            return "2周前";
        }
        else if (delta.TotalDays > 7)
        {
            return "1周前";
        }
        else if (delta.TotalDays > 1)
        {
            // Whole units are floored, so a 2.5-day gap gives "2天前".
            return string.Format("{0}天前", (int)Math.Floor(delta.TotalDays));
        }
        else if (delta.TotalHours > 1)
        {
            return string.Format("{0}小时前", (int)Math.Floor(delta.TotalHours));
        }
        else if (delta.TotalMinutes > 1)
        {
            return string.Format("{0}分钟前", (int)Math.Floor(delta.TotalMinutes));
        }
        else if (delta.TotalSeconds >= 1)
        {
            return string.Format("{0}秒前", (int)Math.Floor(delta.TotalSeconds));
        }
        else
        {
            // Gaps under one second, including future times, still read as one second ago.
            return "1秒前";
        }
    }

}
