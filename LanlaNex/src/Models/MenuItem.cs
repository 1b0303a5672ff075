/*
 * Defines a URL property that any BindableObject can carry. It is read through GetURL and written
 * through SetURL.
 */
using Xamarin.Forms;

namespace LanlaNex.Models
{
    public class MenuItem
    {
        public static readonly BindableProperty URLProperty =
            BindableProperty.Create(
                propertyName: "URL",
                returnType: typeof(string),
                declaringType: typeof(MenuItem),
                defaultValue: null);

        public static string GetURL(BindableObject bindableObject)
        {
            // Returns null, the registered default, for an object whose URL was never set.
            return (string)bindableObject.GetValue(URLProperty);
        }

        public static void SetURL(BindableObject bindableObject, string value)
        {
            bindableObject.SetValue(URLProperty, value);
        }
    }
}
