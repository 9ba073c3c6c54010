using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Documents;
using System.Xml;
using System.IO;

namespace Ralnevio.Jacar.Windows
{
    public class PanelTargetArgs
    {
        private readonly Ralnevio.Jacar.Windows.PanelTarget _taget;

        public PanelTargetArgs(Ralnevio.Jacar.Windows.PanelTarget taget)
        {
            _taget = taget;
        }

        /// <summary>
        /// Возвращает текущий вариант расположения окна ToolWindow.
        /// </summary>
        public Ralnevio.Jacar.Windows.PanelTarget Taget
        {
            get
            {
                return _taget;
            }
        }
    }

	/// <summary>
	/// Defines the Service for manage the panels.
	/// </summary>
	public class PanelServiceBase
        : IPanelService
    {
        /// <summary>
        /// Stores the open panels.
        /// </summary>
        private IPanelCollection _panels;

        /// <summary>
        /// Shared by all service instances; filled by FillOpenedPanels and read by
        /// SaveOpenedPanels, which throws if it was never filled.
        /// </summary>
        public static List<PanelBase> OpenedPanelsCollection;

        public delegate void LoadPanels(XmlDocument doc);
        /// <summary>
        /// Static, so handlers receive the document whichever service instance loads it.
        /// </summary>
        public static event LoadPanels OpenSavedPanels;

        /// <summary>
        /// True only while saved panels are being replayed, so handlers can tell a restore from a
        /// user action.
        /// </summary>
        public static bool Restoring
        {
            get;
            set;
        }

        #region Implementation of IPanelService

        /// <summary>
        /// Gets a collection of open panels.
        /// </summary>
        public virtual IPanelCollection Panels
        {
            get
            {
                // Created lazily so the insert and remove hooks are always wired before the first
                // panel is added.
                if(_panels == null)
                {
                    _panels = new PanelCollection();
                    // esto es para manejarme por defecto los eventos que escucho
                    _panels.Inserted += new Elvezo.Collections.CollectionEventHandler(PanelInserted);
                    _panels.Removed += new Elvezo.Collections.CollectionEventHandler(Panelremoved);
                }

                return _panels;
            }
        }

        private void Panelremoved(object sender, Elvezo.Collections.CollectionEventArgs e)
        {
            this.OnPanelRemoved(e.Index,(IPanel)e.Value);
        }

        /// <summary>
        /// Allow inherits classes to override the action when a panel is removed.
        /// </summary>
        /// <param name="index">La posicion en la coleccion del panel removido.</param>
        /// <param name="panel">El panel que fue removido.</param>
        protected virtual void OnPanelRemoved(int index,IPanel panel)
        {
        }

        void PanelInserted(object sender, Elvezo.Collections.CollectionEventArgs e)
        {
            this.OnPanelInserted(e.Index,(IPanel)e.Value);
        }
        
        /// <summary>
        /// Allow inherits classes to override the action when a panel is inserted
        /// </summary>
        /// <param name="index">The position in the collection where the window is inserted</param>
        /// <param name="panel">The window theat was inserted</param>
        protected virtual void OnPanelInserted(int index,IPanel panel)
        {
        }

        /// <summary>
        /// Gets the panel with the focus in the applications.
        /// </summary>
        public IPanel ActivePanel
        {
            get
            {
                // The collection is kept in most-recently-activated order, so index 0 is the
                // active panel.
                if(_panels == null || _panels.Count == 0)
                    return null;

                return _panels[0];
            }
        }

        /// <summary>
        /// Brings a panel to the front to make it the active panel.
        /// </summary>
        /// <param name="panel">Panel to activate.</param>
        /// <returns>True if the operation was successful, false otherwise.</returns>
        public virtual bool Activate(IPanel panel)
        {
            if(panel == null)
                throw new ArgumentNullException("panel");

            // The panel is expected to report back through Activated, which reorders the
            // collection.
            return panel.Activate();
        }

        /// <summary>
        /// Notifies the service that the specified panel has been activated.
        /// </summary>
        /// <param name="panel">Panel that is activated.</param>
        public virtual void Activated(IPanel panel)
        {
            if(panel == null)
                throw new ArgumentNullException("panel");

            // Get the current index position of the panel
            int currentPosition = Panels.IndexOf(panel);

            // If is already the first panel, do nothing.
            if(currentPosition == 0)
                return;

            // If the panel is nor the first in the collection we must remove it from the current
            // position for put it in the first place.
            if(currentPosition != -1)
                Panels.Remove(panel);

            // Raised on every move to the front, including a panel's first activation.
            Panels.Insert(0, panel);
		    
            // Raise the event notification.
            OnActiveWindowChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Closes the specified panel.
        /// </summary>
        /// <param name="panel">Panel to close.</param>
        /// <returns>True if the panel is closed, false otherwise.</returns>
        public virtual bool Close(IPanel panel)
        {
            if(panel == null)
                throw new ArgumentNullException("panel");

            // Verify with the panel can be closed.
            if(!panel.CanClose(true))
                return false;

            // Close the panel
            panel.Close();

            return true;
        }

        /// <summary>
        /// Notifies the service that the specified panel is closed.
        /// </summary>
        /// <param name="panel">Panel that is closed.</param>
        public virtual void Closed(IPanel panel)
        {
            if(panel == null)
                throw new ArgumentNullException("panel");
		
            bool activeWinChanged = false;

            // Get the Window position in the collections.
            int panelPosition = Panels.IndexOf(panel);
		    
            // If the Window to close is the active Window, we need raise the ActiveWindowChanged
            if(panelPosition == 0)
                activeWinChanged = true;

            // The active flag is computed first but an unknown panel throws before anything is
            // removed.
            if(panelPosition == -1)
                throw new ArgumentException(LS.InvalidArgument);

            // Remove the window from the collection.
            Panels.Remove(panel);

            if(activeWinChanged)
            {
                // After removal the next most recently activated panel is now at index 0; it is
                // null when none remain.
                IPanel panelActive = this.ActivePanel;
			    
                if(panelActive != null)
                    panelActive.Activate();

                // Notify the change of active window.
                OnActiveWindowChanged(EventArgs.Empty);
            }

            // If the panel implemets the IDispose interface, we need call the Dispose() method.
            IDisposable disposable = panel as IDisposable;

            // Disposal comes last so handlers of ActiveWindowChanged still see a live closed
            // panel.
            if(disposable != null)
                disposable.Dispose();
		}

        #endregion

        /// <summary>
        /// Notifies that a different panel has been made the active panel.
        /// </summary>
        public event EventHandler ActiveWindowChanged;

        public void FillOpenedPanels()
        {
            if (OpenedPanelsCollection == null)
            {
                OpenedPanelsCollection = new List<PanelBase>();
            }
            else
            {
                OpenedPanelsCollection.Clear();
            }

            // Only PanelBase panels are kept, in active-first order, since only they can write
            // their state to XML.
            foreach (object panel in Panels)
            {
                PanelBase panelObject = panel as PanelBase;
                if(panelObject!=null)
                    OpenedPanelsCollection.Add(panelObject);
            }
        }

        public void SaveOpenedPanels(string path, XmlNode addonNode = null)
        {
            XmlDocument xmldoc = new XmlDocument();
            XmlNode rootNode = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmldoc.AppendChild(rootNode);
            XmlNode workspaceNode = xmldoc.CreateElement("Document");
            xmldoc.AppendChild(workspaceNode);

            if (addonNode != null)
            {
                // The add-on node is copied by name and inner XML because a node from another
                // document cannot be appended directly.
                XmlElement node = xmldoc.CreateElement(addonNode.Name);
                node.InnerXml = addonNode.InnerXml;
                workspaceNode.AppendChild(node);
            }
            
            XmlNode panelsNode = xmldoc.CreateElement("Panels");
            workspaceNode.AppendChild(panelsNode);

            // Iterates a copy so the list may change while panels write their XML; panels
            // returning null are skipped.
            foreach (PanelBase panel in OpenedPanelsCollection.ToArray())
            {
                var panelNode = panel.GetPanelDataXml(xmldoc);
                if (panelNode != null)
                {
                    panelsNode.AppendChild(panelNode);
                }
            }

            xmldoc.Save(path);
        }
        public void LoadOpenedPanels()
        {
            XmlDocument document = new XmlDocument();
            // No resolver, so external DTDs and entities in the saved file are never fetched.
            document.XmlResolver = null;

            string tmpPath = Path.GetTempPath();
            string temporaryFilePath = Path.Combine(tmpPath, "TricepsSavedState.xml");
            try
            {
                if (File.Exists(temporaryFilePath))
                {
                    // Only the fixed file in the temp folder is read; a missing file does nothing
                    // and any load or handler error is swallowed.
                    document.Load(temporaryFilePath);

                    Restoring = true;
                    try
                    {
                        CallLoadPanels(document);
                    }finally
                    {
                        // Reset in finally so a failing handler cannot leave the service stuck in
                        // restore mode.
                        Restoring = false;
                    }
                }
            }
            catch
            {
            }
        }

        public virtual IPanel OpenDocument(IDocument document, DocumentViewStyle style)
        {
            return null;
        }

        public static void CallLoadPanels(XmlDocument doc)
        {
            if (OpenSavedPanels != null)
            {
                OpenSavedPanels(doc);
            }
        }

        /// <summary>
        /// Raises the ActiveWindowChanged event.
        /// </summary>
        /// <param name="e">Arguments tha was passed to the ActiveWindowChanged event.</param>
        protected virtual void OnActiveWindowChanged(EventArgs e)
        {
            EventHandler handler = ActiveWindowChanged;
            if(handler != null)
                handler(this, e);
        }
    }
}
