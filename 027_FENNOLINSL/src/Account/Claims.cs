/*
 * For a user whose role name contains "admin", works out which domain they are working in and
 * returns its name and ID as two claims. Every other role gets no claims. The handler reads the
 * domain tree for the requested domain. It prefers the current domain when that ID is in the tree
 * and otherwise falls back to the request's own domain. A private helper turns flat tree rows into
 * nested models.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.BP;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Managers;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Account
{
    public class Claims
    {
        public class Model : IRequest
        {
        }

        public class Query : IRequest<IEnumerable<Claim>>
        {
            public long DomainId { get; set; }

            public long CurrentDomainId { get; set; }

            public string Role { get; set; }

        }


        public sealed class UpdateHandler : IRequestHandler<Query, IEnumerable<Claim>>
        {
            private readonly GartevioAppUserManager _userManager;
            private readonly IAuthUserContext _authUserContext;


            public UpdateHandler(GartevioAppUserManager userManager,
                IAuthUserContext authUserContext)
            {
                _userManager = userManager;
                _authUserContext = authUserContext;
            }

            public async Task<IEnumerable<Claim>> Handle(Query request, CancellationToken cancellationToken)
            {
                var xmlR = ProviderBP.CreateXmlRetrieval(request.DomainId);

                // The test ignores case and matches a substring, so "Admin" and "DomainAdmin" both
                // qualify. Role must not be null.
                if (request.Role.ToLower().Contains("admin"))
                {
                    var list = xmlR.GetTreeViewDataList(XmlTypes.Domain);
                    // Example: if CurrentDomainId is 7 and 7 is not in the list, with DomainId 3,
                    // then 3 is used. If 7 is in the list, 7 wins.
                    var currentDomainId = list.Where(x => x.ID == request.CurrentDomainId).Count() > 0 ? request.CurrentDomainId : request.DomainId;

                    // The chosen ID must appear in the list; otherwise FirstOrDefault yields null
                    // and reading Name throws.
                    var domainName = list.Where(x => x.ID == currentDomainId).FirstOrDefault().Name; ;

                    var clients = new List<Claim>();
                    {

                        clients.Add(new Claim("DomainConfigName", domainName));
                        clients.Add(new Claim("DomainConfigID", currentDomainId.ToString()));

                        return clients.ToArray();
                    }
                }
                return Enumerable.Empty<Claim>();
            }

            /// <summary>
            /// Builds nested nodes lazily. Each parent becomes a model with text and id. When
            /// HasChild is set, its children are the rows in the same data whose ParentID equals
            /// that parent's ID, built recursively.
            /// </summary>
            private IEnumerable<Common.ConfigureDomain.Model> ConstructTreeView(IEnumerable<BL.Object.TreeViewData> parents, List<BL.Object.TreeViewData> data)
            {
                foreach (var item in parents)
                {
                    var treeData = new Common.ConfigureDomain.Model()
                    {
                        text = item.Name,
                        id = item.ID
                    };
                    if (item.HasChild)
                    {
                        // Leaving out rows that are their own parent stops a self-referencing row
                        // from recursing forever.
                        treeData.children = ConstructTreeView(data.Where(x => x.ParentID == item.ID && x.ID != item.ID), data);

                    }

                    yield return treeData;
                }
            }
        }
    }
}
