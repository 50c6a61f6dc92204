/*
 * Holds the MediatR request, result and handler types for moving and deleting users and for
 * managing delegation profiles and their delegatees. It also holds the address and attachment
 * helpers of SaveHandler. Each handler converts the string ids posted by the page with Convert,
 * makes one or a few manager or retrieval calls, and returns a model whose Result is true, or
 * "true", once those calls return without throwing. The two list handlers project rows into string
 * records and report their count. The file also completes ActionQuery and the collaborator field
 * used by the password rule.
 */
using FluentValidation;
using MediatR;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL;
using FENNOLIN.SL.Context;
using System;
using System.Linq;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Xml;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Dir;
using System.Web;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public partial class ManageUser
    {
        public partial class SaveHandler : IRequestHandler<SaveQuery, SaveQueryModel>
        {

            /// <summary>
            /// Maps each posted address to a ContactAddress, converting its text fields with
            /// Convert and stamping CrDate with the local time of the call. Returns an empty list
            /// when AddressesList is null.
            /// </summary>
            public List<ContactAddress> AddressList(SaveQuery request)
            {
                // seq never changes, so every entry whose Sequence converts to less than 1 gets
                // Sequence 1. For example, posted sequences 0, 0 and 4 come out as 1, 1 and 4.
                int seq = 0;

                var addresslist = new List<FENNOLIN.Entity.Dir.ContactAddress>();

                if (request.userProfile.AddressesList != null)
                {
                    foreach (var data in request.userProfile.AddressesList)
                    {
                        var objvalue = new ContactAddress
                        {
                            AddressID = Convert.ToInt64(data.AddressID),
                            AddressTypeID = Convert.ToInt32(data.AddressTypeID),
                            CanonicalAddress = data.CanonicalAddress,
                            CompanyName = data.CompanyName,
                            ContactID = Convert.ToInt32(data.ContactID),
                            CrDate = System.DateTime.Now,
                            DisplayAddress = data.DisplayAddress,
                            DisplayName = data.DisplayName,
                            GroupContactID = Convert.ToInt32(data.GroupContactID),
                            GroupListID = Convert.ToInt32(data.GroupListID),
                            IsPrimary = Convert.ToBoolean(data.IsPrimary),
                            IsRemoved = Convert.ToBoolean(data.IsRemoved),
                            IsSync = Convert.ToBoolean(data.IsSync),
                            NOR = Convert.ToBoolean(data.NOR),
                            NOS = Convert.ToBoolean(data.NOS),
                            NotifyAddress = data.NotifyAddress
                        };

                        if (Convert.ToInt32(data.Sequence) < 1)
                        {
                            objvalue.Sequence = seq + 1;
                        }
                        else
                        {
                            objvalue.Sequence = Convert.ToInt32(data.Sequence);
                        }

                        addresslist.Add(objvalue);

                    }
                }

                return addresslist;


            }

            /// <summary>
            /// Compares without case: "true" gives PDF, "FALSE" gives TIF, and any other text gives
            /// an empty string. A null value throws on ToUpper.
            /// </summary>
            private string AttacthmentFormat(string value)
            { 
                string returnvalue = "";
                if (value.ToUpper() == "TRUE")
                {
                    returnvalue = "PDF";
                }else if(value.ToUpper() == "FALSE")
                {
                    returnvalue = "TIF";
                }
                return returnvalue;
            }
        }


        public class MoveQuery : IRequest<MoveModel>
        {
            public string[] UserId { get; set; }
            public string DomainID { get; set; }
            public string DomainName { get; set; }


        }

        public class MoveModel
        {
            public string Result { get; set; }

        }
        public class MoveHandler : IRequestHandler<MoveQuery, MoveModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public MoveHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;

            }

            /// <summary>
            /// Converts all ids and the domain id before the single MoveUserList call, so a bad
            /// value throws before any user is moved.
            /// </summary>
            public async Task<MoveModel> Handle(MoveQuery request, CancellationToken cancellationToken)
            {
                string[] UserId = request.UserId;
                var ids = new List<long>();
                foreach (var Userid in UserId)
                {
                    ids.Add(Convert.ToInt64(Userid));
                }
                var domainID = Convert.ToInt64(request.DomainID);

                var model = new MoveModel();
                _adminManager.MoveUserList(ids, domainID);
                
                model.Result = "true";

                return model;

            }
        }
        public class DeleteQuery : IRequest<DeleteModel>
        {
            public string[] UserId { get; set; }

        }

        public class DeleteModel
        {
            public string Result { get; set; }

        }
        public class DeleteHandler : IRequestHandler<DeleteQuery, DeleteModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public DeleteHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;

            }

            /// <summary>
            /// Same shape as MoveHandler: every id is parsed first, then DeleteUserList receives
            /// them all in one call.
            /// </summary>
            public async Task<DeleteModel> Handle(DeleteQuery request, CancellationToken cancellationToken)
            {
                string[] UserId = request.UserId;
                var ids = new List<long>();
                foreach (var Userid in UserId)
                {
                    ids.Add(Convert.ToInt64(Userid));
                }
                var model = new DeleteModel();
                _adminManager.DeleteUserList(ids);
                model.Result = "true";

                return model;

            }
        }

        /// <summary>
        /// Variant of DeleteQuery for callers that already hold numeric ids; its handler reports a
        /// bool instead of the text "true".
        /// </summary>
        public class DeleteUserQuery : IRequest<DeleteUserModel>
        {
            public List<long> UserId { get; set; }

        }

        public class DeleteUserModel
        {
            public bool Result { get; set; }

        }
        public class DeleteUserHandler : IRequestHandler<DeleteUserQuery, DeleteUserModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public DeleteUserHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;

            }

            /// <summary>
            /// The loop only copies the longs into a new list, so DeleteUserList never receives
            /// request.UserId itself. A null list throws before the call.
            /// </summary>
            public async Task<DeleteUserModel> Handle(DeleteUserQuery request, CancellationToken cancellationToken)
            {
                List<long> UserId = request.UserId;
                var ids = new List<long>();
                foreach (var Userid in UserId)
                {
                    ids.Add(Convert.ToInt64(Userid));
                }
                var model = new DeleteUserModel();
                _adminManager.DeleteUserList(ids);
                model.Result = true;

                return model;

            }
        }

        public class DelegationQuery : IRequest<DelegationModel>
        {
            public string UserID { get; set; }


        }
        /// <summary>
        /// Total is the number of records; Records is a query over the fetched rows.
        /// </summary>
        public class DelegationModel : IRequest
        {
            public int Total { get; set; }
            public IQueryable<DelegationRecord> Records { get; set; }
        }
        /// <summary>
        /// Every column is kept as text for the grid. Permission flags hold Yes or No after
        /// BitToString. xSend and xPersonalFolder keep the raw value, since the save handler treats
        /// AllowSend and AllowPersonalFolder as integers.
        /// </summary>
        public class DelegationRecord
        {
            public string xProfileID { get; set; }

            public string xCrDate { get; set; }

            public string xName { get; set; }

            public string xDesc { get; set; }
            public string xPersonalFolder { get; set; }
            public string xDelegateeCount { get; set; }
            public string xMoveToTrash { get; set; }

            public string xForwardToUser { get; set; }

            public string xForwardToFax { get; set; }

            public string xPrint { get; set; }

            public string xSend { get; set; }

            public string xResendMsg { get; set; }

            public string xRetryFailed { get; set; }

            public string xAssign { get; set; }

            public string xDelete { get; set; }
            public string xApproval { get; set; }

            public string xTracking { get; set; }

        }
        public class DelegationHandler : IRequestHandler<DelegationQuery, DelegationModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public DelegationHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;

            }

            /// <summary>
            /// Each row from GetUserDelgProfileDt is read as a string-keyed dictionary. A missing
            /// column throws KeyNotFoundException, and a null value throws on ToString. Bit values
            /// are lower-cased first, so a boolean true, whose text is True, becomes "true" and
            /// then Yes.
            /// </summary>
            public async Task<DelegationModel> Handle(DelegationQuery request, CancellationToken cancellationToken)
            {
                var userID = Convert.ToInt64(request.UserID);
                var userConfig = _objRetrieval.GetUserConfigList(userID);

                var list = _gridRetrieval.GetUserDelgProfileDt(userID).Select(x =>
                {
                    var row = (IDictionary<string, object>)x;
                    return new DelegationRecord
                    {
                        xProfileID = row["xProfileID"].ToString(),
                        xCrDate = row["xCrDate"].ToString(),
                        xName = row["xName"].ToString(),
                        xDesc = row["xDesc"].ToString(),
                        xMoveToTrash = BitToString(row["xMoveToTrash"].ToString().ToLower()),
                        xForwardToUser = BitToString(row["xForwardToUser"].ToString().ToLower()),
                        xForwardToFax = BitToString(row["xForwardToFax"].ToString().ToLower()),
                        xPrint = BitToString(row["xPrint"].ToString().ToLower()),
                        xSend = row["xSend"].ToString(),
                        xResendMsg = BitToString(row["xResendMsg"].ToString().ToLower()),
                        xRetryFailed = BitToString(row["xRetryFailed"].ToString().ToLower()),
                        xAssign = BitToString(row["xAssign"].ToString().ToLower()),
                        xDelete = BitToString(row["xDelete"].ToString().ToLower()),
                        xApproval = BitToString(row["xApproval"].ToString().ToLower()),
                        xTracking = BitToString(row["xTracking"].ToString().ToLower()),
                        xPersonalFolder = row["xPersonalFolder"].ToString(),
                        xDelegateeCount = row["xDelegateeCount"].ToString()
                    };
                }).AsQueryable();

                // Select is deferred, so Count runs the projection once and every later
                // enumeration of Records runs it again over the same source.
                return new DelegationModel
                {
                    Records = list,
                    Total = list.Count()
                };
            }

            /// <summary>
            /// Joins the folder and name with a backslash and appends .xml, so Config and Lang give
            /// Config\Lang.xml. The file is then loaded as XmlItems.
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                var path = $"{defaultPath}\\{name}.xml";
                return FENNOLIN.DL.XML.XmlFile.Load<XmlItems>(path);
            }

            /// <summary>
            /// Only the exact text "true" maps to Yes. Anything else, such as "1", "True", "yes" or
            /// an empty string, maps to No, which is why callers lower-case first. The initial Yes
            /// is always overwritten.
            /// </summary>
            private string BitToString(string value)
            {
                var returnvalue = "Yes";
                if(value == "true")
                {
                    returnvalue = "Yes";
                }
                else
                {
                    returnvalue = "No";
                }

                return returnvalue;
            }
        }



        public class DelegatesQuery : IRequest<DelegatesModel>
        {
            public string xProfileID { get; set; }
        }
        public class DelegatesModel : IRequest
        {
            public DelgProfile delegationprofile { get; set; }
            public int Total { get; set; }
            public IQueryable<DelegatesRecord> Records { get; set; }
        }

        /// <summary>
        /// The name fields default to an empty string, and the handler also falls back to empty
        /// text when a row value is null.
        /// </summary>
        public class DelegatesRecord
        {
            public string AssignID { get; set; }
            public string UserName { get; set; } = string.Empty;
            public string DomainName { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
        }
        public class DelegatesHandler : IRequestHandler<DelegatesQuery, DelegatesModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public DelegatesHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;

            }

            /// <summary>
            /// Loads the profile header and its delegatees for one profile id, which must parse as
            /// Int32. The profile fields are copied one by one into a new DelgProfile, so only the
            /// listed fields reach the view, and a field added to DelgProfile needs its own line
            /// here. A null result from GetDelgProfile throws on the first copy.
            /// </summary>
            public async Task<DelegatesModel> Handle(DelegatesQuery request, CancellationToken cancellationToken)
            {
                var delegationID = Convert.ToInt32(request.xProfileID);
                DelegatesModel objView = new DelegatesModel() { delegationprofile = new DelgProfile() };

                var detailout = _objRetrieval.GetDelgProfile(delegationID);
                objView.delegationprofile.Name = detailout.Name;
                objView.delegationprofile.Desc = detailout.Desc;
                objView.delegationprofile.AllowApproval = detailout.AllowApproval;
                objView.delegationprofile.AllowAssign = detailout.AllowAssign;
                objView.delegationprofile.AllowDelete = detailout.AllowDelete;
                objView.delegationprofile.AllowForwardToFax = detailout.AllowForwardToFax;
                objView.delegationprofile.AllowForwardToUser = detailout.AllowForwardToUser;
                objView.delegationprofile.AllowMoveToTrash = detailout.AllowMoveToTrash;
                objView.delegationprofile.AllowPrint = detailout.AllowPrint;
                objView.delegationprofile.AllowDownload = detailout.AllowDownload;
                objView.delegationprofile.AllowViewImage = detailout.AllowViewImage;
                objView.delegationprofile.AllowResendMsg = detailout.AllowResendMsg;
                objView.delegationprofile.AllowRetryFailed = detailout.AllowRetryFailed;
                objView.delegationprofile.AllowSend = detailout.AllowSend;
                objView.delegationprofile.AllowTracking = detailout.AllowTracking;
                objView.delegationprofile.AllowPersonalFolder = detailout.AllowPersonalFolder;
                // UserName, DomainName and Name fall back to an empty string when the row value is
                // null. xAssignID has no such check, so a null there throws.
                var list = _gridRetrieval.GetDelegateeDt(delegationID).Select(x =>
                {
                    var row = (IDictionary<string, object>)x;
                    return new DelegatesRecord
                    {
                        AssignID = row["xAssignID"].ToString(),

                        UserName = (row["xUserName"] != null) ? row["xUserName"].ToString() : "",
                        DomainName = (row["xDomainName"] != null) ? row["xDomainName"].ToString() : "",
                        Name = (row["xName"] != null) ? row["xName"].ToString() : ""
                    };
                }).AsQueryable();


                objView.Records = list;
                objView.Total = list.Count();

                return objView;
            }
            /// <summary>
            /// Returns the literal text NULL for an empty string and the value's ToString result
            /// otherwise.
            /// </summary>
            private string EmptyCheck(object value)
            {
                string newval = "NULL";
                if (value.Equals(null) || value.Equals(""))
                {
                    newval = "NULL";
                }
                else
                {
                    newval = value.ToString();
                }
                return newval;

            }
        }


        public class SaveDelegateQuery : IRequest<SaveDelegateModel>
        {
            public string ProfileID { get; set; }
            public string Action { get; set; }
            public string UserID { get; set; }
            public bool IsAdmin { get; set; }
            public DelgProfile profile { get; set; }
            public Dategates SaveDategates { get; set; }
        }

        public class SaveDelegateModel
        {
            public bool Result { get; set; }
        }

        /// <summary>
        /// Permission flags arrive as text from the form. Most are parsed with Convert.ToBoolean,
        /// so they must read True or False in any case; null gives false, and other text throws
        /// FormatException. DelegationSend and DelegationPersonalFolder are parsed as integers
        /// instead.
        /// </summary>
        public class Dategates
        {
            public string DelegationName { get; set; } = string.Empty;
            public string DelegationDescription { get; set; } = string.Empty;
            public string DelegationMoveToTrash { get; set; }
            public string DelegationForwardToUser { get; set; }
            public string DelegationForwardToFax { get; set; }
            public string DelegationPrint { get; set; }
            public string DelegationDownload { get; set; }
            public string DelegationViewImage { get; set; }
            public string DelegationSend { get; set; }
            public string DelegationResendMessage { get; set; }
            public string DelegationRetryFailed { get; set; }
            public string DelegationAssign { get; set; }
            public string DelegationDelete { get; set; }
            public string DelegationApproval { get; set; }
            public string DelegationTracking { get; set; }
            public string DelegationPersonalFolder { get; set; }

        }
        public class SaveDelegateHandler : IRequestHandler<SaveDelegateQuery, SaveDelegateModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public SaveDelegateHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;

            }

            /// <summary>
            /// Builds a DelgProfile from the form values. An empty ProfileID becomes 0, and an
            /// empty name or description becomes an empty string. The profile is then saved through
            /// SaveDelgProfile.
            /// </summary>
            public async Task<SaveDelegateModel> Handle(SaveDelegateQuery request, CancellationToken cancellationToken)
            {

                DelgProfile objviewprofile = new DelgProfile();
                objviewprofile.ProfileID = string.IsNullOrEmpty(request.ProfileID) ? 0 : Convert.ToInt32(request.ProfileID);

                objviewprofile.Name = string.IsNullOrEmpty(request.SaveDategates.DelegationName) ? string.Empty : request.SaveDategates.DelegationName;
                objviewprofile.Desc = string.IsNullOrEmpty(request.SaveDategates.DelegationDescription) ? string.Empty : request.SaveDategates.DelegationDescription;
                objviewprofile.AllowApproval = Convert.ToBoolean(request.SaveDategates.DelegationApproval);
                objviewprofile.AllowDelete = Convert.ToBoolean(request.SaveDategates.DelegationDelete);
                objviewprofile.AllowAssign = Convert.ToBoolean(request.SaveDategates.DelegationAssign);
                objviewprofile.AllowTracking = Convert.ToBoolean(request.SaveDategates.DelegationTracking);

                // AllowSend and AllowPersonalFolder are integer settings, not flags, so the text
                // must hold a number; null converts to 0.
                objviewprofile.AllowSend = Convert.ToInt32(request.SaveDategates.DelegationSend);
                objviewprofile.AllowRetryFailed = Convert.ToBoolean(request.SaveDategates.DelegationRetryFailed);
                objviewprofile.AllowResendMsg = Convert.ToBoolean(request.SaveDategates.DelegationResendMessage);
                objviewprofile.AllowPrint = Convert.ToBoolean(request.SaveDategates.DelegationPrint);
                objviewprofile.AllowDownload = Convert.ToBoolean(request.SaveDategates.DelegationDownload);
                objviewprofile.AllowViewImage = Convert.ToBoolean(request.SaveDategates.DelegationViewImage);

                objviewprofile.AllowMoveToTrash = Convert.ToBoolean(request.SaveDategates.DelegationMoveToTrash);
                objviewprofile.AllowForwardToUser = Convert.ToBoolean(request.SaveDategates.DelegationForwardToUser);
                objviewprofile.AllowForwardToFax = Convert.ToBoolean(request.SaveDategates.DelegationForwardToFax);
                objviewprofile.AllowPersonalFolder = Convert.ToInt32(request.SaveDategates.DelegationPersonalFolder);
                int profileId = objviewprofile.ProfileID;

                // A null UserID converts to 0 and is saved with that owner.
                objviewprofile.UserID = Convert.ToInt64(request.UserID);

                if (request.IsAdmin == true)
                {
                    objviewprofile.UserID = Convert.ToInt64(request.UserID);
                    profileId = _adminManager.SaveDelgProfile(objviewprofile);

                }
                else
                {
                    profileId = _adminManager.SaveDelgProfile(objviewprofile);
         
                }
                // When the request carried no id, the id returned by the save is written back onto
                // the request object, so anything still holding that request sees the new id. The
                // returned model carries only true.
                if (string.IsNullOrEmpty(request.ProfileID))
                {
                    request.ProfileID = profileId.ToString();
                }


                var model = new SaveDelegateModel();
                model.Result = true;

                return model;

            }
        }

        public class DeleteDelegateQuery : IRequest<DeleteDelegateModel>
        {
            public string[] ProfileID { get; set; }

        }

        public class DeleteDelegateModel
        {
            public bool Result { get; set; }

        }
        public class DeleteDelegateHandler : IRequestHandler<DeleteDelegateQuery, DeleteDelegateModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public DeleteDelegateHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;

            }

            /// <summary>
            /// Parses every id as Int32 first, then deletes all profiles in one
            /// DeleteDelgProfileList call. A non-numeric id throws before anything is deleted.
            /// </summary>
            public async Task<DeleteDelegateModel> Handle(DeleteDelegateQuery request, CancellationToken cancellationToken)
            {
                var list = new List<int>();
                foreach (var data in request.ProfileID)
                {
                    list.Add(Convert.ToInt32(data));
                }


                    _adminManager.DeleteDelgProfileList(list);



                var model = new DeleteDelegateModel();
                model.Result = true;

                return model;

            }
        }

        public class AssignDelegateQuery : IRequest<AssignDelegateModel>
        {
            public string[] delegates { get; set; }
            public string ProfileID { get; set; }
            public string UserID { get; set; }

        }
        public class AssignDelegateModel
        {
            public bool Result { get; set; }
        }

        public class AssignDelegateHandler : IRequestHandler<AssignDelegateQuery, AssignDelegateModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;
            private readonly IUserManager _userManager;

            public AssignDelegateHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager, IUserManager userManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
                _userManager = userManager;

            }

            /// <summary>
            /// Parses the delegate user ids as Int64, then passes the Int32 profile id, the owning
            /// user id and the list to AssignDelegateeList in a single call.
            /// </summary>
            public async Task<AssignDelegateModel> Handle(AssignDelegateQuery request, CancellationToken cancellationToken)
            {
                var list = new List<long>();
                foreach (var data in request.delegates)
                {
                    list.Add(Convert.ToInt64(data));
                }

                _userManager.AssignDelegateeList(Convert.ToInt32(request.ProfileID),
                                            Convert.ToInt64(request.UserID), list);


                var model = new AssignDelegateModel();
                model.Result = true;

                return model;

            }

        }

        public class UnAssignDelegatesQuery : IRequest<UnAssignDelegatesModel>
        {
            public string[] AssignID { get; set; }
            public string ProfileID { get; set; }
            public string UserID { get; set; }



        }

        public class UnAssignDelegatesModel
        {
            public bool Result { get; set; }
        }
        public class UnAssignDelegatesHandler : IRequestHandler<UnAssignDelegatesQuery, UnAssignDelegatesModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            public UnAssignDelegatesHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;

            }

            /// <summary>
            /// Creates a user-scoped IDirManager for UserID and removes assignments one at a time.
            /// If a call throws partway through, the earlier UnassignDelegatee calls have already
            /// run and no model is returned.
            /// </summary>
            public async Task<UnAssignDelegatesModel> Handle(UnAssignDelegatesQuery request, CancellationToken cancellationToken)
            {

                var list = new List<long>();

                IDirManager dirManager = ProviderBP.CreateUserManager(Convert.ToInt64(request.UserID), "");
                foreach (var data in request.AssignID)
                {
                    dirManager.UnassignDelegatee(Convert.ToInt64(data));
                }

                var model = new UnAssignDelegatesModel();
                model.Result = true;

                return model;

            }
        }

        /// <summary>
        /// UserId carries the selected users' ids as text, and Action carries the numeric code that
        /// ActionHandler matches against EnumManageUser.Action. Password is checked by
        /// ActionQueryValidator.
        /// </summary>
        public class ActionQuery : IRequest<ActionModel>
        {
            public string[] UserId { get; set; }
            public string Action { get; set; }

            public PasswordAction Password { get; set; }
        }

        public partial class ActionQueryValidator : AbstractValidator<ActionQuery>
        {
            /// <summary>
            /// Set by the ActionQueryValidator constructor and read by PasswordMustBeValidAsync for
            /// each validation.
            /// </summary>
            private readonly IIdentityCollaborator _collaborator;
        }



    }
}
