/*
 * Supplies a carousel's intro slides for data binding. The constructor fills a collection with
 * five fixed items, each pairing a title, a description and an image path. The image path is built
 * from a shared embedded-resource prefix. Replacing the whole collection through the property
 * raises PropertyChanged so bound views pick up the new list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using LanlaNex.Models;
using Xamarin.Forms;

namespace LanlaNex.ViewModels
{
    public class CarouselPageViewModel : INotifyPropertyChanged
    {

        private static readonly string rootPath = "resource://LanlaNex.Resources.IntroPage.";

        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<IntroItemModel> introItems;
        public ObservableCollection<IntroItemModel> IntroItems
        {
            get { return this.introItems; }
            set
            {
                // Reference comparison, so assigning the same collection raises no event; item
                // adds or removes are reported by the ObservableCollection itself, not here.
                if (this.introItems != value)
                {
                    this.introItems = value;
                    // The string must match the property name exactly, or bound views will not
                    // refresh.
                    OnPropertyChanged(new PropertyChangedEventArgs("IntroItems"));
                }
            }
        }
        public CarouselPageViewModel()
        {

            // Sets the backing field directly, so no PropertyChanged is raised while the object is
            // being built.
            introItems = new ObservableCollection<IntroItemModel>
            {

                 new IntroItemModel
                 {
                     Title = "Discover destinations in 13+ countries",
                     Description = "Find the best experiences, attractions and events in the area",
                     ImageSource = rootPath + "globe.svg",

                 },
                 new IntroItemModel
                 {
                     Title = "Search your Holiday Resort",
                     Description="Insert your holiday resort and find out what's being offered",
                     ImageSource = rootPath + "resort.svg",
                 },
                new IntroItemModel
                {
                    Title = "Find and Book Local Activities",
                    Description = "Find the best deals for your activities and receive tickets instantly",
                    ImageSource = rootPath + "tickets.svg"
                },
                 new IntroItemModel
                 {
                     Title = "Events and your Resort Activities",
                     Description = "Discover local markets, events, animation programs and festivities nearby",
                     ImageSource = rootPath + "events.svg"

                 },
                  new IntroItemModel
                  {
                      Title = "Airport Transfers & Car hire",
                      Description = "Book your rental car at the best price or find a transfer to your destination",
                      ImageSource = rootPath + "rental.svg"

                  },

            };
        }
        void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The null-conditional call skips the event when no listener is attached.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
