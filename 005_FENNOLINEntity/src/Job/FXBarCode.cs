using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Job
{
    [NotMapped]
    public class FXBarCode
    {
        private string bcType = string.Empty;
        private string bcPageLoc = string.Empty;
        private string bcValue = string.Empty;

        /// <summary>
        /// Defines the bar code symbogy type of the beginning bar code. Defaults is Code128
        /// </summary>
        public string BarCodeType { get { return bcType; } set { bcType = value; } }

        /// <summary>
        /// Defines the bar code page number location. This value is the number 1 through the number of pages of the document.
        /// </summary>
        public string BarCodePageLocation { get { return bcPageLoc; } set { bcPageLoc = value; } }
        
        /// <summary>
        /// Defines the bar code value for this bar code
        /// </summary>
        public string BarCodeValue { get { return bcValue; } set { bcValue = value; } }
    }
}
