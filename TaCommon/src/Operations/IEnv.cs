/*
 * One disposable environment bundle: logs by type, broker engine, event manager, web app,
 * settings, company name and offices.
 */
using System;

namespace TaCommon.Operations
{
    public interface IEnv : IDisposable
    {
        ILog GetLog(LogType logType);

        IBrokerEngine BrokerEngine { get; }

        IEventManager EventManager { get; }

        IWebAppHolder WebApp { get; }

        EnvSettings Settings { get; }

        string CompanyName { get; }

        IOffice[] Offices { get; }
    }
}
