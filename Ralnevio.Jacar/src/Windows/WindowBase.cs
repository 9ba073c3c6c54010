using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvezo.Windows.Forms;
using Ralnevio.Jacar.Locality;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Windows
{
	/// <summary>
	/// Base control of panels and tool windows. It has its own service scope
	/// (<see cref="Locality"/>), its images, and the toolbar items it shows: while the window sits
	/// in a frame whose locality offers a LayoutBar named "Toolbar" (PanelFrame does), its
	/// <see cref="ToolbarItems"/> are on that bar; when it leaves the frame they leave the bar.
	/// </summary>
	public class WindowBase : UserControl, IWindow
	{
		/// <summary>
		/// The service name under which a frame offers the toolbar its windows' items go to.
		/// </summary>
		public static readonly ServiceName ToolbarServiceName = new ServiceName(typeof(LayoutBar), "Toolbar");

		private readonly LayoutItemCollection _toolbarItems = new LayoutItemCollection();
		private LocalityObject _locality;
		private LayoutBar _toolbar;
		private readonly List<LayoutItem> _shownItems = new List<LayoutItem>();
		private Image _smallImage;
		private Image _largeImage;

		public WindowBase()
		{
			_toolbarItems.ListChanged += new ListChangedEventHandler(ToolbarItemsChanged);
		}

		#region IWindow

		public virtual Control GetControl()
		{
			return this;
		}

		[DefaultValue(null)]
		public Image SmallImage
		{
			get { return _smallImage; }
			set
			{
				if (_smallImage == value)
					return;
				_smallImage = value;
				OnImageChanged(EventArgs.Empty);
			}
		}

		[DefaultValue(null)]
		public Image LargeImage
		{
			get { return _largeImage; }
			set
			{
				if (_largeImage == value)
					return;
				_largeImage = value;
				OnImageChanged(EventArgs.Empty);
			}
		}

		public event EventHandler ImageChanged;

		protected virtual void OnImageChanged(EventArgs e)
		{
			EventHandler handler = ImageChanged;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Locality

		/// <summary>
		/// The window's service scope. Made through the application's locality service (a
		/// LocalityControl, which asks the enclosing controls' scopes for what it lacks); without a
		/// locality service, or in the designer, a scope that holds only its own services.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LocalityObject Locality
		{
			get
			{
				if (_locality == null)
				{
					ILocalityService localities = DesignMode ? null : WindowsApplication.LocalityService;
					LocalityObject locality = localities != null ? localities.CreateLocality(this) : null;

					if (locality != null)
					{
						localities.AddLocality(locality);
						locality.ContextChanged += new EventHandler(LocalityContextChanged);
					}
					else
						locality = new LocalityObject(this, null);

					_locality = locality;
				}
				return _locality;
			}
		}

		/// <summary>
		/// The scope is made with the handle at the latest, so a window placed in a frame follows
		/// the frame's toolbar from then on.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			// A locality made here is subscribed in time to hear this change too; the direct call
			// covers a scope that does not follow parents.
			LocalityObject locality = Locality;
			base.OnParentChanged(e);
			UpdateToolbar();
		}

		private void LocalityContextChanged(object sender, EventArgs e)
		{
			UpdateToolbar();
		}

		#endregion

		#region Toolbar

		/// <summary>
		/// The items this window puts on its frame's toolbar (ButtonItem, SeparatorItem,
		/// StatusItem…); their Group also picks the shared menu they are listed in.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LayoutItemCollection ToolbarItems
		{
			get { return _toolbarItems; }
		}

		/// <summary>
		/// The frame toolbar that shows <see cref="ToolbarItems"/> now; null outside a frame.
		/// </summary>
		[Browsable(false)]
		public LayoutBar Toolbar
		{
			get { return _toolbar; }
		}

		private void UpdateToolbar()
		{
			LayoutBar bar = null;
			if (!IsDisposed && !Disposing && _locality != null)
				bar = _locality.GetService(ToolbarServiceName) as LayoutBar;

			if (bar == _toolbar)
				return;

			RemoveToolbarItems();
			_toolbar = bar;
			SyncToolbarItems();
		}

		/// <summary>
		/// Makes the bar hold exactly the current <see cref="ToolbarItems"/> of this window: items
		/// it put there earlier and no longer has are taken off, new ones are appended.
		/// </summary>
		private void SyncToolbarItems()
		{
			if (_toolbar == null || _toolbar.IsDisposed || _toolbar.Items == null)
				return;

			for (int i = _shownItems.Count - 1; i >= 0; i--)
			{
				LayoutItem item = _shownItems[i];
				if (!_toolbarItems.Contains(item))
				{
					_toolbar.Items.Remove(item);
					_shownItems.RemoveAt(i);
				}
			}

			foreach (LayoutItem item in _toolbarItems)
			{
				if (!_toolbar.Items.Contains(item))
				{
					_toolbar.Items.Add(item);
					_shownItems.Add(item);
				}
			}
		}

		private void RemoveToolbarItems()
		{
			if (_toolbar != null && _toolbar.Items != null)
			{
				foreach (LayoutItem item in _shownItems)
					_toolbar.Items.Remove(item);
			}
			_shownItems.Clear();
		}

		/// <summary>
		/// Items added to or removed from <see cref="ToolbarItems"/> while the window is in a frame
		/// are added to or removed from the frame's toolbar; property changes reach the bar by
		/// themselves.
		/// </summary>
		private void ToolbarItemsChanged(object sender, ListChangedEventArgs e)
		{
			if (_toolbar != null && e.ListChangedType != ListChangedType.ItemChanged)
				SyncToolbarItems();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				RemoveToolbarItems();
				_toolbar = null;
				if (_locality != null)
					_locality.ContextChanged -= new EventHandler(LocalityContextChanged);
			}
			base.Dispose(disposing);
		}
	}
}
