/*
 * Removes only the first match of a substring; for example, "/app/app/x" minus "app/" gives
 * "/app/x". Without a match the string is returned unchanged.
 */
namespace LanlaNex.Droid.Extensions
{
    static class StringExtensions
    {
        public static string RemoveFirstOccurence(this string value, string valueToRemove)
        {
            int index = value.IndexOf(valueToRemove);

            if (index >= 0)
                return value.Remove(index, valueToRemove.Length);

            return value;
        }
    }
}
