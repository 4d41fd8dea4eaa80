namespace SelraNia.UI.Dialog
{
    /// <summary>
    /// Message dialog with the OK button only.
    /// </summary>
    public class RENVEVIADialogInfo : RENVEVIADialog
    {
        public RENVEVIADialogInfo()
            : base()
        {
            DialogButtonsFormat = RENVEVIADialogButton.OK;
            this.Name = "RENVEVIADialogInfo";
        }
    }
}
