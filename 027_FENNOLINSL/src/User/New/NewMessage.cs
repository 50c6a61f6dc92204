/*
 * Carries the raw string parameters of the new-message request: the six fields
 * InitNewMessage.Query also takes, plus MinDate and ClientID.
 */
using WebRes = WelsaRix.Web.Localization.Global;
using userWebRes = WelsaRix.Web.Localization.User.New;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Common;
using FluentValidation;
using MediatR;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System.Data.Entity;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Security.Claims;
using System.Web;
using System.Web.Http;
using System.Web.Http.Filters;
using System.Web.Mvc;
using System.Web.Security;
using static System.Globalization.CultureInfo;
using System.Linq.Expressions;
using FENNOLIN.SL.Extension;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BL.UT.Val;
using MemoryRespository = System.Web.HttpContext;

namespace FENNOLIN.SL.User.New
{
    public sealed class NewMessage
    {
        public class Model
        {
            /// <summary>
            /// Values stay unparsed here; InitNewMessage and Send each convert their own
            /// DelegatorID and DelgProID, treating null or empty as 0.
            /// </summary>
            public string DelegatorID { get; set; }
            public string DelgProID { get; set; }
            public string Rf { get; set; }
            public string Umid { get; set; }
            public string Des { get; set; }
            public string Mid { get; set; }
            public string MinDate { get; set; }
            public string ClientID { get; set; }
        }
    }
}
