/*
 * Contract for a type that starts listening through the SMS retriever.
 */
namespace CalleRix.Droid.Helper
{
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
