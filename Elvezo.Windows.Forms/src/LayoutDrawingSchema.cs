/*
 * Keeps process-wide, name-keyed registries of border and fill drawing schemas in two static
 * Hashtables, so painting code can look up a shared set of brushes, pens and a drawing style by
 * name. Registration and lookup are static, the class cannot be instantiated, and the Initialized
 * flag is plain state that callers set and read themselves.
 */
using System.Drawing;
using System.Collections;

namespace Elvezo.Windows.Forms
{
    public class LayoutDrawingSchema
    {
        #region Constructors

        private LayoutDrawingSchema()
        {
        }

        /// <summary>
        /// Registering an existing name replaces its schema instead of throwing, so the last
        /// registration wins; a null name makes the Hashtable throw.
        /// </summary>
        public static void RegisterBorderSchema(string name, BorderSchema schema)
        {
            if (_borders.ContainsKey(name))
                _borders[name] = schema;
            else
                _borders.Add(name, schema);
        }

        public static void RegisterFillSchema(string name, FillSchema schema)
        {
            if (_fills.ContainsKey(name))
                _fills[name] = schema;
            else
                _fills.Add(name, schema);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// </summary>
        public static BorderSchema GetBorderSchema(string name)
        {
            if (!_borders.ContainsKey(name))
                return null;
            return (BorderSchema)_borders[name];
        }


        public static FillSchema GetFillSchema(string name)
        {
            if (!_fills.ContainsKey(name))
                return null;
            return (FillSchema)_fills[name];
        }

        private static bool _schemaInitialized = false;
        public static bool Initialized
        {
            get { return _schemaInitialized; }
            set { _schemaInitialized = value; }
        }

        #endregion

        #region Data

        private static Hashtable _borders = new Hashtable();
        private static Hashtable _fills = new Hashtable();

        #endregion
    }

    public class BorderSchema
    {
        public DrawingStyle DrawingStyle;

        public Brush LeftBorderBrush;
        public Brush TopBorderBrush;
        public Brush RightBorderBrush;
        public Brush BottomBorderBrush;

        public Pen LeftBorderPen;
        public Pen TopBorderPen;
        public Pen RightBorderPen;
        public Pen BottomBorderPen;
    }

    /// <summary>
    /// A fill carries every border brush and pen plus two zone brushes, so it can also be
    /// registered as a border schema.
    /// </summary>
    public class FillSchema : BorderSchema
    {
        public Brush TopZoneBrush;
        public Brush BottomZoneBrush;
    }

}
