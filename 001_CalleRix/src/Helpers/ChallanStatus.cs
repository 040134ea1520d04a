/*
 * Lists four status values for a challan, including a separate first stage.
 */
namespace CalleRix.Helpers
{
    public enum ChallanStatus
    {
        InProgress,
        Cancelled,
        Confirmed,
        Stage1
    }
}
