namespace WelsaRix.Web.Localization.Admin.GlobalSettings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class OutboundResource {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OutboundResource() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.OutboundResource", typeof(OutboundResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActivateRoute {
            get {
                return ResourceManager.GetString("ActivateRoute", resourceCulture);
            }
        }

        public static string AltDelete {
            get {
                return ResourceManager.GetString("AltDelete", resourceCulture);
            }
        }

        public static string AlternativeNetworkRoute {
            get {
                return ResourceManager.GetString("AlternativeNetworkRoute", resourceCulture);
            }
        }

        public static string AlternativeNetworkRouteSetting {
            get {
                return ResourceManager.GetString("AlternativeNetworkRouteSetting", resourceCulture);
            }
        }

        public static string AltSwap {
            get {
                return ResourceManager.GetString("AltSwap", resourceCulture);
            }
        }

        public static string AttemptNo {
            get {
                return ResourceManager.GetString("AttemptNo", resourceCulture);
            }
        }

        public static string Condition1 {
            get {
                return ResourceManager.GetString("Condition1", resourceCulture);
            }
        }

        public static string Condition2 {
            get {
                return ResourceManager.GetString("Condition2", resourceCulture);
            }
        }

        public static string FaxAgent {
            get {
                return ResourceManager.GetString("FaxAgent", resourceCulture);
            }
        }

        public static string FaxAgentTooltip {
            get {
                return ResourceManager.GetString("FaxAgentTooltip", resourceCulture);
            }
        }

        public static string GridSearch {
            get {
                return ResourceManager.GetString("GridSearch", resourceCulture);
            }
        }

        public static string GridTitle {
            get {
                return ResourceManager.GetString("GridTitle", resourceCulture);
            }
        }

        public static string LinkManageAlternativeNetworkRouting {
            get {
                return ResourceManager.GetString("LinkManageAlternativeNetworkRouting", resourceCulture);
            }
        }

        public static string ManageAlternateNetworkRouting {
            get {
                return ResourceManager.GetString("ManageAlternateNetworkRouting", resourceCulture);
            }
        }

        public static string MsgPriority {
            get {
                return ResourceManager.GetString("MsgPriority", resourceCulture);
            }
        }

        public static string MsgPriorityTooltip {
            get {
                return ResourceManager.GetString("MsgPriorityTooltip", resourceCulture);
            }
        }

        public static string NetworkActive {
            get {
                return ResourceManager.GetString("NetworkActive", resourceCulture);
            }
        }

        public static string NetworkActiveTooltip {
            get {
                return ResourceManager.GetString("NetworkActiveTooltip", resourceCulture);
            }
        }

        public static string NetworkRouteType {
            get {
                return ResourceManager.GetString("NetworkRouteType", resourceCulture);
            }
        }

        public static string NetworkRouteTypeTooltip {
            get {
                return ResourceManager.GetString("NetworkRouteTypeTooltip", resourceCulture);
            }
        }

        public static string OutboundRoutingRule {
            get {
                return ResourceManager.GetString("OutboundRoutingRule", resourceCulture);
            }
        }

        public static string OverridePriorityEnable {
            get {
                return ResourceManager.GetString("OverridePriorityEnable", resourceCulture);
            }
        }

        public static string OverridePriorityEnableTooltip {
            get {
                return ResourceManager.GetString("OverridePriorityEnableTooltip", resourceCulture);
            }
        }

        public static string PortAssignGroup {
            get {
                return ResourceManager.GetString("PortAssignGroup", resourceCulture);
            }
        }

        public static string PortAssignGroupTooltip {
            get {
                return ResourceManager.GetString("PortAssignGroupTooltip", resourceCulture);
            }
        }

        public static string PortGroup {
            get {
                return ResourceManager.GetString("PortGroup", resourceCulture);
            }
        }

        public static string PortGroupTooltip {
            get {
                return ResourceManager.GetString("PortGroupTooltip", resourceCulture);
            }
        }

        public static string PortNo {
            get {
                return ResourceManager.GetString("PortNo", resourceCulture);
            }
        }

        public static string PortNoTooltip {
            get {
                return ResourceManager.GetString("PortNoTooltip", resourceCulture);
            }
        }

        public static string RemotePassword1 {
            get {
                return ResourceManager.GetString("RemotePassword1", resourceCulture);
            }
        }

        public static string RemotePassword1Tooltip {
            get {
                return ResourceManager.GetString("RemotePassword1Tooltip", resourceCulture);
            }
        }

        public static string RemotePassword2 {
            get {
                return ResourceManager.GetString("RemotePassword2", resourceCulture);
            }
        }

        public static string RemotePassword2Tooltip {
            get {
                return ResourceManager.GetString("RemotePassword2Tooltip", resourceCulture);
            }
        }

        public static string RemoteUsername1 {
            get {
                return ResourceManager.GetString("RemoteUsername1", resourceCulture);
            }
        }

        public static string RemoteUsername1Tooltip {
            get {
                return ResourceManager.GetString("RemoteUsername1Tooltip", resourceCulture);
            }
        }

        public static string RemoteUsername2 {
            get {
                return ResourceManager.GetString("RemoteUsername2", resourceCulture);
            }
        }

        public static string RemoteUsername2Tooltip {
            get {
                return ResourceManager.GetString("RemoteUsername2Tooltip", resourceCulture);
            }
        }

        public static string RouteString {
            get {
                return ResourceManager.GetString("RouteString", resourceCulture);
            }
        }

        public static string RouteStringTooltip {
            get {
                return ResourceManager.GetString("RouteStringTooltip", resourceCulture);
            }
        }

        public static string RouteType {
            get {
                return ResourceManager.GetString("RouteType", resourceCulture);
            }
        }

        public static string RouteTypeTooltip {
            get {
                return ResourceManager.GetString("RouteTypeTooltip", resourceCulture);
            }
        }

        public static string ServerIP {
            get {
                return ResourceManager.GetString("ServerIP", resourceCulture);
            }
        }

        public static string ServerIPTooltip {
            get {
                return ResourceManager.GetString("ServerIPTooltip", resourceCulture);
            }
        }

        public static string ServerName {
            get {
                return ResourceManager.GetString("ServerName", resourceCulture);
            }
        }

        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
