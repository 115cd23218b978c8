namespace CalsaLix.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every occurrence of any of the old characters with the new one.
        /// </summary>
        public static string Replace(this string s, char[] oldChars, char newChar)
        {
            foreach (char oldChar in oldChars)
            {
                s = s.Replace(oldChar, newChar);
            }
            return s;
        }
    }
}
