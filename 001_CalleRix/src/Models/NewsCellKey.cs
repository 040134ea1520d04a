/*
 * Keys for the view-all and trending news cells.
 */
namespace CalleRix.Models
{
    public enum NewsCellKey
    {
        ViewAll,
        TrendingNews
    }
}
