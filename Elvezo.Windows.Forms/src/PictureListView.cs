/*
 * Lays out pictures with captions in a scrollable grid of equal cells. In vertical mode the grid
 * fills row by row and in horizontal mode it fills column by column. Recalculate derives the cell
 * size and the cell counts per row and column, then caches them; painting, hit testing, scrolling
 * and key navigation all read those cached values, so every geometry change must pass through
 * Recalculate. Images are requested lazily through LoadImage when an item is first painted.
 * BeginUpdate and EndUpdate bracket bulk changes, and checkbox toggles go through ItemCheck.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Elvezo.Collections;

namespace Elvezo.Windows.Forms
{
    public class PictureListView : System.Windows.Forms.ScrollableControl
	{
		#region " Event Handling "

		public event PictureListViewSelectedIndexChangedHandler SelectedIndexChanged;
		protected virtual void OnSelectedIndexChanged(object sender, EventArgs e)
		{
            // Raising only with subscribers avoids a NullReferenceException; the other three
            // raisers follow the same pattern.
            if (this.SelectedIndexChanged != null)
		        SelectedIndexChanged(sender, e);
		}

        public event PictureListViewItemCheckHandler ItemCheck;
        protected virtual void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.ItemCheck != null)
                ItemCheck(sender, e);
        }

        public event PictureListViewToolTipHandler ToolTipDisplay;
        protected virtual void OnToolTipDisplay(object sender, ToolTipEventArgs e)
        {
            if (this.ToolTipDisplay != null)
                ToolTipDisplay(sender, e);
        }

        /// <summary>
        /// Raised from DrawItem with the item itself as sender, at most once per item because
        /// LoadRequested is set first.
        /// </summary>
        public event PictureListViewLoadImageHandler LoadImage;
        protected virtual void OnLoadImage(object sender, LoadImageEventArgs e)
        {
            if (this.LoadImage != null)
                LoadImage(sender, e);
        }

		#endregion

		#region " Construction and properties "

		public PictureListView()
		{
			// The control paints everything itself in OnPaint with background erasing folded in
			// and double buffering, which is why OnPaint fills every blank area explicitly.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.UserMouse |
                          ControlStyles.SupportsTransparentBackColor |
						  ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			_items = new PictureListItemCollection(this);
			_imageSize = new Size(144, 128);
			_minImageSize = new Size(144, 128);
			_margins = new IndentSize(5, 5, 5, 20);
			_padding = new IndentSize(10, 14, 10, 10);
			// -1 means nothing is selected; SelectedItem, key navigation and OnGotFocus all test
			// for this value.
			_selectedIndex = -1;
			AutoScroll = true;
			AutoScrollMargin = new Size(1, 1);
			this.HScroll = false;
			this.VScroll = false;
			_borderColor = Color.Gray;
			_borderWidth = 1;
			_selectedColor = Color.Blue;
			_tipInfo = new ToolTip();
            _tipInfo.AutomaticDelay = 1000;
			_tmrToolTip = new Timer();
            _tmrToolTip.Tick += new EventHandler(OnToolTipTimer);
            // The timer interval copies the tooltip delay, so the pointer must rest this long
            // before OnToolTip hit tests.
            _tmrToolTip.Interval = _tipInfo.AutomaticDelay;
			_textAlign = StringAlignment.Center;
			// Computes the cell sizes and counts now, because OnPaint and hit testing divide by
			// them before any resize happens.
			Recalculate();
		}

		#region Properties

        private PictureListItemCollection _items;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PictureListItemCollection Items
		{
			get { return _items; }
		}         

        private StringAlignment _textAlign;
		[Category("Appearance"), DefaultValue(StringAlignment.Center)]
		public StringAlignment TextAlign
		{
			get { return _textAlign; }
			set { _textAlign = value; Invalidate(); }
		}

		private IndentSize _margins;
        [Category("Appearance"), DefaultValue("5;5;5;20")]
        public IndentSize Margins
        {
            get { return _margins; }
            // Margins, padding and image size all feed the cell size, so each setter recalculates
            // the grid rather than only repainting.
            set { _margins = value; Recalculate(); Invalidate(); }
        }

        private IndentSize _padding;
        [Category("Appearance"), DefaultValue("10;14;10;10")]
        public IndentSize Padding
        {
            get { return _padding; }
            set { _padding = value; Recalculate(); Invalidate(); }
        }

        private Size _imageSize;
        [Category("Appearance"), DefaultValue("144;128")]
        public Size ImageSize
        {
            get { return _imageSize; }
            set { _imageSize = value; Recalculate(); Invalidate(); }
        }

        private Size _minImageSize;
        [Category("Appearance"), DefaultValue("144;128")]
        public Size MinImageSize
        {
            get { return _minImageSize; }
            set { _minImageSize = value; Recalculate(); Invalidate(); }
        }

        private bool _horizontal;
        [Category("Appearance"), DefaultValue(false)]
        public bool Horizontal
        {
            get {return _horizontal;}
            set 
            { 
                _horizontal = value; 
                // Recalculate moves the scroll range to the other axis and repaints, so no
                // separate Invalidate is needed.
                Recalculate(); 
            }
        }

        private bool _checkboxes;
        [Category("Appearance"), DefaultValue(false)]
        public bool CheckBoxes
        {
            get { return _checkboxes; }
            set
            {
                _checkboxes = value;
                Invalidate();
            }
        }

        private bool _numbering;
        [Category("Appearance"), DefaultValue(false)]
        public bool Numbering
        {
            get { return _numbering; }
            set { _numbering = value; Invalidate(); }
        }

        private int _borderWidth;
        [Category("Appearance"), DefaultValue(1)]
        public int PictureBorderWidth
        {
            get {return _borderWidth;}
            set 
            { 
                _borderWidth = value; 
                Invalidate();
            }
        }

        private Color _borderColor;
        [Category("Appearance")]
        public Color PictureBorderColor
        {
            get {return _borderColor;}
            set {_borderColor = value; Invalidate();}
        }

        private Color _selectedColor;
        [Category("Appearance")]
        public Color SelectedColor
        {
            get {return _selectedColor;}
            set {_selectedColor = value; Invalidate();}
        }

        private int _selectedIndex;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get {return _selectedIndex;}
            set 
            {
				// Valid values run from -1 to Count-1, so an empty list accepts only -1.
				if (value < -1 || value >= _items.Count)
                    throw new ArgumentOutOfRangeException("value", value, "Value is out of range");
                _selectedIndex = value;
                if (_selectedIndex != -1)
					ScrollItemIntoView(_selectedIndex);
                // The event fires on every assignment, even when the index is unchanged.
                OnSelectedIndexChanged(this, EventArgs.Empty);
                Invalidate();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PictureListItem SelectedItem
        {
            get 
            {
                if (SelectedIndex == -1)
                    return null;
                else
                    return this.Items[SelectedIndex];
            }
        }

        private ImageList _checkImageList;
        [Category("Appearance")]
        public ImageList CheckImageList
        {
            get { return _checkImageList; }
            set { _checkImageList = value; Invalidate(); }
        }

		#endregion

		public void BeginUpdate()
		{
			// This is a plain flag with no nesting count, so the first EndUpdate ends the batch.
			// While it is set, item notifications, resizing and painting all return early.
			_inBatchUpdate = true;
		}  
		
		public void EndUpdate()
		{
			_inBatchUpdate = false;
			// A single Recalculate catches up with every add, remove and resize skipped during the
			// batch.
			Recalculate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (_tipInfo != null) 
				{
                    // Detaches the tooltip text from this control before the ToolTip is disposed.
                    _tipInfo.SetToolTip(this, null);
					_tipInfo.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion
        #region " Size and position functions "

		private ToolTip _tipInfo;
		private Timer _tmrToolTip;
		private int _cellwidth;
		private int _cellheight;
		private int _xcount;
		private int _ycount;
		private bool _inBatchUpdate;

		private void Recalculate()
		{
			// Cell size is the image plus the margin and padding space. The counts use integer
			// division clamped to 1, so later divisions by _xcount or _ycount never hit zero.
			int itemCount = _items.Count, temp;

			_cellwidth = _imageSize.Width + _margins.HSpace + _padding.HSpace;
			_cellheight = _imageSize.Height + _margins.VSpace + _padding.VSpace;
			_xcount = this.Width / _cellwidth;
			if (_xcount == 0)
				_xcount = 1;
			_ycount = this.Height/_cellheight;
			if (_ycount == 0)
				_ycount = 1;

			if (!_horizontal)
			{
				// Ceiling division for the row count. For example, 5 items with _xcount 2 gives
				// 5/2=2, and since 5>4 the count rises to 3 rows, so the scroll height is
				// 3*_cellheight.
				temp = (itemCount) / _xcount;
				if (itemCount > (_xcount * temp))
					temp++;
				AutoScrollMinSize = (new Size(0, temp*_cellheight));
				this.HScroll = false;
				this.VScroll = true;
			}
			else
			{
				temp = itemCount / _ycount;
				if (itemCount > (_ycount * temp))
					++temp;
				// In horizontal mode the same ceiling gives the column count, which sets a scroll
				// width only.
				AutoScrollMinSize = (new Size(temp*_cellwidth, 0));
				this.HScroll = true;
				this.VScroll = false;
			}
			Invalidate();
		}
        #endregion

		#region " Operations wrappers "

		internal void AddControl(PictureListItem obj)
		{
			// Add and remove change the scroll extent, so they recalculate unless a batch is
			// running.
			if (_inBatchUpdate) return;
			Recalculate();
		}

		internal void RemoveControl(PictureListItem obj)
		{
			if (_inBatchUpdate) return;
			Recalculate();
		}

		internal void UpdateControl(PictureListItem obj)
		{
			if (_inBatchUpdate) return;
			// An edited item triggers a repaint only when it is currently in view.
			if (ItemVisible(obj))
				Invalidate();
		}

		#endregion

		#region " Painting "

		protected override void OnSizeChanged(EventArgs e)
		{
			// Returning before base means SizeChanged is not raised during a batch.
			if (_inBatchUpdate) return;
			base.OnSizeChanged(e);
			Recalculate();
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_inBatchUpdate) return;

            // This is the area covered by whole cells; the two fills below paint the leftover
            // strips at the right and bottom.
            int viewWidth  = _xcount     * _cellwidth;
            int viewHeight = _ycount     * _cellheight;

            // Fill the blank sub-areas at the right and at the bottom
            using (SolidBrush brush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(brush, viewWidth, 0, 
                    this.Width- viewWidth, this.Height);
                e.Graphics.FillRectangle(brush, 0, viewHeight, 
                    viewWidth, this.Height - viewHeight);
            }

            // start index
            int itemIndex;
            // AutoScrollPosition is zero or negative. Whole rows (or columns) scrolled past, times
            // items per row, give the first item drawn. For example, with Y=-400, cell height 150
            // and 3 per row, 2 rows are skipped, so drawing starts at item 6.
            if (_horizontal)
                itemIndex = (-this.AutoScrollPosition.X / _cellwidth) * _ycount;
            else
                itemIndex = (-this.AutoScrollPosition.Y / _cellheight) * _xcount;

            // cell offset
            int yOffset = AutoScrollPosition.Y % _cellheight;
            // These remainders are zero or negative and shift the drawn cells. With Y=-400 and
            // height 150 the offset is -100, so the first row starts 100 px above the top edge.
            int xOffset = AutoScrollPosition.X % _cellwidth;

            int additionalV = yOffset == 0 ? 0 : 1; // partially scrolled row
            int yCountView = additionalV + 1; // we need y_extra_item to be drawn

            int additionalH = xOffset == 0 ? 0 : 1; // partially scrolled column
            int xCountView = additionalH + 1; // we need x_extra_item to be drawn

            // The outer loop walks the scrolling axis and draws one or two rows beyond the visible
            // count to cover partly scrolled cells. The inner loop walks the fixed axis, so
            // itemIndex advances in layout order.
            for (int j = 0; j < (_horizontal ? _xcount : _ycount) + (_horizontal ? xCountView : yCountView); j++)
            {
                for (int i = 0; i < (_horizontal ? _ycount : _xcount); i++)
                {
                    int xx = _horizontal ? j : i;
                    int yy = _horizontal ? i : j;
                    // Each cell is cleared first, so cells past the last item show only the
                    // background.
                    using (SolidBrush brush = new SolidBrush(this.BackColor))
                        e.Graphics.FillRectangle(brush, xx * _cellwidth + xOffset, yy * _cellheight + yOffset, _cellwidth, _cellheight);

                    if (itemIndex < _items.Count)
                    {
                        PictureListItem item = _items[itemIndex];
                        // The selected item's padded area takes SelectedColor instead of the
                        // item's own BackColor.
                        using (SolidBrush brush = new SolidBrush(itemIndex == _selectedIndex ? _selectedColor:item.BackColor))
                            e.Graphics.FillRectangle(brush, xx * _cellwidth + xOffset + _padding.Left,
                                yy * _cellheight + yOffset + _padding.Top,
                                _cellwidth - _padding.HSpace,
                                _cellheight - _padding.VSpace);

                        DrawItem(item, e.Graphics, new Rectangle(xx * _cellwidth + xOffset + _padding.Left,
                            yy * _cellheight + yOffset + _padding.Top,
                            _cellwidth - _padding.HSpace,
                            _cellheight - _padding.VSpace), itemIndex);
                    }
                    itemIndex++;
                }
            }
        }

        private void DrawItem(PictureListItem item, Graphics g, Rectangle r, int itemIndex)
        {
            // Picture size
            Rectangle picRect = new Rectangle(
                r.Left + _margins.Left,
                r.Top + _margins.Top,
                _imageSize.Width,
                _imageSize.Height);
            
            // LoadRequested is set before the event so a handler that cancels or supplies no image
            // is not asked again on the next paint.
            if (item.Image == null && !item.LoadRequested)
            {
                // Fire LoadImage event to initiate the image loading
                item.LoadRequested = true;
                LoadImageEventArgs evt = new LoadImageEventArgs();
                OnLoadImage(item, evt);
                if (!evt.Cancel)
                    item.Image = evt.Image;
            }

            if (item.Image == null)
            {
                // Fill white space
                using (SolidBrush fillBrush = new SolidBrush(item.BackColor))
                    g.FillRectangle(fillBrush, picRect);
            }
            else
            {
                // Draw image centered in white space
                ImageAttributes attr = new ImageAttributes();
                // A default ColorMatrix is the identity, so only alpha is scaled. An Opacity of
                // 255 gives factor 1, and 128 gives about 0.5.
                ColorMatrix cm = new ColorMatrix();
                cm.Matrix33 = item.Opacity/255f;
                attr.SetColorMatrix(cm);
                // The image is drawn at its own size, centered on the picture box. A 200 px wide
                // image in a 144 px box starts 28 px left of the box.
                g.DrawImage(item.Image,
                            new Rectangle(picRect.Left + (picRect.Width - item.Image.Width) / 2,
                                          picRect.Top  + (picRect.Height- item.Image.Height) / 2,
                                          item.Image.Width,
                                          item.Image.Height),
                            0, 0, item.Image.Width, item.Image.Height,
                            GraphicsUnit.Pixel, attr
                            );
            }

            // The text itself
            using (SolidBrush brush = new SolidBrush(item.ForeColor))
            {
                SizeF textSize = g.MeasureString(item.Text, this.Font);
                // Shifts the caption right by the check image width so it does not overlap the
                // checkbox drawn at the same left edge.
                int checkImageWidth = (_checkboxes && _checkImageList != null ? _checkImageList.ImageSize.Width : 0);
                // A one-line text box sits on the bottom edge of r, inside the left and right
                // margins.
                RectangleF textRect = new RectangleF(r.X + _margins.Left + checkImageWidth,
                                                     r.Y + r.Height - textSize.Height, 
                                                     r.Width - _margins.HSpace - checkImageWidth,
                                                     textSize.Height);
                // The number shown is 1-based, so item 0 reads "[1] ".
                string text = (Numbering ? "[" + (itemIndex + 1) + "] " : "") + item.Text;
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.Alignment = this.TextAlign;
                g.DrawString(text, this.Font, brush, textRect, format);
            }

            // Border
            if (this.PictureBorderWidth > 0)
            {
                using (Pen borderPen = new Pen(this.PictureBorderColor, PictureBorderWidth))
                {
                    // Inflating by the pen width puts the border around the picture instead of
                    // over it. The focus rectangle appears only on the selected item, and only
                    // while the control has focus.
                    picRect.Inflate(PictureBorderWidth, PictureBorderWidth);
                    g.DrawRectangle(borderPen, picRect);
                    if (Focused && itemIndex == _selectedIndex)
                        ControlPaint.DrawFocusRectangle(g, picRect);
                }
            }

            // Draw checkbox
            if (_checkboxes && _checkImageList != null)
            {
                int x = r.X + _margins.Left;
                int y = r.Bottom - CheckImageList.ImageSize.Height;
                // Image 0 shows unchecked and image 1 checked; a list with a single image shows
                // image 0 in both states.
                _checkImageList.Draw(g, x, y, item.Checked && _checkImageList.Images.Count > 1 ? 1 : 0);
            }
        }

        protected override void OnCreateControl()
        {
            // Placeholder items give the designer something to render.
            if (this.DesignMode)
            {
                this._items.Add("Item1", null);
                this._items.Add("Item2", null);
            }
        }
		#endregion

		#region " Positioning "
		
		public bool ItemVisible(int index)
		{
			// Unlike SelectedIndex, this rejects -1 too, with ArgumentException.
			if (index < 0 || index >= _items.Count)
				throw new ArgumentException("Index out of range", "index");

			// Decide whether it's visible or not
			if (Width == 0 || Height == 0) 
				return false;
			
			// Locate item
			int yy = (index / _xcount)*_cellheight;
			// Both coordinates are computed but only one is used: yy for vertical layout (row =
			// index/_xcount) and xx for horizontal layout (column = index/_ycount). A partly
			// visible cell counts as visible.
			int xx = (index / _ycount)*_cellwidth; 
			if (_horizontal)
			{
				if (xx + _cellwidth < -this.AutoScrollPosition.X)
					return false;
				if (xx > -this.AutoScrollPosition.X + this.Width)
					return false;
			}
			else
			{
				if (yy + _cellheight < -this.AutoScrollPosition.Y)
					return false;
				if (yy > -this.AutoScrollPosition.Y + this.Height)
					return false;
			}
			return true;
		}

		public bool ItemVisible(PictureListItem item)
		{
			return ItemVisible(_items.IndexOf(item));
		}

		public void ScrollItemIntoView(int index)
    	{
			if (index < 0 || index >= _items.Count)
				throw new ArgumentException("Index out of range", "index");
			int yy = (index / _xcount)*_cellheight;
			int xx = (index / _ycount)*_cellwidth; 
			if (_horizontal)
			{
				// AutoScrollPosition is set with positive offsets but read back as negative ones.
				// An item before the view scrolls to the leading edge; one past it scrolls so its
				// cell ends at the far edge. An item already in view causes no scrolling.
				if (xx < -AutoScrollPosition.X) 
					AutoScrollPosition = new Point(xx, 0);
				else if (xx > (-AutoScrollPosition.X + Width - _cellwidth))
					AutoScrollPosition = new Point(xx-Width+_cellwidth, 0);
			}
			else
			{
				if (yy < -AutoScrollPosition.Y) 
					AutoScrollPosition = new Point(0, yy);
				else if (yy > (-AutoScrollPosition.Y + Height - _cellheight))
					AutoScrollPosition = new Point(0, yy-Height+_cellheight);				
			}
		}

		public void ScrollItemIntoView(PictureListItem item)
		{
			ScrollItemIntoView(_items.IndexOf(item));
		}

		/// <summary>
		/// Returns the cell's top-left in unscrolled content coordinates. For example, in vertical
		/// layout with 3 per row, index 7 maps to (1*_cellwidth, 2*_cellheight).
		/// </summary>
		protected Point GetItemPoint(int index)
		{
			if (_horizontal)
				return new Point((index/_ycount)*_cellwidth, (index%_ycount)*_cellheight);
			return new Point((index%_xcount)*_cellwidth, (index/_xcount)*_cellheight);
		}

		public int PointToIndex(int x, int y)
		{
			// Points beyond the last whole cell across the fixed axis hit nothing.
			if (!_horizontal && x > (_xcount * _cellwidth)) return	-1;
			if (_horizontal && y > (_ycount * _cellheight)) return -1;
			int itemIndex = -1;
			if (_horizontal)
				itemIndex = ((x-AutoScrollPosition.X)/_cellwidth)*_ycount + y/_cellheight;
			else
				itemIndex = ((y-AutoScrollPosition.Y)/_cellheight)*_xcount + x/_cellwidth;

			if (itemIndex >= _items.Count) return	-1;
			return	itemIndex;
		}

		public PictureListItem PointToItem(int x, int y)
		{
			int	itemIndex = PointToIndex(x, y);
			if (itemIndex != -1 && itemIndex<_items.Count)
				return _items[itemIndex];
			return null;
		}

		#endregion

		#region " ToolTips "

        /// <summary>
        /// Last mouse position, used to restart the hover timer only on real movement and as the
        /// hit-test point when it fires.
        /// </summary>
        private Point toolTipPoint;
		private void OnToolTipTimer(object sender, EventArgs e)
		{
			// Stopping first makes each hover fire only once until the mouse moves again.
			_tmrToolTip.Stop();
			OnToolTip(new MouseEventArgs(MouseButtons.None, 0, toolTipPoint.X, toolTipPoint.Y, 0));
		}

		protected virtual void OnToolTip(MouseEventArgs e)
		{
			int index = PointToIndex(e.X, e.Y);
			if (index == -1)
				return;
			
			// The item text is the default tip. A handler may replace it, or cancel, which leaves
			// the previously set tip in place.
			ToolTipEventArgs tte = new ToolTipEventArgs(index, _items[index].Text);
            OnToolTipDisplay(_items[index], tte);
			if (!tte.Cancel)
                _tipInfo.SetToolTip(this, tte.ToolTip);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
            if (toolTipPoint.X != e.X || toolTipPoint.Y != e.Y)
			{
				_tmrToolTip.Stop();
				toolTipPoint = new Point(e.X, e.Y);
				_tmrToolTip.Start();
			}
			base.OnMouseMove (e);
		}

		#endregion

		#region " Checkboxes "

		protected virtual void CheckItem(int index)
		{
			// Also covers Space with no selection, since -1 fails the range check.
			if (index<0 || index >=_items.Count || !_checkboxes)
				return;
			PictureListItem item = _items[index];
			bool newValue = !item.Checked;
			CheckState newState = newValue?CheckState.Checked:CheckState.Unchecked;
			ItemCheckEventArgs e = new ItemCheckEventArgs(index, newState, newState);
			// A handler may change NewValue; the item then takes that value instead of the toggled
			// one.
			OnItemCheck(this, e);
			if (e.NewValue != newState) 
				newValue = e.NewValue == CheckState.Checked;
			item.Checked = newValue;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			int index = PointToIndex(e.X, e.Y);
			// Clicks on empty space and on checkboxes turn off StandardDoubleClick so they cannot
			// start a double click, and they return without calling base, so MouseUp is not raised
			// for them.
			if (index==-1) 
			{
				// Outside empty areas not allowed
				SetStyle(ControlStyles.StandardDoubleClick, false);
				return;
			}
			
			// Check has been clicked?
			if (_checkboxes && _checkImageList != null)
			{
				Point p = GetItemPoint(index);
				// The checkbox hit box is built in content coordinates from the cell origin, so
				// the mouse point is unscrolled before testing.
				p.Offset(_margins.Left + _padding.Left, 
                    _margins.VSpace + _padding.Top + _imageSize.Height - (_margins.Bottom+CheckImageList.ImageSize.Height)/2);
				Rectangle r = new Rectangle(p, _checkImageList.ImageSize);
				if (r.Contains(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y))
				{
					SetStyle(ControlStyles.StandardDoubleClick, false);
					CheckItem(index);
					return;
				}
			}

			// Background clicked?
			ScrollItemIntoView(index);
			// Only a click on an item body selects it and re-enables double clicks.
			SelectedIndex = index;
			SetStyle(ControlStyles.StandardDoubleClick, true);
			base.OnMouseUp (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			int newIndex = -1;
			switch (e.KeyCode)
			{
				// Down moves one row in vertical layout and one item in horizontal layout. Any
				// target past either end becomes -1 and leaves the selection unchanged. From no
				// selection with 3 per row, Down lands on index 2.
				case Keys.Down:
					if (_horizontal)
						newIndex = SelectedIndex + 1;
					else
						newIndex = SelectedIndex + _xcount;
					if (newIndex >= _items.Count)
						newIndex = -1;
					break;
				// Next and Prior are PageDown and PageUp, and they move by one screenful of cells.
				case Keys.Next:
					newIndex = SelectedIndex + (_xcount*_ycount);
					if (newIndex >= _items.Count)
						newIndex = -1;
					break;
				case Keys.Right:
					if (_horizontal)
						newIndex = SelectedIndex + _ycount;
					else
						newIndex = SelectedIndex + 1;
					if (newIndex >= _items.Count)
						newIndex = -1;
					break;
				case Keys.Up:
					if (_horizontal)
						newIndex = SelectedIndex - 1;
					else
						newIndex = SelectedIndex - _xcount;
					if (newIndex < 0)
						newIndex = -1;
					break;
				case Keys.Prior:
					newIndex = SelectedIndex  - (_xcount*_ycount);
					if (newIndex < 0)
						newIndex = -1;
					break;
				case Keys.Left:
					if (_horizontal)
						newIndex = SelectedIndex - _ycount;
					else
						newIndex = SelectedIndex - 1;
					if (newIndex < 0)
						newIndex = -1;
					break;
				case Keys.Home:
					newIndex = _items.Count > 0 ? 0 : -1;
					break;
				case Keys.End:
					// An empty list gives -1, so End does nothing.
					newIndex = _items.Count-1;
					break;
				case Keys.Space:
					CheckItem(SelectedIndex);
					break;
				case Keys.Return:
					// Enter on a selected item acts like a double click.
					if (SelectedIndex != -1)
						OnDoubleClick(e);
					break;
			}

			if (newIndex != -1)
			{
				ScrollItemIntoView(newIndex);
				SelectedIndex = newIndex;
			}
			base.OnKeyDown(e);
		}

		protected override bool IsInputKey(Keys keyCode)
		{

			// Claiming these keys keeps arrow navigation and Enter in OnKeyDown instead of letting
			// the form use them for focus movement or a default button.
			if (keyCode == Keys.Left || keyCode == Keys.Right || 
				keyCode == Keys.Up || keyCode == Keys.Down || keyCode == Keys.Return)
				return true;
			return base.IsInputKey (keyCode);
		}


		#endregion

		#region " Focus "

		/// <summary>
		/// Set when the mouse activates the control, so focus gained by clicking does not
		/// auto-select item 0 before the click selects its own item.
		/// </summary>
		private bool _mouseActivate;

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Keyboard focus with no selection selects the first item. The flag is then cleared
			// for the next focus change.
			if (!_mouseActivate && SelectedIndex == -1 && Items.Count > 0)
				SelectedIndex = 0;
			_mouseActivate = false;
			Invalidate();		
		}
		
		protected override void WndProc(ref Message m)
		{
            if (m.Msg == 0x21 /* WM_MOUSEACTIVATE */) _mouseActivate = true;
			base.WndProc(ref m);
		}


		#endregion
	}
	#region " LoadImageEventArgs "

    /// <summary>
    /// Cancel starts false. DrawItem takes Image only when the handler leaves Cancel unset.
    /// </summary>
    public class LoadImageEventArgs : CancelEventArgs
	{
		private Image image;		
		public LoadImageEventArgs() : base(false) {}
		public Image Image { get { return image; } set { image = value; } }
	}
	#endregion
	#region " ToolTipEventArgs "
	/// <summary>
	/// Index is read-only, while ToolTip can be replaced by a handler before it is shown.
	/// </summary>
	public class ToolTipEventArgs  : CancelEventArgs
	{
		private int index;
		private string tooltip;
		public ToolTipEventArgs(int index, string tooltip) : base(false)
		{
			this.index = index;
			this.tooltip = tooltip;
		}

		public int Index { get{return index;} }
		public string ToolTip {get{return tooltip;}set{tooltip = value;}}
	}
	#endregion
}
