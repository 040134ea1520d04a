using Newtonsoft.Json;
using System;

namespace CalleRix.Models
{
    /// <summary>
    /// Push notification class.
    /// </summary>
    public class PushNotification
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the alert.
        /// </summary>
        /// <value>
        /// The alert.
        /// </value>
        [JsonProperty(PropertyName = "aps.alert.title")]
        public string Alert { get; set; }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        [JsonProperty(PropertyName = "gcm.notification.Type")]
        public string ItemType { get; set; }

        /// <summary>
        /// Newtonsoft matches a dotted name as a single key. The payload must therefore carry a
        /// flat key "gcm.notification.RefId", not nested objects.
        /// </summary>
        [JsonProperty(PropertyName = "gcm.notification.RefId")]
        public string RefId { get; set; }

        #endregion
    }
}
