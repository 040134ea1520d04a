/*
 * Base view model with two settable integers, RefId and LoadMorePreviousCnt.
 */
namespace CalleRix.ViewModels
{
    public class BaseViewModel
    {
        public int RefId { get; set; }

        public int LoadMorePreviousCnt { get; set; }
    }
}
