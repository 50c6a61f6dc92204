/*
 * Builds the data behind a messaging screen and carries out user actions on messages, through
 * MediatR request and handler pairs. A Query with an InitType goes to QueryHandler, which fills
 * one part of a Model: personal, delegated or document folder trees, a merged recipient or
 * document grid, the toolbar button map for a folder, or the network printer choices. A Model sent
 * as a request goes to CommandHandler, which reads Command as a numeric action code and calls the
 * injected IUserManager to move, delete, forward, approve or print the selected messages. Both
 * handlers first parse the DelegatorID and DelgProID strings; a delegator above zero makes the
 * work run against that account instead of the caller's. MsgBase holds the identity, folder and
 * command fields shared by both directions.
 */
#region using

using WelsaRix.Web.Localization.Global;
using WelsaRix.Web.Localization.User.MessageResx;
using WelsaRix.Web.Localization.User.SideNav;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.Object;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using Autofac;
using FENNOLIN.BL.IF.Data;
using MediatR;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Xml.Serialization;
using FENNOLIN.Entity.AppCodes;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using Newtonsoft.Json;

#endregion using

namespace FENNOLIN.SL.User.Messages
  {
    /// <summary>
    /// Holds the request types, both handlers and the print view models; its own member is the XML
    /// button parser used by the query handler's toolbar code.
    /// </summary>
    public class Messages
      {
        /// <summary>
        /// Deserializes the button definition XML into a ButtonCollection and returns its Buttons
        /// as a new list. Each call deserializes a fresh object graph, so callers may change the
        /// returned buttons (their Class, for example) without affecting the next call. Malformed
        /// XML makes XmlSerializer.Deserialize throw InvalidOperationException, and a document
        /// without Buttons makes ToList throw ArgumentNullException.
        /// </summary>
        private static List<ActionButtonModel> GenerateButtonCollection(string xmlText)
          {
            ButtonCollection buttonCollection = null;

            // The reader is disposed once deserialization finishes, whether or not it succeeds.
            using (var reader = new StringReader(xmlText))
              {
                var serializer = new XmlSerializer(typeof(ButtonCollection));
                buttonCollection = (ButtonCollection)serializer.Deserialize(reader);
              }

            return buttonCollection.Buttons.ToList();
          }

        #region Query Object & Handler

        /// <summary>
        /// Fields shared by Query and Model, so the client can post the same identity, folder and
        /// command values to either handler.
        /// </summary>
        public class MsgBase
          {
            /// <summary>
            /// Chooses the branch each handler runs. In QueryHandler a value with no case leaves
            /// the Model empty except for DelegatorID and DelgProID.
            /// </summary>
            public MsgInitType InitType { get; set; }

            public string DomainId { get; set; }

            public string UserId { get; set; }

            /// <summary>
            /// Null or empty means the caller acts for themselves. Otherwise it is parsed with
            /// ConvertToLong, and only a result above zero switches work to the delegator's
            /// account.
            /// </summary>
            public string DelegatorID { get; set; }

            /// <summary>
            /// Delegation profile id, parsed with ConvertToInt. It is used only when a delegator is
            /// present, or in ProcessDllAccess rules that test it directly.
            /// </summary>
            public string DelgProID { get; set; }

            public string Role { get; set; }

            /// <summary>
            /// Numeric action code held as text. CommandHandler parses it with ConvertToInt and
            /// switches on the result.
            /// </summary>
            public string Command { get; set; }

            /// <summary>
            /// Destination folder id as text, read only when Command is 7.
            /// </summary>
            public string SelectedMoveFolder { get; set; }

            /// <summary>
            /// Folder whose toolbar is built in the ActionAccess branch. ProcessDllAccess switches
            /// on this number to pick per-folder rules.
            /// </summary>
            public int FolderId { get; set; }

            public string FolderName { get; set; }

            /// <summary>
            /// Source passed to GetXmlByName when the network printer branch loads the paper kind
            /// list.
            /// </summary>
            public string XmlDefaultFilePath { get; set; }

            public NewMessageModel NewMessageModel { get; set; }

            public string DelegatorName { get; set; } = string.Empty;
          }

        /// <summary>
        /// Read-side request. Besides the MsgBase fields, RecpGridData and SelectedUserId feed the
        /// AddRecpFromInternal branch, and DocGridData and SelectedDocId feed the AddServerDoc
        /// branch.
        /// </summary>
        public class Query : MsgBase, IRequest<Model>
          {
            /// <summary>
            /// Search string, used to find grid under current tag.
            /// </summary>
            public string SearchText { get; set; }
            public string Filter { get; set; } = string.Empty;

            /// <summary>
            /// JSON array of the OBRecipientVM rows already in the client grid. Newtonsoft's
            /// DeserializeObject throws ArgumentNullException if this is null.
            /// </summary>
            public string RecpGridData { get; set; }

            /// <summary>
            /// User ids the client picked to add. The value may be null, and duplicates are removed
            /// before the lookup.
            /// </summary>
            public string[] SelectedUserId { get; set; }

            /// <summary>
            /// A single document id as text. It is converted to long and turned into an
            /// OBDocumentVM with the object retrieval.
            /// </summary>
            public string SelectedDocId { get; set; }

            public string DocGridData { get; set; }

            /// <summary>
            /// page number
            /// </summary>
            public int PageNum { get; set; }
            public int PageSize { get; set; }

            public int Take { get; set; }
            public int Skip { get; set; }
            public int Page { get; set; }
            public ApprovalFilter AppFilter { get; set; }
          }

        /// <summary>
        /// Answers every Query. It uses the injected object and delegation retrievals plus the
        /// static ProviderBP and DataRetrieval helpers. All work is synchronous, and the result is
        /// wrapped in a completed task.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
          {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IDelgRetrieval _delgRetrieval;

            /// <summary>
            /// Both dependencies are supplied by the container and stored for every branch of
            /// Handle.
            /// </summary>
            public QueryHandler(IDelgRetrieval delgRetrieval, IObjRetrieval objRetrieval)
              {
                _objRetrieval = objRetrieval;
                _delgRetrieval = delgRetrieval;
              }

            /// <summary>
            /// Parses the ids, picks the effective account (the delegator when it is above zero,
            /// otherwise the user), creates an XML retrieval for it, and fills only the Model part
            /// the InitType asks for. For example, UserId "42" with an empty DelegatorID gives
            /// delegator 0 and a retrieval for 42, while DelegatorID "77" gives a retrieval for 77.
            /// Any exception is rethrown unchanged.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
              {
                try
                  {
                    var model = new Model();

                    // UserId is converted without the empty check that the delegation fields get.
                    var userId     = request.UserId.ConvertToLong();
                    var folderId   = request.FolderId;
                    var delegator  = 0L;
                    var delegatPro = 0;

                    // Leaving delegator at 0 when the field is empty is what every later
                    // "delegator > 0 ? delegator : userId" choice relies on.
                    if (!string.IsNullOrEmpty(request.DelegatorID))
                      {
                        delegator = request.DelegatorID.ConvertToLong();
                      }

                    if (!string.IsNullOrEmpty(request.DelgProID))
                      {
                        delegatPro = request.DelgProID.ConvertToInt();
                      }

                    // One retrieval for the effective account, shared by the document branches.
                    // Its load-on-demand flag is set before any branch uses it.
                    var _xmlRetr = ProviderBP.CreateXmlRetrieval(delegator > 0 ? delegator : userId);
                    _xmlRetr.SetChildLoadOnDemand = true;

                    switch (request.InitType)
                      {
                        // Builds a single root node for personal folders. GenerateMenu uses the
                        // root's Value, converted to long, as the key into the grouped folders, so
                        // the top-level folders are the ones whose ParentID equals that value.
                        case MsgInitType.PersonalFolder:
                          {
                            var user = 0;
                            user = 1009;
                            // Folders are grouped by parent id for the caller's own account, not
                            // the delegator's.
                            var userDict = GroupTree(XmlTypes.User, userId);

                            // The folder level config must exist for this user. Find returns null
                            // when no ConfigID matches, and reading ConfigValue on the next
                            // statement would then throw. ConfigIDs are upper-cased before
                            // comparing, so the stored id's case does not matter.
                            var userCfg = _objRetrieval.GetUserConfigList(userId).Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.P.FOLDER.LEVEL.ALLOW"));

                            var userMenuVmList = new List<MenuViewModel>();
                            // The root starts at level 0. Every descendant copies AllowPFLevel and
                            // adds one to FolderCurrLevel, so a folder's depth can be compared
                            // with the allowed level anywhere in the tree.
                            var userMenuVm = new MenuViewModel
                              {
                                Text                = Navigation.UsrMsgPersonalFolder,
                                Value               = user.ToString(),
                                EnableContextMenu   = true,
                                FolderCurrLevel     = 0,
                                AllowPFLevel        = userCfg.ConfigValue.ConvertToInt(),
                                Category            = "0"
                              };

                            userMenuVm.Children = GenerateMenu(userMenuVm, userDict, MsgInitType.PersonalFolder);
                            userMenuVmList.Add(userMenuVm);
                            model.PersonalFolderMenus = userMenuVmList;
                          }
                          break;

                        // One root node per delegator, built only when the user holds the
                        // delegation permission. Without it, or with no delegators,
                        // DelegateFolderMenus stays null.
                        case MsgInitType.DelgFolder:
                          {
                            var delgMenuVMs = new List<MenuViewModel>();

                            if (_objRetrieval.GetUserPermission(userId, "USER.DELEGATION.ALLOW"))
                              {
                                foreach (var delg in _delgRetrieval.GetDelegatorList(userId))
                                  {
                                    var delegatorId         = delg.Delegator;
                                    var delegatorProfileId  = delg.ProfileID;

                                    // Folders are read through a retrieval built for the user
                                    // together with that delegator's profile id, which
                                    // Convert.ToInt32 must be able to hold.
                                    var xmlRetrTemp     = ProviderBP.CreateXmlRetrieval(userId, Convert.ToInt32(delegatorProfileId));
                                    var delgMsgFolders  = xmlRetrTemp.GetDelgMsgFolders();

                                    // Value "-1" is the parent key ConstructTvNode searches for,
                                    // so top-level delegated folders are the nodes whose xParentID
                                    // attribute is "-1". Text shows the delegator's user name
                                    // followed by the domain name in parentheses.
                                    var menuVm = new MenuViewModel
                                      {
                                        DelegatorID     = delegatorId.ToString(),
                                        DelgProID       = delegatorProfileId.ToString(),
                                        Text            = $"{delg.DelegatorUserName} ({delg.DomainName})",
                                        Category        = "1",
                                        Value           = "-1",
                                      };

                                    menuVm.Children = ConstructTvNode(menuVm, delgMsgFolders);

                                    delgMenuVMs.Add(menuVm);
                                    // The same list instance is assigned on every pass, so after
                                    // the loop it holds every delegator node.
                                    model.DelegateFolderMenus = delgMenuVMs;
                                  }
                              }
                          }
                          break;

                        // Builds the three document roots for the caller's own id, while the
                        // domain part comes from the retrieval of the effective account.
                        case MsgInitType.DocFolder:
                          {
                            model.DocFolderMenus = InitDocumentTree(_xmlRetr, userId, MsgInitType.DocFolder);
                          }
                          break;

                        // Builds the document folder tree for the effective account, appends each
                        // folder's documents below its subfolders, then converts the result into
                        // TreeModel nodes for the tree widget.
                        case MsgInitType.DocFolderTree:
                          {
                            var _docMenuVMs = InitDocumentTree(_xmlRetr, delegator > 0 ? delegator : userId, MsgInitType.DocFolderTree);
                            var buildMenuVM = PopulateDocToFolder(_docMenuVMs, _xmlRetr);
                            model.DocTree = ConstructTreeView(buildMenuVM);
                          }
                          break;

                        // Merges newly chosen internal users into the existing recipient grid. For
                        // example, a grid with users 5 and 8 and a selection of "8","9","9" gives
                        // the distinct selection "8","9", removes 8 from the grid, looks up 8 and
                        // 9, and returns 5, 8, 9. A re-selected user therefore moves to the end
                        // instead of appearing twice.
                        case MsgInitType.AddRecpFromInternal:
                          {
                            // This branch uses a retrieval for the effective account, separate
                            // from the injected one.
                            var objRetr = ProviderBP.CreateObjRetrieval(delegator > 0 ? delegator : userId);
                            var addRecpGridVM = JsonConvert.DeserializeObject<List<OBRecipientVM>>(request.RecpGridData);
                            var selectedUserIdString = new List<string>();

                            if (request.SelectedUserId != null)
                              {
                                selectedUserIdString = request.SelectedUserId.ToList();
                              }
                            
                            if (addRecpGridVM.Any() &&
                              selectedUserIdString.Any())
                              {
                                selectedUserIdString = selectedUserIdString.Distinct().ToList();

                                //Remove grid duplicate (all selected user already in the grid)
                                foreach (var uid in selectedUserIdString)
                                  {
                                    addRecpGridVM.RemoveAll(a => a.UserIDVM.Equals(uid));
                                  }
                              }

                            // The selected ids are joined into one comma-separated string for a
                            // single lookup, and the users found are converted to grid rows.
                            var addList = ConversionUtils.CreateOBRecipient(objRetr.GetInternalUserList(string.Join(",", selectedUserIdString)));

                            model.RecpList = new List<OBRecipientVM>();
                            //old obRecp in grid
                            model.RecpList.AddRange(addRecpGridVM);
                            //new added obRecp
                            model.RecpList.AddRange(addList);

                            // Renumbering runs after both ranges are added, so the sequence covers
                            // the merged order.
                            ConversionUtils.ResetOBRecipientSeqForView(model.RecpList);
                          }
                          break;

                        // Appends the selected server document to the rows already in the client
                        // grid. Existing rows keep their order and the new document comes last.
                        case MsgInitType.AddServerDoc:
                          {
                            var obServerDocVM = JsonConvert.DeserializeObject<List<OBDocumentVM>>(request.DocGridData);
                            var docIdLongDistinct = new List<string>() { request.SelectedDocId }.Distinct();

                            // The id is converted to long, and CreateOBDocument looks the document
                            // up through the injected object retrieval.
                            var serverDocList = (docIdLongDistinct.Select(a => a.ConvertToLong()).ToList()).CreateOBDocument(_objRetrieval);

                            //Add Server Doc
                            var obDocVM = new List<OBDocumentVM>();
                            obDocVM.AddRange(obServerDocVM);
                            obDocVM.AddRange(serverDocList);

                            model.DocList = new List<OBDocumentVM>();
                            model.DocList.AddRange(obDocVM);
                          }
                          break;
                        // Builds the toolbar for one folder in three steps: it reads the
                        // preferences for the delegator and profile, turns them into per-button
                        // flags for the folder, then maps the flags onto button definitions
                        // grouped by section. FolderName goes along so the move list can react to
                        // the current folder.
                        case MsgInitType.ActionAccess:
                          {
                            var usrPref = _objRetrieval.GetUserPreference(delegator, delegatPro);
                            // The profile id is passed as the third argument; ProcessDllAccess
                            // names that parameter delegatorID.
                            var processedaccessValues = ProcessDllAccess(usrPref, folderId, delegatPro);

                            model.SectionMap = GenerateActionButtonModel(processedaccessValues, Localize.ActionButtonModelXml(), delegator, userId, request.FolderName);

                            // The folder id is echoed back so the client can match the returned
                            // buttons to the folder they were built for.
                            model.FolderId = folderId;
                          }
                          break;

                        // Supplies the printer list and paper kinds for the network print dialog.
                        // Print permission is checked first, so a user without it gets the
                        // localized message as an exception and no data source is read.
                        case MsgInitType.GetNetworkPrinterDataSource:
                          {
                            // The printer list is read for the caller's own user id, while
                            // preferences come from the delegator and profile.
                            var usrId     = request.UserId.ConvertToLong();
                            var objRetr   = _objRetrieval;
                            var usrPref   = objRetr.GetUserPreference(delegator, delegatPro);

                            if (!usrPref.AllowPrint)
                              {
                                throw new System.Exception(WelsaRix.Web.Localization.Global.Common.NoPermissionPrint);
                              }

                            var dataSrcTypeList   = new List<RetrieveTypes>() { RetrieveTypes.PrintNetworkList };
                            // Only the network printer type is requested, so the first entry of
                            // the result is the printer list.
                            var dataSources       = DataRetrieval.GetUserDataSources(usrId, dataSrcTypeList);
                            var printerSourceList = dataSources[0];
                            var printerListXmls   = new XmlItems() { Items = printerSourceList.ConvertDataSourcesToXml().Items };

                            //Get Print Paper Kind - A4, LEGAL, LETTER, TABLOID
                            var printList         = request.XmlDefaultFilePath.GetXmlByName("PrintPaperKind");
                            var printPaperKindXmls= printList.ConvertXmlToDropdownOption();

                            model.NetworkPrinter                            = new NetworkPrinter();
                            model.NetworkPrinter.XmlData                    = printPaperKindXmls;
                            // Printers are wrapped in a config type for a dropdown, and the paper
                            // kinds become the XmlData option string.
                            model.NetworkPrinter.NetworkPrinterConfigType   = printerListXmls.BuildConfigType();
                            
                          }
                          break;
                      }

                    // Parsed values are echoed back so the client keeps the delegation context on
                    // its next request. Empty input comes back as "0".
                    model.DelegatorID = delegator.ToString();
                    model.DelgProID   = delegatPro.ToString();

                    return await Task.FromResult(model);
                    
                  }
                catch (System.Exception)
                  {
                    throw;
                  }
              }

            /// <summary>
            /// Recursively builds menu children from a flat node list. A node belongs to the parent
            /// whose Value equals its xParentID attribute. Each child inherits the context menu,
            /// level limit and delegation ids from its parent, and its level goes up by one. Parent
            /// links must form a tree; a node chain that leads back to itself would recurse without
            /// end. Every level scans the whole list, so cost grows with node count times depth.
            /// </summary>
            private List<MenuViewModel> ConstructTvNode(MenuViewModel parent, List<TvNode> tvNodeList)
              {
                var key = parent.Value.ConvertToString();
                var childrenList = new List<MenuViewModel>();

                // With no matching children the result is an empty list rather than null, so
                // callers can enumerate Children without a null check.
                if (tvNodeList.Where(Key => Key.Attributes["xParentID"] == key).Any())
                  {
                    foreach (var child in tvNodeList.Where(Key => Key.Attributes["xParentID"] == key).ToList())
                      {
                        var parentMenu = new MenuViewModel();
                        parentMenu.Value               = child.Value.ToString();
                        parentMenu.Text                = child.Name;
                        parentMenu.Category            = child.Category;
                        parentMenu.DisabledField       = true;
                        parentMenu.EnableContextMenu   = parent.EnableContextMenu;
                        parentMenu.FolderCurrLevel     = parent.FolderCurrLevel + 1;
                        parentMenu.AllowPFLevel        = parent.AllowPFLevel;
                        parentMenu.DelegatorID         = parent.DelegatorID;
                        parentMenu.DelgProID           = parent.DelgProID;

                        parentMenu.Children = ConstructTvNode(parentMenu, tvNodeList);
                        childrenList.Add(parentMenu);
                      }
                  }

                return childrenList;
              }

            /// <summary>
            /// Converts menu nodes to TreeModel lazily with yield. Nothing runs until the sequence
            /// is enumerated, for example when it is serialized, and every enumeration rebuilds the
            /// nodes. Value must convert to long, a null Text becomes an empty string, and a node
            /// without children keeps children null.
            /// </summary>
            private IEnumerable<TreeModel> ConstructTreeView(IEnumerable<MenuViewModel> parents)
              {
                foreach (var parent in parents)
                  {
                    var model = new TreeModel
                      {
                        text          = parent.Text ?? "",
                        id            = parent.Value.ConvertToLong(),
                        icon          = parent.Icon,
                        category      = parent.Category,
                        disabledField = parent.DisabledField,
                      };

                    if (parent.Children != null && parent.Children.Any())
                      {
                        model.children = ConstructTreeView(parent.Children);
                      }

                    yield return model;
                  }
              }

            /// <summary>
            /// Fetches the flat tree data for one account and type and indexes it by ParentID, with
            /// each group sorted by Name. For example, folders A and B under parent 0 and folder C
            /// under A give {0: [A, B], A's id: [C]}.
            /// </summary>
            private Dictionary<long, List<TreeViewData>> GroupTree(XmlTypes xmlTypes, long userId)
              {
                return DataRetrieval.GetTvDataList(xmlTypes, userId).
                  GroupBy(a => a.ParentID).
                    ToDictionary(a => a.Key, a => a.OrderBy(b => b.Name).ToList());
              }

            /// <summary>
            /// Returns the three fixed document roots: the user's own folder tree, a shared root
            /// with no children yet, and the domain folders. Their Category values 0, 1 and 2 tell
            /// the roots apart.
            /// </summary>
            private List<MenuViewModel> InitDocumentTree(IXmlRetrieval xmlRetr, long userId, MsgInitType msgInitType)
              {
                var docList = new List<MenuViewModel>();

                #region Document My

                // Own document folders are grouped by parent id, and the root Value 9999 below is
                // the key GenerateMenu looks up for the top-level folders.
                var docDictMy = GroupTree(XmlTypes.Document, userId);

                var docMenuVmMy = new MenuViewModel
                  {
                    EnableContextMenu = true,
                    DisabledField     = true,
                    Value             = "9999",
                    Category          = "0",
                    Text              = Navigation.UsrDocMy,
                    Icon              = "<i class='mdi mdi-folder-multiple'></i>",
                  };

                docMenuVmMy.Children = GenerateMenu(docMenuVmMy, docDictMy, msgInitType);

                docList.Add(docMenuVmMy);

                #endregion Document My

                #region Document share

                // Children is left null. PopulateDocToFolder later replaces it with an empty list
                // and appends documents whose folder key is this node's Value.
                docList.Add(new MenuViewModel()
                  {
                    Value             = "0",
                    Category          = "1",
                    Text              = Navigation.UsrDocShared,
                    DisabledField     = true,
                    Icon              = "<i class='mdi mdi-folder-star'></i>",
                    Children          = null,
                  });

                #endregion Document share

                #region Document Domain

                // Domain folders come from the retrieval passed in, which Handle creates for the
                // effective account.
                var domainDocTvList = xmlRetr.GetDomainDocFolderList();

                docList.Add(new MenuViewModel()
                  {
                    Value         = "-1",
                    Category      = "2",
                    Text          = Navigation.UsrDocDomain,
                    DisabledField = true,
                    Icon          = "<i class='mdi mdi-folder-multiple-outline'></i>",
                    Children      = domainDocTvList.ToMenuViewModel("<i class='mdi mdi-folder-outline'></i>"),
                  });

                #endregion Document Domain

                return docList;
              }

            /// <summary>
            /// Depth-first recursion that turns the grouped dictionary into menu nodes under the
            /// parent's Value key. A key with no entry, or with an empty list, makes the node a
            /// leaf with an empty Children list. Nodes inherit the parent's context-menu flag and
            /// level limit, and their level goes up by one.
            /// </summary>
            private List<MenuViewModel> GenerateMenu(MenuViewModel parent, Dictionary<long, List<TreeViewData>> dict, MsgInitType msgInitType)
              {
                var menuVMs = new List<MenuViewModel>();

                var key = parent.Value.ConvertToLong();

                if (dict.ContainsKey(key) && dict[key].Any())
                  {
                    foreach (var item in dict[key])
                      {
                        var menuVm = new MenuViewModel
                          {
                            Value               = item.ID.ToString(),
                            Text                = item.Name,
                            Category            = item.Category,
                            DisabledField       = true,
                            EnableContextMenu   = msgInitType != MsgInitType.DocFolder || !item.Name.Equals("Signature", StringComparison.OrdinalIgnoreCase) ?  parent.EnableContextMenu : false,
                            FolderCurrLevel     = parent.FolderCurrLevel + 1,
                            AllowPFLevel        = parent.AllowPFLevel,
                            Icon                = "<i class='mdi mdi-folder-outline'></i>",
                          };

                        menuVm.Children = GenerateMenu(menuVm, dict, msgInitType);
                        menuVMs.Add(menuVm);
                      }
                  }
                return menuVMs;
              }

            /// <summary>
            /// Fills the document tree in place and returns the same list. For each node it reads
            /// the documents under the node's Value, recurses into the existing folder children,
            /// and only then appends the documents. Because of that order, each level lists folders
            /// before documents, and newly appended documents are not walked again by this method.
            /// </summary>
            private List<MenuViewModel> PopulateDocToFolder(List<MenuViewModel> list, IXmlRetrieval xmlRetr)
              {
                if (list.Any())
                  {
                    foreach (var item in list)
                      {
                        var strKey    = item.Value;
                        var childList = GenerateDocMenu(strKey.ConvertToLong(), xmlRetr);
                        // Roots such as the shared node arrive with null Children. An empty list
                        // is needed so the documents can be appended.
                        if (item.Children == null)
                          {
                            item.Children = new List<MenuViewModel>();
                          }

                        if (item.Children != null && item.Children.Any())
                          {
                            item.Children = PopulateDocToFolder(item.Children, xmlRetr);
                          }
                        if (childList != null)
                          {
                            item.Children.AddRange(childList);
                          }
                      }
                  }

                return list;
              }

            /// <summary>
            /// Lists the documents stored under the given key and turns them into menu nodes. Each
            /// document's own Value is used as a key again, so documents found under a document
            /// become its children. The key is cast to int for the retrieval call.
            /// </summary>
            private List<MenuViewModel> GenerateDocMenu(long key, IXmlRetrieval xmlRetr)
              {
                var childrenList = new List<MenuViewModel>();
                var documentIcon = "<i class='mdi mdi-file-outline'></i>";

                var docListTemp = xmlRetr.GetDocumentList((int)key);

                if (docListTemp.Any())
                  {                    
                    foreach (var doc in docListTemp)
                      {
                        var menuVmDoc = new MenuViewModel
                          {
                            Value     = doc.Value,
                            Text      = doc.Name,
                            Category  = doc.Category,
                          };

                        menuVmDoc.Children = GenerateDocMenu(menuVmDoc.Value.ConvertToLong(), xmlRetr);

                        if (doc.Attributes != null)
                          {
                            // Icon markup is picked from the DocType attribute codes 1, 2 and 4.
                            // Other codes leave documentIcon as it already is.
                            switch (doc.Attributes["DocType"])
                              {
                                case "1":
                                
                                  documentIcon = "<i class='fa fa-file-o'></i>";
                                  break;

                                case "2":
                                
                                  documentIcon = "<i class='fa fa-file-code-o'></i>";
                                  break;

                                case "4":
                                
                                  documentIcon = "<i class='fa fa-file-image-o'></i>";
                                  break;
                              }
                          }

                        menuVmDoc.Icon = documentIcon;
                        childrenList.Add(menuVmDoc);
                      }                    
                  }

                return childrenList;
              }
            /// <summary>
            /// Maps permission flags onto button definitions through reflection. Every public
            /// property of ActionModel is cast to bool, and each one that is true must have a
            /// button with the same Name in the XML, or the map lookup throws KeyNotFoundException.
            /// ToDictionary also throws if the XML repeats a Name. Three names expand into several
            /// buttons. The rest are added as they are, and the result is grouped by Section with
            /// each group sorted by Order parsed as an integer.
            /// </summary>
            private Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(ActionModel accesValue, string xmlText, long delegatorID, long UserID, string currentFolder)
              {
                var xmlActionModelList = Messages.GenerateButtonCollection(xmlText);
                var btnMap = xmlActionModelList.ToDictionary(a => a.Name, a => a);
                var btnList = new List<ActionButtonModel>();

                foreach (var prop in accesValue.GetType().GetProperties())
                  {
                    if ((bool)prop.GetValue(accesValue))
                      {
                        var name = prop.Name;
                        var btn = btnMap[name];
                        // The CSS class is built from the property name. For example, TlbbtnNew
                        // gets "btn-action btn-TlbbtnNew", and the expansion helpers copy it to
                        // every button they create.
                        btn.Class = "btn-action btn-" + name;

                        if (name.Equals("TlbbtnMove"))
                          {
                            btnList.AddRange(InitMoveFolder(delegatorID, UserID, btn, currentFolder));
                          }
                        else if (name.Equals("TlbbtnFilter"))
                          {
                            btnList.AddRange(InitFilterButton(btnMap, btn));
                          }
                        else if (name.Equals("TlbbtnRefreshInterval"))
                          {
                            btnList.AddRange(InitIntervalButton(btn));
                          }
                        else
                          {
                            btnList.Add(btn);
                          }
                      }
                  }

                return btnList.
                  GroupBy(a => a.Section).
                  ToDictionary(a => a.Key, a => a.OrderBy(b => b.Order.ConvertToInt()).ToList());
              }

            /// <summary>
            /// Creates one move-target button per destination. System folders come first unless the
            /// current folder is Unrouted, and the user's personal folders follow. Each copy takes
            /// Name, Class, Command and Section from the template button, Data holds the folder id,
            /// and Separator marks the group. For example, the Trash entry gets Text "Trash" and
            /// Data "1007". Folders are read for the effective account.
            /// </summary>
            private List<ActionButtonModel> InitMoveFolder(long delegatorID, long UserID, ActionButtonModel model, string currentFolder)
              {
                var userId = delegatorID > 0 ? delegatorID : UserID;

                var btnList = new List<ActionButtonModel>();

                // The comparison ignores case, so "unrouted" in any casing also hides the system
                // folder entries.
                if (!new[] { "Unrouted" }.Contains(currentFolder, StringComparer.InvariantCultureIgnoreCase)) // Msg box will hide this folder
                {
                  AppCodeExtension.Load();

                  var systemFolderMap = new Dictionary<string, int>();

                  systemFolderMap.Add("Inbox", 1001);
                  systemFolderMap.Add("Sent", 1003);
                  systemFolderMap.Add("Trash", 1007);
                  systemFolderMap.Add("Spam", 1012);


                  foreach (var pair in systemFolderMap)
                    {
                      if (pair.Key.Equals("Unrouted", StringComparison.OrdinalIgnoreCase) &&
                        pair.Value == 1008 &&
                        short.Parse(_objRetrieval.GetConfigValue(userId, "USER.MSG.ASSIGN")) != 1) // IF not config assign msg
                        continue;

                      var buttonModel = new ActionButtonModel();

                      buttonModel.Name = model.Name;
                      buttonModel.Text = pair.Key;
                      buttonModel.Data = pair.Value.ToString();
                      buttonModel.Class = model.Class;
                      buttonModel.Command = model.Command;
                      buttonModel.Section = model.Section;
                      buttonModel.Separator = "SystemFolder";

                      btnList.Add(buttonModel);
                    }
                }

                // Each DictionaryEntry pairs a folder id (Key) with its display name (Value).
                // Personal folders are listed whatever the current folder is.
                var personalFolderList = DataRetrieval.GetUserDataSources(userId, RetrieveTypes.PersonalFolderList);

                foreach (DictionaryEntry folderInfo in personalFolderList)
                  {
                    var buttonModel = new ActionButtonModel();
                    var strValue = folderInfo.Key.ToString();

                    buttonModel.Name = model.Name;
                    buttonModel.Text = folderInfo.Value.ToString();
                    buttonModel.Data = strValue;
                    buttonModel.Class = model.Class;
                    buttonModel.Command = model.Command;
                    buttonModel.Section = model.Section;
                    buttonModel.Separator = "PersonalFolder";
                    btnList.Add(buttonModel);
                  }

                return btnList;
              }

            /// <summary>
            /// Replaces the filter button with one button per ApprovalFilter name, looked up in the
            /// XML map as the template's Name plus "-" plus the enum name, for example
            /// "TlbbtnFilter-Today". Every enum name needs a matching definition, or the lookup
            /// throws KeyNotFoundException. The template button itself is not added, and the
            /// buttons returned are the shared map instances with the template's Class copied onto
            /// them.
            /// </summary>
            private List<ActionButtonModel> InitFilterButton(Dictionary<string, ActionButtonModel> buttonMap, ActionButtonModel model)
              {
                var btnList = new List<ActionButtonModel>();
                var filterList = Enum.GetNames(typeof(ApprovalFilter));
                foreach (var filter in filterList)
                  {
                    var keyName = model.Name + "-" + filter;
                    var btn = buttonMap[keyName];
                    btn.Class = model.Class;
                    btnList.Add(btn);
                  }

                return btnList;
              }

            /// <summary>
            /// Replaces the refresh interval button with one button per entry of the localized
            /// interval list. Each one is named after the template plus "-" plus the interval
            /// value, and Data carries that value. An empty list yields no buttons at all, because
            /// the template itself is never added.
            /// </summary>
            private List<ActionButtonModel> InitIntervalButton(ActionButtonModel model)
              {
                var btnList = new List<ActionButtonModel>();
                var intervalList = XMLString.Load<XmlItems>(Localize.RefreshIntervalXml()).ConvertXmlToSelectListItem();

                if (intervalList.Any())
                  {
                    foreach (var interval in intervalList)
                      {
                        var buttonModel = new ActionButtonModel();
                        var strValue = interval.Value;

                        buttonModel.Name = model.Name + "-" + strValue;
                        buttonModel.Text = interval.Text;
                        buttonModel.Data = strValue;
                        buttonModel.Class = model.Class;
                        buttonModel.Command = model.Command;
                        buttonModel.Section = model.Section;
                        btnList.Add(buttonModel);
                      }
                  }

                return btnList;
              }

            /// <summary>
            /// Works out which toolbar buttons are on. It starts from a new ActionModel and applies
            /// the global send, forward, print and download preferences, then the per-folder rules,
            /// then the delegation and app-code limits. Later steps override earlier ones; in
            /// folder 1000, for example, TlbbtnNew ends up false even when AllowSend is true.
            /// Handle passes the delegation profile id as the third argument.
            /// </summary>
            private ActionModel ProcessDllAccess(UserPreference usrPref, int folderID, int delegatorID)
              {
                var accessValue = new ActionModel();

                // TlbbtnNew, TlbbtnBC
                #region
                if (usrPref.AllowSend)
                  {
                    accessValue.TlbbtnNew = true;

                    if (usrPref.AllowBroadcast)
                      accessValue.TlbbtnBC = true;
                  }
                else
                  {
                    accessValue.TlbbtnNew = accessValue.TlbbtnBC = false;
                  }
                #endregion

                // TlbbtnFwdUsr
                if (usrPref.AllowForwardToUser)
                  accessValue.TlbbtnFwdUsr = true;


                // TlbbtnPrint
                if (!usrPref.AllowPrint)
                  {
                    accessValue.TlbbtnPrintLocal = false;
                    accessValue.TlbbtnPrintNetwork = false;
                  }

                // TlbbtnDownload
                if (!usrPref.AllowDownload)
                  accessValue.TlbbtnDownload = false;

                // Folder numbers select the rules. Most cases only switch a flag on when its
                // permission is set. TlbbtnFwd, however, is assigned straight from AllowForward,
                // so it can also be switched off. Any folder not listed falls through to the
                // default rules.
                switch (folderID)
                  {
                    case 1000: // All
                      {
                        accessValue.TlbbtnRefreshInterval = false;
                        accessValue.TlbbtnNew             = false;
                        accessValue.TlbbtnBC              = false;
                        accessValue.TlbbtnMarkRead        = false;
                        accessValue.TlbbtnMarkUnread      = false;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        if (usrPref.AllowForward)
                          accessValue.TlbbtnFwd = true;

                        if (usrPref.AllowResend)
                          accessValue.TlbbtnResendMsg = true;

                        accessValue.TlbbtnRetryFailedNoti = true;
                        accessValue.TlbbtnResendAllNoti = true;

                        accessValue.TlbbtnCancelMsg = true;
                        accessValue.TlbbtnPauseMsg = true;
                        accessValue.TlbbtnResumeMsg = true;

                        if (usrPref.AllowAssign)
                          accessValue.TlbbtnAssignMsg = true;
                      }
                      break;

                    case 1001: // Inbox
                    case 1005: // Rendered
                      {
                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        // Forward is copied from the preference in both directions, unlike the
                        // one-way "if allowed then true" pattern used for the other flags.
                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;

                    case 1002: // Queue
                      {
                        accessValue.TlbbtnMove = false;
                        accessValue.TlbbtnCancelMsg = true;
                        accessValue.TlbbtnPauseMsg = true;
                        accessValue.TlbbtnResumeMsg = true;
                        accessValue.TlbbtnResetMsg = true;
                      }
                      break;

                    case 1003: // Sent
                      {
                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        if (usrPref.AllowResend)
                          accessValue.TlbbtnResendMsg = true;

                        if (usrPref.AllowRetry)
                          accessValue.TlbbtnRetryFailDelivery = true;

                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;

                    case 1004: // Failed
                      {
                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        if (usrPref.AllowRetry)
                          accessValue.TlbbtnRetryFailDelivery = true;

                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;

                    case 1006:
                      {
                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        accessValue.TlbbtnResumeMsg = true;

                        accessValue.TlbbtnMove = false;

                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;

                    case 1007: // Trash
                      {
                        if (usrPref.AllowDelete)
                          accessValue.TlbbtnDeleteMsg = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        accessValue.TlbbtnMarkRead = false;
                        accessValue.TlbbtnMarkUnread = false;
                      }
                      break;

                    case 1008: // Assignment
                      {
                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        if (usrPref.AllowAssign)
                          accessValue.TlbbtnAssignMsg = true;

                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;

                    case 1011: // Approval
                      {
                        // Show this function extra
                        accessValue.TlbbtnMove = false;
                        accessValue.TlbbtnMarkUnread = false;
                        accessValue.TlbbtnMarkRead = false;

                        accessValue.TlbbtnFilter = true;

                        if (usrPref.AllowApproval)
                          {
                            accessValue.TlbbtnApproveMsg = true;
                            accessValue.TlbbtnDisapproveMsg = true;
                          }
                      }
                      break;

                    case 1012:// Cancelled/Spam
                      {
                        accessValue.TlbbtnRetryFailedNoti = false;
                        accessValue.TlbbtnResendAllNoti = false;

                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        accessValue.TlbbtnNotSpam = true;
                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;

                    default:
                      {

                        if (usrPref.AllowMoveToTrash)
                          accessValue.TlbbtnMoveToTrash = true;

                        if (usrPref.AllowDeletePermanent)
                          accessValue.TlbbtnDeletePermanent = true;

                        accessValue.TlbbtnFwd = usrPref.AllowForward;
                      }
                      break;
                  }

                // Case 18 : Move To
                if (usrPref.AllowPersonalFolder < 2 && delegatorID > 0)
                  accessValue.TlbbtnMove = false;

                //Appcode Message
                AppCode aCode = AppCodeExtension.Load();

                // Mark Read
                if (accessValue.TlbbtnMarkRead)
                  accessValue.TlbbtnMarkRead = aCode.Message.ActionRead;

                // Mark Unread
                if (accessValue.TlbbtnMarkUnread)
                  accessValue.TlbbtnMarkUnread = aCode.Message.ActionUnRead;

                // disable for trial
                accessValue.TlbbtnSplit = false;


                return accessValue;
              }
          }

        #endregion Query Object & Handler

        #region Command Object & Handler

        /// <summary>
        /// Serves both as the query response and as the command request, because it implements
        /// IRequest&lt;Model&gt; and CommandHandler takes it as input. The client sends back
        /// MsgBase fields plus the selections a command needs.
        /// </summary>
        public class Model : MsgBase, IRequest<Model>
          {

            public int Size { get; set; }
            public int Total { get; set; }
            public List<MessageRecord> MessageList { get; set; } = new List<MessageRecord>();
            public MessageRecord Message { get; set; }

            /// <summary>
            /// Section name mapped to that section's buttons, already sorted by Order.
            /// </summary>
            public Dictionary<string, List<ActionButtonModel>> SectionMap { get; set; }

            /// <summary>
            /// Messages an action applies to. PerformMsgAction calls ToList on it, so it must not
            /// be null for those commands.
            /// </summary>
            public FENNOLIN.Entity.Msg.Owner[] SelectedOwnerMsg { get; set; }

            /// <summary>
            /// Approval request ids as text. Each is converted with ConvertToInt64 before approving
            /// or rejecting.
            /// </summary>
            public string[] ApprovalReqIDs { get; set; }

            public string ColumnData { get; set; }

            public NetworkPrinter NetworkPrinter { get; set; }

            public PrintNetwork   PrintNetwork { get; set; }

            public string Result { get; set; }

            public List<MenuViewModel> PersonalFolderMenus { get; set; }
            public List<MenuViewModel> DelegateFolderMenus { get; set; }
            public List<MenuViewModel> DocFolderMenus { get; set; }

            public List<OBRecipientVM> RecpList { get; set; }

            public List<OBDocumentVM> DocList { get; set; }
          
            public IEnumerable<TreeModel> DocTree { get; set; }

            public string[] SelectedUser { get; set; }
            /// <summary>
            /// Integer value of an ApprovalFilter, set on the returned model by commands 200 to
            /// 204.
            /// </summary>
            public int SelectedAppFilter { get; set; }
          }

        /// <summary>
        /// Data for the network print dialog: paper kind options as an XML-derived string, and the
        /// printers as dropdown items.
        /// </summary>
        public class NetworkPrinter
          {
            public string XmlData { get; set; } = string.Empty;

            public ConfigType<string, IEnumerable<SelectListItem>> NetworkPrinterConfigType { get; set; }
          }

        /// <summary>
        /// Print form values, all as text. SelectedNetPrinter carries an integer id after a '|'
        /// separator, BannerPg is an integer where non-zero means true, IsMsg is "true" in any
        /// casing, and Des lists pages separated by ';'.
        /// </summary>
        public class PrintNetwork
          {
            public string SelectedNetPrinter { get; set; }

            public string PaperSize { get; set; }

            public string BannerPg { get; set; }

            public string IsMsg { get; set; }

            public string Des { get; set; }

            public string HfData { get; set; }
          }

        /// <summary>
        /// Runs message commands through the injected user manager. Delegation ids are written onto
        /// that manager before each action so the action runs for the delegator.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model, Model>
          {
            private readonly IUserManager _userManager;

            public CommandHandler(IUserManager userManager)
              {
                _userManager = userManager;
              }

            /// <summary>
            /// Only the PerformMsgAction InitType does anything. Within it, Command selects a user
            /// manager call, printing, an approval reply or a filter choice, and unknown codes do
            /// nothing. The method returns a new Model, so only SelectedAppFilter carries data back
            /// to the client. Exceptions are rethrown unchanged.
            /// </summary>
            public async Task<Model> Handle(Model model, CancellationToken cancellationToken)
              {
                try
                  {
                    var query = new Query()
                      {
                        XmlDefaultFilePath = model.XmlDefaultFilePath,
                        FolderId           = model.FolderId,
                        FolderName         = model.FolderName,
                      };

                    var folderId    = model.FolderId;
                    var delegatorId = model.DelegatorID.ConvertToLong();

                    var model1 = new Messages.Model();

                    switch (model.InitType)
                      {
                        case MsgInitType.PerformMsgAction:
                          {
                            // Command text is parsed to a number. The listed MsgFolderTroggler
                            // constants all go through PerformMsgAction with that same number as
                            // the action.
                            int selected = model.Command.ConvertToInt();

                            switch (selected)
                              {
                                case MsgFolderTroggler.USER_MSG_MOVE_TO_TRASH:
                                case MsgFolderTroggler.USER_MSG_DELETE:
                                case MsgFolderTroggler.USER_MSG_DELETE_PERMANENT:
                                case MsgFolderTroggler.USER_MSG_FORWARD:
                                case MsgFolderTroggler.USER_MSG_RESEND_FROM_CURRENT:
                                case MsgFolderTroggler.USER_MSG_RETRY_FAILED_DELIVERY:
                                case MsgFolderTroggler.USER_MSG_CANCEL:
                                case MsgFolderTroggler.USER_MSG_PAUSE:
                                case MsgFolderTroggler.USER_MSG_RESUME:
                                case MsgFolderTroggler.USER_MSG_ASSIGN:
                                case MsgFolderTroggler.USER_MSG_RETRY_FAILED_NOTI:
                                case MsgFolderTroggler.USER_MSG_RESEND_ALL_NOTI:
                                case MsgFolderTroggler.USER_MARK_READ:
                                case MsgFolderTroggler.USER_MARK_UNREAD:
                                case MsgFolderTroggler.USER_MSG_MOVE_TO_INBOX:
                                case MsgFolderTroggler.USER_MSG_RESET_TO_RENDERING:
          
                                  {
                                    PerformMsgAction(selected, model, _userManager);
                                    break;
                                  }

                                case 110: // Print network
                                  {
                                    // The string PrintNetwork returns is discarded here.
                                    this.PrintNetwork(model.PrintNetwork, model.SelectedOwnerMsg, model.DelegatorID, model.DelgProID);
                                  }
                                  break;

                                case 112: // Approve
                                  {
                                    ReplyApproval(true, model, _userManager);
                                  }
                                  break;
                                case 113: // Disapprove
                                  {
                                    ReplyApproval(false, model, _userManager);
                                  }
                                  break;
                                // Codes 200 to 204 perform no server action. They only report the
                                // chosen approval filter back on the returned model.
                                case 200:
                                  {
                                    model1.SelectedAppFilter = (int)ApprovalFilter.Everything;
                                  }
                                  break;
                                case 201:
                                  {
                                    model1.SelectedAppFilter = (int)ApprovalFilter.History;
                                  }
                                  break;

                                case 202:
                                  {
                                    model1.SelectedAppFilter = (int)ApprovalFilter.Today;
                                  }
                                  break;

                                case 203:
                                  {
                                    model1.SelectedAppFilter = (int)ApprovalFilter.Week;
                                  }
                                  break;

                                case 204:
                                  {
                                    model1.SelectedAppFilter = (int)ApprovalFilter.Month;
                                  }
                                  break;
                                // The folder id is passed as the action. PerformMsgAction treats
                                // any value that is not one of its listed action codes as a
                                // destination folder id.
                                case 7: // Move to selected folder
                                  {
                                    var selectedMoveFolder = model.SelectedMoveFolder.ConvertToInt();
                                    PerformMsgAction(selectedMoveFolder, model, _userManager);
                                  }
                                  break;
                              }
                          }
                          break;
                      }

                    return await Task.FromResult(model1);
                  }
                catch (System.Exception)
                  {
                    throw;
                  }
              }

            /// <summary>
            /// Prepares the delegation context and the inputs, then runs one user manager call.
            /// Delegator and profile are written onto the manager only when the delegator is above
            /// zero, and they remain set on that instance afterwards. SelectedOwnerMsg must not be
            /// null.
            /// </summary>
            private void PerformMsgAction(int action, Model model, IUserManager usrMgr)
              {
                // Initialization
                long  delegator      = 0;
                int   delegatorPro   = 0;

                if (!string.IsNullOrEmpty(model.DelegatorID))
                  {
                    delegator = model.DelegatorID.ConvertToLong();
                  }

                if (!string.IsNullOrEmpty(model.DelgProID))
                  {
                    delegatorPro = model.DelgProID.ConvertToInt();
                  }

                if (delegator > 0)
                  {
                    usrMgr.DelegatorID    = delegator;
                    usrMgr.DelgProfileID  = delegatorPro;
                  }

                var msgOwnerList  = model.SelectedOwnerMsg.ToList();
                // SelectedUser is used by forward and assign. A null value becomes an empty list,
                // and a non-numeric id makes long.Parse throw FormatException before any action
                // runs.
                var selectedUser  = model.SelectedUser != null ? model.SelectedUser.Select(long.Parse).ToArray().ToList() : new List<long>();

                // The app code is loaded once and used only for the read and unread checks.
                var appCode       = AppCodeExtension.Load();

                switch (action)
                  {
                    // Move selected msg from one folder (not trash) to trash
                    case MsgFolderTroggler.USER_MSG_MOVE_TO_TRASH:
                      {
                        usrMgr.MoveMsgListToTrash(msgOwnerList);
                        break;
                      }
                    
                    // Delete msg perminantly (from window)
                    case MsgFolderTroggler.USER_MSG_DELETE:
                      {
                        usrMgr.DeleteMsgList(msgOwnerList);
                        break;
                      }

                    // Delete msg permanently (from folder)
                    case MsgFolderTroggler.USER_MSG_DELETE_PERMANENT:
                      {
                        usrMgr.DeleteMsgListPermanently(msgOwnerList);
                        break;
                      }

                    // Forward msg to user
                    case MsgFolderTroggler.USER_MSG_FORWARD:
                      {
                        usrMgr.ForwardMsgListToUser(msgOwnerList, selectedUser);
                        break;
                      }

                    // Resend msg
                    case MsgFolderTroggler.USER_MSG_RESEND_FROM_CURRENT:
                      {
                        usrMgr.ResendMsgList(msgOwnerList);
                        break;
                      }

                    // Retry failed msg
                    case MsgFolderTroggler.USER_MSG_RETRY_FAILED_DELIVERY:
                      {
                        usrMgr.RetryFailedMsgList(msgOwnerList);
                        break;
                      }

                    // Cancel msg
                    case MsgFolderTroggler.USER_MSG_CANCEL:
                      {
                        // The messages are cancelled through the user manager, and the result is
                        // handed to CancelFaxAsync.
                        MessagesHelper.CancelFaxAsync(usrMgr.CancelMsgList(msgOwnerList));
                        break;
                      }

                    // Pause msg
                    case MsgFolderTroggler.USER_MSG_PAUSE:
                      {
                        usrMgr.PauseMsgList(msgOwnerList);
                        break;
                      }

                    // Assign msg
                    case MsgFolderTroggler.USER_MSG_ASSIGN:
                      {
                        usrMgr.AssignMsgList(msgOwnerList, selectedUser);
                        break;
                      }

                    // Resume msg
                    case MsgFolderTroggler.USER_MSG_RESUME:
                      {
                        usrMgr.ResumeMsgList(msgOwnerList);
                        break;
                      }

                    // Retry Failed Notify List
                    case MsgFolderTroggler.USER_MSG_RETRY_FAILED_NOTI:
                      {
                        usrMgr.RetryMsgFailedNotifyList(msgOwnerList);
                        break;
                      }

                    // Marked msg as read
                    case MsgFolderTroggler.USER_MARK_READ:
                      {
                        // Throws with the localized message before any message changes when the
                        // app code disallows marking as read.
                        if (!appCode.Message.ActionRead)
                          {
                            throw new System.Exception(MessageResource.PermissionRead);
                          }

                        usrMgr.MarkMsgListAsRead(msgOwnerList);
                        break;
                      }

                    // Marked msg as Unread
                    case MsgFolderTroggler.USER_MARK_UNREAD:
                      {
                        // Same check for unread, using its own app-code flag and message.
                        if (!appCode.Message.ActionUnRead)
                          {
                            throw new System.Exception(MessageResource.PermissionUnRead);
                          }

                        usrMgr.MarkMsgListAsUnread(msgOwnerList);
                        break;
                      }

                    // Move to Inbox
                    case MsgFolderTroggler.USER_MSG_MOVE_TO_INBOX:
                      {
                        // 1001 is the id InitMoveFolder lists as Inbox.
                        usrMgr.MoveMsgListToFolder(msgOwnerList, 1001);
                        break;
                      }

                    case MsgFolderTroggler.USER_MSG_RESEND_ALL_NOTI:
                      {
                        usrMgr.ResendMsgAllNotifyList(msgOwnerList);
                        break;
                      }

                    case MsgFolderTroggler.USER_MSG_RESET_TO_RENDERING:
                      {
                        usrMgr.ResetToRenderingMsgList(msgOwnerList);
                        break;
                      }

                    default:
                      {
                        // Any other action number is used as the id of the destination folder,
                        // which is how command 7 moves messages.
                        usrMgr.MoveMsgListToFolder(msgOwnerList, action);
                        break;
                      }
                  }    
              }

            /// <summary>
            /// Sets the same delegation context as PerformMsgAction, converts every approval
            /// request id to long, and approves or rejects all of them in one call. ApprovalReqIDs
            /// must not be null, or Select throws ArgumentNullException.
            /// </summary>
            private void ReplyApproval(bool approved, Model model, IUserManager usrMgr)
              {
                long delegator    = 0;
                int  delegatorPro = 0;

                if (!string.IsNullOrEmpty(model.DelegatorID))
                  {
                    delegator = model.DelegatorID.ConvertToLong();
                  }

                if (!string.IsNullOrEmpty(model.DelgProID))
                  {
                    delegatorPro = model.DelgProID.ConvertToInt();
                  }

                if (delegator > 0)
                  {
                    usrMgr.DelegatorID   = delegator;
                    usrMgr.DelgProfileID = delegatorPro;
                  }

                var longlist = model.ApprovalReqIDs.Select(a => a.ConvertToInt64()).ToList();

                if (approved)
                  usrMgr.ApproveMsgList(longlist);
                else
                  usrMgr.DisapproveMsgList(longlist);
              }

            /// <summary>
            /// Sends the selected messages to a network printer. A single owner prints through
            /// PrintMsgNetwork with page deselection, and only when IsMsg is true or empty. Several
            /// owners print in one PrintMsgListNetwork call without deselection, and its result is
            /// the only value stored in Result. On the single-owner path the method returns null.
            /// </summary>
            private string PrintNetwork(PrintNetwork PrintNetwork, FENNOLIN.Entity.Msg.Owner[] Owner, string DelegatorID, string DelgProID)
              {
                try
                  {
                    var model = new Model();

                    long delegatID      = 0;
                    int  delegatProfID  = 0;

                    if (!string.IsNullOrEmpty(DelegatorID))
                      {
                        delegatID = DelegatorID.ConvertToLong();
                      }

                    if (!string.IsNullOrEmpty(DelgProID))
                      {
                        delegatProfID = DelgProID.ConvertToInt();
                      }

                    if (delegatID > 0)
                      {
                        _userManager.DelegatorID = delegatID;
                        _userManager.DelgProfileID = delegatProfID;
                      }

                    // The printer id is the part after the first '|'. For example, "Floor 2|3"
                    // gives 3. A value without '|' throws IndexOutOfRangeException, and a
                    // non-numeric id throws FormatException.
                    var intValue = Convert.ToInt32(PrintNetwork.SelectedNetPrinter.Trim().Split('|')[1]);

                    if (Owner.Length == 1)
                      {
                        bool isMsg = true;
                        if (!String.IsNullOrEmpty(PrintNetwork.IsMsg))
                          {
                            // "true" in any casing gives true, and any other non-empty text gives
                            // false.
                            isMsg = PrintNetwork.IsMsg.Trim().ToLowerInvariant().Equals("true") ? true : false;
                          }

                        String deselectPage = String.Empty;
                        if (!String.IsNullOrEmpty(PrintNetwork.Des))
                          {
                            deselectPage = PrintNetwork.Des.Trim();
                          }
                        // The deselected page list is parsed even when nothing will be printed.
                        var deselectPages = GetDeselectPageList(deselectPage);
                        if (isMsg)
                          {
                            // BannerPg is parsed as an integer and converted to bool, so "1"
                            // prints a banner and "0" does not. PaperSize and BannerPg must not be
                            // null here.
                            _userManager.PrintMsgNetwork(Owner[0].MessageID, intValue, PrintNetwork.PaperSize.Trim(), Convert.ToBoolean(Int32.Parse(PrintNetwork.BannerPg.Trim())), deselectPages);
                          }                       
                      }
                    else
                      {
                        var objOwnerList = new List<long>();
                        foreach (var objOwner in Owner)
                          {
                            objOwnerList.Add(objOwner.MessageID);
                          }

                        var result    = _userManager.PrintMsgListNetwork(objOwnerList, intValue, PrintNetwork.PaperSize.Trim(), Convert.ToBoolean(Int32.Parse(PrintNetwork.BannerPg.Trim())));

                        model.Result  = result.ToString();
                      }

                    return model.Result;
                  }
                catch (System.Exception)
                  {
                    throw;
                  }
              }

            /// <summary>
            /// Splits a ';' list into page numbers and skips blank entries. For example, "1; 3;;5 "
            /// gives 1, 3, 5, and an empty string gives an empty list. A non-numeric entry makes
            /// Convert.ToInt32 throw FormatException.
            /// </summary>
            private List<int> GetDeselectPageList(String deselectPages)
              {
                var deselectPageList = new List<int>();

                foreach (var strPage in deselectPages.Split(';'))
                  {
                    if (String.IsNullOrWhiteSpace(strPage.Trim()))
                      {
                        continue;
                      }
                    deselectPageList.Add(Convert.ToInt32(strPage.Trim()));
                  }
                return deselectPageList;
              }
          }

        #endregion Command Object & Handler
      }
  }
