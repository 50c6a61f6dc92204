/*
 * String constants that name three pool settings, so every use spells them the same way.
 */
namespace FENNOLIN.Entity.Constant
{
    public static class DIDPoolSettingsConstant
    {
        public const string PrefixRule        = "PrefixRule";
        public const string PrefixRuleDigits  = "PrefixRuleDigits";
        public const string IBPriority        = "IBPriority";
    }
}
