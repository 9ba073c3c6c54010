/*
 * A flat check box used as a property value editor, mapping its three states onto a nullable bool.
 * Values arrive through PropertyValue: a space char toggles, null sets indeterminate, and anything
 * else is converted to bool. SetInitial feeds typed text into that same setter. The text-editor
 * members of the interface return fixed values and ignore sets. While PreprocessTabKey is on,
 * every key reaches the KeyDown handlers added through the interface event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Elvezo.Core;

namespace Elvezo.Windows.Forms
{
  public class CheckBoxEx : CheckBox, IPropertyValueEditor
  {
    public bool PreprocessTabKey { get; set; } = false;

    public CheckBoxEx()
      : base()
    {
      FlatStyle = FlatStyle.Flat;
    }

    #region ITextBoxEditor Members

    public object PropertyValue
    {
      get
      {
        // Indeterminate reads back as null and any other state as a boxed bool, so setting null
        // and then reading gives null.
        return CheckState == CheckState.Indeterminate ? null : (bool?)Checked;
      }

      set
      {
        // A space char toggles instead of setting, as a space keypress does on a check box.
        if (value is char && (char)value == ' ')
        {
          Checked = !Checked;
        }
        else if (null == value)
        {
          CheckState = CheckState.Indeterminate;
        }
        else
        {
          try
          {
            // Convert.ToBoolean accepts values such as "True" or 1; any conversion failure is
            // swallowed and leaves the state unchanged.
            Checked = Convert.ToBoolean(value);
          }
          catch
          {
          }
        }
      }
    }

    public bool AcceptsReturn
    {
      get
      {
        return false;
      }

      set
      {
      }
    }

    public bool ParseError
    {
      get
      {
        return false;
      }

      set
      {
      }
    }

    public int TextLength
    {
      get
      {
        return 0;
      }
    }

    public void SetSelection(int start, int length)
    {
    }
    #endregion

    protected override void WndProc(ref Message m)
    {
      // While PreprocessTabKey is set, IsInputKey takes every key, so base.WndProc raises KeyDown
      // once (after the form's KeyPreview) and skips the default handling when a handler sets
      // Handled.
      base.WndProc(ref m);
    }

    protected override bool IsInputKey(Keys keyData)
    {
      if (PreprocessTabKey)
        return true;
      else
        return base.IsInputKey(keyData);
    }

    #region IEditorTextBox Members
    HorizontalAlignment IPropertyValueEditor.TextAlign
    {
      get
      {
        switch (TextAlign)
        {
          case ContentAlignment.MiddleLeft: return HorizontalAlignment.Left;
          case ContentAlignment.MiddleCenter: return HorizontalAlignment.Center;
          case ContentAlignment.MiddleRight: return HorizontalAlignment.Right;
        }
        // Any other alignment, such as TopLeft, reads as Center.
        return HorizontalAlignment.Center;
      }

      set
      {
        switch (value)
        {
          case HorizontalAlignment.Left: TextAlign = ContentAlignment.MiddleLeft; break;
          case HorizontalAlignment.Center: TextAlign = ContentAlignment.MiddleCenter; break;
          case HorizontalAlignment.Right: TextAlign = ContentAlignment.MiddleRight; break;
        }
      }
    }

    public BorderStyle BorderStyle
    {
      get
      {
        return BorderStyle.None;
      }

      set
      {
      }
    }

    public Color BorderColor
    {
      get
      {
        return Color.Transparent;
      }

      set
      {
      }
    }

    public override bool AutoSize
    {
      get
      {
        // This is fixed at false, and assignments are ignored.
        return false;
      }

      set
      {
      }
    }

    public override Color ForeColor 
    {
      // Only the getter is overridden, so assignments still go to the base property.
      get => CheckState == CheckState.Indeterminate ? Color.LightBlue : base.ForeColor; 
    }
    #endregion

    #region IWinFormEditor Members

    protected bool CheckChar(char c)
    {
      return Char.IsWhiteSpace(c) || c == ' ';
    }

    /// <summary>
    /// Null or empty text succeeds with no change, and any non-whitespace char returns false. For "
    /// ", the first char toggles the box; for a tab, Convert.ToBoolean throws, which the setter
    /// swallows.
    /// </summary>
    public bool SetInitial(String initial)
    {
      if (String.IsNullOrEmpty(initial))
        return true;

      foreach (var c in initial)
        if (!CheckChar(c))
          return false;

      ((IPropertyValueEditor)this).PropertyValue = initial[0];
      return true;
    }

    event KeyEventHandler IPropertyValueEditor.KeyDown
    {
      add
      {
        KeyDown += value;
      }
      remove
      {
        KeyDown -= value;
      }
    }

    #endregion
  }
}
