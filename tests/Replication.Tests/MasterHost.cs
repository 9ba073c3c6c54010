/*
 * Gives the replication tests a master service bound to a storages.xml of their own, plus
 * reflection helpers for the service's private members. The constructor writes the XML to a new
 * temp folder, creates the service and mounts the file at /services in the process-wide
 * configuration. ConfigureSlaveServices then invokes the private command, and Dispose disposes the
 * service and deletes the folder. Static helpers build XML nodes in the shapes the master reads,
 * and Private finds members by name up the type hierarchy.
 */
using System;
using System.IO;
using System.Reflection;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Triceps.Replicator.Master;
using Xunit;

// The Jacar Application is a process-wide singleton, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Replication.Tests
{
    /// <summary>
    /// The master service application with a storages.xml of the test's own mounted at /services
    /// (deriveness 1000), as its Create-stage command CommandConfigure mounts it.
    /// </summary>
    internal sealed class MasterHost : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps each host's file apart from other hosts and from earlier
        /// runs.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "replication-tests-" + Guid.NewGuid().ToString("N"));

        public MasterHost(string storagesXml)
        {
            Directory.CreateDirectory(_folder);
            string file = Path.Combine(_folder, "storages.xml");
            File.WriteAllText(file, storagesXml);

            Service = new MasterReplicatorService();
            // The mount goes into Application.Configuration, which the whole process shares, so
            // tests that read /services see whichever host mounted last.
            Application.Configuration.Mount("/services", new XmlConfigProvider(file), 1000);
        }

        public MasterReplicatorService Service { get; }

        /// <summary>
        /// Runs the master's Ready-stage command CommandConfigureSlaveServices.
        /// </summary>
        public ApplicationCommandResult ConfigureSlaveServices()
        {
            // The private command receives the stage it runs in, here a new Ready stage, and its
            // boxed result is cast back.
            return (ApplicationCommandResult)Private.Call(Service, "CommandConfigureSlaveServices", new ApplicationStage("Ready"));
        }

        public void Dispose()
        {
            Service.Dispose();
            // Only an IOException while deleting the folder is swallowed, so a file still held
            // open doesn't fail the test during cleanup.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// storages.xml pieces in the shape the master reads.
        /// </summary>
        public static string Connection(string node, string database)
        {
            // The node's value is an assembly-qualified type name marked type='type';
            // ReplicationRoundTests.Info creates that type through Activator with the node. Server
            // holds host and port separated by a comma.
            return "<" + node + " type='type' value='Ralnevio.Jacar.Data.DatabaseConnectionInfo,Ralnevio.Jacar'>" +
                   "<Server type='string' value='127.0.0.1,14330'/><Database type='string' value='" + database + "'/>" +
                   "<User type='string' value='triceps'/><Password type='string' value=''/></" + node + ">";
        }

        public static string SlaveService(string node, bool enabled, params string[] connections)
        {
            // The enabled flag is written with bool.ToString, giving True or False, the same
            // spelling as the fixed LasyHost value.
            return "<" + node + "><Enabled type='bool' value='" + enabled + "'/><Host type='string' value='127.0.0.1'/>" +
                   "<Port type='int' value='13000'/><LasyHost type='bool' value='False'/>" +
                   "<Connections>" + string.Concat(connections) + "</Connections></" + node + ">";
        }

        public static string Company(string node, string name, params string[] services)
        {
            // The company's name is the node's value, and its services are nested as child nodes.
            return "<" + node + " type='string' value='" + name + "'>" + string.Concat(services) + "</" + node + ">";
        }
    }

    /// <summary>
    /// Reaches the private members the program uses internally.
    /// </summary>
    internal static class Private
    {
        /// <summary>
        /// Public is included so the same lookup also reaches public members.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return FindMethod(target.GetType(), method).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwrapping lets a test catch the exception the invoked method threw, as
                // EntityInfoTests does with InvalidOperationException.
                throw e.InnerException;
            }
        }

        public static object Get(object target, string field)
        {
            return FindField(target.GetType(), field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            FindField(target.GetType(), field).SetValue(target, value);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            // DeclaredOnly plus the walk up BaseType finds private members declared on base
            // classes, which a lookup on the derived type alone doesn't return.
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, Flags | BindingFlags.DeclaredOnly);
                if (method != null) return method;
            }
            // Reaching past object without a match throws, naming the missing member.
            throw new MissingMethodException(name);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }
    }
}
