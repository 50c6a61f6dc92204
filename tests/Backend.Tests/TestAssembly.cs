// Several parts log through LoggerManager's static log4net loggers, and the P022 tests read what
// was logged: the test classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Under Mono the first use of HttpUtility (RestSharp's query encoding, the parts' HTML encoding) reads
// System.Web's configuration, which turns ConfigurationManager over to it and empties the host's
// appSettings for the tests after it: an encoder set before each test keeps the host's own.
[assembly: Backend.Tests.HostConfiguration]

namespace Backend.Tests
{
    [System.AttributeUsage(System.AttributeTargets.Assembly)]
    public class HostConfiguration : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
        }
    }
}
