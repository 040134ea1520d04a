/*
 * Lists the kinds of attachment a user can add, including a new photo.
 */
namespace CalleRix.Helpers
{
    public enum AttachmentType
    {
        Photo,
        Video,
        TakePhoto,
        Document
    }
}
