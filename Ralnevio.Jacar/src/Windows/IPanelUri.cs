/*
 * Exposes a Uri for the implementer.
 */
namespace Ralnevio.Jacar.Windows
{
    using System;

    public interface IPanelUri
    {
        Uri Uri { get; }
    }    
}
