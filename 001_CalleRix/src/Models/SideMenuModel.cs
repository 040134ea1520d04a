namespace CalleRix.Models
{
    public class SideMenuModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string MenuIcon { get; set; }
        /// <summary>
        /// These are plain properties with no change notification, so setting them after binding
        /// does not refresh a view by itself.
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is expand.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is expand; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpand { get; set; }
        /// <summary>
        /// Gets or sets the expand title.
        /// </summary>
        /// <value>
        /// The expand title.
        /// </value>
        public string ExpandTitle { get; set; }
    }
}
