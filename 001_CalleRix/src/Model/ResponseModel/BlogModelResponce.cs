/*
 * Pairs a blog item with its attachment files, which ToDBBlogs copies onto BlogFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class BlogModelResponce
    {
        public BlogModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
    }
}
