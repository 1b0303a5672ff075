/*
 * Plain data holder for one intro page: a title, an image and a description.
 */
using Xamarin.Forms;

namespace LanlaNex.Models
{
    public class IntroItemModel
    {
        public string Title { get; set; }
        public ImageSource ImageSource { get; set; }
        public string Description { get; set; }

        public IntroItemModel() { }
    }
}
