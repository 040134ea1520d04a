/*
 * Pairs a challan item with its attachments, which ToDBChallan stores in the item's ContentFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class ChallanModelResponce
    {
        public ChallanModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
    }
}
