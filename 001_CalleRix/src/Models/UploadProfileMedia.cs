/*
 * Holds a user's media as a list of byte arrays. The list is mirrored as JSON text in
 * strMediaBytes, which is the only form SQLite stores, since the list itself carries Ignore.
 */
namespace CalleRix.Models
{
    using Newtonsoft.Json;
    using SQLite;
    using System.Collections.Generic;

    public class UploadProfileMedia
    {
        #region public properties

        public string UserId { get; set; }

        [JsonIgnore]
        public string strMediaBytes { get; set; }

        [JsonProperty]
        [Ignore]
        public List<byte[]> MediaBytes {
            get
            {
                // A non-blank string wins, so each read deserializes a new list; the cached field
                // is returned only while the string is blank.
                if (!string.IsNullOrWhiteSpace(strMediaBytes))
                {
                    return JsonConvert.DeserializeObject<List<byte[]>>(strMediaBytes);
                }
                else
                    return _MediaBytes;
            }
            set {
                strMediaBytes = JsonConvert.SerializeObject(value);
                _MediaBytes = value;
            }
        }
        #endregion

        private List<byte[]> _MediaBytes;
    }
}
