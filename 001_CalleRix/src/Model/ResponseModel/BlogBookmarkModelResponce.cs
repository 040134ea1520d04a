/*
 * Carries a bookmarked blog item and its attachments; ToDBBlogsBookmark copies BlogBookmarkFiles
 * into BlogFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class BlogBookmarkModelResponce
    {
        public BlogBookmarkModel Item { get; set; }
        public List<AttachmentFiles> BlogBookmarkFiles { get; set; }
    }
}
