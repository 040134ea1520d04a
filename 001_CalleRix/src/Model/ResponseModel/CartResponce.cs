/*
 * Pairs a cart item with a single attachment, not a list, which is copied into CartFiles.
 */
using CalleRix.Models;

namespace CalleRix.Model.ResponseModel
{
    public class CartResponce
    {
        public CartModel Item { get; set; }
        public AttachmentFiles Files { get; set; }
    }
}
