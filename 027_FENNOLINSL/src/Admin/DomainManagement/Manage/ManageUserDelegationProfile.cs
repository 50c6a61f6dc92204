/*
 * Loads the data for the delegation profile edit form and returns it as a Model of ConfigType
 * fields. Handle builds two fixed option lists, one for send rights and one for personal-folder
 * access. It then fills a dictionary keyed by the Model's property names. For a new profile (empty
 * ProfileID) the dictionary holds only the two option lists; for an existing profile it also holds
 * every stored value fetched by id. MapConfigType then turns that dictionary into the Model.
 */
using FENNOLIN.Entity.Xml;
using System.Collections.Generic;
using MediatR;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using System.Threading;
using WelsaRix.Web.Localization;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    public class ManageUserDelegationProfile
    {
        /// <summary>
        /// Each property is a ConfigType whose first type argument is the type of the stored value.
        /// AllowSend and AllowPersonalFolder carry select-list items as their second argument,
        /// which feed the two dropdowns.
        /// </summary>
        public class Model : IRequest
        {
            public FENNOLIN.Entity.ViewModels.ConfigType<string, string> Name { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<string, string> Desc { get; set; }            
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowApproval { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowAssign { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowDelete { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowForwardToFax { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowForwardToUser { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowMoveToTrash { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowPrint { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowDownload { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowViewImage { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowResendMsg { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowRetryFailed { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<string, System.Collections.Generic.IEnumerable<System.Web.Mvc.SelectListItem>> AllowSend { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<bool, string> AllowTracking { get; set; }
            public FENNOLIN.Entity.ViewModels.ConfigType<string, System.Collections.Generic.IEnumerable<System.Web.Mvc.SelectListItem>> AllowPersonalFolder { get; set; }
        }

        public class Query : IRequest<Model>
        {
            /// <summary>
            /// An empty or null ProfileID means a new profile; otherwise it must convert to the
            /// integer id passed to GetDelgProfile.
            /// </summary>
            public string ProfileID { get; set; }            
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
                
            }

            public async System.Threading.Tasks.Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Option values are personal-folder codes as strings, listed in the order 2, 1, 0,
                // and paired with the same three labels that ConvertPersonalFolderLabel uses for
                // the grid.
                XmlItems xmlItemsPersonalFolder = new XmlItems()
                {
                    Items = new List<Item>()
                    {
                            new Item(WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation.PersonalFolderLabel2, "2"),
                            new Item(WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation.PersonalFolderLabel1, "1"),
                            new Item(WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation.PersonalFolderLabel, "0")

                    }
                };

                // Send options are listed in the order 1, 2, 0, using the same three labels as the
                // grid's send column.
                XmlItems xmlItemsAllowSend = new XmlItems()
                {
                    Items = new List<Item>()
                    {
                            new Item(WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation.SendLabel1, "1"),
                            new Item(WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation.SendLabel2, "2"),
                            new Item(WelsaRix.Web.Localization.Admin.DomainManagement.Manage.Delegation.SendLabel, "0")
                    }
                };

                Dictionary<string, ConfigAttributeModel> dictionary = null;                

                // New profile: only the two dropdown entries are supplied. All other keys are
                // absent, and neither dropdown is given a value.
                if (string.IsNullOrEmpty(request.ProfileID))
                {
                    dictionary = new Dictionary<string, ConfigAttributeModel>()
                    {                       
                        { "AllowSend", new ConfigAttributeModel() { XmlItems = xmlItemsAllowSend } },
                        { "AllowPersonalFolder", new ConfigAttributeModel() { XmlItems = xmlItemsPersonalFolder } }                        
                    };
                }
                else
                {
                    // The fetched profile's members are read directly, so the id must name an
                    // existing profile.
                    var delegateeProfile = _objRetrieval.GetDelgProfile(request.ProfileID.ConvertToInt());

                    // Keys are spelled exactly as the Model property names. AllowSend and
                    // AllowPersonalFolder pair the stored value with their option list.
                    dictionary = new Dictionary<string, ConfigAttributeModel>()
                    {
                        { "Name", new ConfigAttributeModel() { Value = delegateeProfile.Name } },
                        { "Desc", new ConfigAttributeModel() { Value = delegateeProfile.Desc } },
                        { "AllowApproval", new ConfigAttributeModel() { Value = delegateeProfile.AllowApproval } },
                        { "AllowAssign", new ConfigAttributeModel() { Value = delegateeProfile.AllowAssign } },
                        { "AllowDelete", new ConfigAttributeModel() { Value = delegateeProfile.AllowDelete } },
                        { "AllowForwardToFax", new ConfigAttributeModel() { Value = delegateeProfile.AllowForwardToFax} },
                        { "AllowForwardToUser", new ConfigAttributeModel() { Value = delegateeProfile.AllowForwardToUser } },
                        { "AllowMoveToTrash" , new ConfigAttributeModel() { Value = delegateeProfile.AllowMoveToTrash} },
                        { "AllowPrint", new ConfigAttributeModel() { Value = delegateeProfile.AllowPrint} },
                        { "AllowDownload", new ConfigAttributeModel() { Value = delegateeProfile.AllowDownload } },
                        { "AllowViewImage", new ConfigAttributeModel() { Value = delegateeProfile.AllowViewImage } },
                        { "AllowResendMsg", new ConfigAttributeModel() { Value = delegateeProfile.AllowResendMsg } },
                        { "AllowRetryFailed", new ConfigAttributeModel() { Value = delegateeProfile.AllowRetryFailed } },
                        { "AllowSend", new ConfigAttributeModel() { Value = delegateeProfile.AllowSend, XmlItems = xmlItemsAllowSend } },
                        { "AllowTracking", new ConfigAttributeModel() { Value = delegateeProfile.AllowTracking } },
                        { "AllowPersonalFolder", new ConfigAttributeModel() { Value = delegateeProfile.AllowPersonalFolder, XmlItems = xmlItemsPersonalFolder } }
                    };
                }

                // Handle awaits nothing; FromResult returns the mapped Model as an already
                // completed task.
                return await System.Threading.Tasks.Task.FromResult(dictionary.MapConfigType<ManageUserDelegationProfile.Model>());
            }
        }
    }
}
