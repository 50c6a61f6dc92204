using System.Xml.Serialization;

using FENNOLIN.Std;
using FENNOLIN.Entity.Api;
using FileGatewayAgent.Gateways;

namespace FileGatewayAgent.Processors
{
    class FXObrefenFile
    {
    }
}
