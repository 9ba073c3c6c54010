/*
 * Provides a self-painted bar control that holds a collection of layout items, arranges them and
 * routes mouse and keyboard input to them. Changes to items, properties, font, size or visibility
 * all lead to Recalculate. Recalculate rebuilds the shared LayoutArgs, removes the margins, and
 * measures every item and subitem into a flat _measuredItems list. It then positions that list
 * along the bar. OnPaint and the mouse and key handlers read that list to draw each item with its
 * selected, focused and tracked flags and to hit-test it. A static lock is shared by every bar and
 * taken with TryEnter, so a caller that finds it busy skips its work instead of waiting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Represents the layout bar control.
    /// </summary>
    [Designer("Elvezo.Windows.Forms.Design.LayoutBarDesigner,Elvezo.Windows.Forms.Design")]
    [DefaultProperty("Items")]
    [DefaultEvent("SelectedItemChanged")]
    public class LayoutBar
        : Control, IDisposable
    {
        #region Fields

        /// <summary>
        /// The items collection.
        /// </summary>
        private LayoutItemCollection _items;
        /// <summary>
        /// The focused item.
        /// </summary>
        private LayoutItem _focusedItem;
        /// <summary>
        /// The measured items.
        /// </summary>
        private ArrayList _measuredItems;
        /// <summary>
        /// Flag indicating if the fit-checking is on.
        /// </summary>
        private bool _fitChecking=true;
        /// <summary>
        /// The args.
        /// </summary>
        private LayoutArgs _args;
        /// <summary>
        /// The layout.
        /// </summary>
        private LayoutStyle _layout;
        /// <summary>
        /// The display style.
        /// </summary>
        private DisplayStyle _displayStyle;
        /// <summary>
        /// The visual style.
        /// </summary>
        private VisualStyle _visualStyle;
        /// <summary>
        /// The border style.
        /// </summary>
        private BorderVisualStyle _borderStyle;
        /// <summary>
        /// The indent.
        /// </summary>
        private int _indent;
        /// <summary>
        /// Flag indicating that mouse was clicked.
        /// </summary>
        private bool _hasMouseDown=false;
        /// <summary>
        /// Number of clicks when mouse down is fired.
        /// </summary>
        private int _mouseClicks=0;
        /// <summary>
        /// The reverse.
        /// </summary>
        private bool _reverse;
        /// <summary>
        /// The tracked item.
        /// </summary>
        private LayoutItem _trackedItem;
        /// <summary>
        /// The selected item.
        /// </summary>
        private LayoutItem _selectedItem;
        /// <summary>
        /// The margins.
        /// </summary>
        private IndentSize _margins=new IndentSize(2,2,2,2);

        /// <summary>
        /// One ToolTip per bar, attached to the whole control; its text is swapped to the tracked
        /// item's description or text as the mouse moves.
        /// </summary>
        private ToolTip _toolTip;

        /// <summary>
        /// The graphics created for the layout args.
        /// </summary>
        private Graphics _argsGraphics;

        #endregion Fields

        /// <summary>
        /// Runs once before the type is first used and fills the process-wide LayoutDrawingSchema
        /// registry that StateSchemaInfo later reads by name.
        /// </summary>
        static LayoutBar()
        {
            // The Initialized flag keeps the registry from being filled twice when it has already
            // been set up elsewhere in the process.
            if (!LayoutDrawingSchema.Initialized)
            {
                // Each fill paints a top zone and a bottom zone with separate vertical gradients,
                // plus four edge brushes.
                FillSchema fill = new FillSchema();
                fill.DrawingStyle = DrawingStyle.Brush;
                // The gradient brushes are defined over fixed rectangles: the top zone spans rows
                // 3 to 12 and the bottom zone starts at row 12, both 20 pixels wide.
                fill.TopZoneBrush = new LinearGradientBrush(new Rectangle(3, 3, 20, 9), Color.FromArgb(254, 248, 216), Color.FromArgb(255, 236, 171), LinearGradientMode.Vertical);
                fill.BottomZoneBrush = new LinearGradientBrush(new Rectangle(3, 12, 20, 9), Color.FromArgb(254, 213, 95), Color.FromArgb(255, 223, 133), LinearGradientMode.Vertical);
                // One semi-transparent white brush object is shared by the left and right edges of
                // this fill.
                SolidBrush plain = new SolidBrush(Color.FromArgb(100, Color.White));
                fill.TopBorderBrush = new SolidBrush(Color.FromArgb(255, 254, 249));
                fill.BottomBorderBrush = new SolidBrush(Color.FromArgb(255, 243, 173));
                fill.LeftBorderBrush = plain;
                fill.RightBorderBrush = plain;

                // The key "Item.Tracked" matches the name that SchemaInfo builds for the tracked
                // state of an "Item".
                LayoutDrawingSchema.RegisterFillSchema("Item.Tracked", fill);

                // Each border schema uses one pen per side, so each edge can have its own colour.
                BorderSchema border = new BorderSchema();
                border.DrawingStyle = DrawingStyle.Pen;
                border.TopBorderPen = new Pen(Color.FromArgb(249, 185, 121));
                border.LeftBorderPen = new Pen(Color.FromArgb(249, 185, 95));
                border.RightBorderPen = new Pen(Color.FromArgb(244, 167, 79));
                border.BottomBorderPen = new Pen(Color.FromArgb(246, 176, 88));

                // Border and fill schemas are registered under the same key, so StateSchemaInfo
                // finds both with one name.
                LayoutDrawingSchema.RegisterBorderSchema("Item.Tracked", border);

                // The variables are reused for the next state; the objects already registered stay
                // referenced by the registry.
                fill = new FillSchema();
                fill.DrawingStyle = DrawingStyle.Brush;
                fill.TopZoneBrush = new LinearGradientBrush(new Rectangle(3, 3, 20, 9), Color.FromArgb(253, 236, 170), Color.FromArgb(255, 161, 39), LinearGradientMode.Vertical);
                fill.BottomZoneBrush = new LinearGradientBrush(new Rectangle(3, 12, 20, 9), Color.FromArgb(250, 147, 46), Color.FromArgb(253, 209, 130), LinearGradientMode.Vertical);
                // A fresh edge brush is created here, so this schema does not share its left and
                // right brush with the tracked schema.
                plain = new SolidBrush(Color.FromArgb(100, Color.White));
                fill.TopBorderBrush = new SolidBrush(Color.FromArgb(254, 243, 205));
                fill.BottomBorderBrush = new SolidBrush(Color.FromArgb(254, 234, 165));
                fill.LeftBorderBrush = plain;
                fill.RightBorderBrush = plain;

                // This key must match SchemaInfo's "Tracked & Selected" name exactly, spaces and
                // ampersand included.
                LayoutDrawingSchema.RegisterFillSchema("Item.Tracked & Selected", fill);

                border = new BorderSchema();
                border.DrawingStyle = DrawingStyle.Pen;
                border.TopBorderPen = new Pen(Color.FromArgb(237, 141, 70));
                border.LeftBorderPen = new Pen(Color.FromArgb(249, 185, 95));
                border.RightBorderPen = new Pen(Color.FromArgb(237, 141, 70));
                border.BottomBorderPen = new Pen(Color.FromArgb(249, 185, 95));

                LayoutDrawingSchema.RegisterBorderSchema("Item.Tracked & Selected", border);

                fill = new FillSchema();
                fill.DrawingStyle = DrawingStyle.Brush;
                fill.TopZoneBrush = new LinearGradientBrush(new Rectangle(3, 3, 20, 9), Color.FromArgb(254, 245, 208), Color.FromArgb(255, 203, 99), LinearGradientMode.Vertical);
                fill.BottomZoneBrush = new LinearGradientBrush(new Rectangle(3, 12, 20, 9), Color.FromArgb(252, 194, 108), Color.FromArgb(254, 230, 182), LinearGradientMode.Vertical);
                plain = new SolidBrush(Color.FromArgb(100, Color.White));
                fill.TopBorderBrush = new SolidBrush(Color.FromArgb(254, 249, 229));
                fill.BottomBorderBrush = new SolidBrush(Color.FromArgb(254, 244, 205));
                fill.LeftBorderBrush = plain;
                fill.RightBorderBrush = plain;

                // The same fill object is registered for both Selected and Focused, so changing
                // one changes the other.
                LayoutDrawingSchema.RegisterFillSchema("Item.Selected", fill);
                LayoutDrawingSchema.RegisterFillSchema("Item.Focused", fill);

                border = new BorderSchema();
                border.DrawingStyle = DrawingStyle.Pen;
                border.TopBorderPen = new Pen(Color.FromArgb(237, 141, 70));
                border.LeftBorderPen = new Pen(Color.FromArgb(249, 185, 95));
                border.RightBorderPen = new Pen(Color.FromArgb(237, 141, 70));
                border.BottomBorderPen = new Pen(Color.FromArgb(249, 185, 95));

                LayoutDrawingSchema.RegisterBorderSchema("Item.Selected", border);
                // The border object is also shared between the Selected and Focused keys.
                LayoutDrawingSchema.RegisterBorderSchema("Item.Focused", border);

                fill = new FillSchema();
                fill.DrawingStyle = DrawingStyle.Brush;
                fill.TopZoneBrush = new LinearGradientBrush(new Rectangle(3, 3, 20, 9), Color.FromArgb(254, 251, 233), Color.FromArgb(255, 246, 213), LinearGradientMode.Vertical);
                fill.BottomZoneBrush = new LinearGradientBrush(new Rectangle(3, 12, 20, 9), Color.FromArgb(255, 238, 184), Color.FromArgb(255, 237, 178), LinearGradientMode.Vertical);
                plain = new SolidBrush(Color.FromArgb(100, Color.White));
                fill.TopBorderBrush = new SolidBrush(Color.FromArgb(250, 254, 252));
                fill.BottomBorderBrush = new SolidBrush(Color.FromArgb(255, 249, 210));
                fill.LeftBorderBrush = plain;
                fill.RightBorderBrush = plain;

                // The key spelling "Highlited" must match the name SchemaInfo builds, or the
                // lookup will not find it.
                LayoutDrawingSchema.RegisterFillSchema("Item.Highlited", fill);

                border = new BorderSchema();
                border.DrawingStyle = DrawingStyle.Pen;
                border.TopBorderPen = new Pen(Color.FromArgb(252, 217, 176));
                border.LeftBorderPen = new Pen(Color.FromArgb(252, 217, 156));
                border.RightBorderPen = new Pen(Color.FromArgb(249, 206, 142));
                border.BottomBorderPen = new Pen(Color.FromArgb(250, 212, 150));

                LayoutDrawingSchema.RegisterBorderSchema("Item.Highlited", border);
                // The "Bar" border is for the control's outer frame and is read by DrawBorder in
                // the Office2007 style.
                BorderSchema b;
                b = new BorderSchema();
                b.DrawingStyle = DrawingStyle.Pen;
                b.TopBorderPen = new Pen(Color.FromArgb(160, 160, 160));
                // Top and left share one pen object, and right and bottom share another.
                b.LeftBorderPen = b.TopBorderPen;
                b.RightBorderPen = new Pen(Color.FromArgb(126,126,126));
                b.BottomBorderPen = b.RightBorderPen;
                LayoutDrawingSchema.RegisterBorderSchema("Bar", b);
                // The flag is set only after every registration, so the whole set is registered at
                // once or not marked done.
                LayoutDrawingSchema.Initialized = true;
            }
        }

        #region Implementation

        /// <summary>
        /// Returns the fill for an item state by looking it up in this bar's lazily built
        /// SchemaInfo; any name other than "Item" yields null.
        /// </summary>
        internal FillSchema GetFillSchema(ItemState state, string itemName)
        {
            // Only the "Item" schema family is handled here; the "Bar" border is read separately
            // in DrawBorder.
            if (itemName == "Item")
            {
                // SchemaInfo is built once per bar on first use. It reads the registry at that
                // moment, so registrations made later are not seen by this bar.
                if (_itemSchema == null)
                    _itemSchema = new SchemaInfo(itemName);

                // GetSchema returns null for state combinations it does not list. The null then
                // passes straight through as "no fill".
                StateSchemaInfo info = _itemSchema.GetSchema(state);

                return (info != null) ? info.Fill : null;
            }

            return null;
        }

        /// <summary>
        /// Get the border schema for the specified state.
        /// </summary>
        /// <param name="state">State.</param>
        /// <param name="itemName">Schema Name.</param>
        /// <returns>Border schema.</returns>
        internal BorderSchema GetBorderSchema(ItemState state, string itemName)
        {
            // Mirrors GetFillSchema but returns the border half of the same cached state entry.
            if (itemName == "Item")
            {
                // The cache is shared with GetFillSchema, so whichever method runs first builds
                // it.
                if (_itemSchema == null)
                    _itemSchema = new SchemaInfo(itemName);

                StateSchemaInfo info = _itemSchema.GetSchema(state);

                // A null entry, from an unlisted state combination, gives a null border.
                return (info != null) ? info.Border : null;
            }

            return null;
        }

        /// <summary>
        /// The schema for Item.
        /// </summary>
        private SchemaInfo _itemSchema = null;

        #endregion

        /// <summary>
        /// Holds one pre-resolved fill and border pair per supported item state, keyed by the state
        /// names registered in the static constructor.
        /// </summary>
        class SchemaInfo
        {
            private StateSchemaInfo _normal;
            private StateSchemaInfo _tracked;
            private StateSchemaInfo _tracked_selected;
            private StateSchemaInfo _selected;
            private StateSchemaInfo _focused;
            private StateSchemaInfo _highlited;

            /// <summary>
            /// Builds full names such as "Item.Tracked" from the prefix and resolves each name
            /// immediately.
            /// </summary>
            public SchemaInfo(string itemName)
            {
                // "Item.Normal" is looked up like the others. What it returns depends only on what
                // the registry holds under that name.
                _normal = new StateSchemaInfo(itemName + ".Normal");
                _tracked = new StateSchemaInfo(itemName + ".Tracked");
                _tracked_selected = new StateSchemaInfo(itemName + ".Tracked & Selected");
                _selected = new StateSchemaInfo(itemName + ".Selected");
                _focused = new StateSchemaInfo(itemName + ".Focused");
                _highlited = new StateSchemaInfo(itemName + ".Highlited");
            }

            /// <summary>
            /// Maps a combination of state flags to one entry. Focused alone has its own entry, but
            /// combined with Tracked or Selected it is ignored.
            /// </summary>
            public StateSchemaInfo GetSchema(ItemState state)
            {
                switch (state)
                {
                    // For example, Tracked|Selected|Focused goes to _tracked_selected, while
                    // Highlited combined with any other flag falls to the default and returns
                    // null.
                    case ItemState.Normal:
                        return _normal;
                    case (ItemState.Tracked):
                    case (ItemState.Tracked | ItemState.Focused):
                        return _tracked;
                    case (ItemState.Tracked | ItemState.Selected):
                    case (ItemState.Tracked | ItemState.Selected | ItemState.Focused):
                        return _tracked_selected;
                    case (ItemState.Selected):
                    case (ItemState.Selected | ItemState.Focused):
                        return _selected;
                    case ItemState.Focused:
                        return _focused;
                    case ItemState.Highlited:
                        return _highlited;
                    // Unlisted combinations, such as Selected|Highlited, return null, and callers
                    // then get no schema.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Holds the fill and border found for one full state name, read once when it is
        /// constructed.
        /// </summary>
        class StateSchemaInfo
        {
            public readonly FillSchema Fill;
            public readonly BorderSchema Border;

            public StateSchemaInfo(string fullName)
            {
                // Both lookups use the same name, so a state can have a fill without a border or
                // the reverse, depending on what was registered.
                this.Fill = LayoutDrawingSchema.GetFillSchema(fullName);
                this.Border = LayoutDrawingSchema.GetBorderSchema(fullName);
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="LayoutBar"/>.
        /// </summary>
        public LayoutBar()
        {
            // These defaults must agree with the DefaultValue attributes on the matching
            // properties, or the designer will serialize values it believes were changed.
            _layout = LayoutStyle.Horizontal;
            _visualStyle = VisualStyle.OfficeXP;
            _borderStyle = BorderVisualStyle.VisualStyleDefault;
            _indent = 16;
            // The collection gets a reference to this bar, and each change to it raises
            // ListChanged, which triggers a full Recalculate.
            _items = new LayoutItemCollection(this);
            _items.ListChanged += new ListChangedEventHandler(ListChanged);
            // Double buffering, together with painting only in WM_PAINT, lets OnPaint draw
            // background, border and items into one buffer without visible flicker.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            // The bar is not selectable until Focusable is set to true, which turns this style
            // back on.
            SetStyle(ControlStyles.Selectable, false);
            // Standard click and double-click are off: OnMouseUp calls PerformClick on the item
            // under the cursor instead of raising the control's own Click.
            SetStyle(ControlStyles.StandardClick, false);
            SetStyle(ControlStyles.StandardDoubleClick, false);
            // UserMouse makes the control process mouse messages itself through the overrides
            // below.
            SetStyle(ControlStyles.UserMouse, true);
            _toolTip = new ToolTip();
            // Tooltip delays are in milliseconds: shown after one second, hidden after five,
            // re-shown after half a second when moving to another item.
            _toolTip.AutoPopDelay = 5000;
            _toolTip.InitialDelay = 1000;
            _toolTip.ReshowDelay = 500;
        }

        /// <summary>
        /// When false, the bar is not selectable, and OnGotFocus leaves FocusedItem unset.
        /// </summary>
        private bool _focusable = false;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LayoutBar"/> is focusable.
        /// </summary>
        /// <value><c>true</c> if focusable; otherwise, <c>false</c>.</value>
        [Category("Behaviour")]
        [Description("Determines if layout bar can be focused")]
        [DefaultValue(false)]
        public bool Focusable
        {
            get
            {
                return _focusable;
            }
            set
            {
                // The early return skips UpdateStyles when the value does not change.
                if (_focusable == value)
                    return;

                _focusable = value;
                // UpdateStyles pushes the changed Selectable style to the existing window handle.
                SetStyle(ControlStyles.Selectable, value);
                UpdateStyles();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Clearing FocusedItem repaints the bar and raises FocusedItemChanged, so no item
            // keeps its focused look once the bar loses focus.
            FocusedItem = null;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // A bar that is not focusable can still receive focus, but then no item is marked.
            if (!_focusable)
                return;

            // Only top-level items are scanned; the first focusable one in collection order
            // becomes focused, and subitems are never chosen here.
            foreach (LayoutItem item in Items)
            {
                if (!item.Focusable)
                    continue;

                FocusedItem = item;
                return;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on explicit disposal; a finalizer call goes straight
            // to the base.
            if (disposing)
            {
                if (_items != null)
                {
                    // The collection is cleared before the reference is dropped, and clearing
                    // raises ListChanged on this bar.
                    _items.Clear();
                    _items = null;
                }

                // The tooltip is detached from the control before the tooltip itself is disposed.
                _toolTip.SetToolTip(this, null);
                _toolTip.Dispose();

                // This Graphics was created by GetLayoutArgs through CreateGraphics and belongs to
                // this bar.
                if (_argsGraphics != null)
                {
                    _argsGraphics.Dispose();
                    _argsGraphics = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a collection of the sub items.
        /// </summary>
        /// <value>The collection of items.</value>
        [Category("Details")]
        [Editor("Elvezo.Windows.Forms.Design.LayoutItemCollectionEditor,Elvezo.Windows.Forms.Design",typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LayoutItemCollection Items
        {
            get
            {
                // The same collection instance lives for the bar's whole life until Dispose sets
                // it to null.
                return _items;
            }
        }

        /// <summary>
        /// Gets or sets the focused item.
        /// </summary>
        [TypeConverter(typeof(ReferenceConverter))]
        [DefaultValue(null)]
        public LayoutItem FocusedItem
        {
            get
            {
                // A stored item that is no longer Focusable reads as null, even though the field
                // still holds it.
                if (_focusedItem == null || !_focusedItem.Focusable)
                    return null;
                return _focusedItem;
            }
            set
            {
                // The comparison uses the raw field, so assigning an item that reads as null
                // because it is not focusable still counts as a change if it differs.
                if (_focusedItem != value)
                {
                    _focusedItem = value;
                    // Invalidate comes before the event, so handlers see the new value and a
                    // repaint is already queued.
                    Invalidate();
                    OnFocusedItemChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called when the fucused item is changed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnFocusedItemChanged(EventArgs e)
        {
            // The event is raised only when handlers are attached; the null check avoids a null
            // delegate call.
            if (FocusedItemChanged != null)
                FocusedItemChanged(this, e);
        }

        /// <summary>
        /// Raised from the FocusedItem setter, including the clear in OnLostFocus.
        /// </summary>
        public event EventHandler FocusedItemChanged;

        /// <summary>
        /// Gets or sets the margins of the bar.
        /// </summary>
        [Category("Appearance")]
        [Description("Margins of the bar")]
        [DefaultValue(typeof(IndentSize), "2; 2; 2; 2")]
        public IndentSize Margins
        {
            // The margins are removed from the client rectangle in Recalculate before items are
            // measured.
            get
            {
                return _margins;
            }
            set
            {
                // There is no equality check, so assigning the same value still forces a full
                // Recalculate.
                _margins = value;
                Recalculate();
            }
        }
        /// <summary>
        /// Gets or sets border style for the control.
        /// </summary>
        /// <remarks>This property only works if <see cref="VisualStyle"/> property is set to 
        /// <see cref="V:VisualStyle.Application"/> or <see cref="V:VisualStyle.OfficeXP"/> vales.</remarks>
        [Category("Appearance")]
        [Description("Border style for control")]
        [EditorBrowsable()]
        [DefaultValue(BorderVisualStyle.VisualStyleDefault)]
        public BorderVisualStyle Border
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                // Recalculate rebuilds the layout, and the refresh at its end repaints the border
                // in the new style.
                _borderStyle = value;
                Recalculate();
            }
        }
        /// <summary>
        /// Gets or sets the bar direction.
        /// </summary>
        [Category("Appearance")]
        [Description("Bar direction")]
        [DefaultValue(LayoutStyle.Horizontal)]
        [EditorBrowsable()]
        public LayoutStyle LayoutStyle
        {
            get
            {
                return _layout;
            }
            set
            {
                // Only a real change triggers Recalculate, because relayout also rebuilds the
                // cached LayoutArgs.
                if (_layout != value)
                {
                    _layout = value;
                    Recalculate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the subitems indentation.
        /// </summary>
        /// <value>The indentation.</value>
        [Category("Appearance")]
        [Description("Subitems indentation")]
        [DefaultValue(16)]
        [EditorBrowsable()]
        public int Indent
        {
            get
            {
                return _indent;
            }
            set
            {
                if (_indent != value)
                {
                    // The indent shifts each subitem level right by this many pixels and narrows
                    // its measuring rectangle by the same amount. With 16, second-level items
                    // start at x=16 and third-level items at x=32 before the bar origin is added.
                    _indent = value;
                    Recalculate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether reverse direction.
        /// </summary>
        /// <value><c>true</c> if reverse; otherwise, <c>false</c>.</value>
        [Category("Appearance")]
        [Description("Reverse direction")]
        [DefaultValue(false)]
        [EditorBrowsable()]
        public bool Reverse
        {
            get
            {
                return _reverse;
            }
            set
            {
                // Reverse makes LayoutItems start from the bottom-right corner and place items
                // backwards.
                if (_reverse == value)
                    return;
                _reverse = value;
                Recalculate();
            }
        }
        /// <summary>
        /// Gets or sets the display style, specifying what to display for items. Items
        /// may be displayed with icons and/or text.
        /// </summary>
        [Category("Appearance")]
        [Description("Display style, specifying what to display for items")]
        [DefaultValue(DisplayStyle.Text)]
        [EditorBrowsable()]
        public DisplayStyle DisplayStyle
        {
            get
            {
                return _displayStyle;
            }
            set
            {
                // The display style is copied into LayoutArgs, which items read when measuring, so
                // a change needs a fresh measure.
                if (_displayStyle != value)
                {
                    _displayStyle = value;
                    Recalculate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the visual style.
        /// </summary>
        [Category("Appearance")]
        [Description("Bar direction")]
        [DefaultValue(LayoutStyle.Horizontal)]
        [EditorBrowsable()]
        public VisualStyle VisualStyle
        {
            get
            {
                return _visualStyle;
            }
            set
            {
                if (_visualStyle != value)
                {
                    // The visual style also decides, in DrawBorder, whether the registered "Bar"
                    // border is applied.
                    _visualStyle = value;
                    Recalculate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the fit the layout items in panel by changing the text length.
        /// </summary>
        /// <value><c>true</c> if fits the sub-items into the bar by changing text length; otherwise, <c>false</c>.</value>
        [Category("Appearance")]
        [Description("Fit Layout items in panel by changing text length")]
        [DefaultValue(true)]
        [EditorBrowsable()]
        public bool TryFitLayoutItems
        {
            get
            {
                return _fitChecking;
            }
            set
            {
                // The flag is read in LayoutItems only for horizontal bars, and there it shrinks
                // the widest items until they fit.
                _fitChecking = value;
                Recalculate();
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Fired when the Items collection is modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the data.</param>
        private void ListChanged(object sender, ListChangedEventArgs e)
        {
            // Any add, remove or change in the collection re-measures and re-lays out the whole
            // bar.
            Recalculate();
        }

        #region Events

        /// <summary>
        /// Gets the layout args without recreating.
        /// </summary>
        /// <returns></returns>
        private LayoutArgs GetLayoutArgs()
        {
            // Reuses the cached args unless a color, enabled or layout change has cleared or
            // replaced them.
            return GetLayoutArgs(false);
        }

        /// <summary>
        /// Gets the layout args.
        /// </summary>
        /// <param name="recreate">Flag indicating that the layout args
        /// must be recreated.</param>
        /// <returns></returns>
        private LayoutArgs GetLayoutArgs(bool recreate)
        {
            // The non-short-circuit | gives the same result as || here, because both sides are
            // plain bools with no side effects.
            if (_args == null | recreate)
            {
                // The args are rebuilt from the control's current properties, so stale colors or
                // fonts are dropped.
                _args = new LayoutArgs(this);
                // The previous measuring Graphics is disposed before a new one replaces it, so
                // each bar holds at most one.
                if (_argsGraphics != null)
                    _argsGraphics.Dispose();
                // This Graphics comes from CreateGraphics and is used for measuring. OnPaint later
                // overwrites args.Graphics with the paint Graphics on this same cached instance.
                _argsGraphics = CreateGraphics();
                _args.Graphics = _argsGraphics;
                _args.BackColor = BackColor;
                _args.LayoutStyle = LayoutStyle;
                _args.DisplayStyle = DisplayStyle;
                _args.Font = Font;
                _args.ForeColor = ForeColor;
                // The full client rectangle is stored here; Recalculate narrows it by the margins
                // afterwards.
                _args.Rectangle = ClientRectangle;
                _args.VisualStyle = VisualStyle;
                // OnPaint recomputes ItemState for every item, so this starting value is
                // overwritten during painting.
                _args.ItemState = ItemState.Normal;
                // Items receive the bar's disabled state through ParentDisabled.
                _args.ParentDisabled = !Enabled;
                _args.BorderColor = Color.Black;
            }
            return _args;
        }

        /// <summary>
        /// Raises the <see cref="E:Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Only the cache is dropped, with no relayout. The next GetLayoutArgs call rebuilds it
            // with the new ParentDisabled value.
            _args = null;
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:Control.FontChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            // Recalculate runs before the base raises FontChanged, so the layout already reflects
            // the new font when handlers run.
            Recalculate();
            base.OnFontChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:Control.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The next paint rebuilds the args with the new BackColor, and the layout is left as
            // it is.
            _args = null;
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:Control.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            // As with BackColor, only the cached args are dropped; sizes are not re-measured.
            _args = null;
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="E:Control.CreateControl"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnCreateControl()
        {
            // The handle exists after the base call, so Recalculate passes its IsHandleCreated
            // check for the first time here.
            base.OnCreateControl();
            Recalculate();
        }

        #endregion

        #region Event Processing

        /// <summary>
        /// Gets the measured item at specified point.
        /// </summary>
        /// <param name="p">The point (client-relative.).</param>
        /// <returns>Measured item.</returns>
        private MeasuredItem GetMeasuredItemAt(Point p)
        {
            // Client coordinates are expected, the same space that LayoutItems assigns to the
            // measured rectangles.
            return GetMeasuredItemAt(p.X,p.Y);
        }
        /// <summary>
        /// Gets the measured item at specified point.
        /// </summary>
        /// <param name="x">The X coordinate (client-relative).</param>
        /// <param name="y">The Y coordinate (client-relative).</param>
        /// <returns>Measured item.</returns>
        private MeasuredItem GetMeasuredItemAt(int x, int y)
        {
            // If another thread holds the shared lock, the hit test gives up and returns null, so
            // a click during a relayout on another thread hits nothing.
            if (Monitor.TryEnter(_locker))
            {
                try
                {
                    // Before the first Recalculate there is no list, and every point misses.
                    if (_measuredItems == null)
                        return null;
                    // The first match in list order wins. MeasureItems adds a parent before its
                    // subitems, so where rectangles overlap the parent is returned.
                    foreach (MeasuredItem item in _measuredItems)
                    {
                        if (item.Rectangle.Contains(x, y))
                            return item;
                    }
                }
                finally
                {
                    Monitor.Exit(_locker);
                }
            }
            return null;
        }

        #endregion Event Processing


        #region Layout

        /// <summary>
        /// Raises the <see cref="E:Control.Layout"/> event.
        /// </summary>
        /// <param name="levent">A <see cref="T:System.Windows.Forms.LayoutEventArgs"/> that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Every layout pass, including resizes, re-measures all items after the base has
            // arranged any child controls.
            base.OnLayout(levent);
            Recalculate();
        }

        /// <summary>
        /// Raises the <see cref="E:Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Recalculate returns early while hidden, so this call does the deferred layout when
            // the bar becomes visible.
            base.OnVisibleChanged(e);
            Recalculate();
        }


        /// <summary>
        /// Measures the items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="args">The <see cref="Elvezo.Windows.Forms.LayoutArgs"/> instance containing the event data.</param>
        /// <param name="measuredItems">The measured items.</param>
        /// <param name="p">The p.</param>
        private void MeasureItems(LayoutItemCollection items, LayoutArgs args, ArrayList measuredItems, Point p)
        {
            // Walks the tree depth-first into one flat list, in the order items are later laid
            // out, painted and hit-tested.
            foreach (LayoutItem item in items)
            {
                // Hidden items and their whole subtree are skipped at runtime. In design mode they
                // stay in the list, and OnPaint draws them as selected.
                if (!item.Visible && !Designer.IsDesignMode(this))
                    continue;

                MeasuredItem measured = new MeasuredItem(item);
                // At this point Point holds only the indent offset; LayoutItems adds the running
                // bar origin to it later.
                measured.Point = p;
                // A positive size is fixed pixels. A zero or negative size is read by LayoutItems
                // as a weight for sharing the leftover space.
                measured.Size = item.MeasureItem(args);
                measuredItems.Add(measured);

                // GetSubitems receives the args, so an item can decide its children from the
                // current layout state.
                LayoutItemCollection subitems = item.GetSubitems(args);
                if (subitems != null)
                {
                    LayoutArgs subArgs = new LayoutArgs(args);
                    // Each level narrows the measuring width by the indent. For example, with a
                    // 200-pixel area and indent 16, children measure against 184 and grandchildren
                    // against 168.
                    subArgs.Rectangle.Width -= _indent;
                    // The Y offset is not advanced here, because LayoutItems accumulates positions
                    // along the bar.
                    MeasureItems(subitems, subArgs, measuredItems, new Point(p.X + _indent, p.Y));
                }
            }
        }

        /// <summary>
        /// Sums only positive, fixed widths; proportional items (zero or negative) take no part in
        /// the fit check.
        /// </summary>
        private int GetTotalWidth(ArrayList measuredItems)
        {
            int totalWidth = 0;
            foreach (MeasuredItem item in measuredItems)
            {
                if (item.Size.Width > 0)
                    totalWidth += item.Size.Width;
            }
            return totalWidth;
        }
        /// <summary>
        /// Lays the items.
        /// </summary>
        /// <param name="p">The origin point.</param>
        /// <param name="args">The <see cref="Elvezo.Windows.Forms.LayoutArgs"/> instance containing the event data.</param>
        /// <param name="measuredItems">The measured items.</param>
        private void LayoutItems(Point p, LayoutArgs args, ArrayList measuredItems)
        {
            // Gaps between items are not part of this total, so the leftover space is computed
            // without them.
            int totalWidth = GetTotalWidth(measuredItems);

            int totalHeight = 0;
            // The ratio sums collect the magnitudes of the negative sizes; for example, widths -1
            // and -3 give widthRatios 4.
            int widthRatios = 0;
            int heightRatios = 0;

            foreach (MeasuredItem item in measuredItems)
            {
                if (item.Size.Width <= 0)
                    widthRatios += -item.Size.Width;
                // Heights work the same way: positive ones are summed, and zero or negative ones
                // add their magnitude to heightRatios.
                if (item.Size.Height > 0)
                    totalHeight += item.Size.Height;
                else
                    heightRatios += -item.Size.Height;
            }

            //try fit

            int extraWidth = args.Rectangle.Width - totalWidth;
            // Negative extra space means the fixed items overflow the available area along that
            // axis.
            int extraHeight = args.Rectangle.Height - totalHeight;

            // Shrinking applies only to horizontal bars with TryFitLayoutItems on; vertical and
            // stacked bars keep their measured sizes.
            if (_fitChecking && args.LayoutStyle == LayoutStyle.Horizontal)
            {
                if (extraWidth < 0)
                {
                    //not fitted
                    int maxWidth = 10;
                    // Each pass lowers the cap by 5 pixels and clamps every wider item to it. For
                    // example, widths 120, 80 and 40 in a 200-pixel area need eight passes: at cap
                    // 80 the total reaches 200 and the loop stops.
                    bool ok =false;
                    while (!ok)
                    {
                        // maxWidth carries over between passes, so after the first clamp the
                        // search finds the current cap again and lowers it further.
                        foreach (MeasuredItem item in measuredItems)
                        {
                            if (item.Size.Width > maxWidth)
                                maxWidth = item.Size.Width;
                        }
                        // The loop also ends once the cap is 10 or less. Because each step
                        // subtracts 5, the final cap can fall below 10, and extraWidth can stay
                        // negative if the items still do not fit.
                        if (maxWidth > 10)
                        {
                            //try reduce max width
                            maxWidth -= 5;
                            foreach (MeasuredItem item in measuredItems)
                            {
                                if (item.Size.Width > maxWidth)
                                {
                                    item.Size = new Size(maxWidth, item.Size.Height);
                                }
                            }
                            // extraWidth is recomputed from the clamped widths, so the
                            // proportional items share what is left after shrinking.
                            totalWidth = GetTotalWidth(measuredItems);
                            extraWidth = args.Rectangle.Width - totalWidth;
                            if (extraWidth >= 0)
                            {
                                //fitted
                                ok = true;
                            }
                        }
                        else
                            ok = true;
                    }
                }
            }

            // Float division by zero gives infinity or NaN rather than throwing. The ratio is only
            // applied to items with a negative size, and any such item already makes the sum
            // positive.
            float wRatio = (float)extraWidth / (float)widthRatios;
            // For example, a 200-pixel area with fixed widths 50 and 30 and weights -1 and -3
            // gives an extra 120 and a ratio of 30. The weighted items become 30 and 90 pixels
            // wide.
            float hRatio = (float)extraHeight / (float)heightRatios;

            //layout
            foreach (MeasuredItem item in measuredItems)
            {
                // Ratio sizes are resolved first: a reversed origin subtracts the item's size.
                if (args.LayoutStyle == LayoutStyle.Horizontal && item.Size.Width < 0)
                    item.Size = new Size((int)(item.Size.Width * -wRatio), item.Size.Height);
                else if (args.LayoutStyle != LayoutStyle.Horizontal && item.Size.Height < 0)
                    item.Size = new Size(item.Size.Width, (int)(item.Size.Height * -hRatio));
                //put origin
                if (Reverse)
                    item.Point = new Point(p.X - item.Point.X - item.Size.Width, p.Y - item.Point.Y - item.Size.Height);
                else
                    item.Point = new Point(item.Point.X + p.X, item.Point.Y + p.Y);

                // The origin moves by the item's size plus the gap along the bar axis only, so all
                // items in a horizontal bar share the same top edge.
                switch (args.LayoutStyle)
                {
                    case LayoutStyle.Horizontal:
                        // In reverse, the origin moves left from the right edge. With a right edge
                        // of 200 and item widths of 50, the first item starts at x=150 and the
                        // next origin is 150 minus the gap.
                        if (Reverse)
                            p.Offset(-item.Size.Width - LayoutPaint.GetItemGap(args), 0);
                        else
                            p.Offset(item.Size.Width + LayoutPaint.GetItemGap(args), 0);
                        break;
                    case LayoutStyle.Vertical:
                    // Stack advances downward exactly like Vertical; in this method the two differ
                    // only in which proportional axis is resolved.
                    case LayoutStyle.Stack:
                        if (Reverse)
                            p.Offset(0, -item.Size.Height - LayoutPaint.GetItemGap(args));
                        else
                            p.Offset(0, item.Size.Height + LayoutPaint.GetItemGap(args));
                        break;
                }
                //set item rect
                item.Item.SetClientRectangle(new Rectangle(item.Point, item.Size));
            }
        }

        /// <summary>
        /// Guards against re-entry on the same instance; a layout or refresh started inside
        /// Recalculate would otherwise call it again.
        /// </summary>
        bool _recalculating = false;
        /// <summary>
        /// Recalculates the control.
        /// </summary>
        private void Recalculate()
        {
            // Without a handle there is nothing to measure with, because CreateGraphics needs one.
            // OnCreateControl and OnVisibleChanged repeat the call later.
            if (!IsHandleCreated || !Visible)
                return;

            if (Disposing || IsDisposed)
                return;
            // A nested call is dropped rather than queued, so changes made during a pass wait for
            // the next trigger.
            if (_recalculating)
                return;

            _recalculating = true;

            try
            {
                // Recreating the args takes a fresh Graphics and current colors, font and
                // rectangle on every layout pass.
                LayoutArgs args = GetLayoutArgs(true);
                // Items are measured and placed inside the client rectangle minus the margins; the
                // default of 2 on each side leaves a 196x26 area in a 200x30 control.
                args.Rectangle = LayoutPaint.ExcludeMargins(args.Rectangle, _margins);

                // The lock is static and shared by all bars; if another thread holds it, this
                // whole pass is skipped without retrying.
                if (Monitor.TryEnter(_locker))
                {
                    try
                    {
                        try
                        {
                            // Checked again after the lock is taken, because the control may have
                            // begun disposing in the meantime.
                            if (Disposing || IsDisposed)
                                return;
                            //perform layout
                            if (InvokeRequired)
                            {
                                // From a non-UI thread, measuring and layout are sent to the UI
                                // thread while this thread waits and keeps holding the shared
                                // lock.
                                Invoke(new MethodInvoker(delegate()
                                {
                                    //measure items
                                    _measuredItems = new ArrayList(_items.Count);

                                    // A new list replaces the old one, so readers holding the lock
                                    // see either the old list or the finished new one.
                                    MeasureItems(_items, args, _measuredItems, new Point(0, 0));

                                    if (Reverse)
                                    {
                                        // Reverse layout starts from the bottom-right corner of
                                        // the area left after the margins.
                                        LayoutItems(new Point(args.Rectangle.Right, args.Rectangle.Bottom), args, _measuredItems);
                                    }
                                    else
                                    {
                                        LayoutItems(new Point(args.Rectangle.Left, args.Rectangle.Top), args, _measuredItems);
                                    }
                                }));


                            }
                            else
                            {
                                //measure items
                                _measuredItems = new ArrayList(_items.Count);

                                // The same steps as the invoked branch, run directly when already
                                // on the UI thread.
                                MeasureItems(_items, args, _measuredItems, new Point(0, 0));

                                if (Reverse)
                                    LayoutItems(new Point(args.Rectangle.Right, args.Rectangle.Bottom), args, _measuredItems);
                                else
                                    LayoutItems(new Point(args.Rectangle.Left, args.Rectangle.Top), args, _measuredItems);
                            }
                            //refresh view
                            if (IsHandleCreated)
                            {
                                // Refresh paints at once, while this thread still holds the lock.
                                // On the UI thread, OnPaint's TryEnter succeeds because Monitor
                                // locks can be taken again by the thread that owns them.
                                if (InvokeRequired)
                                {
                                    try
                                    {
                                        // The disposal checks before and inside the invoked
                                        // delegate stop a repaint of a control that is being torn
                                        // down.
                                        if (Disposing || IsDisposed)
                                            return;
                                        Invoke(new MethodInvoker(delegate()
                                        {
                                            if (Disposing || IsDisposed)
                                                return;
                                            // Refresh redraws synchronously, so the new layout is
                                            // visible when Invoke returns.
                                            Refresh();
                                        }), null);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // On the UI thread the refresh runs directly, so painting
                                    // happens before Recalculate returns.
                                    Refresh();
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        // The lock is released even on the early returns above, because they
                        // happen inside this try.
                        Monitor.Exit(_locker);
                    }

                }
            }
            finally
            {
                // The guard is always reset, even when the pass returned early or an exception was
                // swallowed, so later triggers can run.
                _recalculating = false;
            }
        }

        #endregion

        #region Drawing
        /// <summary>
        /// Draws the border.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="rect">The rectangle.</param>
        /// <param name="color">The color.</param>
        /// <param name="style">The style.</param>
        /// <param name="args">The args.</param>
        private void DrawBorder(Graphics g, Rectangle rect, Color color, BorderVisualStyle style, LayoutArgs args)
        {
            // Maps the bar's border style to the framework's button border style before delegating
            // the drawing to LayoutPaint.
            ButtonBorderStyle bstyle;
            switch (style)
            {
                case BorderVisualStyle.Solid:
                    // A solid border uses a darker shade of the passed color and a rectangle one
                    // pixel narrower and shorter.
                    color = ControlPaint.Dark(color);
                    bstyle = ButtonBorderStyle.Solid;
                    rect.Height -= 1;
                    rect.Width -= 1;
                    break;
                case BorderVisualStyle.Raised:
                    bstyle = ButtonBorderStyle.Outset;
                    break;
                case BorderVisualStyle.Sunken:
                    bstyle = ButtonBorderStyle.Inset;
                    break;
                // The default style lets LayoutPaint choose a border style from the current visual
                // style.
                case BorderVisualStyle.VisualStyleDefault:
                    bstyle = LayoutPaint.GetDefaultBorderStyle(_visualStyle);
                    break;
                // None, and any value not listed above, draws no border at all.
                default:
                    return;
            }
            // Only the Office2007 style swaps in the registered "Bar" border schema; other styles
            // draw with the color and style alone.
            if (args.VisualStyle == VisualStyle.Office2007)
            {
                //update border model
                if (!_schemaInitialized)
                {
                    // The schema is looked up once and stored in static fields, so every bar in
                    // the process shares the same instance.
                    _borderSchema = LayoutDrawingSchema.GetBorderSchema("Bar");
                    _schemaInitialized = true;
                }
                // The fill is cleared so the border drawing does not reuse a fill left on the
                // shared args by item painting.
                args.FillSchema = null;
                args.BorderSchema = _borderSchema;
            }
            LayoutPaint.DrawBorder(g, rect, color, bstyle, args);
        }
        /// <summary>
        /// Static, so the "Bar" lookup runs once per process, not once per control.
        /// </summary>
        private static bool _schemaInitialized = false;
        private static BorderSchema _borderSchema = null;
        /// <summary>
        /// Shared locker.
        /// </summary>
        private static volatile object _locker = new object();
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paint order is background, then bar border, then items, so items are drawn over the
            // border.
            Graphics g = e.Graphics;
            using(SolidBrush back=new SolidBrush(BackColor))
                g.FillRectangle(back, ClientRectangle);
            // The cached args are reused and changed during painting; after a paint they hold this
            // paint's Graphics and the last item's rectangle and state.
            LayoutArgs args = GetLayoutArgs();
            DrawBorder(g, ClientRectangle, BackColor, _borderStyle, args);
            args.Graphics = g;
            // try repaint
            if (Monitor.TryEnter(_locker))
            {
                try
                {
                    if (_measuredItems == null)
                        return;
                    foreach (MeasuredItem measured in _measuredItems)
                    {
                        try
                        {
                            // First and last flags are set only when the bar has no border, so
                            // items at the ends can draw the outer edge themselves.
                            args.IsFirst = Border == BorderVisualStyle.None && measured == _measuredItems[0];

                            if (_measuredItems.Count > 0)
                            {
                                args.IsLast = (Border == BorderVisualStyle.None && measured == _measuredItems[_measuredItems.Count - 1]);
                                args.Rectangle = measured.Rectangle;

                                // State flags are combined per item. For example, a selected item
                                // under the mouse gets Tracked|Selected, which SchemaInfo maps to
                                // the "Tracked & Selected" schema.
                                args.ItemState = ItemState.Normal;
                                if (measured.Item == _selectedItem)
                                    args.ItemState |= ItemState.Selected;
                                if (measured.Item == FocusedItem)
                                    args.ItemState |= ItemState.Focused;
                                if (measured.Item == _trackedItem)
                                    args.ItemState |= ItemState.Tracked;
                                // Hidden items only appear in the list in design mode; there they
                                // are drawn with the selected flag so they stand out.
                                if (!measured.Item.Visible)
                                    args.ItemState |= ItemState.Selected;
                            }
                            // Each item draws itself into args.Rectangle, the final rectangle set
                            // by LayoutItems.
                            measured.Item.DrawItem(args);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(_locker);
                }
            }
        }
        #endregion Drawing

        /// <summary>
        /// Sets the selected item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void SetSelectedItem(MeasuredItem item)
        {
            // Selection and tracking move together: selecting an item also makes it the tracked
            // item, and clearing one clears the other.
            if (item != null)
            {
                if (_selectedItem != item.Item)
                {
                    _selectedItem = item.Item;
                    // A repaint is requested only when the selected item really changes.
                    Invalidate();
                }
            }
            else
            {
                if (_selectedItem != null)
                {
                    _selectedItem = null;
                    Invalidate();
                }
            }
            // Called in every case, so the cursor and tooltip follow the new selection even when
            // it did not change.
            SetTrackedItem(item);
        }
        /// <summary>
        /// Sets the tracked item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void SetTrackedItem(MeasuredItem item)
        {
            if (item != null)
            {
                // The cursor comes from the item on every mouse move over it, even when the
                // tracked item is unchanged.
                Cursor = item.Item.GetCursor(GetLayoutArgs(), ItemState.Tracked);
                if (_trackedItem != item.Item)
                {
                    _trackedItem = item.Item;
                    Invalidate();
                }

                // The tooltip prefers the item's Description and falls back to its Text when the
                // description is null or empty.
                if (!string.IsNullOrEmpty(item.Item.Description))
                {
                    SetToolTip(item.Item.Description);
                }
                else
                {
                    SetToolTip(item.Item.Text);
                }
            }
            else
            {
                // Leaving all items restores the default cursor and removes the tooltip text.
                Cursor = Cursors.Default;
                if (_trackedItem != null)
                {
                    _trackedItem = null;
                    Invalidate();
                }

                SetToolTip(null);
            }

        }


        private void SetToolTip(string tooltip)
        {
            // The tooltip is set only when the text differs, so repeated mouse moves over the same
            // item leave it untouched.
            if (_toolTip.GetToolTip(this) != tooltip)
                _toolTip.SetToolTip(this, tooltip);
        }

        #region Keyboard Handling

        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyCode">One of the values of the <see cref="T:System.Windows.Forms.Keys"/> enumeration.</param>
        /// <returns>true if the key was processed by the control; otherwise, false.</returns>
        protected override bool ProcessDialogKey(Keys keyCode)
        {
            // Arrow keys are reported as unprocessed instead of going to the base handling, which
            // would otherwise use them for dialog navigation.
            switch (keyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return false;
            }
            return base.ProcessDialogKey(keyCode);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Stays -1 when no item is focused or when the shared lock is busy, and the key
            // handling below treats that as starting before the first item.
            int index = -1;
            LayoutItem item;
            if (Monitor.TryEnter(_locker))
            {
                try
                {
                    // The index found is a position in the flat measured list, so navigation also
                    // moves through subitems in their depth-first order.
                    for (int i = 0; i < _measuredItems.Count; i++)
                    {
                        item = ((MeasuredItem)_measuredItems[i]).Item;
                        if (item == FocusedItem)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(_locker);
                }
            }

            switch (e.KeyCode)
            {
                case Keys.Down:
                    // Up and Down move focus only in vertical and stacked bars; in a horizontal
                    // bar these keys do nothing here.
                    if (_layout != LayoutStyle.Horizontal)
                    {
                        if (Monitor.TryEnter(_locker))
                        {
                            try
                            {
                                // Scanning starts one past the current item (0 when none is
                                // focused) and stops at the first focusable item; at the end of
                                // the list focus stays where it was.
                                index++;
                                while (index < _measuredItems.Count)
                                {
                                    item = ((MeasuredItem)_measuredItems[index]).Item;
                                    if (item.Focusable)
                                    {
                                        FocusedItem = item;
                                        Invalidate();
                                        break;
                                    }
                                    index++;
                                }
                            }
                            finally
                            {
                                Monitor.Exit(_locker);
                            }
                        }
                    }
                    break;

                case Keys.Up:
                    if (_layout != LayoutStyle.Horizontal)
                    {
                        // With nothing focused, the search starts at index 0. Since it scans
                        // backwards, only the first item can be picked, and only if it is
                        // focusable.
                        if (index == -1)
                        {
                            index = 0;
                        }
                        else
                        {
                            index--;
                        }
                        if (Monitor.TryEnter(_locker))
                        {
                            try
                            {
                                // Both bounds are checked because the index moves down and may
                                // step below zero.
                                while (index >= 0 && index < _measuredItems.Count)
                                {
                                    item = ((MeasuredItem)_measuredItems[index]).Item;
                                    if (item.Focusable)
                                    {
                                        FocusedItem = item;
                                        Invalidate();
                                        break;
                                    }
                                    index--;
                                }
                            }
                            finally
                            {
                                Monitor.Exit(_locker);
                            }
                        }
                    }
                    break;

                case Keys.Left:
                    // Left and Right are accepted but change nothing.
                    break;

                case Keys.Right:
                    break;

                case Keys.Return:

                    if (FocusedItem != null)
                    {
                        Point p = PointToClient(Control.MousePosition);
                        // Enter pushes a pressed look onto the focused item; the matching PopState
                        // runs in OnKeyUp, so the two calls must stay paired.
                        FocusedItem.PushState(ItemState.Tracked | ItemState.Selected);
                    }
                    break;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (FocusedItem != null)
                    {
                        // The click is built from the cursor position in bar client coordinates,
                        // not relative to the item as in OnMouseUp.
                        Point p = PointToClient(Control.MousePosition);
                        // The state is popped before the click, so the item is back in its normal
                        // look when its click handlers run.
                        FocusedItem.PopState();
                        FocusedItem.PerformClick(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                    }
                    break;
            }

            base.OnKeyUp(e);
        }

        #endregion Keyboard Handling

        #region Mouse Handling

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only an enabled item under the pointer starts a press; presses elsewhere leave the
            // selection as it was.
            MeasuredItem item = GetMeasuredItemAt(e.X, e.Y);
            if (item != null && item.Item.Enabled)
            {
                _hasMouseDown = true;
                // The click count is saved here, because OnMouseUp passes it on to the item, so
                // double-clicks reach it.
                _mouseClicks = e.Clicks;
                // Capturing the mouse makes OnMouseUp arrive even when the button is released
                // outside the bar.
                Capture = true;
                SetSelectedItem(item);
            }

            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release that did not start on an enabled item is ignored.
            if (!_hasMouseDown)
                return;

            _hasMouseDown = false;
            Capture = false;

            if (_selectedItem != null)
            {
                MeasuredItem item = GetMeasuredItemAt(e.X, e.Y);
                // A click happens only when the button is released over the same enabled item it
                // was pressed on; dragging off and releasing cancels it.
                if (item != null && item.Item == _selectedItem && item.Item.Enabled)
                {
                    // A mouse click also moves keyboard focus to the item when it is focusable.
                    if (_selectedItem.Focusable)
                        FocusedItem = _selectedItem;
                    // Coordinates are made relative to the item. For example, a release at (130,
                    // 12) on an item placed at (100, 2) is passed as (30, 10).
                    _selectedItem.PerformClick(new MouseEventArgs(e.Button, _mouseClicks, e.X - item.Point.X, e.Y - item.Point.Y, e.Delta));
                }
                // The selection is cleared after every release, clicked or not, which also clears
                // tracking.
                SetSelectedItem(null);
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Resetting the mouse event data lets the control raise MouseHover again after the
            // pointer moves.
            ResetMouseEventArgs();

            // Moves outside the client area can still arrive while the mouse is captured, and they
            // drop the highlight.
            if (ClientRectangle.Contains(new Point(e.X, e.Y)))
            {
                MeasuredItem item = GetMeasuredItemAt(e.X, e.Y);
                // While the button is held, only the pressed item can stay highlighted; any other
                // item under the pointer is not tracked.
                if (item != null && ((!_hasMouseDown || item.Item == _selectedItem) && item.Item.Enabled))
                    SetTrackedItem(item);
                else
                    SetTrackedItem(null);
            }
            else
            {
                SetTrackedItem(null);
            }

            base.OnMouseMove(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the bar clears both tracking and selection, so a press is effectively
            // abandoned.
            SetTrackedItem(null);
            SetSelectedItem(null);
            base.OnMouseLeave(e);
        }

        #endregion Mouse Handling

        /// <summary>
        /// Disposal through an IDisposable reference goes straight to Dispose(true).
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Text is hidden from the property grid and not serialized by the designer; reading and
        /// writing still go to the base control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Offers a key to each enabled, visible top-level item that implements IProcessCmdKey; the
        /// first one that handles it stops the search and true is returned.
        /// </summary>
        public bool ProcessShortcuts(Keys keys)
        {
            foreach (LayoutItem item in Items)
            {
                if (!item.Enabled || !item.Visible)
                    continue;

                // Items that do not implement IProcessCmdKey are skipped, and subitems are not
                // searched.
                IProcessCmdKey processor = item as IProcessCmdKey;

                if (processor != null && processor.ProcessCmdKey(keys))
                    return true;
            }

            // False means no top-level item handled the key, including when the collection is
            // empty.
            return false;
        }
        #endregion
    }
}
