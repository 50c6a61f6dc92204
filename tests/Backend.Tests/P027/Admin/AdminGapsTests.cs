using System;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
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
        class Recorder : RealProxy
        {
            public string Method;
            public PurgeProfile Profile;
            public Recorder() : base(typeof(IAdminManager)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Method = call.MethodName;
                Profile = call.Args.Length > 0 ? call.Args[0] as PurgeProfile : null;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Theory]
        [InlineData("8:30 PM", "en-US", false, "11:30", "SavePurgeProfile")]
        [InlineData("07:05", "de-DE", true, "22:05", "ApplyAllPurgeProfile")]
        public void PurgeTimeIsSavedInUtcForTheDomainOrForAll(string time, string culture, bool applyAll, string utc, string method)
        {
            var recorder = new Recorder();
            var handler = new PurgeSettings.CommandHandler((IAdminManager)recorder.GetTransparentProxy());

            handler.Handle(new PurgeSettings.Model
            {
                PurgeID = "4", PurgeType = "D", PurgeTime = time, PurgeDay = 30, IsActive = true, ApplyToAll = applyAll,
                TimeZoneId = "Asia/Tokyo", CurrentCulture = new CultureInfo(culture), DomainID = 7
            }, CancellationToken.None).Wait();

            Assert.Equal(method, recorder.Method);
            Assert.Equal(utc, recorder.Profile.PurgeTime);
            Assert.Equal(7L, recorder.Profile.DomainID);
            Assert.Equal(4, recorder.Profile.PurgeID);
        }
    }
}
