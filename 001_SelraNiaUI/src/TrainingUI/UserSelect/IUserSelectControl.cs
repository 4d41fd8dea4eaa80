/*
 * User selection in a wizard: a settable MaximumUsers, the users currently selected, a UsersToSel
 * count and the wizard panel that hosts it.
 */
namespace SelraNia.UI.TrainingUI.UserSelect
{
    public interface IUserSelectControl
    {
        int MaximumUsers { get; set; }
        Data.User.User[] SelectedUsers { get; }
        UI.TrainingUI.Wizzard.WizzardPanel WizzardControl { get; }

        int UsersToSel { get; }
    }
}
