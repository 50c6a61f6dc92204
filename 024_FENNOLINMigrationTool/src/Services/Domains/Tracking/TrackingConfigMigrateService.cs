using FENNOLIN.MigrationTool.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.Domains.Tracking
{
    /// <summary>
    /// Moves a domain's tracking fields: each source row is put under the target domain, its
    /// dictionary id turned into the migrated dictionary's, then the target's matching row is
    /// updated or a new one created.
    /// </summary>
    internal class TrackingConfigMigrateService : TrackingConfigServiceBase, ITrackingConfigMigrateService
    {
        private readonly Action<MigrationResponse> _progress;

        public TrackingConfigMigrateService(MigrationConnection connection, Action<MigrationResponse> progress) : base(connection)
        {
            _progress = progress;
        }

        /// <summary>
        /// The domain in the target (Id) and in the source (OldId).
        /// </summary>
        public Domain Domain { get; set; }

        /// <summary>
        /// Source dictionary id to target dictionary id, from the dictionary migration.
        /// </summary>
        public IDictionary<int, int> DictionaryIds { get; set; } = new Dictionary<int, int>();

        public async Task<MigrationResponse> MigrateAsync(Domain data)
        {
            Domain = data;
            var count = 0;
            foreach (var config in await RetrieveCollectionAsync(data.OldId))
            {
                _progress(await MigrateAsync(config));
                count++;
            }

            return new MigrationResponse($"{count} tracking configs of {data.Name} migrated");
        }

        public async Task<MigrationResponse> MigrateAsync(TrackingConfig data)
        {
            data.DomainID = Domain.Id;
            if (data.SetDictID != 0)
                data.SetDictID = DictionaryIds.TryGetValue(data.SetDictID, out var dictId) ? dictId : 0;

            var existing = await GetAsync(data.DomainID, data.DisplayLabel, data.MaxLenSet, data.IsRequired, data.IsActive);
            if (existing == null)
                return await CreateAsync(data);

            data.TrackCfgID = data.NewTrackCfgID = existing.TrackCfgID;
            return await UpdateAsync(data);
        }
    }
}
