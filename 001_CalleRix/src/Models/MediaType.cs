/*
 * Media kinds with explicit values: image 1, video 2.
 */
namespace CalleRix.Models
{
    public enum MediaType
    {
        Image = 1,
        Video = 2
    }
}
