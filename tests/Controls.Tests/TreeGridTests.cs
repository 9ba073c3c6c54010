/*
 * Drives TreeGrid through its public surface, each test body running inside Ui.Run so the control
 * is created on a thread set up as a UI thread. The first test builds a small row tree and follows
 * it through nesting, levels, sibling positions, visible-row counts as rows expand and collapse,
 * mapping between shown index and row, and removal of a subtree. The second binds a list of Person
 * objects through DataSource and checks the text each bound column shows, including the fallback
 * texts for a null value and a missing property. The second test also checks that a refused data
 * source leaves no update open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Xunit;

namespace Controls.Tests
{
	public class TreeGridTests
	{
		/// <summary>
		/// The bound columns read these properties by name; Person has no Salary, which is what the
		/// column "M" relies on.
		/// </summary>
		public sealed class Person
		{
			public string Name { get; set; }
			public int Age { get; set; }
			public string Note { get; set; }
		}
		[Fact]
		public void RowsNest_KnowLevelAndPosition_CountShownRowsAsTheyExpandAndCollapse_AndLeaveWithTheirSubrows()
		{
			Ui.Run(() =>
			{
				using (TreeGrid grid = new TreeGrid())
				{
					TreeGridColumn name = new TreeGridColumn { ColumnName = "Name", IsTreeColumn = true };
					grid.Columns.Add(name);
					int expandedEvents = 0, collapsedEvents = 0;
					grid.RowExpanded += (s, e) => expandedEvents++;
					grid.RowCollapsed += (s, e) => collapsedEvents++;

					// a { a1, a2 { a2x } }, b, and c { c1 } built before it joins the grid.
					TreeGridRow a = new TreeGridRow(), a1 = new TreeGridRow(), a2 = new TreeGridRow(), a2x = new TreeGridRow();
					TreeGridRow b = new TreeGridRow(), c = new TreeGridRow(), c1 = new TreeGridRow();
					grid.Rows.Add(a);
					a.Rows.Add(a1);
					a.Rows.Add(a2);
					a2.Rows.Add(a2x);
					grid.Rows.Add(b);
					c.Rows.Add(c1);
					// c1 was added to c before c joined the grid, so it has no grid yet; adding c
					// must carry c1 along.
					Assert.Null(c1.TreeGrid);
					grid.Rows.Add(c);

					TreeGridRow root = grid.Rows.Parent;
					Assert.Same(root, a.Parent);
					Assert.Same(a2, a2x.Parent);
					// Levels count from the root at 0: a is 1, a1 under a is 2, and a2x under a2
					// under a is 3.
					Assert.Equal(new[] { 0, 1, 1, 2, 3, 1, 2 }, new[] { root.Level, a.Level, b.Level, a1.Level, a2x.Level, c.Level, c1.Level });
					// Position is the index among siblings: b is the second top-level row, so 1,
					// and a2x is a2's only child, so 0.
					Assert.Equal(new[] { 0, 1, 2, 0, 1, 0 }, new[] { a.Position, b.Position, c.Position, a1.Position, a2.Position, a2x.Position });
					// Every row in the grid has a cell per column, including rows that came with their parent.
					Assert.Same(grid, c1.TreeGrid);
					Assert.NotNull(c1[name]);
					c1[name].Text = "c1";
					Assert.Equal("c1", c1[name].Text);

					// New rows are collapsed: only the top-level rows are shown.
					Assert.Equal(3, root.VisibleChildren);
					a.Expanded = true;
					// Expanding a shows a1 and a2 under the three top-level rows: 3 + 2 = 5.
					Assert.Equal(5, root.VisibleChildren);
					a2.Expanded = true;
					// a2x is now shown as well, since a is open: 5 + 1 = 6.
					Assert.Equal(6, root.VisibleChildren);
					a.Expanded = false;
					// Collapsing a hides a1, a2 and a2x together, leaving the three top-level
					// rows.
					Assert.Equal(3, root.VisibleChildren);
					a.Expanded = true;             // a2 stayed expanded
					Assert.Equal(6, root.VisibleChildren);
					// Three expansions (a, a2, then a again) and one collapse, so each Expanded
					// change raises exactly one event.
					Assert.Equal(3, expandedEvents);
					Assert.Equal(1, collapsedEvents);

					grid.ExpandAll();
					// ExpandAll also opens c, so c1 joins the six rows shown before: 7.
					Assert.Equal(7, root.VisibleChildren);
					// Shown order: a, a1, a2, a2x, b, c, c1.
					int level;
					// Index 3 is the fourth shown row, a2x; the level given here is 2, one less
					// than a2x.Level, which was 3.
					Assert.Same(a2x, grid.IndexToRow(3, out level));
					Assert.Equal(2, level);
					// c is the sixth shown row (a, a1, a2, a2x, b, c), so its index is 5.
					Assert.Equal(5, grid.RowToIndex(c));
					Assert.Same(c1, grid.GetNextRow(c));

					grid.CollapseAll();
					Assert.Equal(3, root.VisibleChildren);
					// CollapseAll closes nested rows too, unlike collapsing a alone, which left a2
					// open.
					Assert.False(a2.Expanded);

					// Removing an expanded row takes its subrows out of the grid with it.
					grid.ExpandAll();
					a.Rows.Remove(a2);
					// With everything expanded, losing a2 and a2x leaves a, a1, b, c and c1 shown:
					// 7 - 2 = 5.
					Assert.Equal(5, root.VisibleChildren);
					Assert.Null(a2.Parent);
					Assert.Equal(-1, a2.Position);
					Assert.Null(a2.TreeGrid);
					Assert.Null(a2x.TreeGrid);
					// The removed subtree keeps its own structure; only its link to a and to the
					// grid is cut.
					Assert.Same(a2, a2x.Parent);
					Assert.Equal(1, a.Rows.Count);
					// With a2 gone, the shown row after a1 is b.
					Assert.Same(b, grid.GetNextRow(a1));
				}
			});
		}

		[Fact]
		public void ADataSourceFillsOneRowPerObject_BoundCellsShowItsProperties_AMissingPropertyShowsDataNoPropertyText()
		{
			Ui.Run(() =>
			{
				using (Form form = new Form())
				using (TreeGrid grid = new TreeGrid { DataNoPropertyText = "(none)", DataNullText = "-" })
				{
					TreeGridColumn name = new TreeGridColumn { ColumnName = "Who", TextProperty = "Name" };
					TreeGridColumn age = new TreeGridColumn { ColumnName = "Age" };              // bound through its ColumnName
					TreeGridColumn note = new TreeGridColumn { ColumnName = "N", TextProperty = "Note" };
					// Person has no Salary property, so every cell of this column shows
					// DataNoPropertyText.
					TreeGridColumn missing = new TreeGridColumn { ColumnName = "M", TextProperty = "Salary" };
					grid.Columns.AddRange(new[] { name, age, note, missing });
					form.Controls.Add(grid);

					List<Person> people = new List<Person>
					{
						new Person { Name = "Ann", Age = 31, Note = "lead" },
						new Person { Name = "Bob", Age = 7 },
					};
					grid.DataSource = people;

					Assert.Equal(2, grid.Rows.Count);
					TreeGridRow ann = grid.Rows[0], bob = grid.Rows[1];
					Assert.Same(people[0], ann.DataValue);
					// The int Age is shown as its text "31".
					Assert.Equal(new[] { "Ann", "31", "lead", "(none)" }, new[] { ann[name].Text, ann[age].Text, ann[note].Text, ann[missing].Text });
					// Bob's Note is null, so his cell shows DataNullText "-"; the missing property
					// still shows "(none)".
					Assert.Equal(new[] { "Bob", "7", "-", "(none)" }, new[] { bob[name].Text, bob[age].Text, bob[note].Text, bob[missing].Text });

					// A null object is refused, and the update the grid opened for the rebuild is closed again.
					Assert.Throws<InvalidOperationException>(() => grid.DataSource = new List<Person> { people[0], null });
					// An EndUpdate with no update open throws, so this throwing shows that the
					// refused assignment left none open.
					Assert.Throws<InvalidOperationException>(() => grid.EndUpdate());
				}
			});
		}
	}
}
