using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// A delivery template of a domain (fxtb_Templates); its per-address-type texts are the
    /// RawComponents in ComponentList.
    /// </summary>
    public class Template
    {
        [Key]
        [DbField("xTemplateID")]
        public long TemplateID { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [StringLength(50)]
        [DbField("xTemplateName")]
        public string Name { get; set; } = string.Empty;

        [StringLength(1000)]
        [DbField("xTemplateDesc")]
        public string Desc { get; set; } = string.Empty;

        [DbField("xVisibilityID")]
        public int VisibilityID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [NotMapped]
        public List<RawComponent> ComponentList { get; set; } = new List<RawComponent>();

        /// <summary>
        /// Data of the component stored under usageRef (or under the stored name that a service
        /// layer screen name stands for, see StoredUsageRef); null when there is none.
        /// </summary>
        public string GetComptData(string usageRef)
        {
            string stored = StoredUsageRef(usageRef);
            return ComponentList.Find(c => c.UsageRef.Equals(stored))?.Data;
        }

        /// <summary>
        /// The stored usage reference (emailFrom, faxBorderText1, …) for a name of the service
        /// layer's screens: HTML_/Fax_/Http_/Ftp_/File_/Print_ read names and the txt…/ddl…/ed…
        /// form fields. Any other name is returned as given.
        /// </summary>
        public static string StoredUsageRef(string usageRef)
        {
            return usageRef != null && ScreenUsageRefs.TryGetValue(usageRef, out string stored) ? stored : usageRef;
        }

        private static readonly Dictionary<string, string> ScreenUsageRefs = BuildScreenUsageRefs();

        private static Dictionary<string, string> BuildScreenUsageRefs()
        {
            var map = new Dictionary<string, string>();
            // channel: read prefix, form field infix, stored prefix
            foreach (var ch in new[] { new[] { "HTML", "Eml", "email" }, new[] { "Fax", "Fax", "fax" }, new[] { "Http", "Http", "http" },
                                       new[] { "Ftp", "Ftp", "ftp" }, new[] { "File", "File", "file" }, new[] { "Print", "Print", "print" } })
            {
                for (int n = 1; n <= 4; n++)
                {
                    string num = n == 1 ? string.Empty : n.ToString();
                    map[ch[0] + "_BorderTxt" + n] = map["txt" + ch[1] + "BorderTxt" + num] = ch[2] + "BorderText" + n;
                    map[ch[0] + "_BorderTxtLoc" + n] = map["ddl" + ch[1] + "Location" + num] = ch[2] + "BorderTextLoc" + n;
                }
            }
            string[] pairs =
            {
                "HTML_SendFrom txtEmlFrom emailFrom", "HTML_Subject txtEmlSubject emailSubject", "HTML_Body edEmlBody emailBody",
                "HTML_AttImageName txtEmlImgFN emailImageFileName", "HTML_BodyFmt ddlEmlBodyFormat emailBodyFormat",
                "Fax_Subject txtFaxSubject faxSubject", "Fax_Note txtFaxNotes faxNote", "Fax_CP ddlFaxCP faxCoverPage",
                "Fax_Priority ddlFaxPriority faxPriority", "Fax_Addr txtFaxAddr faxRecipient", "Fax_Raw ddlFaxSendRaw faxIsRaw",
                "Fax_SendUsingUsrProf ddlFaxSendUsrPro faxUserProfile",
                "Http_Method ddlHttpMethod httpMethod", "Http_Querystring txtHttpReportQS httpQueryString",
                "Http_Body txtHttpReportBody httpReportBody", "Http_AttImageName txtHttpImgFN httpImageQueryString",
                "Ftp_Body txtFtpReportBody ftpReportBody", "Ftp_AttFileName txtFtpReportFN ftpReportFileName",
                "Ftp_AttImageName txtFtpImgFN ftpDocumentFileName",
                "File_Body txtFileReportBody fileReportBody", "File_AttFileName txtFileReportFN fileReportFileName",
                "File_AttImageName txtFileImgFN fileDocumentFileName",
                "Print_BoilerplateBody txtPrintBPBody printBannerPageBody", "Print_PrintWith ddlPrintWith printWith"
            };
            foreach (string[] p in pairs.Select(x => x.Split(' ')))
                map[p[0]] = map[p[1]] = p[2];
            return map;
        }
    }
}
