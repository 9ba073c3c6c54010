/*
 * Checks LayoutBar layout, mouse hit-testing and keyboard focus on a real form that is shown. Each
 * test runs inside Ui.Run and calls Ui.Pump after every change before it measures anything. Item
 * positions are read back from ScreenRectangle and converted into bar coordinates; a hidden child
 * or a collapsed child reports an empty size. MouseBar calls the bar's protected handlers
 * directly, so the tests need no real input device.
 */
using System.Drawing;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Xunit;

namespace Controls.Tests
{
	public class LayoutBarTests
	{
		/// <summary>A bar the test can click with the mouse or press keys on, through the handlers a real click or key reaches.</summary>
		private sealed class MouseBar : LayoutBar
		{
			public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
			/// <summary>
			/// Sends the move first so the bar sees the pointer over the item before the press, in
			/// the order real input arrives.
			/// </summary>
			public void Press(Point p) { OnMouseMove(Mouse(p)); OnMouseDown(Mouse(p)); }
			public void Release(Point p) { OnMouseUp(Mouse(p)); }
			public void Click(Point p) { Press(p); Release(p); }
			/// <summary>
			/// Left button, one click, and no wheel delta.
			/// </summary>
			private static MouseEventArgs Mouse(Point p) { return new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0); }
		}

		private static Point Middle(Rectangle r)
		{
			// Uses integer halves. For Rectangle(10, 0, 41, 28), this gives (30, 14).
			return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
		}

		/// <summary>Where the bar last put the item, in bar coordinates.</summary>
		private static Rectangle Place(LayoutBar bar, ButtonItem item)
		{
			// ScreenRectangle is in screen coordinates; converting it keeps the assertions
			// independent of where the form appears.
			return bar.RectangleToClient(item.ScreenRectangle);
		}

		[Fact]
		public void LaysItemsOutInOrder_AHiddenItemTakesNoSpace_CategoryChildrenShowOnlyExpandedInStackLayout()
		{
			Ui.Run(() =>
			{
				using (Form form = new Form { ClientSize = new Size(500, 400) })
				{
					// Horizontal: items side by side in collection order, across the bar's height.
					LayoutBar bar = new LayoutBar { Bounds = new Rectangle(0, 0, 400, 28) };
					ButtonItem one = new ButtonItem("One"), two = new ButtonItem("Two"), three = new ButtonItem("Three");
					CategoryItem group = new CategoryItem("Group");
					ButtonItem inGroup = new ButtonItem("In group");
					group.Items.Add(inGroup);
					bar.Items.AddRange(new LayoutItem[] { one, two, three, group });
					form.Controls.Add(bar);
					form.Show();
					Ui.Pump(bar);

					Rectangle r1 = Place(bar, one), r2 = Place(bar, two), r3 = Place(bar, three);
					Assert.True(r1.Width > 0 && r2.Width > 0 && r3.Width > 0);
					// Uses <= so that touching edges pass; this test does not require a gap.
					Assert.True(r1.Right <= r2.Left && r2.Right <= r3.Left, r1 + " " + r2 + " " + r3);
					Assert.Equal(r1.Top, r3.Top);
					Assert.Equal(r1.Height, r3.Height);
					// An expanded category shows no children outside Stack layout.
					Assert.True(group.Expanded);
					// A child of an expanded category still gets no area in the horizontal style.
					Assert.Equal(Size.Empty, inGroup.ScreenRectangle.Size);

					// Hiding the second item moves the third into its place.
					two.Visible = false;
					Ui.Pump(bar);
					// The third item takes the second's old location exactly but keeps its own
					// size.
					Assert.Equal(new Rectangle(r2.Location, r3.Size), Place(bar, three));

					// Stack: a category's children follow it, indented, only while it is expanded.
					LayoutBar side = new LayoutBar { LayoutStyle = LayoutStyle.Stack, Bounds = new Rectangle(0, 40, 200, 300) };
					CategoryItem category = new CategoryItem("Category") { Expanded = false };
					ButtonItem first = new ButtonItem("First"), second = new ButtonItem("Second"), after = new ButtonItem("After");
					category.Items.AddRange(new LayoutItem[] { first, second });
					side.Items.AddRange(new LayoutItem[] { category, after });
					form.Controls.Add(side);
					Ui.Pump(side);
					Rectangle collapsed = Place(side, after);
					Assert.True(collapsed.Height > 0);
					// A child of a collapsed category has an empty rectangle.
					Assert.Equal(Size.Empty, first.ScreenRectangle.Size);

					category.Expanded = true;
					Ui.Pump(side);
					Rectangle f = Place(side, first), s = Place(side, second), a = Place(side, after);
					// The first child takes the slot that "after" held while collapsed, which is
					// directly below the category.
					Assert.Equal(collapsed.Top, f.Top);
					Assert.True(f.Bottom <= s.Top && s.Bottom <= a.Top, f + " " + s + " " + a);
					// For example, with an Indent of 16 and "after" at Left 0 with a width of 200,
					// the child sits at Left 16 with a width of 184.
					Assert.Equal(a.Left + side.Indent, f.Left);
					Assert.Equal(a.Width - side.Indent, f.Width);

					category.Expanded = false;
					Ui.Pump(side);
					// Collapsing again restores the exact earlier rectangle, so expanding and
					// collapsing leaves nothing behind.
					Assert.Equal(collapsed, Place(side, after));
				}
			});
		}

