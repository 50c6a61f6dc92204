/*
 * Declares a callback type for running jobs, with no arguments or result.
 */
namespace FENNOLIN.DispatchAgent
{
    /// <summary>
    /// Any static or instance method matching this signature can be assigned or combined.
    /// </summary>
    public delegate void ExecuteJobs();
}
