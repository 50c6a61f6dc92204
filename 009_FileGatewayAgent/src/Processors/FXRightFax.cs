using System.Drawing.Imaging;
using log4net;
using FileGatewayAgent.Config;

namespace FileGatewayAgent.Processors
{
    /// <summary>
    /// Holds only an empty constructor.
    /// </summary>
    class FXRightFax
    {

        public FXRightFax()
        {

        }
    }
}
