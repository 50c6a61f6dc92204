using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.Utilities.PurgeSettings
{
    /// <summary>
    /// A domain's purge schedule (PurgeProfile) as the admin enters it: PurgeTime in the admin's own
    /// time zone and culture; ApplyToAll saves it for every domain (IAdminManager.ApplyAllPurgeProfile).
    /// </summary>
    public class Model : IRequest
    {
        public string PurgeID { get; set; }
        public string PurgeType { get; set; }
        public string PurgeTime { get; set; }
        public int? PurgeDay { get; set; }
        public bool IsActive { get; set; }
        public int PurgeDownloadOption { get; set; }
        public bool ApplyToAll { get; set; }
        public string TimeZoneId { get; set; }
        public CultureInfo CurrentCulture { get; set; }
        public long DomainID { get; set; }
    }

    public sealed class CommandHandler : IRequestHandler<Model>
    {
        private readonly IAdminManager _adminManager;

        public CommandHandler(IAdminManager adminManager)
        {
            _adminManager = adminManager;
        }

        public async Task Handle(Model model, CancellationToken cancellationToken)
        {
            var profile = new PurgeProfile
            {
                PurgeID = model.PurgeID.ConvertToInt(),
                DomainID = model.DomainID,
                PurgeType = model.PurgeType,
                PurgeTime = ToUtcTime(model.PurgeTime, model.TimeZoneId, model.CurrentCulture),
                PurgeDay = model.PurgeDay,
                IsActive = model.IsActive,
                PurgeDownloadOption = model.PurgeDownloadOption
            };
            if (model.ApplyToAll)
            {
                _adminManager.ApplyAllPurgeProfile(profile);
            }
            else
            {
                _adminManager.SavePurgeProfile(profile);
            }
        }

        /// <summary>
        /// A time of day typed in the user's culture and zone, as the UTC "HH:mm" the schedule stores
        /// (empty stays empty).
        /// </summary>
        public static string ToUtcTime(string time, string timeZoneId, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(time)) return string.Empty;
            DateTime local = DateTime.Parse(time, culture ?? CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault);
            DateTime today = DateTime.SpecifyKind(DateTime.UtcNow.Date.Add(local.TimeOfDay), DateTimeKind.Unspecified);
            return TimeZoneInfo.ConvertTimeToUtc(today, timeZoneId.GetTimeZoneInfo()).ToString("HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
