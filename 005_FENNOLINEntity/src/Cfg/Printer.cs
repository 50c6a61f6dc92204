/*
 * Plain entity keyed by an int PrinterID that describes one printer: a required label, owning
 * domain id, visibility, server and printer names, page and font settings, margins, duplex mode,
 * network credentials and banner page text. New instances start active, with numeric settings at 0
 * except PrintDuplex.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class Printer
    {
        [Key]
        [DbField("xPrinterID")]
        public int PrinterID { get; set; }

        /// <summary>
        /// Required rejects the empty default, so a label must be set before validation passes.
        /// </summary>
        [Required]
        [StringLength(256)]
        [DbField("xPrinterLabel")]
        public string Label { get; set; } = string.Empty;

        [DbField("xDomainID")]
        public long? DomainID { get; set; } = 0;

        [DbField("xIsActive")]
        public bool? IsActive { get; set; } = true;

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xVisibilityID")]
        public int? VisibilityID { get; set; } = 0;

        [StringLength(256)]
        [DbField("xServerName")]
        public string ServerName { get; set; } = string.Empty;

        [StringLength(256)]
        [DbField("xPrinterName")]
        public string Name { get; set; } = string.Empty;

        [StringLength(25)]
        [DbField("xPageSize")]
        public string PageSize { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xFontName")]
        public string FontName { get; set; } = string.Empty;

        [DbField("xFontSize")]
        public int? FontSize { get; set; } = 0;

        [DbField("xFontWeight")]
        public int? FontWeight { get; set; } = 0;

        /// <summary>
        /// Margins are text of up to 10 characters, not numbers; no parsing happens here.
        /// </summary>
        [StringLength(10)]
        [DbField("xHorizontalMargin")]
        public string HorizontalMargin { get; set; } = string.Empty;

        [StringLength(10)]
        [DbField("xVerticalMargin")]
        public string VerticalMargin { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to 3 rather than the 0 used by the other int? fields.
        /// </summary>
        [DbField("xPrintDuplex")]
        public int? PrintDuplex { get; set; } = 3;

        [StringLength(256)]
        [DbField("xNetDomainName")]
        public string NetworkDomain { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xNetUserName")]
        public string NetworkUserName { get; set; } = string.Empty;

        /// <summary>
        /// No length attribute, unlike ExtProfile's password bytes; NetworkUserPwdX beside it is
        /// NotMapped and so skipped by Entity Framework.
        /// </summary>
        [DbField("xNetUserPwd")]
        public byte[] NetworkUserPwd { get; set; }

        [NotMapped]
        [DbField("NetUserPwdX")]
        public string NetworkUserPwdX { get; set; } = string.Empty;

        [DbField("xAllowBannerPage")]
        public bool? AllowBannerPage { get; set; } = false;

        /// <summary>
        /// Allows up to 4000 characters, the longest string in this class.
        /// </summary>
        [StringLength(4000)]
        [DbField("xBannerPageValue")]
        public string BannerPageValue { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xDesc")]
        public string Description { get; set; } = string.Empty;
    }
}
