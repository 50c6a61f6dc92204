/*
 * Stores one barcode entry linked to a message, with the page it appears on, its value and its
 * type. Each one is exposed through a property over a private field.
 */
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Msg
{
    public class BarCode
    {
        private long _BarCodeID;
        private long _MessageID;
        private int _AppearInPage;
        /// <summary>
        /// Both string fields start empty rather than null, so a new instance yields no null until
        /// a caller assigns one.
        /// </summary>
        private string _BarCodeValue = string.Empty;
        private string _BarCodeType = string.Empty;

        [DbField("xMsgBarCodeID")]
        public long BarCodeID { get => _BarCodeID; set => _BarCodeID = value; }
        [DbField("xMessageID")]
        public long MessageID { get => _MessageID; set => _MessageID = value; }
        [DbField("xAppearInPage")]
        public int AppearInPage { get => _AppearInPage; set => _AppearInPage = value; }
        [DbField("xBarCodeValue")]
        public string BarCodeValue { get => _BarCodeValue; set => _BarCodeValue = value; }
        [DbField("xBarCodeType")]
        public string BarCodeType { get => _BarCodeType; set => _BarCodeType = value; }
    }
}
