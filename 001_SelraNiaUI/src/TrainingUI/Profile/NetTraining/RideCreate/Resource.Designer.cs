namespace SelraNia.UI.TrainingUI.Profile.NetTraining.RideCreate {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.TrainingUI.Profile.NetTraining.RideCreate.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string BadGeoHashHelp {
            get {
                return ResourceManager.GetString("BadGeoHashHelp", resourceCulture);
            }
        }

        internal static string BadGeoHashText {
            get {
                return ResourceManager.GetString("BadGeoHashText", resourceCulture);
            }
        }

        internal static string BadGeoHashTitle {
            get {
                return ResourceManager.GetString("BadGeoHashTitle", resourceCulture);
            }
        }

        internal static string CreateButton {
            get {
                return ResourceManager.GetString("CreateButton", resourceCulture);
            }
        }

        internal static string CreatingRaceFailedHelp {
            get {
                return ResourceManager.GetString("CreatingRaceFailedHelp", resourceCulture);
            }
        }

        internal static string CreatingRaceFailedText {
            get {
                return ResourceManager.GetString("CreatingRaceFailedText", resourceCulture);
            }
        }

        internal static string CreatingRaceFailedTitle {
            get {
                return ResourceManager.GetString("CreatingRaceFailedTitle", resourceCulture);
            }
        }

        internal static string CreatingRaceProgressHelp {
            get {
                return ResourceManager.GetString("CreatingRaceProgressHelp", resourceCulture);
            }
        }

        internal static string CreatingRaceProgressText {
            get {
                return ResourceManager.GetString("CreatingRaceProgressText", resourceCulture);
            }
        }

        internal static string CreatingRaceProgressTitle {
            get {
                return ResourceManager.GetString("CreatingRaceProgressTitle", resourceCulture);
            }
        }

        internal static string CreatingRaceSuccessHelp {
            get {
                return ResourceManager.GetString("CreatingRaceSuccessHelp", resourceCulture);
            }
        }

        internal static string CreatingRaceSuccessText {
            get {
                return ResourceManager.GetString("CreatingRaceSuccessText", resourceCulture);
            }
        }

        internal static string CreatingRaceSuccessTitle {
            get {
                return ResourceManager.GetString("CreatingRaceSuccessTitle", resourceCulture);
            }
        }

        internal static string CreatingTrainingFailedHelp {
            get {
                return ResourceManager.GetString("CreatingTrainingFailedHelp", resourceCulture);
            }
        }

        internal static string CreatingTrainingFailedText {
            get {
                return ResourceManager.GetString("CreatingTrainingFailedText", resourceCulture);
            }
        }

        internal static string CreatingTrainingFailedTitle {
            get {
                return ResourceManager.GetString("CreatingTrainingFailedTitle", resourceCulture);
            }
        }

        internal static string CreatingTrainingProgressHelp {
            get {
                return ResourceManager.GetString("CreatingTrainingProgressHelp", resourceCulture);
            }
        }

        internal static string CreatingTrainingProgressText {
            get {
                return ResourceManager.GetString("CreatingTrainingProgressText", resourceCulture);
            }
        }

        internal static string CreatingTrainingProgressTitle {
            get {
                return ResourceManager.GetString("CreatingTrainingProgressTitle", resourceCulture);
            }
        }

        internal static string CreatingTrainingSuccessHelp {
            get {
                return ResourceManager.GetString("CreatingTrainingSuccessHelp", resourceCulture);
            }
        }

        internal static string CreatingTrainingSuccessText {
            get {
                return ResourceManager.GetString("CreatingTrainingSuccessText", resourceCulture);
            }
        }

        internal static string CreatingTrainingSuccessTitle {
            get {
                return ResourceManager.GetString("CreatingTrainingSuccessTitle", resourceCulture);
            }
        }

        internal static string NewRouteHelp {
            get {
                return ResourceManager.GetString("NewRouteHelp", resourceCulture);
            }
        }

        internal static string NewRouteText {
            get {
                return ResourceManager.GetString("NewRouteText", resourceCulture);
            }
        }

        internal static string NewRouteTitle {
            get {
                return ResourceManager.GetString("NewRouteTitle", resourceCulture);
            }
        }

        internal static string NoRouteSelectedHelp {
            get {
                return ResourceManager.GetString("NoRouteSelectedHelp", resourceCulture);
            }
        }

        internal static string NoRouteSelectedText {
            get {
                return ResourceManager.GetString("NoRouteSelectedText", resourceCulture);
            }
        }

        internal static string NoRouteSelectedTitle {
            get {
                return ResourceManager.GetString("NoRouteSelectedTitle", resourceCulture);
            }
        }

        internal static string NoUserSelectHelp {
            get {
                return ResourceManager.GetString("NoUserSelectHelp", resourceCulture);
            }
        }

        internal static string NoUserSelectText {
            get {
                return ResourceManager.GetString("NoUserSelectText", resourceCulture);
            }
        }

        internal static string NoUserSelectTitle {
            get {
                return ResourceManager.GetString("NoUserSelectTitle", resourceCulture);
            }
        }

        internal static string PassBadFormatHelp {
            get {
                return ResourceManager.GetString("PassBadFormatHelp", resourceCulture);
            }
        }

        internal static string PassBadFormatText {
            get {
                return ResourceManager.GetString("PassBadFormatText", resourceCulture);
            }
        }

        internal static string PassBadFormatTitle {
            get {
                return ResourceManager.GetString("PassBadFormatTitle", resourceCulture);
            }
        }

        internal static string PassNoSameHelp {
            get {
                return ResourceManager.GetString("PassNoSameHelp", resourceCulture);
            }
        }

        internal static string PassNoSameText {
            get {
                return ResourceManager.GetString("PassNoSameText", resourceCulture);
            }
        }

        internal static string PassNoSameTitle {
            get {
                return ResourceManager.GetString("PassNoSameTitle", resourceCulture);
            }
        }

        internal static string PassShortHelp {
            get {
                return ResourceManager.GetString("PassShortHelp", resourceCulture);
            }
        }

        internal static string PassShortText {
            get {
                return ResourceManager.GetString("PassShortText", resourceCulture);
            }
        }

        internal static string PassShortTitle {
            get {
                return ResourceManager.GetString("PassShortTitle", resourceCulture);
            }
        }

        internal static string RaceUpdateTitle {
            get {
                return ResourceManager.GetString("RaceUpdateTitle", resourceCulture);
            }
        }

        internal static string RegEndAfterStartHelp {
            get {
                return ResourceManager.GetString("RegEndAfterStartHelp", resourceCulture);
            }
        }

        internal static string RegEndAfterStartText {
            get {
                return ResourceManager.GetString("RegEndAfterStartText", resourceCulture);
            }
        }

        internal static string RegEndAfterStartTitle {
            get {
                return ResourceManager.GetString("RegEndAfterStartTitle", resourceCulture);
            }
        }

        internal static string RideNameShortHelp {
            get {
                return ResourceManager.GetString("RideNameShortHelp", resourceCulture);
            }
        }

        internal static string RideNameShortText {
            get {
                return ResourceManager.GetString("RideNameShortText", resourceCulture);
            }
        }

        internal static string RideNameShortTitle {
            get {
                return ResourceManager.GetString("RideNameShortTitle", resourceCulture);
            }
        }

        internal static string RouteDeletedOnNetHelp {
            get {
                return ResourceManager.GetString("RouteDeletedOnNetHelp", resourceCulture);
            }
        }

        internal static string RouteDeletedOnNetText {
            get {
                return ResourceManager.GetString("RouteDeletedOnNetText", resourceCulture);
            }
        }

        internal static string RouteDeletedOnNetTitle {
            get {
                return ResourceManager.GetString("RouteDeletedOnNetTitle", resourceCulture);
            }
        }

        internal static string RouteNotExistHelp {
            get {
                return ResourceManager.GetString("RouteNotExistHelp", resourceCulture);
            }
        }

        internal static string RouteNotExistText {
            get {
                return ResourceManager.GetString("RouteNotExistText", resourceCulture);
            }
        }

        internal static string RouteNotExistTitle {
            get {
                return ResourceManager.GetString("RouteNotExistTitle", resourceCulture);
            }
        }

        internal static string StartInHistoryHelp {
            get {
                return ResourceManager.GetString("StartInHistoryHelp", resourceCulture);
            }
        }

        internal static string StartInHistoryText {
            get {
                return ResourceManager.GetString("StartInHistoryText", resourceCulture);
            }
        }

        internal static string StartInHistoryTitle {
            get {
                return ResourceManager.GetString("StartInHistoryTitle", resourceCulture);
            }
        }

        internal static string TitleRace {
            get {
                return ResourceManager.GetString("TitleRace", resourceCulture);
            }
        }

        internal static string TitleRaceUpdate {
            get {
                return ResourceManager.GetString("TitleRaceUpdate", resourceCulture);
            }
        }

        internal static string TitleTraining {
            get {
                return ResourceManager.GetString("TitleTraining", resourceCulture);
            }
        }

        internal static string TitleTrainingUpdate {
            get {
                return ResourceManager.GetString("TitleTrainingUpdate", resourceCulture);
            }
        }

        internal static string TrainingUpdateTitle {
            get {
                return ResourceManager.GetString("TrainingUpdateTitle", resourceCulture);
            }
        }

        internal static string UpdateFailedHelp {
            get {
                return ResourceManager.GetString("UpdateFailedHelp", resourceCulture);
            }
        }

        internal static string UpdateFailedText {
            get {
                return ResourceManager.GetString("UpdateFailedText", resourceCulture);
            }
        }

        internal static string UpdateFailedTitle {
            get {
                return ResourceManager.GetString("UpdateFailedTitle", resourceCulture);
            }
        }

        internal static string UpdateingRaceProgressHelp {
            get {
                return ResourceManager.GetString("UpdateingRaceProgressHelp", resourceCulture);
            }
        }

        internal static string UpdateingRaceProgressText {
            get {
                return ResourceManager.GetString("UpdateingRaceProgressText", resourceCulture);
            }
        }

        internal static string UpdateingRaceProgressTitle {
            get {
                return ResourceManager.GetString("UpdateingRaceProgressTitle", resourceCulture);
            }
        }

        internal static string UpdateingRaceSuccessHelp {
            get {
                return ResourceManager.GetString("UpdateingRaceSuccessHelp", resourceCulture);
            }
        }

        internal static string UpdateingRaceSuccessText {
            get {
                return ResourceManager.GetString("UpdateingRaceSuccessText", resourceCulture);
            }
        }

        internal static string UpdateingRaceSuccessTitle {
            get {
                return ResourceManager.GetString("UpdateingRaceSuccessTitle", resourceCulture);
            }
        }

        internal static string UpdateingTrnProgressHelp {
            get {
                return ResourceManager.GetString("UpdateingTrnProgressHelp", resourceCulture);
            }
        }

        internal static string UpdateingTrnProgressText {
            get {
                return ResourceManager.GetString("UpdateingTrnProgressText", resourceCulture);
            }
        }

        internal static string UpdateingTrnProgressTitle {
            get {
                return ResourceManager.GetString("UpdateingTrnProgressTitle", resourceCulture);
            }
        }

        internal static string UpdateSuccessHelp {
            get {
                return ResourceManager.GetString("UpdateSuccessHelp", resourceCulture);
            }
        }

        internal static string UpdateSuccessText {
            get {
                return ResourceManager.GetString("UpdateSuccessText", resourceCulture);
            }
        }

        internal static string UpdateSuccessTitle {
            get {
                return ResourceManager.GetString("UpdateSuccessTitle", resourceCulture);
            }
        }

        internal static string UpdateUsersInRideHelp {
            get {
                return ResourceManager.GetString("UpdateUsersInRideHelp", resourceCulture);
            }
        }

        internal static string UpdateUsersInRideText {
            get {
                return ResourceManager.GetString("UpdateUsersInRideText", resourceCulture);
            }
        }

        internal static string UpdateUsersInRideTitle {
            get {
                return ResourceManager.GetString("UpdateUsersInRideTitle", resourceCulture);
            }
        }
    }
}
