using System;
using System.Globalization;
using System.Text.RegularExpressions;

public class ValidatorHelper
{
    /// <summary>
    /// This flag is shared by all calls and is set from inside DomainMapper during the
    /// Regex.Replace. It is only meaningful within a single IsValidEmail call. Concurrent calls
    /// would overwrite each other's result.
    /// </summary>
    private static bool invalidEmailFormat = false;

    public static bool IsValidEmail(string strIn)
    {
        // Return true if strIn is in valid e-mail format. 
        invalidEmailFormat = false;
        if (String.IsNullOrEmpty(strIn))
            return false;

        // Use IdnMapping class to convert Unicode domain names. 
        strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper);
        // An unconvertible domain is rejected here, before the pattern test runs.
        if (invalidEmailFormat) return false;

        // Return true if strIn is in valid e-mail format. 
        return Regex.Match(strIn,
               @"^[a-zA-Z0-9](\.?[a-zA-Z0-9_-]){0,}@[a-zA-Z0-9-]+\.([a-zA-Z]{1,6}\.)?[a-zA-Z]{2,6}$").Success;
    }
    /// <summary>
    /// This is the match evaluator for IsValidEmail. It reports failure through the static flag,
    /// because the Replace callback has to return a string.
    /// </summary>
    private static string DomainMapper(Match match)
    {
        // IdnMapping class with default property values.
        IdnMapping idn = new IdnMapping();

        string domainName = match.Groups[2].Value;
        try
        {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            // The domain is returned unchanged, and the flag makes IsValidEmail return false.
            invalidEmailFormat = true;
        }
        return match.Groups[1].Value + domainName;
    }

    public static bool IsPhoneNumber(string number)
    {
        // This pattern requires a "+" followed by exactly 11 digits, for example "+12345678901".
        return Regex.Match(number, "^(\\+[0-9]{11})$").Success;
    }


    /// <summary>
    /// This pattern requires exactly 11 digits with no "+". IsPhoneNumber would reject the same
    /// string.
    /// </summary>
    public static bool checkPhone(string phoneNumber)
    {

        return Regex.Match(phoneNumber, "^[\\d]{11}$").Success; ;
    }

}
