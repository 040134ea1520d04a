/*
 * Payment kinds numbered from 1: Cash is 1, Bank 2, Others 3.
 */
namespace CalleRix.Helpers
{
    public enum PaymentMode
    {
        Cash = 1,
        Bank,
        Others
    }
}
