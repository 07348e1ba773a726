using System.Text.RegularExpressions;

namespace Utilities
{
    /// <summary>
    /// Regular-expression checks.
    /// </summary>
    public static class RegexUtil
    {
        private static readonly Regex DriveLetter = new Regex(@"^[A-Za-z](:\\?)?$");

        /// <summary>
        /// True for a drive letter written as "C", "C:" or "C:\".
        /// </summary>
        public static bool IsValidDriveLetter(string letter)
        {
            return letter != null && DriveLetter.IsMatch(letter);
        }
    }
}
