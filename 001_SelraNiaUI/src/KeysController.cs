namespace SelraNia.UI
{
    /// <summary>
    /// The program's keys controller: Program creates one when the main window is up and hands it
    /// out as Program.KeysController. Nothing in the program reads it yet, so it holds no members.
    /// </summary>
    public class KeysController
    {
        public KeysController()
        {
        }
    }
}
