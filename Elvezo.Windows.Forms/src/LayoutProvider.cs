/*
 * Publishes a root LayoutZone as a designable component: Zones and LayoutStyle read from and write
 * to that root, while Size is kept separately and is never passed to it. Property changes raised
 * by the root are passed on to this provider's listeners as a "Zones" change.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
	public class LayoutProvider : Component, Elvezo.ComponentModel.IBindingObject
	{
		private Size _size;
		private LayoutZone _root;

		public LayoutProvider()
		{
			_root = new LayoutZone();
			_root.Name = "Root Zone";
			// Any root property change, including a LayoutStyle change made through this provider,
			// reaches listeners as "Zones".
			_root.PropertyChanged += new PropertyChangedEventHandler(RootPropertyChanged);
		}

		public LayoutProvider(IContainer container) :
			this()
		{
			container.Add(this);
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Size Size
		{
			get { return _size; }
			set { _size = value; }
		}

		[
			Editor("Elvezo.Windows.Forms.Design.LayoutZoneCollectionEditor,Elvezo.Windows.Forms.Design", typeof(System.Drawing.Design.UITypeEditor)),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public LayoutZoneCollection Zones
		{
			get { return _root.Zones; }
		}

		[DefaultValue(LayoutStyle.Horizontal)]
		public LayoutStyle LayoutStyle
		{
			get { return _root.LayoutStyle; }
			set
			{
				// When the style really changes, the root raises first, so listeners get "Zones"
				// and then "LayoutStyle". When the value is the same, only "LayoutStyle" is
				// raised.
				_root.LayoutStyle = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LayoutStyle"));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		private void RootPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(new PropertyChangedEventArgs("Zones"));
		}
	}
}
