namespace CalleRix.Models
{
    public enum NewsCellKey
    {
        TrendingNews,
        ViewAll
    }
}
