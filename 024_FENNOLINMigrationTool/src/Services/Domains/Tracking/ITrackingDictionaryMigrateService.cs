/*
 * Declares the TrackingDictionary migrator. It joins the shared migrate and retrieve contracts
 * with a call that takes a Domain together with a collection of users and reports the outcome as a
 * MigrationResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Tracking {

    internal interface ITrackingDictionaryMigrateService : IMigrateService<GARTEVIO6Migration.TrackingDictionary>, IRetrieve<GARTEVIO6Migration.TrackingDictionary> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain data, IEnumerable<GARTEVIO6Migration.User> users);
    }
}
