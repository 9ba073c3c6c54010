using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Control that edits one property value in place: the value, the text alignment and the keys
    /// the host listens to.
    /// </summary>
    public interface IPropertyValueEditor
    {
        /// <summary>
        /// The edited value, in the editor's own type (text, bool, TimeValue...). Setting it
        /// converts what it can and ignores the rest.
        /// </summary>
        object PropertyValue { get; set; }

        HorizontalAlignment TextAlign { get; set; }

        event KeyEventHandler KeyDown;
    }
}
