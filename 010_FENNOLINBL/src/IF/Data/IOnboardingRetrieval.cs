using FENNOLIN.Entity.Dir;
using System.Linq;

namespace FENNOLIN.BL.IF.Data
{
    /// <summary>
    /// Onboarding entries are keyed by string IDs, while their domain is numeric.
    /// </summary>
    public interface IOnboardingRetrieval
    {
        /// <summary>
        /// Returns an IQueryable, so callers can add filters before the query runs.
        /// </summary>
        IQueryable<Onboarding> GetOnboardingDtByDomain(long domainID);
        Onboarding GetOnboardingByID(string onboardingID);
    }
}
