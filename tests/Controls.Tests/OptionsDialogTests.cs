using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Xunit;

namespace Controls.Tests
{
	public class OptionsDialogTests
	{
		/// <summary>A settings page's editor that notes each Load and Save, and whether it was on a form at Load.</summary>
		private sealed class Editor : UserControl, IOptionEditor
		{
			public string Log = "";
			void IOptionEditor.Load() { Log += Parent == null ? "load " : "load-shown "; }
			void IOptionEditor.Save() { Log += "save "; }
		}

		[Fact]
		public void EveryPageIsLoadedBeforeTheDialogShows_OKSavesTheShownPage_AndTheDialogReturnsOK()
		{
			Ui.Run(() =>
			{
				using (Editor general = new Editor())
				using (Editor network = new Editor())
				using (OptionsDialog dialog = new OptionsDialog())
				using (Timer giveUp = new Timer { Interval = 10000 })
				{
					dialog.Pages.Add(new OptionsDialogPage("Network", "Proxy", "Main", network, 0, 1));
					dialog.Pages.Add(new OptionsDialogPage("General", "Startup", "Main", general, 0, 0));
					Assert.Same(general, dialog.Pages[0].Control);

					// The first page's editor is put on the form once it is shown; then the user presses OK.
					Form form = null;
					general.ParentChanged += (s, e) =>
					{
						if (general.Parent == null || form != null) return;
						form = general.FindForm();
						form.BeginInvoke(new MethodInvoker(() => ((Button)form.AcceptButton).PerformClick()));
					};
					giveUp.Tick += (s, e) =>
					{
						giveUp.Stop();
						foreach (Form open in Application.OpenForms) open.BeginInvoke(new MethodInvoker(open.Close));
					};
					giveUp.Start();

					Assert.Equal(DialogResult.OK, dialog.ShowDialog());
					Assert.NotNull(form);
					Assert.Equal("load save ", general.Log);
					// A page never opened is loaded but not saved, so it keeps its stored values.
					Assert.Equal("load ", network.Log);
				}
			});
		}
	}
}
