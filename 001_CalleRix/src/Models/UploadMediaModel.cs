/*
 * Holds an uploaded file's URL and its size as an int.
 */
namespace CalleRix.Models
{
    public class UploadMediaModel
    {
        public string FileUrl { get; set; }
        public int FileSize { get; set; }
    }
}
