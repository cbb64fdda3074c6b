using System;
using System.ComponentModel;
using System.Globalization;

namespace OrchardCore.Mvc.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text converted to T, or null when it doesn't convert.
        /// </summary>
        public static T? ConvertTo<T>(this string text) where T : struct
        {
            try
            {
                return (T?)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, text);
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException)
            {
                return null;
            }
        }
    }
}
