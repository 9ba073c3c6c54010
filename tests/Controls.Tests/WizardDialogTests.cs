using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Xunit;

namespace Controls.Tests
{
	public class WizardDialogTests
	{
		/// <summary>A wizard as a program writes one: the built-in welcome page, then a page of its own.</summary>
		private sealed class TestWizard : WizardDialog
		{
			public readonly List<string> Steps = new List<string>();
			public readonly WizardPage Page = new WizardPage { Title = "Details" };

			public TestWizard()
			{
				wizardPanel.Controls.Add(Page);
			}

			public WizardPanel Panel { get { return wizardPanel; } }
			public WizardPageWelcome Welcome { get { return wizardPanel.Controls.OfType<WizardPageWelcome>().Single(); } }

			protected override void OnNext() { Steps.Add("next"); }
			protected override void OnBack() { Steps.Add("back"); }
		}

		private static string Enabled(WizardPanel panel)
		{
			return string.Join(" ", new[] { "back", "next", "finish", "cancel" }.Where(code => panel.Buttons[code].Enabled));
		}

		[Fact]
		public void StepsFromTheWelcomePageToTheNextAndBack()
		{
			Ui.Run(() =>
			{
				using (TestWizard wizard = new TestWizard())
				{
					wizard.Show();
					Application.DoEvents();
					Assert.True(wizard.Welcome.Visible);
					Assert.False(wizard.Page.Visible);
					Assert.Equal("next cancel", Enabled(wizard.Panel));

					wizard.Panel.Buttons["next"].PerformClick();
					Application.DoEvents();
					Assert.False(wizard.Welcome.Visible);
					Assert.True(wizard.Page.Visible);
					Assert.Equal("back finish cancel", Enabled(wizard.Panel));

					wizard.Panel.Buttons["back"].PerformClick();
					Application.DoEvents();
					Assert.True(wizard.Welcome.Visible);
					Assert.False(wizard.Page.Visible);
					Assert.Equal("next cancel", Enabled(wizard.Panel));
					Assert.Equal(new[] { "next", "back" }, wizard.Steps);
					wizard.Close();
				}
			});
		}
	}
}
