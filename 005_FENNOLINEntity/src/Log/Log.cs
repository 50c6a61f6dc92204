/*
 * Declares two plain data classes, ErrorLog and ActionLog, whose properties (apart from
 * ActionLog.Id) each carry a DbField name from FENNOLIN.DL.DC, plus DataAnnotations Key and
 * StringLength markers. Neither class has behaviour of its own; other code fills and reads them.
 */
using System;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;

namespace FENNOLIN.Entity.Log
{
    public class ErrorLog
    {
        #region "Field always compare with Database"
        /// <summary>
        /// The string backing fields start as string.Empty, so getters return an empty string
        /// rather than null until null is assigned; Username and RequestIp below have no
        /// initializer and start as null.
        /// </summary>
        private long _RecUID;
        /// <summary>
        /// Left unset, CrDate reads as DateTime.MinValue.
        /// </summary>
        private DateTime _CrDate;
        private string _ErrorMsg = string.Empty;
        private string _ErrorDetail = string.Empty;
        private string _ErrorGroup = string.Empty;
        private string _ErrorLevel = string.Empty;
        private string _SourceFile = string.Empty;
        private string _StackTrace = string.Empty;

        /// <summary>
        /// Key marks RecUID as the identifying member for DataAnnotations-aware consumers.
        /// </summary>
        [Key]
        [DbField("xRecUID")]
        public long RecUID
        {
            get => _RecUID;
            set => _RecUID = value;
        }

        [DbField("xCrDate")]
        public DateTime CrDate
        {
            get => _CrDate;
            set => _CrDate = value;
        }

        [DbField("xErrMsg")]
        public string ErrorMsg
        {
            get => _ErrorMsg;
            set => _ErrorMsg = value;
        }

        [DbField("xErrDetail")]
        public string ErrorDetail
        {
            get => _ErrorDetail;
            set => _ErrorDetail = value;
        }

        [DbField("xErrGroup")]
        public string ErrorGroup
        {
            get => _ErrorGroup;
            set => _ErrorGroup = value;
        }

        [DbField("xErrLevel")]
        public string ErrorLevel
        {
            get => _ErrorLevel;
            set => _ErrorLevel = value;
        }

        [DbField("xSourceFile")]
        public string SourceFile
        {
            get => _SourceFile;
            set => _SourceFile = value;
        }

        [DbField("xStackTrace")]
        public string StackTrace
        {
            get => _StackTrace;
            set => _StackTrace = value;
        }

        [DbField("xUsername")]
        public string Username { get; set; }

        [DbField("xRequestIp")]
        public string RequestIp { get; set; }

        #endregion
    }

    public class ActionLog
    {
        #region "Field always compare with Database"

        [Key]
        [DbField("xLogID")]
        public long LogID { get; set; }

        /// <summary>
        /// The nullable ID properties default to 0, not null, so a fresh ActionLog reports 0; null
        /// appears only when explicitly assigned.
        /// </summary>
        [DbField("xActionID")]
        public int? ActionID { get; set; } = 0;

        [DbField("xActionDesc")]
        public string Description { get; set; } = string.Empty;

        [DbField("xActionGrp")]
        public string Group { get; set; } = string.Empty;

        [DbField("xActionMessage")]
        public string Message { get; set; } = string.Empty;

        [DbField("xPriUserID")]
        public long PriUserID { get; set; }

        [DbField("xPriUserName")]
        public string PriUser { get; set; } = string.Empty;

        [DbField("xSecUserID")]
        public long? SecUserID { get; set; } = 0;

        [DbField("xSecUserName")]
        public string SecUser { get; set; } = string.Empty;

        /// <summary>
        /// StringLength only makes DataAnnotations validation fail for values over 25 characters;
        /// assigning a longer string neither truncates nor throws.
        /// </summary>
        [StringLength(25)]
        [DbField("xActionIPAddr")]
        public string ActionIPAddr { get; set; } = string.Empty;

        [DbField("xActionSourceID")]
        public long? ActionSourceID { get; set; } = 0;

        [DbField("xActionSourceContent")]
        public string SourceContent { get; set; } = string.Empty;

        /// <summary>
        /// ActionDate has no initializer and reads as DateTime.MinValue until set.
        /// </summary>
        [DbField("xActionDate")]
        public DateTime ActionDate { get; set; }

        [DbField("xActionTitle")]
        public string Title { get; set; } = string.Empty;

        [DbField("xAnyError")]
        public bool IsError { get; set; }

        [StringLength(255)]
        [DbField("xExtraComment")]
        public string ExtraComment { get; set; } = string.Empty;

        #endregion
        /// <summary>
        /// Id sits outside the region and, unlike every other property here, has no DbField
        /// attribute; it starts as Guid.Empty.
        /// </summary>
        public Guid Id { get; set; }
    }
}
