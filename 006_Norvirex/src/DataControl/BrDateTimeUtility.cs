/*
 * Parses an XML date-time string into a local DateTime and handles input whose offset is zero
 * separately.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    internal static class BrDateTimeUtility
    {
        // DateTime型へのキャスト処理 タイムゾーンは15分単位で考える必要がある。例：ネパールは+05:45、UTC+00:00の地域は時刻を打ち消す必要がない（-00:00）
        internal static DateTime ParseToValidDateTime(string dateString)
        {
            // Take input ending "T06:09:31Z" on a machine at UTC+09:00: LocalDateTime is 15:09:31,
            // and subtracting the local offset brings it back to 06:09:31. Any nonzero offset is
            // simply converted to local time. Malformed text throws FormatException from
            // XmlConvert.
            DateTimeOffset returnDateTime = XmlConvert.ToDateTimeOffset(dateString);
            DateTime returnDateTimeLocal = returnDateTime.LocalDateTime;
            if (returnDateTime.Offset == TimeSpan.Zero) // タイムゾーンがUTC+00:00だったら
            {
                TimeSpan timeDifference = DateTimeOffset.Now.Offset; // ローカル時刻と同じ場所でのタイムゾーンを出力
                returnDateTimeLocal = returnDateTimeLocal.Subtract(timeDifference); // UTC+00:00の地域じゃなかったら出力（現地がUTC-00:00だったら発生しない）
            }
            return returnDateTimeLocal;
        }
    }
}
