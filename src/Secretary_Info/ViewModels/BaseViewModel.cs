/*
 * Holds the title string that derived view models such as ItemDetailViewModel set.
 */
namespace Secretary_Info.ViewModels
{
    public class BaseViewModel
    {
        public string Title { get; set; }
    }
}
