namespace CalleRix.Helpers
{
    public enum APIGetType
    {
        LoadMore,
        PullToRefresh,
        FirstTime
    }
}
