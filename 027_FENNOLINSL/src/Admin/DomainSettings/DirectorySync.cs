/*
 * Loads, validates, saves and deletes a domain's directory-sync profile for an admin settings
 * page, using MediatR requests and handlers. The query handler reads the stored profile for the
 * current domain and turns each coded setting into a dropdown with the stored value selected.
 * Stored UTC times are shifted into the user's time zone for display. On save, the validator
 * checks the posted model, then the command handler converts it back into a profile entity through
 * MapExtProfileData, turning local times back into UTC. The delete handler removes the profile and
 * returns an empty model with every dropdown built but nothing selected.
 */
using Global = WelsaRix.Web.Localization.Global;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;
using FluentValidation;
using FENNOLIN.SL.Extension;
using MediatR;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.Identity;
using WelsaRix.Web.Localization;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    /// <summary>
    /// Groups the view model, the requests, their handlers and the mapping helper for one settings
    /// page. The nested types share no state; they only share Model and MapExtProfileData.
    /// </summary>
    public class DirectorySync
    {
        /// <summary>
        /// Page model that carries values both to the view and back from it. Dropdown settings are
        /// ConfigType pairs of a selected value and its option list. Flags and numbers travel as
        /// strings, so MapExtProfileData has to parse them on the way back.
        /// </summary>
        public class Model
        {
            public ConfigType<string, IEnumerable<SelectListItem>> Provider { get; set; }
            public string Server { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> AuthType { get; set; }
            public string Domain { get; set; }
            public string OrganizationUnit { get; set; }
            public string SecurityGroup { get; set; }
            public string Filter { get; set; }
            public string PropertyToRead { get; set; }
            public string MaxUsers { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SyncMode { get; set; }
            public string IsAutoSyncActive { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> IntervalType { get; set; }
            public DateTime? IntervalValue { get; set; }
            public DateTime? AutoSyncNextDate { get; set; }
            public string IntervalValueString { get; set; }
            public string AutoSyncNextDateString { get; set; }
            public string LblLastSync { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UserNameFormat { get; set; }
            public string DefaultUserPassword { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> DefaultPreferAddrTypeID { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> IsExtAuthOn { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> NewUserInboundRouteHandle { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ExistUserInboundRouteHandle { get; set; }
            public string CustomAttribute { get; set; }
            /// <summary>
            /// Default used when nothing is loaded. MapExtProfileData falls back to the same 99
            /// when the posted priority is blank.
            /// </summary>
            public string Priority { get; set; } = "99";
            public string PrefixAppend { get; set; }
            public string MaxLength { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> DeleteUserHandle { get; set; }
            public string ExchangeServer { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ExchangeVersion { get; set; }
            public string IsBasedAuthentication { get; set; }
            public TestConnModel TestConnModel { get; set; }
            /// <summary>
            /// Set only when Password holds the output of EncryptPassword, so that
            /// MapExtProfileData knows to run DecryptPassword before storing it.
            /// </summary>
            public bool PasswordIsEncrypted { get; set; }
            public string DomainId { get; set; }
            public string MinDate { get; set; }
            /// <summary>
            /// True when no stored profile exists for the domain, both on a fresh load and right
            /// after a delete.
            /// </summary>
            public bool NewRecord { get; set; }
        }

        /// <summary>
        /// Separate set of connection fields for testing the directory connection. On load only
        /// provider and server are filled in, so credentials must be typed in again before a test.
        /// </summary>
        public class TestConnModel
        {
            public ConfigType<string, IEnumerable<SelectListItem>> Provider { get; set; }
            public string Server { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
        }

        /// <summary>
        /// Carries no data; the domain and user come from IAuthUserContext inside the handler.
        /// </summary>
        public class Query : IRequest<Model> { }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// These three fields are filled at the start of each Handle call from the auth context
            /// and are only read later in that same call.
            /// </summary>
            private long _domainId;
            private long _userId;
            private string _timeZoneId;

            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                // Every lookup below depends on these ids, so they are read before anything else.
                // ConvertToLong turns the context strings into numbers.
                _domainId = _authUserContext["DomainConfigID"].ConvertToLong();
                _userId = _authUserContext["FxUserID"].ConvertToLong();
                _timeZoneId = _authUserContext["CULTURE.TIME.ZONE"];

                // Returns the stored profile for the domain or null; the null case selects the
                // new-record branch further down.
                var extProfile = _objRetrieval.GetExtProfile(_domainId);
                // Each XML resource holds the option list for one dropdown. BuildConfigType later
                // pairs a list with the selected value.
                var xItems = XMLString.Load<XmlItems>(Localize.DirSyncAuthXml());
                var syncmode = XMLString.Load<XmlItems>(Localize.SyncModeXML());
                XMLString.Load<XmlItems>(Localize.YesNoXml());
                var usrNmFormat = XMLString.Load<XmlItems>(Localize.UsrNmFormatXml());
                var extAuthItems = XMLString.Load<XmlItems>(Localize.ExtAuthXml());
                var ibRoute = XMLString.Load<XmlItems>(Localize.IBRouteHdlXml());
                var delUser = XMLString.Load<XmlItems>(Localize.DelUsrHdlXml());
                var exchVer = XMLString.Load<XmlItems>(Localize.ExchVerXml());

                var listObjRetrieval = new List<RetrieveTypes>();
                listObjRetrieval.Add(RetrieveTypes.SyncInterval);
                listObjRetrieval.Add(RetrieveTypes.SyncProvider);
                // Results come back in request order, so index 0 is the sync-interval source and
                // index 1 is the sync-provider source. Reordering the two Add calls would swap
                // them.
                var listResult = DataRetrieval.GetGeneralDataSources(_userId, listObjRetrieval);
                var syncIntervalList = listResult[0].SyncIntervalList();
                var syncProviderList = listResult[1].SyncProviderList();
                var dsItems = syncIntervalList.ConvertDataSourcesToXml();
                var dsItems2 = syncProviderList.ConvertDataSourcesToXml();
                var addrTypes = DataRetrieval.GetUserDataSources(_userId, RetrieveTypes.AddrType);
                var dataSource1 = addrTypes.AddrTypeList();
                var dsItemsAddrType = dataSource1.ConvertDataSourcesToXml();
                // Current UTC time written in the user's zone, using the culture date format plus
                // the time format converted by TimeFormatForJs. The view receives it as the
                // earliest date it can offer.
                var minDate = ConversionUtils.FormatDateTimeToString(DateTime.UtcNow, _authUserContext["CULTURE.TIME.ZONE"], _authUserContext["CULTURE.DATE.FORMAT"] + " " + ConversionUtils.TimeFormatForJs(_authUserContext["CULTURE.TIME.FORMAT"]));

                var model = new Model { DomainId = _domainId.ToString(), MinDate = minDate };

                if (extProfile != null)
                {
                    // The stored password is sent to the view only after EncryptPassword, and
                    // PasswordIsEncrypted below tells the save path to reverse it.
                    var password = extProfile.PasswordX.ConvertToString().EncryptPassword();

                    model.Provider = dsItems2.BuildConfigType(extProfile.Provider);
                    model.Server = extProfile.Server;
                    model.UserName = extProfile.UserName;
                    model.Password = password;
                    model.PasswordIsEncrypted = true;
                    model.AuthType = xItems.BuildConfigType(extProfile.AuthType);
                    model.Domain = extProfile.Domain;
                    model.OrganizationUnit = extProfile.OrganizationUnit;
                    model.SecurityGroup = extProfile.SecurityGroup;
                    model.Filter = extProfile.Filter;
                    model.SyncMode = syncmode.BuildConfigType(extProfile.SyncMode.ToString());
                    // Written as lowercase "true" or "false" because the save path reads it back
                    // with bool.Parse.
                    model.IsAutoSyncActive = extProfile.IsAutoSyncActive.ToString().ToLower();
                    // DateTime.MinValue is the marker for a date that was never set;
                    // MapExtProfileData writes it for AutoSyncNextDate when auto sync is off. No
                    // label is shown in that case.
                    if (extProfile.AutoSyncLastDate != null && extProfile.AutoSyncLastDate != DateTime.MinValue) model.LblLastSync = extProfile.AutoSyncLastDate.DateTimeToString(_timeZoneId);
                    // Schedule fields are filled only while auto sync is active. Otherwise the
                    // interval dropdown is built with nothing selected.
                    if (extProfile.IsAutoSyncActive.ToBool())
                    {
                        model.IntervalType = dsItems.BuildConfigType(extProfile.IntervalType);

                        if (!string.IsNullOrWhiteSpace(extProfile.IntervalValue))
                        {
                            // IntervalValue is stored as a UTC time of day such as "07:30:00".
                            // Parse turns it into that time on today's date, which is then shifted
                            // into the user's zone. For a zone two hours ahead, "07:30:00" is
                            // shown as "09:30".
                            var parsed = DateTime.Parse(extProfile.IntervalValue);
                            model.IntervalValue = ConversionUtils.ConvertTimeFromUtc(Convert.ToDateTime(parsed), _timeZoneId);
                            model.IntervalValueString = model.IntervalValue == null ? "" : model.IntervalValue.Value.ToString("HH:mm");
                        }

                        if (extProfile.AutoSyncNextDate != null && extProfile.AutoSyncNextDate != DateTime.MinValue)
                        {
                            // One copy of the next-run date goes into a DateTime for the picker
                            // control and another into a culture-formatted string. Both start from
                            // the stored UTC value.
                            model.AutoSyncNextDate = ConversionUtils.ConvertTimeFromUtc(Convert.ToDateTime(extProfile.AutoSyncNextDate), _timeZoneId);
                            var x = ConversionUtils.FormatDateTimeToString(extProfile.AutoSyncNextDate, _authUserContext["CULTURE.TIME.ZONE"], _authUserContext["CULTURE.DATE.FORMAT"] + " " + ConversionUtils.TimeFormatForJs(_authUserContext["CULTURE.TIME.FORMAT"]));
                            model.AutoSyncNextDateString = x;
                        }
                    }
                    else
                    {
                        model.IntervalType = dsItems.BuildConfigType(string.Empty);
                    }

                    // GetValueOrDefault turns a missing value into false before BoolToString picks
                    // the dropdown entry.
                    var isExtAuthOn = extProfile.IsExtAuthOn.GetValueOrDefault();
                    model.UserNameFormat = usrNmFormat.BuildConfigType(extProfile.UserNameFormat.ToString());
                    model.DefaultUserPassword = extProfile.DefaultUserPassword.ConvertToString();
                    model.DefaultPreferAddrTypeID = dsItemsAddrType.BuildConfigType(extProfile.DefaultPreferAddrTypeID.ToString());
                    model.IsExtAuthOn = extAuthItems.BuildConfigType(isExtAuthOn.BoolToString());
                    model.NewUserInboundRouteHandle = ibRoute.BuildConfigType(extProfile.NewUserInboundRouteHandle.ToString());
                    model.ExistUserInboundRouteHandle = ibRoute.BuildConfigType(extProfile.ExistUserInboundRouteHandle.ToString());
                    model.CustomAttribute = extProfile.CustomAttribute;
                    model.Priority = extProfile.Priority.ToString();
                    model.PrefixAppend = extProfile.PrefixAppend;
                    model.MaxLength = extProfile.MaxLength.ToString();
                    model.DeleteUserHandle = delUser.BuildConfigType(extProfile.DeleteUserHandle.ToString());
                    model.ExchangeServer = extProfile.ExchangeServer;
                    model.ExchangeVersion = exchVer.BuildConfigType(extProfile.ExchangeVersion);
                    // Lowercase text to match the comparison with "true" made by
                    // MapExtProfileData.
                    model.IsBasedAuthentication = extProfile.FBAEnabled.ToString().ToLower();
                    // Test-connection fields copy the stored provider and server, but leave user
                    // name and password empty.
                    model.TestConnModel = new TestConnModel
                    {
                        Provider = dsItems2.BuildConfigType(extProfile.Provider),
                        Server = extProfile.Server,
                        UserName = string.Empty,
                        Password = string.Empty,
                    };
                }
                else
                {
                    // New record: every dropdown gets its option list with an empty selection, and
                    // text fields stay null apart from the Priority default of "99".
                    model.NewRecord = true;
                    model.Provider = dsItems2.BuildConfigType(string.Empty);
                    model.AuthType = xItems.BuildConfigType(string.Empty);
                    model.SyncMode = syncmode.BuildConfigType(string.Empty);
                    model.UserNameFormat = usrNmFormat.BuildConfigType(string.Empty);
                    model.DefaultPreferAddrTypeID = dsItemsAddrType.BuildConfigType(string.Empty);
                    model.IsExtAuthOn = extAuthItems.BuildConfigType(string.Empty);
                    model.NewUserInboundRouteHandle = ibRoute.BuildConfigType(string.Empty);
                    model.ExistUserInboundRouteHandle = ibRoute.BuildConfigType(string.Empty);
                    model.DeleteUserHandle = delUser.BuildConfigType(string.Empty);
                    model.ExchangeVersion = exchVer.BuildConfigType(string.Empty);
                    model.IntervalType = dsItems.BuildConfigType(string.Empty);
                    model.TestConnModel = new TestConnModel
                    {
                        Provider = dsItems2.BuildConfigType(string.Empty),
                    };
                }
                return model;
            }
        }

        /// <summary>
        /// Same fields as Model, sent as a MediatR request with no response so that the validator
        /// and CommandHandler can act on a posted form.
        /// </summary>
        public class SaveModel : Model, IRequest { }

        /// <summary>
        /// Runs on the posted SaveModel. Server, DefaultUserPassword and Priority must not be
        /// empty, and the default password must also pass the identity collaborator's check.
        /// </summary>
        public sealed class ModelValidator : AbstractValidator<SaveModel>
        {
            private readonly IIdentityCollaborator _collaborator;

            public ModelValidator(IIdentityCollaborator collaborator)
            {
                _collaborator = collaborator;
                RuleFor(m => m.Server).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), "RequiredField");
                RuleFor(m => m.DefaultUserPassword).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), "RequiredField");
                // The When clause skips the async check on an empty value, so an empty password
                // produces only the RequiredField message and not a second InvalidPassword
                // message.
                RuleFor(m => m.DefaultUserPassword).MustAsync(PasswordMustBeValidAsync).When(m => !string.IsNullOrEmpty(m.DefaultUserPassword)).WithLocalizedMessage(typeof(Global.ErrorMessage), "InvalidPassword");
                RuleFor(m => m.Priority).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), "RequiredField");
            }

            /// <summary>
            /// Passes the candidate password to the identity collaborator and reports its result as
            /// the rule outcome.
            /// </summary>
            private async Task<bool> PasswordMustBeValidAsync(string property, System.Threading.CancellationToken cancellationToken)
            {
                return await _collaborator.IsPasswordValidAsync(property);
            }
        }

        /// <summary>
        /// Builds the entity from the model. Connection and user-mapping fields are always copied,
        /// while the sync schedule and user-handling fields are copied only when readDir is false.
        /// timeZone is the zone the posted local times are given in.
        /// </summary>
        public static ExtProfile MapExtProfileData(Model model, bool readDir, TimeZoneInfo timeZone)
        {
            // Undoes the EncryptPassword applied on load. A password that the user typed in, with
            // the flag false, is stored as it is.
            var pass = model.PasswordIsEncrypted ? ConversionUtils.ConvertToString(model.Password).DecryptPassword() : ConversionUtils.ConvertToString(model.Password);

            var entity = new ExtProfile
            {
                DomainID = ConversionUtils.ConvertToLong(model.DomainId),
                Provider = model.Provider.Value,
                Server = model.Server,
                UserName = model.UserName,
                PasswordX = pass,
                AuthType = model.AuthType.Value,
                Domain = ConversionUtils.NullToString(model.Domain),
                OrganizationUnit = ConversionUtils.NullToString(model.OrganizationUnit),
                SecurityGroup = ConversionUtils.NullToString(model.SecurityGroup),
                Filter = ConversionUtils.NullToString(model.Filter),
                UserNameFormat = Convert.ToInt32(model.UserNameFormat.Value),
                CustomAttribute = model.CustomAttribute.ConvertToString(),
                Priority = string.IsNullOrWhiteSpace(model.Priority) ? 99 : Convert.ToInt32(model.Priority),
                PrefixAppend = model.PrefixAppend.ConvertToString(),
                MaxLength = string.IsNullOrWhiteSpace(model.MaxLength) ? 0 : Convert.ToInt32(model.MaxLength),
                DefaultPreferAddrTypeID = Convert.ToInt32(model.DefaultPreferAddrTypeID.Value)
            };

            // When readDir is true, the fields in this block keep the entity's default values.
            if (!readDir)
            {
                entity.SyncMode = Convert.ToInt32(model.SyncMode.Value);
                // bool.Parse accepts "true" or "false" in any case and throws on anything else,
                // which matches the lowercase strings written by the query handler.
                entity.IsAutoSyncActive = bool.Parse(model.IsAutoSyncActive);
                entity.IntervalType = entity.IsAutoSyncActive.ToBool() ? model.IntervalType.Value : string.Empty;
                if (model.IntervalValue != null && entity.IsAutoSyncActive.ToBool())
                {
                    var d = model.IntervalValue.Value;
                    // Only the UTC time of day is kept. For example, 09:30 in a zone two hours
                    // ahead becomes "07:30:00", which the query handler turns back into 09:30.
                    entity.IntervalValue = TimeZoneInfo.ConvertTimeToUtc(d, timeZone).TimeOfDay.ToString();
                }
                else
                {
                    entity.IntervalValue = string.Empty;
                }
                if (entity.IsAutoSyncActive.ToBool())
                {
                    if (model.AutoSyncNextDate != null)
                    {
                        // ConvertTimeToUtc throws when the value's Kind is Local or Utc and does
                        // not match the given zone. Marking it Unspecified makes it be read as a
                        // time in timeZone.
                        var unspecified = DateTime.SpecifyKind(model.AutoSyncNextDate.Value, DateTimeKind.Unspecified);
                        entity.AutoSyncNextDate = TimeZoneInfo.ConvertTimeToUtc(unspecified, timeZone);
                    }
                    else
                    {
                        // MinValue stands for "no next run", and the query handler checks for it
                        // before showing a date.
                        entity.AutoSyncNextDate = DateTime.MinValue;
                    }
                }
                else
                {
                    entity.AutoSyncNextDate = DateTime.MinValue;
                }
                
                entity.DefaultUserPassword = model.DefaultUserPassword.ConvertToString();
                // The dropdown value is a number, and any value other than zero maps to true. For
                // example, "1" gives true and "0" gives false, while text that is not a number
                // makes int.Parse throw.
                entity.IsExtAuthOn = Convert.ToBoolean(int.Parse(model.IsExtAuthOn.Value));
                entity.NewUserInboundRouteHandle = Convert.ToInt32(model.NewUserInboundRouteHandle.Value);
                entity.ExistUserInboundRouteHandle = Convert.ToInt32(model.ExistUserInboundRouteHandle.Value);
                entity.DeleteUserHandle = Convert.ToInt32(model.DeleteUserHandle.Value);
                entity.ExchangeServer = model.ExchangeServer;
                entity.ExchangeVersion = model.ExchangeVersion.Value;
                // Case-insensitive match on "true"; any other text gives false. The string must
                // not be null.
                var isBasedAuthentication = model.IsBasedAuthentication.ToLower().Equals("true");
                entity.FBAEnabled = isBasedAuthentication;
            }

            return entity;
        }

        /// <summary>
        /// Saves the posted settings after validation. It looks up the user's time zone, maps the
        /// model and hands the entity to the admin manager.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<SaveModel>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task Handle(SaveModel model, System.Threading.CancellationToken cancellationToken)
            {
                var userId = Convert.ToInt64(_authUserContext["FxUserID"]);
                // Unlike the query handler, which reads the time zone from the auth context, this
                // handler reads it from stored configuration. FindSystemTimeZoneById throws if the
                // id is not a known system zone.
                var userTimeZone = _objRetrieval.GetConfigValue(userId, "CULTURE.TIME.ZONE");
                var timeZone = TimeZoneInfo.FindSystemTimeZoneById(userTimeZone);
                // Overwrites any posted DomainId with the signed-in domain, so a profile is only
                // ever saved for the caller's own domain.
                model.DomainId = _authUserContext["DomainConfigID"];
                var entity = MapExtProfileData(model, false, timeZone);
                _adminManager.SaveDirectorySync(entity);
            }
        }

        public class DeleteQuery : IRequest<Model>
        {
            public string DomainId { get; set; }
        }

        /// <summary>
        /// Deletes the domain's profile and then returns the same empty form the query handler
        /// builds for a new record, so the page can redraw without a second request.
        /// </summary>
        public sealed class DeleteCommandHandler : IRequestHandler<DeleteQuery, Model>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private long _domainId;
            private long _userId;
            private string _timeZoneId;

            public DeleteCommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(DeleteQuery query, System.Threading.CancellationToken cancellationToken)
            {
                _domainId = _authUserContext["DomainConfigID"].ConvertToLong();
                // The delete runs before any of the lookups below. If one of them fails, the
                // profile is already removed.
                _adminManager.DeleteDirectorySync(_domainId);
                _userId = _authUserContext["FxUserID"].ConvertToLong();
                _timeZoneId = _authUserContext["CULTURE.TIME.ZONE"];

                var xItems = XMLString.Load<XmlItems>(Localize.DirSyncAuthXml());
                var syncmode = XMLString.Load<XmlItems>(Localize.SyncModeXML());
                XMLString.Load<XmlItems>(Localize.YesNoXml());
                var usrNmFormat = XMLString.Load<XmlItems>(Localize.UsrNmFormatXml());
                var extAuthItems = XMLString.Load<XmlItems>(Localize.ExtAuthXml());
                var ibRoute = XMLString.Load<XmlItems>(Localize.IBRouteHdlXml());
                var delUser = XMLString.Load<XmlItems>(Localize.DelUsrHdlXml());
                var exchVer = XMLString.Load<XmlItems>(Localize.ExchVerXml());

                var listObjRetrieval = new List<RetrieveTypes>();
                listObjRetrieval.Add(RetrieveTypes.SyncInterval);
                listObjRetrieval.Add(RetrieveTypes.SyncProvider);
                // As in the query handler, index 0 is the interval source and index 1 is the
                // provider source, following the order of the Add calls.
                var listResult = DataRetrieval.GetGeneralDataSources(_userId, listObjRetrieval);
                var syncIntervalList = listResult[0].SyncIntervalList();
                var syncProviderList = listResult[1].SyncProviderList();
                var dsItems = syncIntervalList.ConvertDataSourcesToXml();
                var dsItems2 = syncProviderList.ConvertDataSourcesToXml();
                var addrTypes = DataRetrieval.GetUserDataSources(_userId, RetrieveTypes.AddrType);
                var dataSource1 = addrTypes.AddrTypeList();
                var dsItemsAddrType = dataSource1.ConvertDataSourcesToXml();
                var minDate = ConversionUtils.FormatDateTimeToString(DateTime.UtcNow, _authUserContext["CULTURE.TIME.ZONE"], _authUserContext["CULTURE.DATE.FORMAT"] + " " + ConversionUtils.TimeFormatForJs(_authUserContext["CULTURE.TIME.FORMAT"]));

                // NewRecord is true and every dropdown has an empty selection, matching the query
                // handler's result when no profile is stored.
                return new Model
                {
                    DomainId = _domainId.ToString(), MinDate = minDate, NewRecord = true,
                    Provider = dsItems2.BuildConfigType(string.Empty),
                    AuthType = xItems.BuildConfigType(string.Empty),
                    SyncMode = syncmode.BuildConfigType(string.Empty),
                    UserNameFormat = usrNmFormat.BuildConfigType(string.Empty),
                    DefaultPreferAddrTypeID = dsItemsAddrType.BuildConfigType(string.Empty),
                    IsExtAuthOn = extAuthItems.BuildConfigType(string.Empty),
                    NewUserInboundRouteHandle = ibRoute.BuildConfigType(string.Empty),
                    ExistUserInboundRouteHandle = ibRoute.BuildConfigType(string.Empty),
                    DeleteUserHandle = delUser.BuildConfigType(string.Empty),
                    ExchangeVersion = exchVer.BuildConfigType(string.Empty),
                    IntervalType = dsItems.BuildConfigType(string.Empty),
                    TestConnModel = new TestConnModel { Provider = dsItems2.BuildConfigType(string.Empty) },
                };
            }
        }
    }
}
