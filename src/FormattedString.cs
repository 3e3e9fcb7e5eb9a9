using System.Text.RegularExpressions;
using UnityEngine;

/*
 Takes a double value and changes it into a formatted
 string to remove rounding errors for printing out the value.
 Optionally can use commas to separate thousands, and can
 be converted to K, M or B format for thousands, millions or billions.
*/
public class FormattedString
{
    public static string FromDouble(double number, bool useCommas = false, bool useK = false)
    {
        // Floors to a whole number first.
        number = System.Math.Floor(number);
        string postfix = string.Empty;

        if (useK == true)
        {
            // Thresholds use >, so exactly 1000 becomes "1 K". Example: 1,250,000 gives 1.25 " M",
            // shown as "1.3 M".
            if (number > 999999999)
            {
                number /= 1000000000;
                postfix = " B";
            }
            else if (number > 999999)
            {
                number /= 1000000;
                postfix = " M";
            }
            else if (number > 999)
            {
                number /= 1000;
                postfix = " K";
            }
        }

        string numStr = string.Empty;

        if (useCommas == true)
        {
            // Whole numbers print without decimals and others with one digit, so 1500 with useK
            // gives "1.5 K" and 2000 gives "2 K".
            if (number % 1 == 0)
            {
                // N0 and N1 use the current culture's group separator, which is not always a
                // comma.
                numStr = number.ToString("N0");
            }
            else
            {
                numStr = number.ToString("N1");
            }
        }
        else
        {
            if (number % 1 == 0)
            {
                numStr = number.ToString("F0");
            }
            else
            {
                numStr = number.ToString("F1");
            }
        }

        numStr += postfix;

        return numStr;
    }


    public static string ToSentenceCase(string text)
    {
        string res = string.Empty;

        string lower = text.ToLower();
        // Capitalises the first letter and the first character after ? ! . or : plus whitespace.
        // Example: "HELLO. world" gives "Hello. World".
        Regex regex = new Regex(@"(^[a-z])|[?!.:]\s+(.)",
                                RegexOptions.ExplicitCapture);

        res = regex.Replace(lower, s => s.Value.ToUpper());

        return res;
    }
}
