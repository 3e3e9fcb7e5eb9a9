/*
 * Checks on text the player types in.
 */
using System.Text.RegularExpressions;

public static class Validation
{
    static readonly Regex email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

    public static bool IsEmail(string text)
    {
        return text != null && email.IsMatch(text);
    }
}
