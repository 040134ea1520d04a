/*
 * Pairs order info with attachments and content entries; ToDBOrderInfo copies them into
 * OrderInfoFiles and OrderInfoContentFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class OrderInfoResponce
    {
        public OrderInfoModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
        public List<Content> Content { get; set; }
    }
}
