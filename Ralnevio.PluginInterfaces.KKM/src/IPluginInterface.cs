namespace Ralnevio.PluginInterfaces
{
    /// <summary>
    /// Marks the plug-in interface assembly: every interface declared beside it may be implemented
    /// by a plug-in.
    /// </summary>
    public interface IPluginInterface
    {
    }
}
