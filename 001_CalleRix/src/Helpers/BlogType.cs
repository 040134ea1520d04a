/*
 * Lists the categories blog entries can be filtered by, including all.
 */
namespace CalleRix.Helpers
{
    public enum BlogType
    {
        Feature,
        Popular,
        Tranding,
        All
    }
}
