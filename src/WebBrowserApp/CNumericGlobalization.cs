/*
 * Converts doubles to and from strings in one fixed culture's number format, alongside the current
 * culture's format. Every method shares one NumberFormatInfo that is built lazily, which is why
 * each method calls SetBritishFormat first. The Ensure methods rewrite a numeric string from one
 * format into the other and return the input unchanged when it does not parse.
 */
using System;

namespace WebBrowserApp
{
    public class CNumericGlobalization
    {
        /// <summary>
        /// Stays null until SetBritishFormat first runs; from then on, every method reuses it.
        /// </summary>
        private static System.Globalization.NumberFormatInfo mBritishFormat;

        private static void SetBritishFormat()
        {
            if (mBritishFormat == null)
            {
                int LocalID = 2057;
                // Passing false as useUserOverride keeps any user customizations of this culture
                // in the operating system settings out of the format.
                System.Globalization.CultureInfo info = new System.Globalization.CultureInfo(LocalID, false);
                mBritishFormat = info.NumberFormat;
            }
        }

        public static string DoubleToBritishString(double Val)
        {
            SetBritishFormat();
            return Convert.ToString(Val, mBritishFormat);
        }

        public static double BritishStringToDouble(string Val)
        {
            SetBritishFormat();
            return Convert.ToDouble(Val, mBritishFormat) ;
        }

        public static bool TryParse(string SValue, out double DValue)
        {
            // The current culture is tried first with the default number styles; any string it
            // accepts is returned as that culture reads it, and the fixed format with
            // NumberStyles.Any is tried only when the first attempt fails.
            if (double.TryParse(SValue, out DValue))
            {
                return true;
            }
            SetBritishFormat();
            return double.TryParse(SValue, System.Globalization.NumberStyles.Any, mBritishFormat, out DValue);
        }

        public static bool TryBritishParse(string SValue, out double DValue)
        {
            SetBritishFormat();
            return double.TryParse(SValue, System.Globalization.NumberStyles.Any, mBritishFormat, out DValue);
        }

        public static char DecimalSeparator()
        {
            // Returns only the first character of the current culture's decimal separator.
            return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        }

        public static string EnsureStringLocal(string Val)
        {
            string Ret = Val;
            SetBritishFormat();
            double theVal;
            // Parses in the fixed format, then formats with the current culture through
            // ToString(). Example: "2.5" gives "2,5" in a culture whose separator is a comma.
            if (double.TryParse(Val, System.Globalization.NumberStyles.Any,
                mBritishFormat, out theVal))
            {
                Ret = theVal.ToString();
            }
            return Ret;
        }

        public static double ParseBritishDouble(string Value)
        {
            SetBritishFormat();
            // Unlike the TryParse methods, this throws on text that does not parse.
            return double.Parse(Value, mBritishFormat);
        }

        public static string EnsureStringBritish(string Val)
        {
            string Ret = Val;
            double Number;
            // The reverse of EnsureStringLocal: it parses with the current culture and writes the
            // value in the fixed format.
            if (double.TryParse(Val, out Number))
            {
                SetBritishFormat();
                Ret = Convert.ToString(Number, mBritishFormat);
            }
            return Ret;
        }
    }
}
