/*
 * A service that is started and stopped with progress reporting, set up through named string
 * parameters, and that reports whether it has started.
 */
namespace Ralnevio.Jacar.ServiceModel
{
    using Elvezo.ComponentModel;

    public interface IRuntimeService
    {
        bool Started { get; }

        void SetParameter(string name, string value);    

        void Start(IProgress progress);

        void Stop(IProgress progress);
    }
}
