/*
 * Wraps OptionsForm as a CommonDialog. Callers fill Pages and set the captions and colour, and
 * each ShowDialog builds a fresh OptionsForm from those values. The page collection is created
 * once and kept across runs, so the same page objects and their controls are reused every time the
 * dialog opens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
  public class OptionsDialog : System.Windows.Forms.CommonDialog 
  {
    private Color _backColor;
    private OptionsDialogPageCollection _pages;
    private string _applyButtonText;
    private string _okButtonText;
    private string _cancelButtonText;
    private string _dialogCaption;


    public string ApplyButtonText
    {
      get { return _applyButtonText; }
      set { _applyButtonText = value; }
    }

    public string OkButtonText
    {
      get { return _okButtonText; }
      set { _okButtonText = value; }
    }

    public string CancelButtonText
    {
      get { return _cancelButtonText; }
      set { _cancelButtonText = value; }
    }

    public string DialogCaption
    {
      get { return _dialogCaption; }
      set { _dialogCaption = value; }
    }

    public OptionsDialog() {
      _backColor = Color.FromKnownColor(KnownColor.Control);
      _pages = new OptionsDialogPageCollection();
    }

    protected override bool RunDialog(IntPtr hwndOwner)
    {
      OptionsForm f = new OptionsForm(_pages);
      f.ApplyButtonText = ApplyButtonText;
      f.CancelButtonText = CancelButtonText;
      f.OkButtonText = OkButtonText;
      f.BackColor = _backColor;
      f.Text = _dialogCaption;

      // Only the OK result counts as acceptance; CommonDialog reports false to the caller as
      // Cancel.
      if (f.ShowDialog() == DialogResult.OK) return true;
      else return false;
    }

    /// <summary>
    /// Reset leaves the pages, texts and colour as they are.
    /// </summary>
    public override void Reset()
    {
    }

    public OptionsDialogPageCollection Pages { get { return _pages; } }

    [System.ComponentModel.Category("Appearance")]
    public Color BackColor
    {
      get { return _backColor; }
      set
      {
        _backColor = value;
      }
    }


  }

}
