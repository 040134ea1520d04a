/*
 * Keys for the available product, view-all and available stock cells.
 */
namespace CalleRix.Models
{
    public enum DealerCellKey
    {
        AvailableProduct,
        ViewAll,
        AvailableStockKey
    }
}
