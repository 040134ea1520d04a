/*
 * Reports an upload's success flag, file URL, size and an untyped error message.
 */
namespace CalleRix.Models
{
    public class UploadVieoModel
    {
        public bool IsSuccess { get; set; }
        public string FileUrl { get; set; }
        public int FileSize { get; set; }

        public object ErrorMessage { get; set; }
    }
}
