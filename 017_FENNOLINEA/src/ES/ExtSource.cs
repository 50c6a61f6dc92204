/*
 * Abstract base for external data sources: each subclass sets _FilePath or its own connection data
 * and _Query in its constructor, then reads rows with ReadDataSource and probes its connection
 * with TestConnection.
 */
using System.Data;

namespace FENNOLIN.EA.ES
{
    /// <summary>
    /// Base class for external sources
    /// </summary>
    public abstract class ExtSource
    {
        #region Properties

        public string FilePath
        {
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
            }
        }

        #endregion Properties

        #region Local Vars

        protected string _FilePath = string.Empty;

        protected string _Query = string.Empty;

        #endregion Local Vars

        protected ExtSource()
        {
        }

        #region Methods

        /// <summary>
        /// Get the external Data
        /// </summary>
        /// <param name="dtStructure">System.Data.DataTable</param>
        /// <returns>System.Data.DataTable</returns>
        public abstract DataTable ReadDataSource(DataTable dtStructure);

        /// <summary>
        /// Each subclass here returns false rather than throwing when the probe fails.
        /// </summary>
        public abstract bool TestConnection();

        #endregion Methods
    }
}
