namespace CalleRix.Models
{
    using CalleRix.Helpers;
    /// <summary>
    /// No serializer attributes are set, so each property travels under its own name. UserId is
    /// text, as in OrderProduct.UserId.
    /// </summary>
    public class RegDeviceModel
    {
        /// <summary>
        /// Gets or sets the registered device identifier.
        /// </summary>
        /// <value>The registered device identifier.</value>
        public int RegDeviceId { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the device token.
        /// </summary>
        /// <value>The device token.</value>
        public string DeviceToken { get; set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public DeviceType DeviceType { get; set; }
    }
}
