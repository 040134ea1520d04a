namespace CalleRix.Models
{
    public class MediaRequestModel
    {
        #region directory to save
        /// <summary>
        /// Gets and sets the name of the directory to save.
        /// </summary>
        /// <value>The name of the dir to save.</value>
        public string DirToSave
        {
            get;
            set;
        }
        #endregion

        #region ImageEx

        public string FileEx
        {
            get;
            set;
        }
        #endregion

        #region Base64String
        public string Base64 { get; set; }
        #endregion
    }
}
