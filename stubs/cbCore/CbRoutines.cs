// Stand-in for the maker's core library cbCore, which is not to be had: dates in the SQL form.
using System;
using System.Globalization;

namespace cbCore
{
  public static class CbRoutines
  {
    private const string SQL_DATE_FORMAT = "yyyy-MM-dd";

    /// <summary>
    /// Датата във вида yyyy-MM-dd.
    /// </summary>
    public static string SqlDate(DateTime date)
    {
      return date.ToString(SQL_DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Чете дата във вида yyyy-MM-dd. Празен или нечетим текст дава null.
    /// </summary>
    public static DateTime? ParseSqlDate(this string text)
    {
      DateTime date;
      if (DateTime.TryParseExact(text, SQL_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        return date;
      return null;
    }
  }
}