		[Fact]
		public void AClickInsideAnItemClicksThatItem_AClickBetweenItemsOrOffThePressedItemClicksNone()
		{
			Ui.Run(() =>
			{
				using (Form form = new Form { ClientSize = new Size(500, 100) })
				{
					MouseBar bar = new MouseBar { Bounds = new Rectangle(0, 0, 400, 28) };
					ButtonItem one = new ButtonItem("One"), two = new ButtonItem("Two"), off = new ButtonItem("Off") { Enabled = false };
					string clicks = "";
					foreach (ButtonItem item in new[] { one, two, off })
						item.Click += (s, e) => clicks += ((ButtonItem)s).Text + " ";
					bar.Items.AddRange(new LayoutItem[] { one, two, off });
					form.Controls.Add(bar);
					form.Show();
					Ui.Pump(bar);
					Rectangle r1 = Place(bar, one), r2 = Place(bar, two), r3 = Place(bar, off);
					// Requires a strict gap, so the point at r1.Right used later is between items
					// and not inside either one.
					Assert.True(r1.Right < r2.Left, "no gap between " + r1 + " and " + r2);

					bar.Click(Middle(r2));
					// Rectangle.Right and Bottom are exclusive, so Left with Bottom - 1 and Right
					// - 1 with Top are the last pixels inside the item.
					bar.Click(new Point(r1.Left, r1.Bottom - 1));           // corners are inside
					bar.Click(new Point(r1.Right - 1, r1.Top));
					// Clicks are recorded in the order they happened, so this also checks that
					// each click reached the right item.
					Assert.Equal("Two One One ", clicks);

					clicks = "";
					bar.Click(new Point(r1.Right, Middle(r1).Y));           // the gap between the two
					bar.Click(new Point(r3.Right + 5, Middle(r3).Y));       // past the last item
					bar.Click(Middle(r3));                                  // a disabled item
					// A press on one item with a release on another must fire neither item.
					bar.Press(Middle(r1));                                  // pressed on one, released on two
					bar.Release(Middle(r2));
					Assert.Equal("", clicks);
					// After the cancelled press, a fresh click on the same item still works, so no
					// pressed state is left over.
					bar.Click(Middle(r1));
					Assert.Equal("One ", clicks);
				}
			});
		}

		[Fact]
		public void UpOnAnEmptyStackBarFocusesNothing()
		{
			Ui.Run(() =>
			{
				using (Form form = new Form { ClientSize = new Size(200, 200) })
				{
					MouseBar bar = new MouseBar { LayoutStyle = LayoutStyle.Stack, Focusable = true, Bounds = new Rectangle(0, 0, 150, 150) };
					form.Controls.Add(bar);
					form.Show();
					Ui.Pump(bar);
					// On a focusable stack bar with no items, Up must leave FocusedItem null
					// instead of throwing or picking something.
					bar.Key(Keys.Up);
					Assert.Null(bar.FocusedItem);
				}
			});
		}
	}
}
