/*
 * A Windows Forms tree grid that paints its own rows, cells, tree lines, header and footer, binds
 * to an IList or IListSource through a CurrencyManager, edits cells in place inside a nested
 * message loop, autosizes columns and exports rows as delimited text. OnPaint locks Rows and calls
 * LockPaint, which draws header and footer and then walks the visible rows through IndexToRow and
 * GetNextRow; DrawRow calls DrawCell per column, and DrawCell chains the background, tree, image,
 * bracket, text and adornment steps, each narrowing the box by the width the previous step
 * returns. The DataSource setter goes through SetDataConnection, which wires the manager's
 * ItemChanged and PositionChanged events and rebuilds rows with DataBindingRefreshData, while
 * ActiveRow changes push the position back to the manager. EditCellEx puts a control over a cell
 * and pumps messages until CommitEditCell or CancelEditCell clears the editing flag.
 */
using Elvezo.Collections;
using Elvezo.Platform.Windows;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Implements helper class to create treegrids.
	/// </summary>
	public class TreeGrid : TreeGridAppearance, ISupportInitialize
	{
		#region Fields
		/// <summary>
		/// Set to true by SetDataConnection when the source changes and cleared only by
		/// DataBindingRowsReady after a rebuild completes; while true, a forced connection rebuilds
		/// rows even if the source object is the same.
		/// </summary>
		private bool _rowsNotRebuild = true;

		// Edit
		private bool _editingCell = false;
		private Control _editControl = null;

		/// <summary>
		/// Result returned by EditCellEx: Commit tells whether CommitEditCell or CancelEditCell
		/// ended the edit, and Tag carries the object passed to that call.
		/// </summary>
		public struct EditResult
		{
			public bool Commit;
			public object Tag;
			public EditResult(bool commit) { Commit = commit; Tag = null; }
		}

		/// <summary>
		/// Written by CommitEditCell and CancelEditCell while the edit loop runs; EditCellEx
		/// returns it as it stands when the loop ends.
		/// </summary>
		private EditResult _editResult = new EditResult(false);
		private bool _hideSelection;
		/// <summary>
		/// Lock object for SetDataConnection, so only one thread at a time swaps the data source,
		/// the currency manager and its event wiring.
		/// </summary>
		protected volatile object Locker = new object();

		#region Databinding

		/// <summary>
		/// Holds the bound IList or IListSource as set through DataSource.
		/// </summary>
		private object _dataSource;
		/// <summary>
		/// True while SetDataConnection runs, so a binding context change raised during
		/// reconnection does not start another reconnection from OnBindingContextChanged.
		/// </summary>
		private bool _dataIgnoreContextChange;
		/// <summary>
		/// Currency manager taken from BindingContext for the current source; its ItemChanged and
		/// PositionChanged events are wired to this grid while it is stored here.
		/// </summary>
		private CurrencyManager _dataManager;

		#endregion

		#endregion

		#region Paint Engine
		/// <summary>
		/// Built lazily on the first paint by SetCellTextFormat and reused by DrawCellText, which
		/// changes its alignment for each column before drawing.
		/// </summary>
		private StringFormat _cellTextformat;
		/// <summary>
		/// Copy of the tree image list filled on the first GetTreeImage call; later calls read from
		/// this copy.
		/// </summary>
		private Image[] _treeImages;
		/// <summary>
		/// Raised after RowHeight has been scaled for the screen DPI, so listeners can scale their
		/// own sizes at the same moment.
		/// </summary>
		public event EventHandler SetGraphicsRate;

		/// <summary>
		/// Runs once, from LockPaint, when no cell format exists yet. Outside design mode it scales
		/// RowHeight by the vertical DPI over 96: at 144 DPI a height of 20 becomes 30, and at 120
		/// DPI a height of 17 becomes 21.25, rounded up to 22.
		/// </summary>
		private void SetCellTextFormat(Graphics g)
		{
			if (!DesignMode)
			{
				double rate = g.DpiY / 96f;
				RowHeight = (int)Math.Ceiling((double)RowHeight * rate);
				if (SetGraphicsRate != null)
					SetGraphicsRate(this, EventArgs.Empty);
			}

			// Shared cell format: no hotkey underline, ellipsis trimming, one line with no
			// wrapping.
			_cellTextformat = new StringFormat();
			_cellTextformat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			_cellTextformat.Trimming = StringTrimming.EllipsisCharacter;
			_cellTextformat.FormatFlags |= StringFormatFlags.LineLimit;
			_cellTextformat.FormatFlags |= StringFormatFlags.NoWrap;
		}

		/// <summary>
		/// _disposing is set before disconnecting so OnActiveRowChanged, which may fire while rows
		/// are cleared, skips its work; SetDataConnection(null, true) unwires the manager and
		/// source events and clears the rows.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_disposing = true;
				SetDataConnection(null, true);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Finds a row with a specific dataobject.
		/// </summary>
		/// <param name="data">Reference to the data object for which to search a row.</param>
		public TreeGridRow GetRowWithData(object data, TreeGridRow rootRow = null)
		{
			if (data != null)
			{
				// Depth-first search starting at the top-level Rows when no root is given; each
				// row is tested before its children and matches by reference or Equals, so the
				// first hit in pre-order wins. Null data returns null at once.
				TreeGridRowCollection collectionToSearch = rootRow == null ? Rows : rootRow.Rows;
				foreach (TreeGridRow r in collectionToSearch)
				{
					if (r.DataValue == data || (r.DataValue!=null && r.DataValue.Equals(data)))
					{
						return r;
					}
					else if (r.Rows != null && r.Rows.Count > 0)
					{
						TreeGridRow result = GetRowWithData(data, r);
						if (result != null)
						{
							return result;
						}
					}
				}
			}
			return null;
		}
		#endregion

		#region ISupportsInitialize
		/// <summary>
		/// Designer initialization is batched between BeginUpdate and EndUpdate.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			BeginUpdate();
		}

		void ISupportInitialize.EndInit()
		{
			EndUpdate();
		}
		#endregion


		/// <summary>
		/// Returns a cell client location.
		/// </summary>
		/// <param name="cell"></param>
		/// <returns><b>Point(-1,-1)</b> if cell is not visible</returns>
		public Point CellToPoint(TreeGridCell cell)
		{
			if (cell == null) throw new ArgumentNullException("cell");

			int level;
			// RowToPoint reports (-1,-1) for a row that is not visible, and that value is passed
			// straight back.
			Point p = RowToPoint(cell.Row, out level);
			if (p == new Point(-1, -1)) return p;

			// Adds the row indentation and column start to the row point; a tree column gets one
			// more Indent for the expander slot. Example: level 2, Indent 16, Position 100, tree
			// column, HScroll 30, ListBounds.Left 0 moves X by 32+100+16-30 = 118.
			p.Offset(level * Indent + cell.Column.Position, 0);
			if (cell.Column.IsTreeColumn) p.Offset(Indent, 0);
			p.Offset(-HScroll, 0);

			p.Offset(ListBounds.Left, 0);
			// A point scrolled left or right of the list area counts as not visible.
			if (p.X > ListBounds.Right || p.X < ListBounds.Left) return new Point(-1, -1);
			return p;
		}

		#region Paint Engine

		protected override void OnRowMouseDown(MouseEventArgs e)
		{
			int level;
			TreeGridRow r = PointToRow(e.X, e.Y, out level);
			// Mouse X is converted to content coordinates by adding HScroll, the same space as
			// column Position.
			int x = e.X + HScroll;

			// Expander clicks are tested only for the left button, with a tree image list, on a
			// hit row.
			if (e.Button == MouseButtons.Left && TreeImageList != null && r != null)
			{
				foreach (TreeGridColumn c in Columns)
				{
					// Bounds are strict, so a click exactly on a column edge matches no column.
					if (x > c.Position && x < c.Position + c.Width)
					{
						if (c.IsTreeColumn && r.Rows.Count > 0)
						{
							int width = TreeImageList.ImageSize.Width;
							// Example: level 1, Indent 16 and left padding 2 give 18, so the
							// expander zone is x between Position+18 and Position+34.
							int plemwidth = level * Indent + c.Padding.Left;
							// The hit zone for the expander is the indent slot that follows the
							// indent-plus-padding, measured from the column start.
							if (x > c.Position + plemwidth && x < c.Position + plemwidth + Indent)
							{
								r.Expanded = !r.Expanded;
								// Turns off standard double-click handling and returns without
								// calling the base handler, so the click only toggles expansion.
								SetStyle(ControlStyles.StandardDoubleClick, false);
								return;
							}
						}
					}
				}
			}
			base.OnRowMouseDown(e);
		}

		/// <summary>
		/// Hook for derived classes to change the shown text; MeasureCell and DrawCellText both
		/// call it, so measured and painted text agree. A null result is treated as empty.
		/// </summary>
		protected virtual string ProcessCellText(TreeGridCell cell, string text)
		{
			return text;
		}

		#region Paint Cells
		/// <summary>
		/// Width a cell needs for autosizing. Custom-draw columns measure themselves; a tree column
		/// adds (level+1)*Indent for indentation plus expander slot, then padding and text width.
		/// Example: level 1, Indent 16, HSpace 4 and text 50.3 wide give 32+4+51 = 87.
		/// </summary>
		public override int MeasureCell(Graphics g, TreeGridRow row, TreeGridColumn column, TreeGridCell cell, int level)
		{
			int measure = 0;
			if (column.CustomDraw)
				return column.MeasureCell(g, row, cell, level);

			if (column.IsTreeColumn)
				measure += (level + 1) * Indent;

			measure += column.Padding.HSpace;

			string text = ProcessCellText(cell, cell.Text);
			if (text == null) text = "";

			// Font falls back from cell to row to the control.
			Font f = cell.Font;
			if (f == null) f = row.Font;
			if (f == null) f = this.Font;

			using (StringFormat sf = new StringFormat())
			{
				sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				sf.FormatFlags |= StringFormatFlags.LineLimit;
				sf.Alignment = column.Alignment;
				if (column.ShowDetails)
				{
					sf.LineAlignment = StringAlignment.Near;
				}
				else
				{
					sf.LineAlignment = StringAlignment.Center;
				}

				try
				{
					// Text width is rounded up so the column is never narrower than the text.
					measure += (int)Math.Ceiling(g.MeasureString(text, f, new PointF(0, 0), sf).Width);
				}
				catch (Exception)
				{
					// Just ignore text but consider at least 10 pixels for this field
					measure += 10;
				}
			}

			return measure;
		}

		/// <summary>
		/// Order matters: background first, then the box shrinks by padding, then the tree part
		/// returns the width it used (indent plus expander) and the box moves right by it. The
		/// image returns its width plus 2; the box moves right only for Near column alignment,
		/// otherwise only its width shrinks. Bracket, text and adornments then get the rest.
		/// </summary>
		public override void DrawCell(Graphics g, Rectangle boundingBox, TreeGridRow row, TreeGridColumn column, TreeGridCell cell, int level, bool selectedRow, bool selectedColumn)
		{
			if (column.CustomDraw)
			{
				column.DrawCell(g, boundingBox, row, cell, level, selectedRow, selectedColumn);
				return;
			}

			DrawCellBackground(g, boundingBox, cell, column, selectedRow, selectedColumn);
			boundingBox.X = boundingBox.X + column.Padding.Left;
			boundingBox.Y = boundingBox.Y + column.Padding.Top;
			boundingBox.Height = boundingBox.Height - column.Padding.VSpace;
			boundingBox.Width = boundingBox.Width - column.Padding.HSpace;

			int padding = DrawCellTree(g, boundingBox, column, row, level);
			boundingBox.Offset(padding, 0);
			boundingBox.Width -= padding;
			padding = DrawCellImage(g, boundingBox, cell);
			if(cell.Column.ImageAlignment == StringAlignment.Near)
				boundingBox.Offset(padding, 0);
			boundingBox.Width -= padding;
			DrawCellEditBracket(g, boundingBox, cell, row, column, selectedRow, selectedColumn);
			DrawCellText(g, boundingBox, cell, row, column, selectedRow, selectedColumn);
			DrawCellAdorements(g, boundingBox, cell, row, column, selectedRow, selectedColumn);
		}

		/// <summary>
		/// Raised last for each default-drawn cell, with a box already reduced by padding, tree
		/// part and image.
		/// </summary>
		public event PaintCellAdorementsEventHandler PaintCellAdorements;

		public override void DrawCellAdorements(Graphics g, Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn)
		{
			PaintCellAdorementsEventHandler h = PaintCellAdorements;
			if (h != null)
				h(this, new PaintCellAdorementsEventArgs(g, boundingBox, cell, row, column, selectedRow, selectedColumn));
		}

		/// <summary>
		/// Marks the active cell of an editable grid with 2-pixel corner ticks. The box moves 1
		/// left and 2 down, loses 6 in height and gains 2 in width before the ticks are drawn.
		/// Returns 0 since it takes no width.
		/// </summary>
		public override int DrawCellEditBracket(Graphics g, Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn)
		{
			if (!Readonly && !cell.Readonly && cell.Column == ActiveColumn && cell.Row == ActiveRow)
			{
				Rectangle r = new Rectangle(boundingBox.Location, boundingBox.Size);
				r.Offset(-1, 2);
				r.Height -= 6;
				r.Width += 2;
				Pen p = BlackBracketPen;
				g.DrawLine(p, r.Left, r.Top, r.Left + 2, r.Top);
				g.DrawLine(p, r.Left, r.Top, r.Left, r.Top + 2);
				g.DrawLine(p, r.Left, r.Bottom, r.Left + 2, r.Bottom);
				g.DrawLine(p, r.Left, r.Bottom, r.Left, r.Bottom - 2);
				g.DrawLine(p, r.Right, r.Top, r.Right - 2, r.Top);
				g.DrawLine(p, r.Right, r.Top, r.Right, r.Top + 2);
				g.DrawLine(p, r.Right, r.Bottom, r.Right - 2, r.Bottom);
				g.DrawLine(p, r.Right, r.Bottom, r.Right, r.Bottom - 2);
			}
			return 0;
		}

		/// <summary>
		/// Sets the shared format for this column; detail columns put the title at the top so the
		/// details fit below. Returns 0.
		/// </summary>
		public override int DrawCellText(Graphics g, Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn)
		{
			_cellTextformat.Alignment = column.Alignment;
			if (column.ShowDetails)
				_cellTextformat.LineAlignment = StringAlignment.Near;
			else
				_cellTextformat.LineAlignment = StringAlignment.Center;

			if (boundingBox.Width > 0)
			{
				Font f = cell.Font;

				if (f == null) f = row.Font;
				if (f == null) f = this.Font;

				string s = ProcessCellText(cell, cell.Text);
				if (s == null) s = "";
				// Selection colours apply only when the row is selected, the grid is focused or
				// HideSelection is off, and the relevant fore colour (active or selected) is not
				// Transparent.
				if (selectedRow && (Focused || !HideSelection) && ((ActiveRow == row) ? ActiveForeColor != Color.Transparent : SelectedForeColor != Color.Transparent))
				{
					// DrawCellBackground fills this same cell with BackBrush, so its text uses
					// ForeBrush to stay readable over it.
					if (Focused && !Readonly && !cell.Readonly && ActiveRow == row && ActiveColumn == column)
					{
						g.DrawString(s, f, ForeBrush, boundingBox, _cellTextformat);
					}
					else
					{
						// Active row versus other selected rows, each with a focused and an
						// unfocused brush.
						Brush b = (ActiveRow == row) ? (Focused) ? ActiveForeBrush : ActiveForeBrushNoFocus : (Focused) ? SelectedForeBrush : SelectedForeBrushNoFocus;
						g.DrawString(s, f, b, boundingBox, _cellTextformat);
					}
				}
				else
				{
					// Transparent means no colour set: cell colour wins, then row colour, then the
					// control's ForeBrush.
					if (cell.ForeColor == Color.Transparent)
					{
						if (row.ForeColor == Color.Transparent)
							g.DrawString(s, f, ForeBrush, boundingBox, _cellTextformat);
						else
						{
							using (Brush b = new SolidBrush(row.ForeColor))
								g.DrawString(s, f, b, boundingBox, _cellTextformat);
						}
					}
					else
					{
						using (Brush b = new SolidBrush(cell.ForeColor))
							g.DrawString(s, f, b, boundingBox, _cellTextformat);
					}
				}
				// Details go below the title in DetailsFont, falling back to the row and control
				// fonts. The title height is measured with the single-line format at the box
				// width, the box moves down by it, and the copied format drops NoWrap so details
				// can wrap in the remaining height.
				if (column.ShowDetails && cell.Details != null)
				{
					f = DetailsFont;
					if (f == null) f = row.Font;
					if (f == null) f = this.Font;

					// How tall is title? Take stringFormat into account
					int titleHeight = (int)Math.Ceiling(g.MeasureString(s, f, boundingBox.Width, _cellTextformat).Height);

					// Keep text below title
					boundingBox.Offset(0, titleHeight);
					boundingBox.Height -= titleHeight;

					s = cell.Details;

					using (StringFormat sf = new StringFormat(_cellTextformat))
					{
						sf.FormatFlags &= ~StringFormatFlags.NoWrap;
						sf.Trimming = StringTrimming.EllipsisCharacter;

						// Selected rows use the selected details brush whatever the focus state.
						if (selectedRow)
							g.DrawString(s, f, SelectedDetailsBrush, boundingBox, sf);
						else
							g.DrawString(s, f, DetailsBrush, boundingBox, sf);
					}
				}
			}
			
			return 0;
		}

		/// <summary>
		/// Draws the cell image only when it fits the box width and returns width plus 2 as the
		/// space used; with no image or too narrow a box it returns 0. The cell's own alignment is
		/// used only when UseCellAlignment is set.
		/// </summary>
		public override int DrawCellImage(Graphics g, Rectangle boundingBox, TreeGridCell cell)
		{
			Image img = cell.Image;
			if (img != null)
			{
				StringAlignment alignment = cell.UseCellAlignment ? cell.ImageAlignment : cell.Column.ImageAlignment;
				int width = img.Width;
				if (boundingBox.Width >= width)
				{
					// With horizontal grid lines the top pixel is skipped and the height reduced
					// by one.
					int height = boundingBox.Height - (GridLinesHorizontal ? 1 : 0);
					int top = boundingBox.Y + (GridLinesHorizontal ? 1 : 0);
					// High DPI support. Check if the current DPI is the same from the 
					// icon and resize it if necessary
					if (img is Bitmap && (img.HorizontalResolution != g.DpiX || img.VerticalResolution != g.DpiY))
					{
						((Bitmap)img).SetResolution(g.DpiX, g.DpiY);
					}
					// Example: box height 20 with grid lines gives height 19 and top +1; a
					// 16-pixel image adds (19-1-16)/2 = 1, so it starts 2 pixels down.
					if (img.Height < height)
						top += (height - (GridLinesHorizontal ? 1 : 0) - img.Height) / 2;
					// Center puts x at (W-w)/2, Near at 0, Far at W-w; for a 100-wide box and
					// 16-wide image that is 42, 0 or 84.
					g.DrawImageUnscaled(img, boundingBox.X + (alignment == StringAlignment.Center ? (boundingBox.Width - width) / 2 : (alignment == StringAlignment.Near ? 0 : boundingBox.Width - width)), top, boundingBox.Width, height);
					return width + 2;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the width the tree part takes: 0 for other columns, otherwise level*Indent plus
		/// one Indent for the expander slot. Lines are dotted in ForeColor; top-level rows get them
		/// only with TreeLinesRoot.
		/// </summary>
		public override int DrawCellTree(Graphics g, Rectangle boundingBox, TreeGridColumn column, TreeGridRow row, int level)
		{
			int x = 0;
			if (column.IsTreeColumn)
			{
				if (TreeLines && (TreeLinesRoot || level > 0))
				{
					using (Pen p = new Pen(ForeColor))
					{
						// Half the expander image width, so vertical lines run through the
						// expander's centre.
						int treeImageSize = 0;
						if (TreeImageList != null)
							treeImageSize = TreeImageList.ImageSize.Width/2;

						p.DashStyle = DashStyle.Dot;

						TreeGridRowCollection rc = null;
						int refx = 0;

						if (row.Parent != null)
						{
							rc = row.Parent.Rows;
							int refy = boundingBox.Top + boundingBox.Height / 2;
							refx = boundingBox.Left + level * Indent;

							// The last child's line stops at the row middle; other children's
							// lines run through the whole row, padding included. Both get a
							// horizontal stub to refx+Indent.
							if (rc.IndexOf(row) == rc.Count - 1)
							{
								// Last
								g.DrawLine(p, refx + treeImageSize, boundingBox.Top - column.Padding.Top, refx + treeImageSize, refy);
								g.DrawLine(p, refx + treeImageSize, refy, refx + Indent, refy);
							}
							else
							{
								g.DrawLine(p, refx + treeImageSize, boundingBox.Top - column.Padding.Top, refx + treeImageSize, boundingBox.Bottom + column.Padding.Bottom);
								g.DrawLine(p, refx + treeImageSize, refy, refx + Indent, refy);
							}
						}

						// Walks up the ancestors, one Indent left per step, drawing a full-height
						// line wherever that ancestor has later siblings, so its parent's line
						// continues past this row. Example: level 2, Indent 16, box left 10 gives
						// refx 42, then 26 for the parent.
						TreeGridRow r = row.Parent;
						while (r != null && r.Parent != null)
						{
							if (r.Parent.Parent != null || TreeLinesRoot)
							{
								rc = r.Parent.Rows;
								refx -= Indent;

								if (rc.IndexOf(r) == rc.Count - 1)
								{
								}
								else
								{
									g.DrawLine(p, refx + treeImageSize, boundingBox.Top - column.Padding.Top, refx + treeImageSize, boundingBox.Bottom + column.Padding.Bottom);
								}
							}

							r = r.Parent;
						}
					}
				}

				x += level * Indent;
				if (TreeImageList != null && row.ExpantionType != ExpantionType.None)
				{
					// Centres the expander image in the indent slot; Indent 20 with a 16-wide
					// image gives dx 2.
					int dy = (boundingBox.Height - TreeImageList.ImageSize.Height) / 2;
					int dx = (Indent - TreeImageList.ImageSize.Width) / 2;

					if (boundingBox.Width > 0) // Dont Produce yellow triangle
					{
						// Image index 0 means no children, 1 collapsed, 2 expanded; it is drawn
						// only when the image list holds that index.
						int state = row.Rows.Count > 0 ? (row.Expanded ? 2 : 1) : 0;
						if (TreeImageList.Images.Count > state)
						{
							g.DrawImageUnscaled(GetTreeImage(state), boundingBox.Left + x + dx, boundingBox.Top + dy);
						}
					}
				}
				x += Indent;
			}
			return x;
		}

		/// <summary>
		/// Copies the tree image list once on first use; the count checked by DrawCellTree is the
		/// live list's.
		/// </summary>
		private Image GetTreeImage(int index)
		{
			if (_treeImages == null)
			{
				ImageList.ImageCollection icol = TreeImageList.Images;
				int count = icol.Count;
				_treeImages = new Image[count];
				for (int i = 0; i < count; i++)
					_treeImages[i] = icol[i];
			}
			return _treeImages[index];
		}

		/// <summary>
		/// Three cases: the focused editable active cell gets plain BackBrush; cells shown
		/// unselected get the cell or else the column back colour over the row background; a
		/// selected column outside a selected row gets the selection brush. Selected-row cells keep
		/// the highlight from DrawRow. Returns 0.
		/// </summary>
		public override int DrawCellBackground(Graphics g, Rectangle boundingBox, TreeGridCell cell, TreeGridColumn column, bool selectedRow, bool selectedColumn)
		{
			if (Focused && !Readonly && !cell.Readonly && ActiveRow == cell.Row && ActiveColumn == column)
			{
				g.FillRectangle(BackBrush, boundingBox);
				return 0;
			}
			if (!(selectedRow || selectedColumn) || ((!Focused) && HideSelection))
			{

				if (cell.BackColor != Color.Transparent)
				{
					using (Brush b = new SolidBrush(cell.BackColor))
						g.FillRectangle(b, boundingBox);
				}
				else if (column.BackColor != Color.Transparent)
				{
					using (Brush b = new SolidBrush(column.BackColor))
						g.FillRectangle(b, boundingBox);
				}
			}

			if (selectedColumn && !selectedRow)
			{
				g.FillRectangle((Focused) ? SelectedBackBrush : SelectedBackBrushNoFocus, boundingBox);
			}
			return 0;
		}

		public event PaintRowAdorementsEventHandler PaintRowAdorements;

		/// <summary>
		/// Raised after all cells of the row, before the horizontal grid line and focus rectangle.
		/// </summary>
		protected virtual void DrawRowAdorements(Graphics g, Rectangle boundingBox, TreeGridRow row, int level, bool alternate)
		{
			PaintRowAdorementsEventHandler h = PaintRowAdorements;
			if (h != null)
				h(this, new PaintRowAdorementsEventArgs(g, boundingBox, row, level, alternate));
		}
		#endregion

		/// <summary>
		/// Fills the row background, draws each column's cell with spanning, draws vertical grid
		/// lines, raises row adornments, then draws the bottom grid line and, for the active row, a
		/// focus rectangle.
		/// </summary>
		protected virtual void DrawRow(Graphics g, Rectangle boundingBox, TreeGridRow row, int level, bool alternate)
		{
			// Draw cells
			bool selectedRow = SelectedRows.Contains(row);
			bool focusedRow = ActiveRow == row;
			// Fill background
			if (!selectedRow || (!Focused && HideSelection))
			{
				// Without a row colour, alternate rows take AlternateBackBrush; selected rows use
				// active or selected brushes by focus.
				if (row.BackColor == Color.Transparent)
				{
					if (alternate)
						g.FillRectangle(AlternateBackBrush, boundingBox);
					else
						g.FillRectangle(BackBrush, boundingBox);
				}
				else
				{
					using (SolidBrush b = new SolidBrush(row.BackColor))
						g.FillRectangle(b, boundingBox);
				}
			}
			else
			{
				if (Focused)
					g.FillRectangle(focusedRow ? ActiveBackBrush : SelectedBackBrush, boundingBox);
				else
					g.FillRectangle(focusedRow ? ActiveBackBrushNoFocus : SelectedBackBrushNoFocus, boundingBox);
			}
			// Draw cells foreach col
			TreeGridCell[] cells = row.GetColumnData();
			// Maps each column absorbed by a spanning cell, so the loop skips it.
			Hashtable covered = new Hashtable();
			// Draw the cells in proper order.
			foreach (TreeGridColumn c in Columns)
			{
				if (covered.Contains(c)) // Already Drawn
					continue;
				// Columns are found by name; a negative index means not found and the column is
				// skipped.
				int i = GetColumnIndex(c.ColumnName);
				// Column isn't in TreeGrid anymore
				if (i < 0)
				{
					continue;
				}
				TreeGridCell cell = cells[i];
				Rectangle columnSize = new Rectangle(c.Position - HScroll, boundingBox.Top, c.Width, boundingBox.Height);
				// Check for spanning
				int spanStart = i + 1;
				SpanStyle style = cell.SpanStyle;
				if (style != SpanStyle.NoSpan)
				{
					while (spanStart < cells.Length)
					{
						TreeGridCell next = cells[spanStart];
						if ((style & SpanStyle.NoText) != 0 && next.Text != null && next.Text.Length > 0)
							break;
						if ((style & SpanStyle.NoImage) != 0 && next.Image != null)
							break;
						if ((style & SpanStyle.NoDetails) != 0 && next.Details != null && next.Details.Length > 0)
							break;
						covered.Add(Columns[spanStart], cell);
						columnSize.Width += Columns[spanStart].Width;
						spanStart++;
					}
				}
				// Draw the final cell
				DrawCell(g, columnSize, row, c, cell, level, selectedRow, c.Selected && !(c.IsTreeColumn && row.Rows.Count > 0));
				if (GridLinesVertical)
				{
					// No line on the list's left edge; the right edge line is drawn only after the
					// last cell and only if it is not the list edge.
					if (!(columnSize.Left == ListBounds.Left))
						g.DrawLine(GridPen, columnSize.Left, columnSize.Top, columnSize.Left, columnSize.Bottom);
					if (i == cells.Length - 1 && !(columnSize.Right == ListBounds.Right))
						g.DrawLine(GridPen, columnSize.Right, columnSize.Top, columnSize.Right, columnSize.Bottom);
				}
			}
			DrawRowAdorements(g, boundingBox, row, level, alternate);
			if (GridLinesHorizontal)
				g.DrawLine(GridPen, boundingBox.Left, boundingBox.Bottom - 1, boundingBox.Right, boundingBox.Bottom - 1);

			//Draw Focus
			if (row == ActiveRow)
			{
				// The focus rectangle leaves out the bottom grid line pixel.
				Rectangle r = new Rectangle(boundingBox.Left, boundingBox.Top, boundingBox.Width, boundingBox.Height - (GridLinesHorizontal ? 1 : 0));
				ControlPaint.DrawFocusRectangle(g, r);
			}
		}
		#endregion

		/// <summary>
		/// When true and the grid is unfocused, selected rows and columns draw as unselected; the
		/// setter repaints only on a real change.
		/// </summary>
		[DefaultValue(false)]
		public bool HideSelection
		{
			get { return _hideSelection; }
			set
			{
				if (_hideSelection == value) return;
				_hideSelection = value;
				Invalidate();
			}
		}

		#region Paint Engine

		#region Decorations (Header/Footer)

		/// <summary>
		/// Paints the footer strip of FooterSize at the bottom, with a two-pen separator at each
		/// column start after the first and after the last column, and each column's footer text in
		/// its font or the control font.
		/// </summary>
		private void DrawFooter(Graphics g)
		{
			Rectangle r = new Rectangle(0, ClientRectangle.Height - FooterSize, ClientRectangle.Width, FooterSize);
			g.FillRectangle(this.FooterBackBrush, r);

			StringFormat sf = new StringFormat();
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			sf.LineAlignment = StringAlignment.Center;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags |= StringFormatFlags.NoWrap;

			int i = 0;
			foreach (TreeGridColumn c in Columns)
			{
				sf.Alignment = c.Alignment;
				Rectangle tr = new Rectangle(c.Position - HScroll, ClientRectangle.Height - FooterSize, c.Width, FooterSize);

				if (i > 0)
				{
					g.DrawLine(this.FooterLeftPen, tr.Left, tr.Top, tr.Left, tr.Bottom);
					g.DrawLine(this.FooterRightPen, tr.Left + 1, tr.Top, tr.Left + 1, tr.Bottom);
				}
				if (i == Columns.Count - 1)
				{
					g.DrawLine(this.FooterLeftPen, tr.Right, tr.Top, tr.Right, tr.Bottom);
					g.DrawLine(this.FooterRightPen, tr.Right + 1, tr.Top, tr.Right + 1, tr.Bottom);
				}

				if (tr.Width > 0)
				{
					Font f = c.Font;
					if (f == null) f = this.Font;

					g.DrawString(c.Footer, f, this.FooterForeBrush, tr, sf);
				}
				i++;
			}

			g.DrawLine(this.FooterLeftPen, 0, ClientRectangle.Height - FooterSize, ClientRectangle.Width, ClientRectangle.Height - FooterSize);
			if (ColumnFooters == ColumnFooterDisplay.Display)
				g.DrawLine(HeaderLeftPen, 0, ClientRectangle.Height, ClientRectangle.Width, ClientRectangle.Height);
		}

		/// <summary>
		/// Paints the header strip: moving columns get inverse colours and no separators, selected
		/// columns a highlight, then an optional image on the left, the title, and corner brackets
		/// on the active column of an editable grid.
		/// </summary>
		protected virtual void DrawHeader(Graphics g)
		{
			Rectangle r = new Rectangle(0, 0, ClientRectangle.Width, HeaderSize);
			g.FillRectangle(this.HeaderBackBrush, r);

			StringFormat sf = new StringFormat();
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			sf.LineAlignment = StringAlignment.Center;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags |= StringFormatFlags.NoWrap;

			int i = 0;
			foreach (TreeGridColumn c in Columns)
			{
				sf.Alignment = c.Alignment;
				Rectangle tr = new Rectangle(c.Position - HScroll, 0, c.Width, HeaderSize);
				if (c.Moving)
				{
					g.FillRectangle(this.HeaderInverseBackBrush, tr);
				}
				else if (c.Selected)
					g.FillRectangle(this.SelectedHeaderBrush, tr);

				if (!c.Moving)
				{
					if (i > 0)
					{
						g.DrawLine(this.HeaderLeftPen, tr.Left, tr.Top, tr.Left, tr.Bottom);
						g.DrawLine(this.HeaderRightPen, tr.Left + 1, tr.Top, tr.Left + 1, tr.Bottom);
					}
					if (i == Columns.Count - 1)
					{
						g.DrawLine(HeaderLeftPen, tr.Right, tr.Top, tr.Right, tr.Bottom);
						g.DrawLine(HeaderRightPen, tr.Right + 1, tr.Top, tr.Right + 1, tr.Bottom);
					}
				}

				Image img = c.Image;
				if (img != null)
				{
					int width = img.Width;
					if (tr.Width >= width)
					{
						int height = tr.Height - (GridLinesHorizontal ? 1 : 0);
						int top = tr.Y + (GridLinesHorizontal ? 1 : 0);
						// Near keeps the image at the top, Center adds half the spare height, Far
						// all of it; height 19 with a 16-pixel image gives +1 or +3.
						if (img.Height < height)
							if (c.ImageAlignment != StringAlignment.Near)
								top += (height - img.Height) / ((c.ImageAlignment == StringAlignment.Far) ? 1 : 2);
						g.DrawImageUnscaled(img, tr.X, top, tr.Width, height);
						// The title starts after the image.
						tr.Offset(width, 0);
						tr.Width -= width;
					}
				}
				// The title rectangle moves 1 right and shrinks 2 on each side before text is
				// drawn.
				tr.Offset(1, 0);
				tr.Inflate(new Size(-2, -2));
				if (tr.Width > 0)
				{
					Font f = c.Font;
					if (f == null) f = this.Font;

					if (c.Moving)
						g.DrawString(c.Title, f, this.HeaderInverseForeBrush, tr, sf);
					else
						g.DrawString(c.Title, f, this.HeaderForeBrush, tr, sf);
				}
				if (!Readonly && !c.Readonly && c == ActiveColumn)
				{
					// Brackets sit 2 left and 1 up from the title box; only the first column is
					// widened by 1 instead of shifted. White pens are used while the column is
					// moving.
					tr.Offset(-2, -1);
					if (i > 0) tr.Offset(1, 0);
					else tr.Width += 1;

					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Left, tr.Top, tr.Left + 2, tr.Top);
					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Left, tr.Top, tr.Left, tr.Top + 2);
					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Left, tr.Bottom, tr.Left + 2, tr.Bottom);
					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Left, tr.Bottom, tr.Left, tr.Bottom - 2);

					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Right, tr.Top, tr.Right - 2, tr.Top);
					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Right, tr.Top, tr.Right, tr.Top + 2);
					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Right, tr.Bottom, tr.Right - 2, tr.Bottom);
					g.DrawLine(c.Moving ? this.WhiteBracketPen : this.BlackBracketPen, tr.Right, tr.Bottom, tr.Right, tr.Bottom - 2);
				}
				i++;
			}

			g.DrawLine(this.HeaderLeftPen, 0, HeaderSize - 1, ClientRectangle.Width, HeaderSize - 1);
			if (ColumnHeaders == ColumnHeaderDisplay.Display)
				g.DrawLine(HeaderLeftPen, 0, 0, ClientRectangle.Width, 0);
		}

		#endregion

		/// <summary>
		/// Draws header and footer, then the visible rows. Example: VScroll 45, RowHeight 20,
		/// HeaderSize 24 gives first index 2 and voffset -5+24 = 19; a list height of 100 gives 5
		/// rows, plus one for the partly shown row.
		/// </summary>
		private void LockPaint(PaintEventArgs e)
		{
			if (_cellTextformat == null) SetCellTextFormat(e.Graphics); // Get Graphic variable to set StringFormat. This happens only one time

			if (HeaderSize > 0) DrawHeader(e.Graphics);
			if (FooterSize > 0) DrawFooter(e.Graphics);


			int index = VScroll / RowHeight;
			int voffset = -(VScroll % RowHeight) + HeaderSize;
			int rows = (int)Math.Ceiling((float)ListBounds.Height / (float)RowHeight);
			if (voffset != 0) rows++;

			Graphics targetGraphics = e.Graphics;
			// Clips row drawing to the intersection of the invalid area and the list, so rows
			// never paint over header or footer, which are drawn before this clip.
			targetGraphics.Clip = new Region(Rectangle.Intersect(e.ClipRectangle, ListBounds));

			TreeGridRowCollection rowCollection = Rows;
			if (rowCollection.Count > 0)
			{
				int level;
				// IndexToRow gives the first visible row with its level; GetNextRow advances and
				// updates level. Striping restarts at false on the first visible row each paint.
				TreeGridRow current = IndexToRow(index, out level);
				bool alternate = false;
				for (int i = 0; i < rows && current != null; i++)
				{
					Rectangle r = new Rectangle(0, voffset, ListBounds.Width, RowHeight);
					DrawRow(targetGraphics, r, current, level, alternate);
					voffset += RowHeight;
					current = GetNextRow(current, ref level);
					alternate = !alternate;
				}
			}
			// Below the last row the remaining list area gets BackBrush, a closing grid line and,
			// with GridLinesFill, lines continued into the empty space.
			if (voffset < ClientRectangle.Height - FooterSize)
			{
				targetGraphics.FillRectangle(BackBrush, 0, voffset, ListBounds.Width, ListBounds.Bottom - voffset);
				if (GridLinesHorizontal)
					targetGraphics.DrawLine(GridPen, 0, voffset - 1, ListBounds.Width, voffset - 1);
				if (GridLinesFill)
				{
					if (GridLinesHorizontal)
					{
						for (int i = voffset + RowHeight; i < ListBounds.Bottom; i += RowHeight)
							targetGraphics.DrawLine(GridPen, 0, i - 1, ListBounds.Width, i - 1);
					}
					if (GridLinesVertical)
					{
						TreeGridColumn lastColumn = null;
						foreach (TreeGridColumn c in Columns)
						{
							lastColumn = c;
							if (c.Position - HScroll != 0)
								targetGraphics.DrawLine(GridPen, c.Position - HScroll, voffset, c.Position - HScroll, ListBounds.Bottom);
						}
						if (lastColumn != null)
						{
							int x = lastColumn.Position - HScroll + lastColumn.Width;
							if (!(x == ListBounds.Right))
								targetGraphics.DrawLine(GridPen, x, voffset, x, ListBounds.Bottom);
						}
					}
				}
			}
		}

		/// <summary>
		/// Holds the lock on Rows for the whole paint, so code locking Rows to change rows waits
		/// until drawing ends.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Lock the row list while painting.
			lock (Rows)
			{
				LockPaint(e);
			}
		}

		/// <summary>
		/// No separate background erase; LockPaint paints header, footer, rows and the empty area
		/// itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		#endregion

		/// <summary>
		/// Hidden from the property grid and designer serialization; reading and writing pass
		/// straight to the base.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		#region Events

		// Control events
		protected override void OnGotFocus(EventArgs e)
		{
			// Repaints because selection, bracket and background choices depend on Focused.
			base.OnGotFocus(e);
			Invalidate();
		}
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}
		#endregion

		#region Databinding
		// DataBinding

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				// If the datasource is null everything is fine
				if (value != null)
				{
					// It isn't null. Let's check for compatible interfaces
					if (!(value is IList || value is IListSource))
						throw new ArgumentException("Invalid data source, should be IList or IListSource");
				}

				if (_dataSource != value)
				{
					// Reconnects inside BeginUpdate and EndUpdate so the rebuild paints once.
					BeginUpdate(); // Reentrant
					try { SetDataConnection(value, false); }
					finally { EndUpdate(); }   // Reentrant
				}
			}
		}

		/// <summary>
		/// Replaces all columns with one per browsable property of the type, in TypeDescriptor
		/// order, 200 wide, titled by display name and keyed by property name.
		/// </summary>
		public void CreateColumns(Type dataType)
		{
			Columns.Clear();
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(dataType);
			foreach (PropertyDescriptor d in properties)
			{
				if (d.IsBrowsable)
				{
					TreeGridColumn col = new TreeGridColumn();
					col.Width = 200;
					col.Title = d.DisplayName;
					col.ColumnName = d.Name;
					Columns.Add(col);
				}
			}
		}

		/// <summary>
		/// A new BindingContext can give a different currency manager, so the current source is
		/// reconnected with force, except while SetDataConnection itself is running.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			if (!_dataIgnoreContextChange)
			{
				if (_dataSource != null)
					SetDataConnection(_dataSource, true);
			}
			base.OnBindingContextChanged(e);
		}

		protected void SetDataConnection(object dataSource, bool force)
		{
			SetDataConnection(dataSource, force, false);
		}


		/// <summary>
		/// A changed source, compared by reference, first goes to DataSourcePreprocess, marks rows
		/// as not rebuilt and moves the Disposed hook to the new component. When forced or changed,
		/// the manager is taken from BindingContext (none for DBNull), events are rewired only if
		/// the manager differs, and rows are cleared without a manager or rebuilt when the source
		/// changed, rows were never built, or forceDataBind is set.
		/// </summary>
		protected void SetDataConnection(object dataSource, bool force, bool forceDataBind)
		{
			lock (Locker)
			{
				_dataIgnoreContextChange = true;
				bool sourceChanged = dataSource != _dataSource;
				if (sourceChanged)
				{
					if (dataSource != null)
					{
						DataSourcePreprocess(dataSource);
					}

					_rowsNotRebuild = true;

					if (_dataSource is IComponent)
						((IComponent)_dataSource).Disposed -= new EventHandler(DataSourceDisposed);
					_dataSource = dataSource;
					if (_dataSource is IComponent)
						((IComponent)_dataSource).Disposed += new EventHandler(DataSourceDisposed);
				}
				// Detect if DataSource was changed OR contents updated OR explicitly asked to set connection
				if (force | sourceChanged)
				{
					// Get the manager of the new source
					CurrencyManager m = null;
					if ((_dataSource != null && BindingContext != null) && !(_dataSource == Convert.DBNull))
					{
						m = (CurrencyManager)BindingContext[_dataSource];
					}

					// if we have bound to ourselves, or we have not changed, there is nothing to do.
					if (m != _dataManager)
					{
						if (_dataManager != null)
						{
							// Unwire the previous databinding events
							_dataManager.ItemChanged -= new ItemChangedEventHandler(HandleDataItemChanged);
							_dataManager.PositionChanged -= new EventHandler(DataBindingPositionChanged);
						}

						_dataManager = m;

						if (_dataManager != null)
						{
							// Wire the new databinding events
							_dataManager.ItemChanged += new ItemChangedEventHandler(HandleDataItemChanged);
							_dataManager.PositionChanged += new EventHandler(DataBindingPositionChanged);
						}
					}

					if (_dataManager == null)
					{
						if (!IsDisposed)
							Rows.Clear();
					}
					else if ((sourceChanged || _rowsNotRebuild) | forceDataBind)
						DataBindingRefreshData();
				}
				_dataIgnoreContextChange = false;
			}
		}

		// Called when the dataguid connection has changed before the grid is rebound.
		protected virtual void DataSourcePreprocess(object datasource)
		{
		}

		/// <summary>
		/// Runs the handler again on the UI thread via Invoke when needed. Index -1 rebuilds all
		/// rows; any other index updates the matching top-level row. DataItemChanged is raised
		/// afterwards.
		/// </summary>
		private void HandleDataItemChanged(object sender, ItemChangedEventArgs e)
		{
			if (InvokeRequired)
				Invoke(new ItemChangedEventHandler(HandleDataItemChanged), new object[] { sender, e });
			else
			{
				if (IsDisposed) throw new ObjectDisposedException(Name);

				if (e.Index == -1)
				{
					DataBindingRefreshData();
				}
				else
				{
					DataBindingValueChanged((IList)_dataManager.List, e.Index);
				}

				OnDataItemChanged(e);
			}
		}

		public event ItemChangedEventHandler DataItemChanged;

		protected virtual void OnDataItemChanged(ItemChangedEventArgs e)
		{
			if (DataItemChanged != null)
				DataItemChanged(this, e);
		}

		/// <summary>
		/// Replaces the DataValue of the top-level row at the same index, relying on
		/// DataBindingRefreshData having added rows in list order.
		/// </summary>
		protected virtual void DataBindingValueChanged(IList list, int indexInDataSource)
		{
			if (IsDisposed) throw new ObjectDisposedException(Name);

			Rows[indexInDataSource].DataValue = _dataManager.List[indexInDataSource];
		}

		/// <summary>
		/// Maps the manager position to ActiveRow; -1 or a position past the top-level row count
		/// clears it.
		/// </summary>
		protected virtual void DataBindingPositionChanged(object sender, EventArgs e)
		{
			if (IsDisposed) throw new ObjectDisposedException(Name);

			if (_dataManager != null)
			{
				if (_dataManager.Position == -1 || Rows.Count <= _dataManager.Position)
					ActiveRow = null;
				else
					ActiveRow = Rows[_dataManager.Position];
			}
		}

		protected CurrencyManager DataManager
		{
			get { return _dataManager; }
		}

		/// <summary>
		/// Pushes the active row back to the manager: null becomes -1, any other row its index in
		/// top-level Rows.
		/// </summary>
		protected virtual void DataBindingChangePosition(TreeGridRow row)
		{
			if (IsDisposed) throw new ObjectDisposedException(Name);

			if (_dataManager != null)
			{
				if (row == null)
					_dataManager.Position = -1;
				else
					_dataManager.Position = Rows.IndexOf(row);
			}
		}

		/// <summary>
		/// Does nothing without a manager.
		/// </summary>
		public void DataBindingRefreshData()
		{
			if (_dataManager != null)
				DataBindingRefreshData(_dataManager.List);
		}

		/// <summary>
		/// Rebuilds top-level rows from the list in order inside BeginUpdate and EndUpdate. Each
		/// row gets its value, joins Rows and is then populated. The active row is restored to the
		/// first new row holding the same object by reference; if none matches, ActiveRow is
		/// cleared. A null item throws before DataBindingRowsReady, so _rowsNotRebuild stays true
		/// and the next forced connection rebuilds again.
		/// </summary>
		public virtual void DataBindingRefreshData(IList dataSource)
		{
			if (IsDisposed) throw new ObjectDisposedException(Name);

			BeginUpdate();
			try
			{
			object savedRowData = ActiveRow != null ? ActiveRow.DataValue : null;
			bool foundSavedActiveRow = false;

			Clear();

			foreach (object o in dataSource)
			{
				if (o == null)
					throw new InvalidOperationException("Collection cannot contain null objects");

				TreeGridRow r = new TreeGridRow();
				r.SetDataValue(o);
				Rows.Add(r);
				r.Populate();

				if (o == savedRowData && !foundSavedActiveRow)
				{
					ActiveRow = r;
					foundSavedActiveRow = true;
				}
			}

			if (!foundSavedActiveRow)
				ActiveRow = null;
			}
			finally
			{
			EndUpdate();
			}
			DataBindingRowsReady();
		}

		protected void DataBindingRowsReady()
		{
			_rowsNotRebuild = false;
		}

		/// <summary>
		/// A disposed source component disconnects the grid.
		/// </summary>
		private void DataSourceDisposed(object sender, EventArgs e)
		{
			SetDataConnection(null, true);
		}

		/// <summary>
		/// During Dispose neither the base event nor the position push runs.
		/// </summary>
		protected override void OnActiveRowChanged(EventArgs e)
		{
			if (!_disposing)
			{
				base.OnActiveRowChanged(e);
				DataBindingChangePosition(ActiveRow);
			}
		}
		#endregion

		/// <summary>
		/// Full expander image width, or 0 without an image list; used to place the edit control.
		/// </summary>
		private int treeImageSize
		{
			get { return TreeImageList == null ? 0 : TreeImageList.ImageSize.Width; }
		}

		/// <summary>
		/// Same as EditCellEx, returning only whether the edit was committed.
		/// </summary>
		public bool EditCell(TreeGridRow row, TreeGridColumn column, Control control)
		{
			return EditCellEx(row, column, control).Commit;
		}
		/// <summary>
		/// Blocks the caller until CommitEditCell or CancelEditCell ends the edit; a second call
		/// during an edit throws. Example: a tree column at Level 2 with Indent 16 and 16-pixel
		/// tree images shifts the editor by 16+32 = 48 and narrows it by the same amount, then
		/// widens it by 2 and moves it 1 left.
		/// </summary>
		public EditResult EditCellEx(TreeGridRow row, TreeGridColumn column, Control control)
		{
			if (_editingCell) throw new InvalidOperationException("Can edit only one cell at a time");

			_editControl = control;
			_editingCell = true;

			Point p = RowToPoint(row);
			if (column.IsTreeColumn)
			{
				p.X += (row.Level-1) * Indent + 2 * treeImageSize;
			}

			bool showVertLines = GridLinesVertical;
			bool showHorizLines = GridLinesHorizontal;


			// One pixel past a vertical grid line, scrolled by HScroll; the height drops one pixel
			// for a horizontal grid line.
			p.Offset(column.Position + (showVertLines ? 1 : 0) - HScroll, 0);

			Rectangle r = new Rectangle(p, new Size(
				column.Width - (showVertLines ? 1 : 0), RowHeight - (showHorizLines ? 1 : 0)));
			if (column.IsTreeColumn)
			{
				r.Width -= (row.Level-1) * Indent + 2 * treeImageSize;
				r.Width += 2;
				r.Offset(-1, 0);
			}
			control.SetBounds(r.X, r.Y, r.Width, r.Height);
			this.Controls.Add(control);
			control.SetBounds(r.X, r.Y, r.Width, r.Height);
			control.Focus();

			// Message Loop
			WindowsMessage msg = new WindowsMessage();
			// WaitMessage blocks until input arrives. PeekMessage with flags 0 leaves the message
			// queued so ProcessMessage can look at it first. If ProcessMessage ends the edit, the
			// _editingCell checks stop GetMessage, so the message stays queued and reaches its
			// target through the normal loop after EditCellEx returns.
			while (_editingCell)
			{
				/* Block and wait for any message */
				if (!WindowsAPI.WaitMessage())
					continue;
				while (_editingCell && WindowsAPI.PeekMessage(ref msg, new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero), 0, 0, 0))
				{
					if (ProcessMessage(control, msg))
					{
						// Consume the event
						WindowsMessage discard = new WindowsMessage();
						WindowsAPI.GetMessage(ref discard, 0, 0, 0);
					}
					else if (_editingCell && WindowsAPI.GetMessage(ref msg, 0, 0, 0))
					{

						// Messages for the editor itself go through PreProcessMessage first;
						// handled ones are not dispatched.
						if (msg.Handle == control.Handle)
						{
							Message m = Message.Create(msg.Handle, msg.Message, msg.wParam, msg.lParam);
							if (control.PreProcessMessage(ref m))
								continue;
						}

						WindowsAPI.TranslateMessage(ref msg);
						WindowsAPI.DispatchMessage(ref msg);
					}
				}
			}
			// The editor is removed from Controls only here, after the loop ends.
			Controls.Remove(_editControl);
			return _editResult;
		}

		/// <summary>
		/// For the activation, focus, close, system command, keyboard and mouse button or wheel
		/// messages listed, messages aimed at the editor, or at parts that CustomCombo or TextBoxEx
		/// claims, pass through. Any other target ends the edit: a left button down commits and the
		/// rest cancel. Unlisted messages pass untouched.
		/// </summary>
		private bool ProcessMessage(Control control, WindowsMessage msg)
		{
			switch (msg.Message)
			{
				case 0x0006: /*Win.WM.ACTIVATE*/
				case 0x0007: /*Win.WM.SETFOCUS*/
				case 0x0010: /*Win.WM.CLOSE*/
				case 0x001c: /* Win.WM.ACTIVATEAPP*/
				case 0x0021:	/*Win.WM.MOUSEACTIVATE*/
				case 0x00A1: /* Win.WM.NCLBUTTONDOWN*/
				case 0x00A2: /* Win.WM.NCLBUTTONUP*/
				case 0x00A4:    /*WM_NCRBUTTONDOWN*/
				case 0x00A5:    /*WM_NCRBUTTONUP*/
				case 0x00A7: /* Win.WM.NCMBUTTONDOWN*/
				case 0x00A8: /* Win.WM.NCMBUTTONUP*/
				case 0x00AB: /* Win.WM.NCXBUTTONDOWN*/
				case 0x00AC: /* Win.WM.NCXBUTTONUP*/
				case 0x0100: /* Win.WM.KEYDOWN*/
				case 0x0101: /* Win.WM.KEYUP*/
				case 0x0112: /* Win.WM.SYSCOMMAND*/
				case 0x0201: /* Win.WM.LBUTTONDOWN*/
				case 0x0202: /* Win.WM.LBUTTONUP*/
				case 0x0204: /* Win.WM.RBUTTONDOWN*/
				case 0x0205: /* Win.WM.RBUTTONUP*/
				case 0x0207: /* Win.WM.MBUTTONDOWN*/
				case 0x0208: /* Win.WM.MBUTTONUP*/
				case 0x020a: /* Win.WM.MOUSEWHEEL */
				case 0x020b: /* Win.WM.XBUTTONDOWN*/
				case 0x020c: /* Win.WM.XBUTTONUP*/
					if (msg.Handle == control.Handle ||
						(control is CustomCombo && ((CustomCombo)control).CheckHitControl(msg.Handle)) ||
						(control is TextBoxEx && ((TextBoxEx)control).CheckHitControl(msg.Handle)))
						return false;
					// Process here
					if (msg.Message == 0x0201 /* Win.WM.LBUTTONDOWN */)
						CommitEditCell();
					else
						CancelEditCell();
					break;
			}
			return false;
		}

		public void CancelEditCell() { CancelEditCell(null); }

		/// <summary>
		/// EndEditCell runs first and stops the loop; the result and tag are then read by
		/// EditCellEx when it returns.
		/// </summary>
		public void CancelEditCell(object tag)
		{
			EndEditCell();
			_editResult.Commit = false;
			_editResult.Tag = tag;
		}

		public void CommitEditCell() { CommitEditCell(null); }

		public void CommitEditCell(object tag)
		{
			EndEditCell();
			_editResult.Commit = true;
			_editResult.Tag = tag;
		}

		/// <summary>
		/// Clearing the flag ends the loop in EditCellEx; focus returns to the grid and the editor
		/// is hidden.
		/// </summary>
		private void EndEditCell()
		{
			_editingCell = false;
			Focus();
			_editControl.Hide();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The editor's bounds are set once, so scrolling is ignored while editing to keep rows
			// from moving under it.
			if (_editingCell) return;
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Double-clicking a column header autosizes that column; elsewhere in the header, all
		/// columns smartly.
		/// </summary>
		protected override void OnHeaderDoubleClick(TreeGridHeaderEventArgs e)
		{
			base.OnHeaderDoubleClick(e);
			if (e.Column != null)
				AutosizeColumn(e.Column);
			else
				AutosizeColumns(true);
		}

		#region Autosize Columns with Smart option
		/// <summary>
		/// Without smart, plain autosize. With smart, sizable columns are autosized and fitted to
		/// the list width less fixed columns. Stretch example: space 600, widths 100 and 200:
		/// average 450, spare (600-450)/2 = 75, rate 600/450; widths 133+75 = 208 and 266+75 = 341,
		/// total 549, and the widest gets 51 more, ending at 392. ColumnLayoutChanged is raised
		/// when any sizable width was found.
		/// </summary>
		public void AutosizeColumns(bool smart)
		{
			if (!smart)
				AutosizeColumns();
			else
			{
				BeginUpdate();
				try
				{
					int startsize = ListBounds.Width;
					// We have 2 conditions to perfom this task
					// 1) Width is larger than ClientSize
					// 2) Width is smaller than ClientSize
					int total = 0, i = 0;
					TreeGridColumn wider = null;
					foreach (TreeGridColumn c in Columns)
					{
						if (c.Sizable)
						{
							i++;
							AutosizeColumn(c);
							if (wider == null || wider.Width < c.Width)
								wider = c;
							total += c.Width;
						}
						else
							startsize -= c.Width;
					}
					if (total > 0)
					{
						if (total < startsize) // We need to stretch the columns
						{
							total = (total + startsize) / 2; // Average of both
							int avgSpare = (startsize - total) / i; // Calc avg of spare
							// Calc current rate
							double rate = (double)startsize / (double)total;
							total = 0;
							foreach (TreeGridColumn c in Columns)
							{
								if (c.Sizable)
								{
									c.Width = (int)(((double)c.Width) * rate) + avgSpare;
									total += c.Width;
								}
							}
						}
						else // We need to shrink the columns
						{
							// Shrink: every column wider than half the space, fixed ones included,
							// loses its share of the overflow. Example: space 600, widths 500 and
							// 400: rate 300/900; 500 drops to 334 and 400 to 267, total 601, and
							// the widest is trimmed by 1 to 333.
							ArrayList sizable = new ArrayList();
							int totalsize = 0;
							foreach (TreeGridColumn c in Columns)
							{
								if (c.Width > startsize / 2)
								{ // Oversized
									sizable.Add(c);
									totalsize += c.Width;
								}
							}
							double rate = (double)(total - startsize) / (double)totalsize;
							total -= totalsize;
							foreach (TreeGridColumn c in sizable)
							{
								c.Width -= (int)(((double)c.Width) * rate);
								total += c.Width;
							}
						}
						// The widest column absorbs the remaining rounding difference unless that
						// would leave it zero or negative.
						if (wider.Width + startsize - total > 0)
							wider.Width += startsize - total;

						OnColumnLayoutChanged(EventArgs.Empty);
					}
				}
				finally
				{
					EndUpdate();
				}
			}
		}
		#endregion


		#region CopyData (Clipboard and file)
		/// <summary>
		/// Copies data to Clipboard, using IsVisible property for filtering.
		/// </summary>
		public void CopyData()
		{
			// int.MaxValue as maxLevel places no practical depth limit.
			CopyData(int.MaxValue);
		}

		/// <summary>
		/// Copies selected data to Clipboard, using IsVisible property for filtering.
		/// </summary>
		public void CopyData(IList selection)
		{
			CopyData(int.MaxValue, selection);
		}

		/// <summary>
		/// Copies data to Clipboard, using IsVisible and maxLevel for filtering.
		/// </summary>
		/// <param name="maxLevel">MaxLevel for filtering.</param>
		public void CopyData(int maxLevel)
		{
			CopyData(maxLevel, null);
		}

		/// <summary>
		/// Copies data to Clipboard, using IsVisible and maxLevel for filtering.
		/// </summary>
		/// <param name="maxLevel">MaxLevel for filtering.</param>
		public virtual void CopyData(int maxLevel, IList selection)
		{
			// Puts two formats on the clipboard: tab-separated text, and CSV with the culture list
			// separator encoded with Encoding.Default. The CSV bytes go in a new MemoryStream
			// because the original is disposed when its using block ends. With true, the data
			// stays on the clipboard after the application exits.
			DataObject dataObj = new DataObject();
			using (StringWriter writer = new StringWriter(new StringBuilder()))
			{
				PutCSV(writer, "\t", Environment.NewLine, maxLevel, selection);
				dataObj.SetData(DataFormats.Text, writer.GetStringBuilder().ToString());
			}
			using (MemoryStream stream = new MemoryStream())
			{
				using (StreamWriter writer = new StreamWriter(stream, Encoding.Default))
				{
					PutCSV(writer, CultureInfo.CurrentCulture.TextInfo.ListSeparator, Environment.NewLine, maxLevel, selection);
					writer.Flush();
					writer.BaseStream.Position = 0;
					dataObj.SetData(DataFormats.CommaSeparatedValue, new MemoryStream(stream.ToArray()));
				}
			}
			Clipboard.SetDataObject(dataObj, true);
		}

		/// <summary>
		/// Copies data to the stream passed as parameter, using IsVisible, and CultureInfo.CurrentCulture.TextInfo.ListSeparator properties for filtering and delimiting, respectively.
		/// </summary>
		/// <param name="writer">Writer used to write data.</param>
		public void SaveData(TextWriter writer)
		{
			SaveData(writer, int.MaxValue);
		}

		/// <summary>
		/// Copies data to the stream passed as parameter, using IsVisible, and CultureInfo.CurrentCulture.TextInfo.ListSeparator properties for filtering and delimiting, respectively.
		/// </summary>
		/// <param name="writer">Writer used to write data.</param>
		public void SaveData(TextWriter writer, IList selection)
		{
			SaveData(writer, int.MaxValue, selection);
		}

		/// <summary>
		/// Copies data to the stream passed as parameter, using IsVisible, and CultureInfo.CurrentCulture.TextInfo.ListSeparator properties for filtering and delimiting, respectively.
		/// </summary>
		/// <param name="writer">Writer used to write data.</param>
		/// <param name="maxLevel">Max level for filtering.</param>
		public void SaveData(TextWriter writer, int maxLevel)
		{
			SaveData(writer, maxLevel, null);
		}

		/// <summary>
		/// Copies data to the stream passed as parameter, using IsVisible, and CultureInfo.CurrentCulture.TextInfo.ListSeparator properties for filtering and delimiting, respectively.
		/// </summary>
		/// <param name="writer">Writer used to write data.</param>
		/// <param name="maxLevel">Max level for filtering.</param>
		public void SaveData(TextWriter writer, int maxLevel, IList selection)
		{
			// Writes the culture-separated form to the caller's writer, which stays open.
			PutCSV(writer, CultureInfo.CurrentCulture.TextInfo.ListSeparator, Environment.NewLine, maxLevel, selection);
		}

		/// <summary>
		/// If any column is selected, only selected columns are exported, otherwise all. A title
		/// line comes first, then the rows recursively.
		/// </summary>
		private void PutCSV(TextWriter writer, string columnSeparator, string rowSeparator, int maxLevel, IList selection)
		{
			bool first = true;
			bool usingSelectedColumns = false;
			foreach (TreeGridColumn col in Columns)
			{
				if (!col.Selected)
				{
				}
				else
				{
					usingSelectedColumns = true;
					break;
				}
			}
			foreach (TreeGridColumn col in Columns)
			{
				if (usingSelectedColumns && !col.Selected)
				{
				}
				else
				{
					if (!first)
						writer.Write(columnSeparator);
					PutCSVField(writer, col.Title, columnSeparator, rowSeparator);
					first = false;
				}
			}
			writer.Write(rowSeparator);
			PutCsvRows(Rows, writer, columnSeparator, rowSeparator, maxLevel, selection, usingSelectedColumns);
		}

		/// <summary>
		/// Null becomes empty and the field is trimmed. A field containing a separator is quoted
		/// with inner quotes doubled; afterwards non-breaking spaces, CR, LF and tabs become
		/// spaces. With a tab separator "a\tb" is written as "a b" in quotes.
		/// </summary>
		private void PutCSVField(TextWriter writer, string field, string columnSeparator, string rowSeparator)
		{
			if (field == null)
				field = "";
			field = field.Trim();
			if (field.IndexOf(rowSeparator) != -1 || field.IndexOf(columnSeparator) != -1)
			{
				field = field.Replace("\"", "\"\"");
				field = "\"" + field + "\"";
			}
			field = field.Replace((char)160, (char)32).Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
			writer.Write(field);
		}

		/// <summary>
		/// Depth-first export. A selection list keeps only rows whose DataValue it contains, but
		/// children are still visited when a parent is skipped. maxLevel drops by one per level: 0
		/// exports only this level, 1 adds one level of children.
		/// </summary>
		private void PutCsvRows(TreeGridRowCollection rows, TextWriter writer, string columnSeparator, string rowSeparator, int maxLevel, IList selection, bool hasSelectedColumns)
		{
			bool first;
			foreach (TreeGridRow row in rows)
			{
				// If i passed a collection of data, only copy it to the clipboard.
				bool copyToClip = true;
				if (selection != null)
				{
					copyToClip = (row.DataValue != null) && selection.Contains(row.DataValue);
				}
				if (copyToClip)
				{
					first = true;
					foreach (TreeGridColumn col in Columns)
					{
						if (hasSelectedColumns && !col.Selected)
						{
						}
						else
						{
							if (!first)
								writer.Write(columnSeparator);
							PutCSVField(writer, row[col].Text, columnSeparator, rowSeparator);
							first = false;
						}
					}
					writer.Write(rowSeparator);
				}
				if (row.Rows.Count > 0 && maxLevel != 0)
					PutCsvRows(row.Rows, writer, columnSeparator, rowSeparator, maxLevel - 1, selection, hasSelectedColumns);
			}
		}
		#endregion
	}
}
