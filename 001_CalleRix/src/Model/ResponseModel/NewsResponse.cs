/*
 * Pairs a news item with attachment files, which ToDBNews copies into NewsFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class NewsResponse
    {
        public NewsModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
    }
}
