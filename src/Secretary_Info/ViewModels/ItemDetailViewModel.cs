/*
 * Wraps one Item and uses its Text as the Title; a null item throws.
 */
using Secretary_Info.Models;

namespace Secretary_Info.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        public ItemDetailViewModel(Item item)
        {
            Title = item.Text;
            Item = item;
        }

        public Item Item { get; set; }
    }
}
