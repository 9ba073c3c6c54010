/*
 * Tracks the open panels and the active panel. Activate and Close return a bool, while Activated
 * and Closed return nothing. The list of opened panels can be filled, saved to a path, where the
 * XML node may be left out because it defaults to null, and loaded back. Documents open as panels
 * in a chosen view style.
 */
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Jacar.Windows
{
    using System;
    using System.Xml;

    public interface IPanelService
    {
        IPanelCollection Panels { get; }

        IPanel ActivePanel { get; }

        bool Activate(IPanel panel);
        void Activated(IPanel panel);

        bool Close(IPanel panel);
        void Closed(IPanel panel);

        event EventHandler ActiveWindowChanged;

        void FillOpenedPanels();
        void SaveOpenedPanels(string path, XmlNode addonNode = null);
        void LoadOpenedPanels();

        IPanel OpenDocument(IDocument document, DocumentViewStyle style);
    }
}
