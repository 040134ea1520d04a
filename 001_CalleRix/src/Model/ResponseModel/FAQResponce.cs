/*
 * Pairs an FAQ item with its attachment files, which ToDBFAQ copies into FAQFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class FAQResponce
    {
        public FAQModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
    }
}
