/*
 * Writes trace output to plain text log files. At start the service finds the tracer service,
 * subscribes one handler to both its journal and user events, and reads its log directory and size
 * limit from the service parameters. Each event is passed to Log twice, under two different
 * suffixes. Log builds a file name from the calling thread and the suffix, stamps the message with
 * the time, and hands it to WriteLineLogFile. WriteLineLogFile appends the line and moves a full
 * file aside to ".old" first. SetPath and SetSuffix change the directory and the suffix for later
 * writes.
 */
using System.Threading;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System;
using Ralnevio.Jacar.ServiceModel;
using Ralnevio.Interfaces.TracerInterfaces;
using Elvezo.ComponentModel;
using System.Collections.Concurrent;

namespace Ralnevio.Jacar.Tracer
{
    [Service(typeof(LoggingService), "LoggingService")]
    [Service(typeof(IRuntimeService), "LoggingService.Runtime")]
    [ServiceFactory(typeof(SingletonServiceFactory), false)]
    [ServiceDependsOn(typeof(ITracerService))]
	public class LoggingService : RuntimeServiceBase
	{
		private class LogginThreadStream
		{
			public Thread Thread;
			public TextWriter Stream;
		}

		private IDictionary _streams = new ListDictionary();
		/// <summary>
		/// Size limit in bytes, compared with a file's length before each line is written, so a
		/// file can end slightly larger than this value; the "size" parameter replaces the default
		/// of 65536.
		/// </summary>
		private int _maximumLogSize = 65536;
		private List<string> _excludeLogginList = new List<string>();
		/// <summary>
		/// A relative path, resolved against the process's current directory, until StartService or
		/// SetPath replaces it.
		/// </summary>
		private string _path = "logs";
		/// <summary>
		/// Added to every file name that TracerHandler asks for; when it is empty the first file of
		/// each pair has no underscore part.
		/// </summary>
		private string _suffix = string.Empty;
		private Dictionary<string, LogginThreadStream> _threadStreams = new Dictionary<string, LogginThreadStream>();
        /// <summary>
        /// Set suffix
        /// </summary>
        /// <param name="suffix"></param>
        public void SetSuffix(string suffix)
        {
            this._suffix = suffix;
        }

        /// <summary>
        /// set new logging path
        /// </summary>
        /// <param name="newPath"></param>
        public void SetPath(string newPath)
        {
            //ensure new path exists
            if (!string.IsNullOrEmpty(newPath))
            {
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                // The path is assigned only after the directory exists; a null or empty argument
                // keeps the previous path.
                _path = newPath;
            }
        }


		protected override void StartService( IProgress progress )
		{
			// The tracer must already be registered because the handler is attached to it here;
			// ServiceDependsOn on the class declares that order.
			ITracerService tracer = (ITracerService)Application.Services.GetService( typeof( ITracerService ) );
			if( tracer == null )
				throw new ApplicationException( "LoggingService should be constructed after Tracer services" );

			tracer.JournalEvent += new TracerEventHandler( TracerHandler );
			tracer.UserEvent += new TracerEventHandler( TracerHandler );

			// "application" takes precedence over "path": a value of "app" gives the
			// ApplicationData folder + "\app\logs". Only the parent folder is created here; the
			// "logs" folder is created on the first write.
			if( Parameters["application"] != null )
			{
				string application = Parameters["application"];
				string applicationPath = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), application );
				Directory.CreateDirectory( applicationPath );

				_path = Path.Combine( applicationPath, "logs" );
			}
			else if( Parameters["path"] != null )
				_path = Parameters["path"];

			// int.Parse throws on a value that is not numeric, and that exception leaves
			// StartService.
			if( Parameters["size"] != null )
				_maximumLogSize = int.Parse( Parameters["size"] );
	   }

		protected override void StopService( IProgress progress )
		{
		}

		private void TracerHandler( object sender, TracerEventArgs e )
		{
            // Kind is padded to at least 8 characters. With an empty suffix, an Information event
            // on a thread named "Main" is written to "Main.log" and to "Main_i.log", one file per
            // first letter of the kind.
            Log(_suffix, new object[] { e.Kind.ToString().PadLeft(8, ' ') + " -- " + sender.ToString() + " -- " + e.Message });
            Log(_suffix + e.Kind.ToString().ToLower().Substring(0, 1), new object[] { e.Kind.ToString().PadLeft(8, ' ') + " -- " + sender.ToString() + " -- " + e.Message });		
		}

		/// <summary>
		/// Replaces any existing file of that name under _path with the message in ASCII. Unlike
		/// WriteLineLogFile, it neither creates the directory nor rotates the file.
		/// </summary>
		public void WriteLogFile(string filename, string message)
		{
			using (FileStream fileStream = File.Open(Path.Combine(_path, filename), FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.ASCII, message.Length))
				{
					streamWriter.Write(message);
				}
			}
		}

        public void WriteLineLogFile(string filename, string message)
        {
            if (Environment.MachineName.ToLower().StartsWith("devbox"))
                return;

            //filtering out noisy logging from the quartz thread pool implementation
            if (filename.Contains("SmartThreadPool"))
                return;

            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }
			// A file that has reached the maximum size is renamed with ".old" appended, replacing an
			// earlier one, and the line starts a new file.
			string file = Path.Combine(_path, filename);
			if (File.Exists(file) && new FileInfo(file).Length >= _maximumLogSize)
			{
				File.Delete(file + ".old");
				File.Move(file, file + ".old");
			}
			// The file is opened, appended to and closed on every call, so no handle stays open
			// between lines.
			using(StreamWriter sw = new StreamWriter(file, true, Encoding.Default))
            {
                sw.WriteLine(message);
            }
        }
		
		public void Log(string suffix, params object[] parms)
		{
			try
			{
				// A string in the "ThreadName" named data slot wins over Thread.Name, which wins
				// over "Thread " plus the OS thread id.
				string threadName = Thread.GetData( Thread.GetNamedDataSlot( "ThreadName" ) ) as string;
				if( string.IsNullOrEmpty( threadName ) )
				{
					threadName = Thread.CurrentThread.Name;
					if( string.IsNullOrEmpty( threadName ) )
						threadName = "Thread " + AppDomain.GetCurrentThreadId().ToString();
				}
				if( !string.IsNullOrEmpty( suffix ) )
					threadName = threadName + "_" + suffix;
				threadName += ".log";

				// Year/month/day, 24-hour time and four fractional-second digits in brackets.
				string message = "[" + DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss.ffff" ) + "] ";
				foreach( object s in parms )
				{
					// Parameters are joined with no separator between them.
					message += s.ToString();
				}
                WriteLineLogFile(threadName, message);
			}
			catch(Exception)
			{ }
		}
	}
}
