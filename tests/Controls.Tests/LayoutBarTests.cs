using System.Drawing;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Xunit;

namespace Controls.Tests
{
	public class LayoutBarTests
	{
		/// <summary>Where the bar last put the item, in bar coordinates.</summary>
		private static Rectangle Place(LayoutBar bar, ButtonItem item)
		{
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
					Assert.True(r1.Right <= r2.Left && r2.Right <= r3.Left, r1 + " " + r2 + " " + r3);
					Assert.Equal(r1.Top, r3.Top);
					Assert.Equal(r1.Height, r3.Height);
					// An expanded category shows no children outside Stack layout.
					Assert.True(group.Expanded);
					Assert.Equal(Size.Empty, inGroup.ScreenRectangle.Size);

					// Hiding the second item moves the third into its place.
					two.Visible = false;
					Ui.Pump(bar);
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
					Assert.Equal(Size.Empty, first.ScreenRectangle.Size);

					category.Expanded = true;
					Ui.Pump(side);
					Rectangle f = Place(side, first), s = Place(side, second), a = Place(side, after);
					Assert.Equal(collapsed.Top, f.Top);
					Assert.True(f.Bottom <= s.Top && s.Bottom <= a.Top, f + " " + s + " " + a);
					Assert.Equal(a.Left + side.Indent, f.Left);
					Assert.Equal(a.Width - side.Indent, f.Width);

					category.Expanded = false;
					Ui.Pump(side);
					Assert.Equal(collapsed, Place(side, after));
				}
			});
		}
	}
}
