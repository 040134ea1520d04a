/*
 * Holds an identifier, an image reference and a name for a payment entry.
 */
namespace CalleRix.Models
{
    public class PaymentModel
    {
        public int Id { get; set; }
        public string PaymentImage { get; set; }
        public string PaymentName { get; set; }
    }
}
