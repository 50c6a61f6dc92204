namespace WelsaRix.Web.Localization.Admin.GlobalSettings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class InboundResource {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal InboundResource() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WelsaRix.Web.Localization.Admin.GlobalSettings.InboundResource", typeof(InboundResource).Assembly);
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

        public static string ActivateRouteTooltip {
            get {
                return ResourceManager.GetString("ActivateRouteTooltip", resourceCulture);
            }
        }

        public static string AllowLoopBack {
            get {
                return ResourceManager.GetString("AllowLoopBack", resourceCulture);
            }
        }

        public static string AllowLoopBackLabel {
            get {
                return ResourceManager.GetString("AllowLoopBackLabel", resourceCulture);
            }
        }

        public static string AllowLoopBackTooltip {
            get {
                return ResourceManager.GetString("AllowLoopBackTooltip", resourceCulture);
            }
        }

        public static string Condition1TextTooltip {
            get {
                return ResourceManager.GetString("Condition1TextTooltip", resourceCulture);
            }
        }

        public static string Condition1Tooltip {
            get {
                return ResourceManager.GetString("Condition1Tooltip", resourceCulture);
            }
        }

        public static string Condition2TextTooltip {
            get {
                return ResourceManager.GetString("Condition2TextTooltip", resourceCulture);
            }
        }

        public static string Condition2Toolip {
            get {
                return ResourceManager.GetString("Condition2Toolip", resourceCulture);
            }
        }

        public static string Conditions {
            get {
                return ResourceManager.GetString("Conditions", resourceCulture);
            }
        }

        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }

        public static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", resourceCulture);
            }
        }

        public static string EndTimeTooltip {
            get {
                return ResourceManager.GetString("EndTimeTooltip", resourceCulture);
            }
        }

        public static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }

        public static string ForwardAddress {
            get {
                return ResourceManager.GetString("ForwardAddress", resourceCulture);
            }
        }

        public static string ForwardAddressTooltip {
            get {
                return ResourceManager.GetString("ForwardAddressTooltip", resourceCulture);
            }
        }

        public static string ForwardType {
            get {
                return ResourceManager.GetString("ForwardType", resourceCulture);
            }
        }

        public static string ForwardTypeTooltip {
            get {
                return ResourceManager.GetString("ForwardTypeTooltip", resourceCulture);
            }
        }

        public static string Fri {
            get {
                return ResourceManager.GetString("Fri", resourceCulture);
            }
        }

        public static string GlobalSettings {
            get {
                return ResourceManager.GetString("GlobalSettings", resourceCulture);
            }
        }

        public static string GridSearch {
            get {
                return ResourceManager.GetString("GridSearch", resourceCulture);
            }
        }

        public static string InboundRouting {
            get {
                return ResourceManager.GetString("InboundRouting", resourceCulture);
            }
        }

        public static string InboundRoutingRule {
            get {
                return ResourceManager.GetString("InboundRoutingRule", resourceCulture);
            }
        }

        public static string IsActiveLabel {
            get {
                return ResourceManager.GetString("IsActiveLabel", resourceCulture);
            }
        }

        public static string IsActiveLabelTooltip {
            get {
                return ResourceManager.GetString("IsActiveLabelTooltip", resourceCulture);
            }
        }

        public static string IsRestrictLabel {
            get {
                return ResourceManager.GetString("IsRestrictLabel", resourceCulture);
            }
        }

        public static string Mon {
            get {
                return ResourceManager.GetString("Mon", resourceCulture);
            }
        }

        public static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }

        public static string PriorityRemarks {
            get {
                return ResourceManager.GetString("PriorityRemarks", resourceCulture);
            }
        }

        public static string PriorityTooltip {
            get {
                return ResourceManager.GetString("PriorityTooltip", resourceCulture);
            }
        }

        public static string RouteByTimeBased {
            get {
                return ResourceManager.GetString("RouteByTimeBased", resourceCulture);
            }
        }

        public static string RouteByTimeBasedTooltip {
            get {
                return ResourceManager.GetString("RouteByTimeBasedTooltip", resourceCulture);
            }
        }

        public static string RoutestringExpr {
            get {
                return ResourceManager.GetString("RoutestringExpr", resourceCulture);
            }
        }

        public static string RoutestringExprTooltip {
            get {
                return ResourceManager.GetString("RoutestringExprTooltip", resourceCulture);
            }
        }

        public static string Sat {
            get {
                return ResourceManager.GetString("Sat", resourceCulture);
            }
        }

        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }

        public static string StartTimeTooltip {
            get {
                return ResourceManager.GetString("StartTimeTooltip", resourceCulture);
            }
        }

        public static string Sun {
            get {
                return ResourceManager.GetString("Sun", resourceCulture);
            }
        }

        public static string SwalNoValidDay {
            get {
                return ResourceManager.GetString("SwalNoValidDay", resourceCulture);
            }
        }

        public static string Thurs {
            get {
                return ResourceManager.GetString("Thurs", resourceCulture);
            }
        }

        public static string Tues {
            get {
                return ResourceManager.GetString("Tues", resourceCulture);
            }
        }

        public static string Wed {
            get {
                return ResourceManager.GetString("Wed", resourceCulture);
            }
        }
    }
}
