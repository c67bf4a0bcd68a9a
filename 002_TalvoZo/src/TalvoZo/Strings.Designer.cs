namespace TalvoZo {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TalvoZo.Strings", typeof(Strings).Assembly);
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

        internal static string STR_ALPHA {
            get {
                return ResourceManager.GetString("STR_ALPHA", resourceCulture);
            }
        }

        internal static string STR_CLEANING {
            get {
                return ResourceManager.GetString("STR_CLEANING", resourceCulture);
            }
        }

        internal static string STR_CLEANING_HEAVY {
            get {
                return ResourceManager.GetString("STR_CLEANING_HEAVY", resourceCulture);
            }
        }

        internal static string STR_CLEANING_LIGHT {
            get {
                return ResourceManager.GetString("STR_CLEANING_LIGHT", resourceCulture);
            }
        }

        internal static string STR_CLEANING_MEDIUM {
            get {
                return ResourceManager.GetString("STR_CLEANING_MEDIUM", resourceCulture);
            }
        }

        internal static string STR_CLEANING_MOVE {
            get {
                return ResourceManager.GetString("STR_CLEANING_MOVE", resourceCulture);
            }
        }

        internal static string STR_CLEANING_PRIME {
            get {
                return ResourceManager.GetString("STR_CLEANING_PRIME", resourceCulture);
            }
        }

        internal static string STR_DISABLED {
            get {
                return ResourceManager.GetString("STR_DISABLED", resourceCulture);
            }
        }

        internal static string STR_DOT {
            get {
                return ResourceManager.GetString("STR_DOT", resourceCulture);
            }
        }

        internal static string STR_EMAILDESCPROMPT {
            get {
                return ResourceManager.GetString("STR_EMAILDESCPROMPT", resourceCulture);
            }
        }

        internal static string STR_ENABLED {
            get {
                return ResourceManager.GetString("STR_ENABLED", resourceCulture);
            }
        }

        internal static string STR_ERROR {
            get {
                return ResourceManager.GetString("STR_ERROR", resourceCulture);
            }
        }

        internal static string STR_ERROR_AUTOCLEAN {
            get {
                return ResourceManager.GetString("STR_ERROR_AUTOCLEAN", resourceCulture);
            }
        }

        internal static string STR_ERROR_BASELINE {
            get {
                return ResourceManager.GetString("STR_ERROR_BASELINE", resourceCulture);
            }
        }

        internal static string STR_ERROR_CLEANING {
            get {
                return ResourceManager.GetString("STR_ERROR_CLEANING", resourceCulture);
            }
        }

        internal static string STR_ERROR_CODE {
            get {
                return ResourceManager.GetString("STR_ERROR_CODE", resourceCulture);
            }
        }

        internal static string STR_ERROR_CONSUMABLE {
            get {
                return ResourceManager.GetString("STR_ERROR_CONSUMABLE", resourceCulture);
            }
        }

        internal static string STR_ERROR_CUTSTOP {
            get {
                return ResourceManager.GetString("STR_ERROR_CUTSTOP", resourceCulture);
            }
        }

        internal static string STR_ERROR_EMAIL_CLIENT {
            get {
                return ResourceManager.GetString("STR_ERROR_EMAIL_CLIENT", resourceCulture);
            }
        }

        internal static string STR_ERROR_FIRMWARE {
            get {
                return ResourceManager.GetString("STR_ERROR_FIRMWARE", resourceCulture);
            }
        }

        internal static string STR_ERROR_FIRMWAREUPDATE {
            get {
                return ResourceManager.GetString("STR_ERROR_FIRMWAREUPDATE", resourceCulture);
            }
        }

        internal static string STR_ERROR_HEADADJUST {
            get {
                return ResourceManager.GetString("STR_ERROR_HEADADJUST", resourceCulture);
            }
        }

        internal static string STR_ERROR_HEAVYCOLOR_GET {
            get {
                return ResourceManager.GetString("STR_ERROR_HEAVYCOLOR_GET", resourceCulture);
            }
        }

        internal static string STR_ERROR_HIGHSUCTION_GET {
            get {
                return ResourceManager.GetString("STR_ERROR_HIGHSUCTION_GET", resourceCulture);
            }
        }

        internal static string STR_ERROR_HISTORY {
            get {
                return ResourceManager.GetString("STR_ERROR_HISTORY", resourceCulture);
            }
        }

        internal static string STR_ERROR_LOGS {
            get {
                return ResourceManager.GetString("STR_ERROR_LOGS", resourceCulture);
            }
        }

        internal static string STR_ERROR_MUTEX {
            get {
                return ResourceManager.GetString("STR_ERROR_MUTEX", resourceCulture);
            }
        }

        internal static string STR_ERROR_NETWORK {
            get {
                return ResourceManager.GetString("STR_ERROR_NETWORK", resourceCulture);
            }
        }

        internal static string STR_ERROR_PRINTPATTERN {
            get {
                return ResourceManager.GetString("STR_ERROR_PRINTPATTERN", resourceCulture);
            }
        }

        internal static string STR_ERROR_PRINTPLEASECLOSE {
            get {
                return ResourceManager.GetString("STR_ERROR_PRINTPLEASECLOSE", resourceCulture);
            }
        }

        internal static string STR_ERROR_PRINTRUNNING {
            get {
                return ResourceManager.GetString("STR_ERROR_PRINTRUNNING", resourceCulture);
            }
        }

        internal static string STR_ERROR_SERIAL {
            get {
                return ResourceManager.GetString("STR_ERROR_SERIAL", resourceCulture);
            }
        }

        internal static string STR_ERROR_SET {
            get {
                return ResourceManager.GetString("STR_ERROR_SET", resourceCulture);
            }
        }

        internal static string STR_ERROR_SLEEP {
            get {
                return ResourceManager.GetString("STR_ERROR_SLEEP", resourceCulture);
            }
        }

        internal static string STR_ERROR_STATUS {
            get {
                return ResourceManager.GetString("STR_ERROR_STATUS", resourceCulture);
            }
        }

        internal static string STR_ERROR_TIME {
            get {
                return ResourceManager.GetString("STR_ERROR_TIME", resourceCulture);
            }
        }

        internal static string STR_ERROR_UNQUERYABLE {
            get {
                return ResourceManager.GetString("STR_ERROR_UNQUERYABLE", resourceCulture);
            }
        }

        internal static string STR_FIRMWAREUPDATE {
            get {
                return ResourceManager.GetString("STR_FIRMWAREUPDATE", resourceCulture);
            }
        }

        internal static string STR_FIRMWAREUPDATEMSG {
            get {
                return ResourceManager.GetString("STR_FIRMWAREUPDATEMSG", resourceCulture);
            }
        }

        internal static string STR_GAMMA {
            get {
                return ResourceManager.GetString("STR_GAMMA", resourceCulture);
            }
        }

        internal static string STR_INTERNALCODE {
            get {
                return ResourceManager.GetString("STR_INTERNALCODE", resourceCulture);
            }
        }

        internal static string STR_KSM_NOFILE {
            get {
                return ResourceManager.GetString("STR_KSM_NOFILE", resourceCulture);
            }
        }

        internal static string STR_KSM_NOTINSTALLED {
            get {
                return ResourceManager.GetString("STR_KSM_NOTINSTALLED", resourceCulture);
            }
        }

        internal static string STR_MUSTSELECT {
            get {
                return ResourceManager.GetString("STR_MUSTSELECT", resourceCulture);
            }
        }

        internal static string STR_NOHISTORY {
            get {
                return ResourceManager.GetString("STR_NOHISTORY", resourceCulture);
            }
        }

        internal static string STR_OFFLINE {
            get {
                return ResourceManager.GetString("STR_OFFLINE", resourceCulture);
            }
        }

        internal static string STR_OPERATIONINPROGRESS {
            get {
                return ResourceManager.GetString("STR_OPERATIONINPROGRESS", resourceCulture);
            }
        }

        internal static string STR_PRINTINGPATTERN {
            get {
                return ResourceManager.GetString("STR_PRINTINGPATTERN", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_AIS {
            get {
                return ResourceManager.GetString("STR_PRNTSET_AIS", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_BLADECLEANER {
            get {
                return ResourceManager.GetString("STR_PRNTSET_BLADECLEANER", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_FANFOLD {
            get {
                return ResourceManager.GetString("STR_PRNTSET_FANFOLD", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_FIRMWARE {
            get {
                return ResourceManager.GetString("STR_PRNTSET_FIRMWARE", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_FULL {
            get {
                return ResourceManager.GetString("STR_PRNTSET_FULL", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_GATEWAY {
            get {
                return ResourceManager.GetString("STR_PRNTSET_GATEWAY", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_HEAVYCOLOR {
            get {
                return ResourceManager.GetString("STR_PRNTSET_HEAVYCOLOR", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_HORIZONTAL {
            get {
                return ResourceManager.GetString("STR_PRNTSET_HORIZONTAL", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_INKLEVELS {
            get {
                return ResourceManager.GetString("STR_PRNTSET_INKLEVELS", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_IP {
            get {
                return ResourceManager.GetString("STR_PRNTSET_IP", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_ISDHCP {
            get {
                return ResourceManager.GetString("STR_PRNTSET_ISDHCP", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_MAC {
            get {
                return ResourceManager.GetString("STR_PRNTSET_MAC", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_MCARTRIDGE {
            get {
                return ResourceManager.GetString("STR_PRNTSET_MCARTRIDGE", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_NETWORKSETTINGS {
            get {
                return ResourceManager.GetString("STR_PRNTSET_NETWORKSETTINGS", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_PURGEUNIT {
            get {
                return ResourceManager.GetString("STR_PRNTSET_PURGEUNIT", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_REGADJ {
            get {
                return ResourceManager.GetString("STR_PRNTSET_REGADJ", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_REG_L {
            get {
                return ResourceManager.GetString("STR_PRNTSET_REG_L", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_REG_M {
            get {
                return ResourceManager.GetString("STR_PRNTSET_REG_M", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_REG_S {
            get {
                return ResourceManager.GetString("STR_PRNTSET_REG_S", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_SERIAL {
            get {
                return ResourceManager.GetString("STR_PRNTSET_SERIAL", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_SUBNET {
            get {
                return ResourceManager.GetString("STR_PRNTSET_SUBNET", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_TIME {
            get {
                return ResourceManager.GetString("STR_PRNTSET_TIME", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_TRANSPORT {
            get {
                return ResourceManager.GetString("STR_PRNTSET_TRANSPORT", resourceCulture);
            }
        }

        internal static string STR_PRNTSET_VERTICAL {
            get {
                return ResourceManager.GetString("STR_PRNTSET_VERTICAL", resourceCulture);
            }
        }

        internal static string STR_REMOTE_CALL_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STR_REMOTE_CALL_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string STR_RETRIEVINGDATA {
            get {
                return ResourceManager.GetString("STR_RETRIEVINGDATA", resourceCulture);
            }
        }

        internal static string STR_RETRYMSG {
            get {
                return ResourceManager.GetString("STR_RETRYMSG", resourceCulture);
            }
        }

        internal static string STR_RETRYPROMPT {
            get {
                return ResourceManager.GetString("STR_RETRYPROMPT", resourceCulture);
            }
        }

        internal static string STR_SENDINGDATA {
            get {
                return ResourceManager.GetString("STR_SENDINGDATA", resourceCulture);
            }
        }

        internal static string STR_SUCCESS {
            get {
                return ResourceManager.GetString("STR_SUCCESS", resourceCulture);
            }
        }

        internal static string STR_TOFCALIBRATION_AUTO {
            get {
                return ResourceManager.GetString("STR_TOFCALIBRATION_AUTO", resourceCulture);
            }
        }

        internal static string STR_TOFCALIBRATION_OFF {
            get {
                return ResourceManager.GetString("STR_TOFCALIBRATION_OFF", resourceCulture);
            }
        }

        internal static string STR_TOFCALIBRATION_ON {
            get {
                return ResourceManager.GetString("STR_TOFCALIBRATION_ON", resourceCulture);
            }
        }

        internal static string STR_UPGRADESUCCESS {
            get {
                return ResourceManager.GetString("STR_UPGRADESUCCESS", resourceCulture);
            }
        }

        internal static string STR_VERSION_WARNING {
            get {
                return ResourceManager.GetString("STR_VERSION_WARNING", resourceCulture);
            }
        }
    }
}
