/*
 * Installs and uninstalls a Windows service through the installer framework. The constructor adds
 * an automatic-start ServiceInstaller named by the abstract ServiceName and DisplayName. Install
 * also writes the Description into the service's registry key after the base install has created
 * it. Uninstall removes that value before the base uninstall runs.
 */
using System.Configuration.Install;
using System.Collections;
using System.Drawing.Imaging;
using System.ServiceProcess;
using Microsoft.Win32;

namespace Ralnevio.Jacar.WindowsService
{
    public abstract class WindowsServiceInstallerBase : ServiceProcessInstaller
    {
        private ServiceInstaller _serviceInstaller;

        protected WindowsServiceInstallerBase()
        {
            // ServiceAccount, ServiceName and DisplayName are virtual or abstract and are read in
            // this constructor, before a subclass constructor body runs, so overrides must not
            // depend on subclass fields set there.
            Account = ServiceAccount;

            _serviceInstaller = new ServiceInstaller();
            this.Installers.Add( _serviceInstaller );

            _serviceInstaller.ServiceName = ServiceName;
            _serviceInstaller.DisplayName = DisplayName;
            _serviceInstaller.StartType = ServiceStartMode.Automatic;
        }

        protected virtual ServiceAccount ServiceAccount
        {
            get
            {
                // NetworkService by default; subclasses override this to run under another
                // account.
                return ServiceAccount.NetworkService;
            }
        }

        public override void Install( IDictionary stateSaver )
        {
            // The base install creates the service key under
            // HKLM\System\CurrentControlSet\Services, so it must run before the Description is
            // written there.
            base.Install( stateSaver );

            RegistryKey LM = Registry.LocalMachine.OpenSubKey( "System" );
            RegistryKey CCS = LM.OpenSubKey( "CurrentControlSet" );
            RegistryKey services = CCS.OpenSubKey( "Services" );
            RegistryKey service = services.OpenSubKey( _serviceInstaller.ServiceName, true );

            service.SetValue( "Description", Description );
        }

        public override void Uninstall( IDictionary savedState )
        {
            RegistryKey LM = Registry.LocalMachine.OpenSubKey( "System" );
            RegistryKey CCS = LM.OpenSubKey( "CurrentControlSet" );
            RegistryKey services = CCS.OpenSubKey( "Services" );
            RegistryKey service = services.OpenSubKey( _serviceInstaller.ServiceName, true );

			// The value is removed only if the service key exists, and before the base uninstall
			// deletes the service.
			if( service != null )
                service.DeleteValue( "Description" );

            base.Uninstall( savedState );
        }

        protected abstract string DisplayName
        {
            get;
        }

        protected abstract string ServiceName
        {
            get;
        }

        protected virtual string Description
        {
            get
            {
                // Empty by default, which stores an empty Description value.
                return "";
            }
        }
    }
}
