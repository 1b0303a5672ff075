using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace LanlaNex.Models
{
    /// <summary>
    /// This attribute has no effect on a plain class that loads no XAML.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class IntroItemModel
    {
        public string Title { get; set; }
        /// <summary>
        /// Holds an ImageSource, not a path string, despite the name.
        /// </summary>
        public ImageSource ImagePath { get; set; }
        public string Description { get; set; }

        public IntroItemModel() { }
    }
}
