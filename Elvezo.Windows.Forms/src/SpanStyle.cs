using System;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Whether a cell's drawing spreads over the following cells of its row. A cell with any No*
    /// flag spans the next cells while each of them is empty in every flagged part; for example
    /// NoText spans over cells without text.
    /// </summary>
    [Flags]
    public enum SpanStyle
    {
        /// <summary>The cell stays in its own column.</summary>
        None = 0,
        /// <summary>The same as None.</summary>
        NoSpan = None,
        /// <summary>Spans over cells without text.</summary>
        NoText = 1,
        /// <summary>Spans over cells without an image.</summary>
        NoImage = 2,
        /// <summary>Spans over cells without details.</summary>
        NoDetails = 4,
    }
}
