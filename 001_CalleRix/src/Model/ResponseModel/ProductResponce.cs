/*
 * Pairs a product with attachments and content entries; ToDBProduct copies them into ProductFiles
 * and ProductContentFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class ProductResponce
    {
        public ProductModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
        public List<Content> Content { get; set; }
    }

}
