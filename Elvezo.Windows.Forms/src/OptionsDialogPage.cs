/*
 * Describes one page of the options dialog: its title, description, category, ordering priorities
 * and the Control that edits its settings. The constructors only set properties, so a priority
 * left unset is 0 when the page collection orders pages. PerformLoad and PerformSave hand work to
 * the control, which must implement IOptionEditor.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace Elvezo.Windows.Forms
{
  public class OptionsDialogPage : System.ComponentModel.Component
  {
    public OptionsDialogPage() { }
    public OptionsDialogPage(string text) {
      Text = text;
    }
    public OptionsDialogPage(string text, string description) {
      Text = text;
      Description = description;
    }
    public OptionsDialogPage(string text, string description, string category) {
      Text = text;
      Description = description;
      Category = category;
    }
    public OptionsDialogPage(string text, string description, string category, Control control) {
      Text = text;
      Description = description;
      Category = category;
      Control = control;
    }
    public OptionsDialogPage(string text, string description, string category, Control control, int categoryPriority, int priority) {
      Text = text;
      Description = description;
      Category = category;
      Control = control;
      CategoryPriority = categoryPriority;
      Priority = priority;
    }

    /// <summary>
    /// Control must be set and must implement IOptionEditor, or the cast or the call throws. The
    /// form calls this for every page when it is built and again after Apply.
    /// </summary>
    internal void PerformLoad()
    {
      ((IOptionEditor)Control).Load();
    }
    internal void PerformSave()
    {
      // Save is skipped while the control has not been created, for example before the page has been
      // shown, so pages never opened keep their stored values.
      if (Control.Created) {
        ((IOptionEditor)Control).Save();
      }
    }
    public string Text { get; set; }
    public string Description { get; set; }
    public string Category { get; set; }
    public int CategoryPriority { get; set; }
    public int Priority { get; set; }
    public Control Control { get; set; }
  }
  
}
