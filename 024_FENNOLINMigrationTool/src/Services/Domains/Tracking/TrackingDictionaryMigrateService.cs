using FENNOLIN.MigrationTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.Domains.Tracking
{
    /// <summary>
    /// Moves a domain's tracking dictionaries: each is created under the target domain, a user's own
    /// dictionary under that user's migrated id; the new ids are kept for the tracking configs.
    /// </summary>
    internal class TrackingDictionaryMigrateService : TrackingDictionaryServiceBase, ITrackingDictionaryMigrateService
    {
        private readonly Action<MigrationResponse> _progress;
        private IEnumerable<User> _users = Enumerable.Empty<User>();

        public TrackingDictionaryMigrateService(MigrationConnection connection, Action<MigrationResponse> progress) : base(connection)
        {
            _progress = progress;
        }

        /// <summary>
        /// The domain in the target (Id) and in the source (OldId).
        /// </summary>
        public Domain Domain { get; set; }

        /// <summary>
        /// Source dictionary id to target dictionary id.
        /// </summary>
        public IDictionary<int, int> DictionaryIds { get; } = new Dictionary<int, int>();

        public async Task<MigrationResponse> MigrateAsync(Domain data, IEnumerable<User> users)
        {
            Domain = data;
            _users = users ?? Enumerable.Empty<User>();
            var count = 0;
            foreach (var dictionary in await RetrieveCollectionAsync(data.OldId))
            {
                _progress(await MigrateAsync(dictionary));
                count++;
            }

            return new MigrationResponse($"{count} tracking dictionaries of {data.Name} migrated");
        }

        public async Task<MigrationResponse> MigrateAsync(TrackingDictionary data)
        {
            data.DomainID = Domain.Id;
            if (data.UserID != 0)
            {
                var user = _users.FirstOrDefault(u => u.OldId == data.UserID);
                if (user == null)
                    return new MigrationResponse($"Skipped track dictionary ({data.DictionaryID}) {data.Name}: user {data.UserID} is not migrated");
                data.UserID = user.UserId;
            }

            var response = await CreateAsync(data);
            if (!response.HasError)
                DictionaryIds[data.DictionaryID] = data.NewDictionaryID;
            return response;
        }
    }
}
