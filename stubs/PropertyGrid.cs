// Stand-in for the host program's property grid attributes (torneTec.Visualization): without the host's
// resource files, the grid shows the resource id as the display name, description and category; the help
// id and the sort order are kept in the attribute data for the host's grid.
using System;
using System.ComponentModel;

namespace torneTec.Visualization
{
    [AttributeUsage(AttributeTargets.All)]
    public class HelpIDAttribute : Attribute
    {
        public HelpIDAttribute(int helpID)
        {
        }
    }
}

namespace torneTec.Visualization.PropertyGrid
{
    public class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizableDisplayNameAttribute(string resourceID, string resourceClass, string resourceAssembly) : base(resourceID)
        {
        }
    }

    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string resourceID, string resourceClass, string resourceAssembly) : base(resourceID)
        {
        }
    }

    public class LocalizableCategoryAttribute : CategoryAttribute
    {
        public LocalizableCategoryAttribute(string resourceID, string resourceClass, string resourceAssembly, int order) : base(resourceID)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class SortOrderAttribute : Attribute
    {
        public SortOrderAttribute(int order)
        {
        }
    }

    /// <summary>
    /// Marks an object whose enumeration properties the grid offers only in part.
    /// </summary>
    public interface IRestrictEnumeration
    {
    }
}
