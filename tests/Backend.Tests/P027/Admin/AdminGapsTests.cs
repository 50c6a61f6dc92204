using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Cfg;
using PurgeSettings = FENNOLIN.SL.Admin.Utilities.PurgeSettings;
using Xunit;

namespace Backend.Tests.P027
{
    /// <summary>
    /// The admin's purge settings save (Utilities.PurgeSettings): the time typed in the admin's zone and
    /// culture is stored as UTC, for the domain or (apply to all) for every domain.
    /// </summary>
    public class AdminGapsTests
    {
        [Theory]
        [InlineData("8:30 PM", "en-US", false, "11:30", "SavePurgeProfile")]
        [InlineData("07:05", "de-DE", true, "22:05", "ApplyAllPurgeProfile")]
        public void PurgeTimeIsSavedInUtcForTheDomainOrForAll(string time, string culture, bool applyAll, string utc, string method)
        {
            var admin = new Fake<IAdminManager>();
            var handler = new PurgeSettings.CommandHandler(admin.Object);

            handler.Handle(new PurgeSettings.Model
            {
                PurgeID = "4", PurgeType = "D", PurgeTime = time, PurgeDay = 30, IsActive = true, ApplyToAll = applyAll,
                TimeZoneId = "Asia/Tokyo", CurrentCulture = new CultureInfo(culture), DomainID = 7
            }, CancellationToken.None).Wait();

            var call = admin.Calls.Last();
            var profile = (PurgeProfile)call.Item2[0];
            Assert.Equal(method, call.Item1);
            Assert.Equal(utc, profile.PurgeTime);
            Assert.Equal(7L, profile.DomainID);
            Assert.Equal(4, profile.PurgeID);
        }
    }
}
