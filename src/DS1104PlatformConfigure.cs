/*
 * Bundles a DS1104 platform's main settings into one object for a property grid. It keeps only a
 * reference to the platform and forwards each read to it, so nothing is cached and every read
 * returns the platform's value at that moment. The attributes carry the localized display name,
 * description, category and help data the grid uses, and the class has no setters.
 */
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
namespace torneTec.PlatformObjects
{
    public class DS1104PlatformConfigure
    {
        /// <summary>
        /// Set once by the constructor without a null check, so a null platform fails only at the
        /// first property read.
        /// </summary>
        private DS1104Platform platform;

        public DS1104PlatformConfigure(DS1104Platform platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// Typed as the interface, so callers see only the IPmDS1104Assignment members of whatever
        /// object the platform returns.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase"), LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase"), HelpID(50397189), LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
        public IPmDS1104Assignment Assignment
        {
            get
            {
                return platform.Assignment;
            }
        }

        /// <summary>
        /// Unlike the other properties, this one declares only a category attribute: no display
        /// name, description or help ID.
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", -10000)]
        public IPmDS1104GeneralSettings GeneralSettings
        {
            get
            {
                return platform.GeneralSettings;
            }
        }

        /// <summary>
        /// UniqueName, TypeInternal and ExperimentName are virtual and can be overridden;
        /// ActiveVariableDescriptionInternal below is not.
        /// </summary>
        [LocalizableDescription("IDS_DESCRIPTION_DISPLAY_NAME", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), LocalizableDisplayName("IDS_DISPLAY_NAME_DISPLAY_NAME", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 99000), SortOrder(99900), HelpID(50344027)]
        public virtual string UniqueName
        {
            get
            {
                return platform.UniqueName;
            }
        }

        [LocalizableDisplayName("IDS_DISPLAY_NAME_PLATFORM_TYPE", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), LocalizableDescription("IDS_DESCRIPTION_PLATFORM_TYPE", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), HelpID(50344028), SortOrder(99800), LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 99000)]
        public virtual string TypeInternal
        {
            get
            {
                return platform.TypeInternal;
            }
        }

        [HelpID(50344059), LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 99000), LocalizableDescription("IDS_DESCRIPTION_EXPERIMENT_NAME", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), LocalizableDisplayName("IDS_EXPERIMENT_PLATFORM_DISPLAYNAME", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), SortOrder(99800)]
        public virtual string ExperimentName
        {
            get
            {
                return platform.ExperimentName;
            }
        }

        [LocalizableDescription("IDS_DESCRIPTION_ACTIVE_VARIABLE_DESCRIPTION", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase"), SortOrder(99700), HelpID(50344029), LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 99000), LocalizableDisplayName("IDS_DISPLAY_NAME_ACTIVE_VARIABLE_DESCRIPTION", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        public string ActiveVariableDescriptionInternal
        {
            get
            {
                return platform.ActiveVariableDescriptionInternal;
            }
        }

        /// <summary>
        /// Fixed text whatever the platform's state; this is what the object shows when converted
        /// to a string, for example as the value of a collapsed grid row.
        /// </summary>
        public override string ToString()
        {
            return "All Properties";
        }
    }
}
