/*
 * Drives a WizardDialog subclass that adds one page after the built-in welcome page and records
 * which of its step hooks ran. Navigation clicks the panel's buttons by code. Application.DoEvents
 * then lets queued messages run before page visibility and the set of enabled buttons are checked.
 * The modal test queues its clicks after Shown and uses a timer to close the wizard if it never
 * ends. Both tests run on an STA thread through Ui.Run.
 */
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
				// wizardPanel comes from the base class and already holds the welcome page, so
				// this page comes after it.
				wizardPanel.Controls.Add(Page);
			}

			public WizardPanel Panel { get { return wizardPanel; } }
			public WizardPageWelcome Welcome { get { return wizardPanel.Controls.OfType<WizardPageWelcome>().Single(); } }

			protected override void OnNext() { Steps.Add("next"); }
			protected override void OnBack() { Steps.Add("back"); }
			protected override void OnSkip() { Steps.Add("skip"); }
			/// <summary>
			/// Unlike the other three hooks, this one also calls the base method, which the modal
			/// test needs to end ShowDialog with OK.
			/// </summary>
			protected override void OnFinish() { Steps.Add("finish"); base.OnFinish(); }
		}

		/// <summary>
		/// Lists, in a fixed order, the codes whose button exists and is enabled. A code whose
		/// button is absent (the indexer gives null) is left out, as skip is before it is added.
		/// </summary>
		private static string Enabled(WizardPanel panel)
		{
			return string.Join(" ", new[] { "back", "next", "skip", "finish", "cancel" }
				.Where(code => panel.Buttons[code] != null && panel.Buttons[code].Enabled));
		}

		[Fact]
		public void StepsFromTheWelcomePageToTheNextAndBack_AndSkipsForward()
		{
			Ui.Run(() =>
			{
				using (TestWizard wizard = new TestWizard())
				{
					wizard.Show();
					Application.DoEvents();
					Assert.True(wizard.Welcome.Visible);
					Assert.False(wizard.Page.Visible);
					// On the first page, Back and Finish are off.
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

					// A skip button, once added, steps forward like Next but raises Skip.
					wizard.Panel.Buttons.Add(new WizardButton { Code = "skip", Text = "Skip" });
					// The added button is enabled at once; its place in the string comes only from
					// the fixed order used by Enabled.
					Assert.Equal("next skip cancel", Enabled(wizard.Panel));
					wizard.Panel.Buttons["skip"].PerformClick();
					Application.DoEvents();
					Assert.True(wizard.Page.Visible);
					Assert.Equal("back finish cancel", Enabled(wizard.Panel));
					// Skip raised OnSkip, not OnNext, even though it reached the same page.
					Assert.Equal(new[] { "next", "back", "skip" }, wizard.Steps);
					wizard.Close();
				}
			});
		}

		[Fact]
		public void FinishOnTheLastPageClosesTheModalWizardWithOK()
		{
			Ui.Run(() =>
			{
				using (TestWizard wizard = new TestWizard())
				using (Timer giveUp = new Timer { Interval = 10000 })
				{
					// If the clicks never end the dialog, the timer closes it after 10 seconds, so
					// ShowDialog returns and the asserts fail instead of hanging.
					giveUp.Tick += (s, e) => { giveUp.Stop(); wizard.Close(); };
					// BeginInvoke defers the clicks until the modal loop is running. Next comes
					// first because Finish is only enabled on the last page.
					wizard.Shown += (s, e) => wizard.BeginInvoke(new MethodInvoker(() =>
					{
						wizard.Panel.Buttons["next"].PerformClick();
						wizard.Panel.Buttons["finish"].PerformClick();
					}));
					giveUp.Start();
					Assert.Equal(DialogResult.OK, wizard.ShowDialog());
					Assert.Equal(new[] { "next", "finish" }, wizard.Steps);
				}
			});
		}
	}
}
