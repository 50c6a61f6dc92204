/*
 * Serves the domain's group screens through MediatR. In the Group namespace, QueryHandler fills a
 * paged grid from GetUserGroupDt using the GridHandler base. CommandHandler saves one group with
 * its member ids, deletes groups, or moves them to another domain, each by numeric id. In
 * GroupList, QueryHandler builds two lists from the domain's active users for the member picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.DomainManagement.Group
{
    /// <summary>
    /// A domain's user groups (users of type 2; rows of GetUserGroupDt: xUserID, xUserName, xDesc,
    /// xIsUserActive, xInboundRoute).
    /// </summary>
    public class Detail : IRequest
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Desc { get; set; }
        public bool IsUserActive { get; set; }
        public string InboundRoute { get; set; }
        public string DomainId { get; set; }
        /// <summary>
        /// Member user ids as text. On save each is parsed with Convert.ToInt64, and a null array
        /// is saved as an empty member list.
        /// </summary>
        public string[] Members { get; set; }
    }

    public class Model : Pagination
    {
        public IQueryable<Detail> Records { get; set; }
    }

    public class Query : Pagination, IRequest<Model>
    {
        public string DomainId { get; set; }
    }

    public class DeleteRecords : IRequest
    {
        public string[] Ids { get; set; }
    }

    public class MoveRecords : IRequest
    {
        public string[] Ids { get; set; }
        public string DomainId { get; set; }
    }

    public sealed class QueryHandler : GridHandler<Detail, Query>, IRequestHandler<Query, Model>
    {
        private readonly IGridRetrieval _gridRetrieval;

        public QueryHandler(IGridRetrieval gridRetrieval)
        {
            _gridRetrieval = gridRetrieval;
        }

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            // Query and Total are read from the base after InitGrid, with UserID given as the key
            // column, so InitGrid has to run before the Model is built.
            InitGrid(request, "UserID");
            return new Model { Records = Query, Total = Total };
        }

        /// <summary>
        /// Supplies the grid's rows: the request's domain id and its Filter text go to
        /// GetUserGroupDt.
        /// </summary>
        public override IEnumerable<object> InitData(Query request)
            => _gridRetrieval.GetUserGroupDt(request.DomainId.ConvertToLong(), request.Filter);
    }

    public sealed class CommandHandler : IRequestHandler<Detail>, IRequestHandler<DeleteRecords>, IRequestHandler<MoveRecords>
    {
        private readonly IAdminManager _adminManager;

        public CommandHandler(IAdminManager adminManager)
        {
            _adminManager = adminManager;
        }

        public async Task Handle(Detail model, CancellationToken cancellationToken)
        {
            // A group is stored as a user row with UserTypeID 2. IsUserActive becomes 1 or 0 and
            // the name is trimmed, so " Sales " is saved as "Sales".
            var group = new Entity.Dir.User
            {
                UserID = model.UserID.ConvertToLong(),
                DomainID = model.DomainId.ConvertToLong(),
                UserName = model.UserName.ConvertToString().Trim(),
                Description = model.Desc.ConvertToString(),
                IsUserActive = model.IsUserActive ? 1 : 0,
                UserTypeID = 2
            };
            _adminManager.SaveUserGroup(group, (model.Members ?? new string[0]).Select(x => Convert.ToInt64(x)).ToList());
        }

        /// <summary>
        /// Ids must not be null, since Select on null throws. Each id goes through Convert.ToInt64,
        /// which throws FormatException on text like "abc" and gives 0 for a null element.
        /// </summary>
        public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            => _adminManager.DeleteUserGroupList(model.Ids.Select(x => Convert.ToInt64(x)).ToList());

        /// <summary>
        /// All listed groups go to the single target domain in one call.
        /// </summary>
        public async Task Handle(MoveRecords model, CancellationToken cancellationToken)
            => _adminManager.MoveUserGroupList(model.Ids.Select(x => Convert.ToInt64(x)).ToList(), model.DomainId.ConvertToLong());
    }
}

namespace FENNOLIN.SL.Admin.DomainManagement.GroupList
{
    public class Member
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
    }

    public class Model
    {
        public List<Member> Members { get; set; }
        public List<Member> NonMembers { get; set; }
    }

    /// <summary>
    /// A group's members and the domain's other active users (those GetActiveUserListByDmnNotInGrp returns).
    /// </summary>
    public class Query : IRequest<Model>
    {
        public string GroupId { get; set; }
        public string DomainId { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, Model>
    {
        private readonly IGridRetrieval _gridRetrieval;
        private readonly IObjRetrieval _objRetrieval;

        public QueryHandler(IGridRetrieval gridRetrieval, IObjRetrieval objRetrieval)
        {
            _gridRetrieval = gridRetrieval;
            _objRetrieval = objRetrieval;
        }

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            long domainId = request.DomainId.ConvertToLong();
            // The users GetActiveUserListByDmnNotInGrp returns for this domain and group become
            // NonMembers.
            var nonMembers = _objRetrieval.GetActiveUserListByDmnNotInGrp(domainId, request.GroupId.ConvertToLong())
                .Select(u => new Member { UserID = u.UserID.ToString(), UserName = u.UserName }).ToList();
            // Members are the domain's active users, read with an empty search, minus any whose id
            // appears among NonMembers; ids are compared as strings. Example: active users 1, 2
            // and 3, with 3 returned as not in the group, give Members 1, 2 and NonMembers 3.
            var members = _gridRetrieval.GetActiveUserDt(domainId, string.Empty).Select(x =>
            {
                // Grid rows come back as objects; each is cast to a string-keyed dictionary and
                // read by its xUserID and xUserName columns.
                var row = (IDictionary<string, object>)x;
                return new Member { UserID = row["xUserID"].ConvertToString(), UserName = row["xUserName"].ConvertToString() };
            }).Where(m => nonMembers.All(n => n.UserID != m.UserID)).ToList();
            return new Model { Members = members, NonMembers = nonMembers };
        }
    }
}
