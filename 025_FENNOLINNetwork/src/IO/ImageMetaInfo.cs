namespace FENNOLIN.Network.IO
{
	/// <summary>
	/// Display filename metata information and image information
	/// </summary>
	
    public class ImageMetaInfo : FileMetaInfo
    {

        /// <summary>
        /// Stays 0 until set.
        /// </summary>
        private int _PageCount = 0;
        public int PageCount
        {
            get { return _PageCount; }
            set { _PageCount = value; }
        }
    }

}
