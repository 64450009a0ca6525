// Stand-in for the host program's resource classes: the texts the plug-in reports.
namespace torneTec.PlatformObjects.RDV.Resources
{
    public static class RDVResources
    {
        public static string IDS_PROPERTY_NOT_AVAILABLE
        {
            get { return "The property is not available."; }
        }
    }
}

namespace torneTec.PlatformObjects.Common.Resources
{
    public static class CommonResources
    {
        public static string IDS_EXCEPT_PROP_NOT_READABLE_WHILE_DISCONNECTED
        {
            get { return "The property cannot be read while the platform is disconnected."; }
        }

        public static string IDS_EXCEPT_PROP_INVALID_INTERNAL_VALUE
        {
            get { return "The property has an invalid internal value."; }
        }
    }
}
