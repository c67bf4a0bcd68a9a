namespace QL111StatusMonitor {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class QL111StatusMonitorRes {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal QL111StatusMonitorRes() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("QL111StatusMonitor.QL111StatusMonitorRes", typeof(QL111StatusMonitorRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string IDS_ATTEMPTING_TO_CONNECT_TO {
            get {
                return ResourceManager.GetString("IDS_ATTEMPTING_TO_CONNECT_TO", resourceCulture);
            }
        }

        internal static string IDS_BLANK_VALUE {
            get {
                return ResourceManager.GetString("IDS_BLANK_VALUE", resourceCulture);
            }
        }

        internal static string IDS_ERROR_CLEANING {
            get {
                return ResourceManager.GetString("IDS_ERROR_CLEANING", resourceCulture);
            }
        }

        internal static string IDS_ERROR_CODE {
            get {
                return ResourceManager.GetString("IDS_ERROR_CODE", resourceCulture);
            }
        }

        internal static string IDS_ERROR_OCCURED_CONNECTING_TO_PRINTER {
            get {
                return ResourceManager.GetString("IDS_ERROR_OCCURED_CONNECTING_TO_PRINTER", resourceCulture);
            }
        }

        internal static string IDS_HEAVYCOLORMODE {
            get {
                return ResourceManager.GetString("IDS_HEAVYCOLORMODE", resourceCulture);
            }
        }

        internal static string IDS_HELPFILENAME {
            get {
                return ResourceManager.GetString("IDS_HELPFILENAME", resourceCulture);
            }
        }

        internal static string IDS_IN_PER_SEC {
            get {
                return ResourceManager.GetString("IDS_IN_PER_SEC", resourceCulture);
            }
        }

        internal static string IDS_MM_PER_SEC {
            get {
                return ResourceManager.GetString("IDS_MM_PER_SEC", resourceCulture);
            }
        }

        internal static string IDS_PAUSED_ERROR {
            get {
                return ResourceManager.GetString("IDS_PAUSED_ERROR", resourceCulture);
            }
        }

        internal static string IDS_PRINTER_IN_USE {
            get {
                return ResourceManager.GetString("IDS_PRINTER_IN_USE", resourceCulture);
            }
        }

        internal static string IDS_QL111_STATUS_MONITOR {
            get {
                return ResourceManager.GetString("IDS_QL111_STATUS_MONITOR", resourceCulture);
            }
        }

        internal static string IDS_REMOTEPRINTINGNOTSUPPORTED {
            get {
                return ResourceManager.GetString("IDS_REMOTEPRINTINGNOTSUPPORTED", resourceCulture);
            }
        }

        internal static string IDS_SPEED_AUTO {
            get {
                return ResourceManager.GetString("IDS_SPEED_AUTO", resourceCulture);
            }
        }

        internal static string IDS_UNABLE_TO_CONNECT_MISSING_PORT {
            get {
                return ResourceManager.GetString("IDS_UNABLE_TO_CONNECT_MISSING_PORT", resourceCulture);
            }
        }

        internal static string IDS_UNABLE_TO_CONNECT_TO_PRINTER {
            get {
                return ResourceManager.GetString("IDS_UNABLE_TO_CONNECT_TO_PRINTER", resourceCulture);
            }
        }
    }
}
