/*
 * Checks two editing pieces through their public surface. The first is the type converter
 * registered for IndentSize, which reads and writes four-number text and supplies a designer
 * default. The second is TimePickerBox, whose Text setter parses several hour-and-minute forms
 * into Value. The picker test runs on its own STA thread through Ui.Run. It sets the thread
 * culture first, because the separators the parse accepts come from that culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Elvezo;
using Elvezo.Windows.Forms;
using Xunit;

namespace Controls.Tests
{
	public class EditorTests
	{
		[Fact]
		public void IndentSizeConverter_ReadsFourValuesSeparatedByCommasOrSemicolons_AndWritesThemBack()
		{
			// The converter is found through TypeDescriptor, as a designer finds it, so the next
			// check also proves that IndentSize is tied to IndentSizeConverter.
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(IndentSize));
			Assert.IsType<IndentSizeConverter>(converter);

			Assert.Equal(new IndentSize(0, 0, 0, 0), converter.ConvertFromInvariantString("0,0,0,0"));
			Assert.Equal(new IndentSize(2, 2, 2, 2), converter.ConvertFromInvariantString("2; 2; 2; 2"));
			// Commas, semicolons and extra spaces can be mixed in one string, and the four numbers
			// go in order to Left, Top, Right and Bottom.
			IndentSize indent = (IndentSize)converter.ConvertFromInvariantString("1;2, 3 ;4");
			Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { indent.Left, indent.Top, indent.Right, indent.Bottom });
			// Output uses "; " between values even though this input mixed commas in.
			Assert.Equal("1; 2; 3; 4", converter.ConvertToInvariantString(indent));
			// Three values are rejected rather than padded out to four.
			Assert.Throws<ArgumentException>(() => converter.ConvertFromInvariantString("1, 2, 3"));

			// The designer default of LayoutBar.Margins is written in this form.
			DefaultValueAttribute margins = (DefaultValueAttribute)TypeDescriptor.GetProperties(typeof(LayoutBar))["Margins"]
				.Attributes[typeof(DefaultValueAttribute)];
			// The attribute's Value compares equal to an IndentSize, so the default is held as a
			// converted value, not as text.
			Assert.Equal(new IndentSize(2, 2, 2, 2), margins.Value);
		}

		[Fact]
		public void TimePickerBox_ParsesHoursAndMinutesInEachForm_AndFlagsBadTextInsteadOfThrowing()
		{
			Ui.Run(() =>
			{
				// The box takes its separators from the current culture: ':' for time, ',' for decimals.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
				using (TimePickerBox box = new TimePickerBox { DispalyError = true })
				{
					int changes = 0;
					box.ValueChanged += (s, e) => changes++;

					box.Text = "1:30";
					Assert.Equal(new TimeValue(1, 30, 0), box.Value);
					Assert.False(box.ParseError);
					box.Text = "245";              // hmm: the last two digits are the minutes
					Assert.Equal(new TimeValue(2, 45, 0), box.Value);
					box.Text = "130";
					Assert.Equal(new TimeValue(1, 30, 0), box.Value);
					// 2,5 hours is 2 hours plus 0.5 × 60 = 30 minutes.
					box.Text = "2,5";              // decimal hours
					Assert.Equal(new TimeValue(2, 30, 0), box.Value);
					box.Text = "1,5";
					Assert.Equal(new TimeValue(1, 30, 0), box.Value);
					// Each of the five texts gave a value different from the one before, so each
					// raised ValueChanged once; for example, "130" after "245" moves 2:45 to 1:30.
					Assert.Equal(5, changes);

					// Bad text: flagged, the value stays, nothing is thrown.
					box.Text = "1:2:3";
					Assert.True(box.ParseError);
					box.Text = "abc";
					Assert.True(box.ParseError);
					Assert.Equal(new TimeValue(1, 30, 0), box.Value);
					// Still 5, so rejected text raised no ValueChanged.
					Assert.Equal(5, changes);

					// A good parse after bad text clears ParseError again.
					box.Text = "0:45";
					Assert.False(box.ParseError);
					Assert.Equal(new TimeValue(0, 45, 0), box.Value);
				}
			});
		}
	}
}
