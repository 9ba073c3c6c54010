namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Implemented by the control of each OptionsDialogPage: Load fills the editor from the stored
    /// settings, Save writes its values back.
    /// </summary>
    public interface IOptionEditor
    {
        void Load();
        void Save();
    }
}
