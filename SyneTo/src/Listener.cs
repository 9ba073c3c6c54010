/*
 * Runs one SQL listener task per configured database storage: it polls a remote intermediary for
 * commands, runs them against that database and reports the results back. UpdateConfig rereads the
 * storages XML file whenever its write time changes. StartTasks then cancels, skips or restarts a
 * task for each node. A 20-second timer repeats this and also deletes old log files about twice a
 * day. A 3-minute inspector timer marks nodes whose heartbeat in _aliveNodes has gone stale as
 * dead and calls StartTasks again. All of these share the static dictionaries keyed by
 * ConfigNode.Id and the _servedSites list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Xml;
using Autofac;
using Elvezo.Encryption;
using Ralnevio.Common;
using Ralnevio.Common.ExtensionMethods;
using Ralnevio.Common.Helpers;
using Ralnevio.Common.Threading;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Interfaces.WebInterfaces.Models;
using Ralnevio.Utils.Helpers;
using SyneTo.Models;
using Timer = System.Timers.Timer;

namespace SyneTo
{
    /// <summary>
    /// All members are static, so one set of listener state exists per process.
    /// </summary>
    public class Listener
    {
        /// <summary>
        /// Resolved from the container in the static constructor, so it is available before either
        /// timer can fire.
        /// </summary>
        private static readonly ITracerService _tracer;

        /// <summary>
        /// Fires every 20 seconds and repeats until the process stops, calling
        /// _updateConfigTimer_Elapsed.
        /// </summary>
        private static readonly Timer _updateConfigTimer = new Timer(20000) {AutoReset = true};

        /// <summary>
        /// Starts at MinValue, so the first config-timer tick always runs the log cleanup.
        /// </summary>
        private static DateTime _lastLogsDeletingTime = DateTime.MinValue;
        private static readonly TimeSpan _maxLogAge = TimeSpan.FromDays(7); //Как долго храним логи

        /// <summary>
        /// Replaced as a whole by UpdateConfig, so callers holding the old list keep a stale
        /// snapshot.
        /// </summary>
        private static List<ConfigNode> _configNodes = new List<ConfigNode>();
        /// <summary>
        /// Write time of the config file at the last read; if it is equal, UpdateConfig skips
        /// parsing.
        /// </summary>
        private static DateTime _configLastWriteTime = DateTime.MinValue;

        /// <summary>
        /// Site Uuids already claimed by a running task, so two storages can never listen for the
        /// same site at once.
        /// </summary>
        private static readonly List<string> _servedSites = new List<string>();

        public static readonly StringEncryption Encryption = new StringEncryption();

        /// <summary>
        /// Used only by the inspector while it marks nodes dead; lock errors are sent to the
        /// tracer.
        /// </summary>
        private static readonly Locker _locker = new Locker(msg => _tracer.Trace(nameof(Listener), TracerEventKind.Error, msg), 2000);

        //Контроль за задачами
        private static readonly Timer _taskInspectorTimer = new Timer(3 * 60 * 1000);

        /// <summary>
        /// Heartbeat per node, written by the listen task before each poll and read by IsNodeAlive.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DateTime> _aliveNodes = new ConcurrentDictionary<string, DateTime>(); //ConfigNode.Id, LastResponse
        /// <summary>
        /// Nodes whose site query returned nothing; entries are only added here, never removed, and
        /// are reported by the inspector.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _wrongConfigurationNodes = new ConcurrentDictionary<string, string>(); //ConfigNode.Id, ConfigNode.Title

        /// <summary>
        /// Listen task per node; StartTasks and the inspector use it to find which nodes should be
        /// running.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Task> _listenTasks = new ConcurrentDictionary<string, Task>(); //ConfigNode.Id, Task
        /// <summary>
        /// Holds the cancellation source of each running task; if a node has an entry here,
        /// StartTasks cancels its task before restarting it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CancellationTokenSource> _cancellationTokenSources = new ConcurrentDictionary<string, CancellationTokenSource>(); //ConfigNode.Id, CancellationTokenSource
        /// <summary>
        /// A node counts as alive only if its last heartbeat is less than 2 minutes old.
        /// </summary>
        private static readonly TimeSpan _nodeResponseLag = TimeSpan.FromMinutes(2);

        static Listener()
        {
            _tracer = ServiceApp.ClassContainer.Resolve<ITracerService>();
            _updateConfigTimer.Elapsed += _updateConfigTimer_Elapsed;
            _taskInspectorTimer.Elapsed += _taskInspectorTimer_Elapsed;
        }

        /// <summary>
        /// On each tick, tasks are restarted only when the config file changed and at least one
        /// node differs from before.
        /// </summary>
        private static void _updateConfigTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (UpdateConfig()) StartTasks();
            // The timestamp is set before deleting, so a failing cleanup is retried 12 hours later
            // rather than on every 20-second tick.
            if (DateTime.Now - _lastLogsDeletingTime > TimeSpan.FromHours(12)) //В сутки не чаще 1 раза удаляем старые логи
                try
                {
                    _lastLogsDeletingTime = DateTime.Now;
                    DeleteOldLogs();
                }
                catch (Exception ex)
                {
                    _tracer.Trace(nameof(DeleteOldLogs), TracerEventKind.Error, $"Ошибка очистки старых логов: {ex}");
                }
        }

        /// <summary>
        /// Reads the NLog config next to the executable, finds each target's fileName attribute and
        /// deletes every *.log file older than seven days, searching that file's folder and its
        /// subfolders.
        /// </summary>
        private static void DeleteOldLogs()
        {
            //Путь до конфигурационного файла
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLog.config");
            //Конфигурационного файла
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(filePath);
            List<XmlNode> targets = new List<XmlNode>();
            //Формирование списка уровня Target узлов из конфигурационного файла
            xDoc.ChildNodes.ForEach(xNode => FillTargets((XmlNode)xNode, targets));
            List<string> logPaths = new List<string>();
            targets.ForEach(t => {
                // The whole path is lowercased before ${basedir} is replaced, so a value such as
                // "${basedir}/Logs/a.log" becomes the base directory plus "logs/a.log".
                string logFilePath = t.Attributes?.OfType<XmlAttribute>().FirstOrDefault(attr => attr.Name.ToLower() == "filename")?.Value?.ToLower().Replace("${basedir}", AppDomain.CurrentDomain.BaseDirectory);
                if (logFilePath != null) logPaths.Add(Path.GetDirectoryName(logFilePath));
            });
            logPaths.ForEach(lp => {
                // Targets that share a folder add it more than once, so that folder is scanned
                // again; files already deleted no longer show up in later scans.
                IEnumerable<string> logFiles = Directory.EnumerateFiles(lp, "*.log", SearchOption.AllDirectories);
                // Age is measured from the last write time, so a file written 8 days ago is
                // deleted and one written 6 days ago is kept.
                foreach (string dirFile in logFiles.Where(dirFile => DateTime.Now - File.GetLastWriteTime(dirFile) > _maxLogAge)) File.Delete(dirFile);
            });
        }

        /// <summary>
        /// Collects target elements at any depth, matching the name in any letter case; the search
        /// does not go below a target once it is found.
        /// </summary>
        private static void FillTargets(XmlNode node, List<XmlNode> targets)
        {
            if (node.Name.ToLower() == "target") targets.Add(node);
            else if (node.HasChildNodes) foreach (XmlNode n in node.ChildNodes) FillTargets(n, targets);
        }
        /// <summary>
        /// Returns true only when the file was reread and at least one parsed node has no equal
        /// among the previous nodes. Nodes that fail to parse are skipped, and nodes missing from
        /// the new file have their tasks cancelled.
        /// </summary>
        private static bool UpdateConfig()
        {
            string systemRoot = Path.GetPathRoot(Environment.SystemDirectory);

            string configPath = Path.Combine(systemRoot ?? "", @"ProgramData\Ralnevio\Triceps\storages.xml");

            XmlNode xmlConfigRoot;
            try
            {
                DateTime configLastWriteTime = File.GetLastWriteTime(configPath);
                // The new write time is stored before parsing, so a file that fails to load is not
                // read again until it is written again.
                if (configLastWriteTime == _configLastWriteTime) return false;
                _configLastWriteTime = configLastWriteTime;
            }
            catch (Exception e)
            {
                _tracer.Trace(nameof(UpdateConfig), TracerEventKind.Error, $"Ошибка открытия конфигурационного файла {configPath}: {e}");
                throw;
            }
            try
            {
                XmlDocument xmlConfig = new XmlDocument();
                xmlConfig.Load(configPath);
                xmlConfigRoot = xmlConfig.FirstChild;
            }
            catch (Exception e)
            {
                _tracer.Trace(nameof(UpdateConfig), TracerEventKind.Error, $"Ошибка чтения конфигурационного файла {configPath}: {e}");
                return false;
            }

            List<ConfigNode> newConfigNodes = new List<ConfigNode>();

            // Each child of the root element is one storage, and the child's element name becomes
            // its Id.
            foreach (XmlNode node in xmlConfigRoot.ChildNodes) //Перебираем все DataStorage узлы в поисках корректных конфигураций
            {

                try //Для предотвращения ошибок при чтении некорректных узлов
                {
                    // Any exception while filling this node is caught below, so a bad storage
                    // drops only itself.
                    ConfigNode configNode = new ConfigNode() {Id = node.Name}; //Создаем заготовку узла конфигурации
                    foreach (XmlNode subNode in node.ChildNodes) //Перебираем все вложеные узлы
                    {
                        string nodeName = GetXmlNodeNameAndValue(subNode, out string nodeValue);
                        // Only the exact value "true", in any letter case, enables the node; a
                        // missing value attribute gives null and throws, which drops the node.
                        if (nodeName == "enabled") configNode.IsEnabled = nodeValue.ToLower() == "true";
                        // Only settings inside connectioninfo or metadata are read; other elements
                        // and unknown setting names are ignored.
                        if (nodeName == "connectioninfo" || nodeName == "metadata") subNode.ChildNodes.OfType<XmlNode>().ForEach(sub2 => //Перебираем все вложенные в них узлы (таким образом можно смешивать корректный для работы и другие конфигурации)
                        {
                            string subNodeName = GetXmlNodeNameAndValue(sub2, out string subNodeValue);
                            switch (subNodeName) //Заполняем конфигурационный узел соответствующими данными
                            {
                                case "sspi":
                                    configNode.Sspi = subNodeValue.ToLower() == "true";
                                    break;
                                case "user":
                                    // Both credentials are decrypted with the shared Encryption
                                    // instance, each with its own second argument.
                                    string user = Encryption.Decrypt(subNodeValue, " IDictionary");
                                    configNode.User = user;
                                    break;
                                case "password":
                                    string password = Encryption.Decrypt(subNodeValue, "ICollection ");
                                    configNode.Password = password;
                                    break;
                                case "connectionpoolsize":
                                    // int.Parse throws on a missing or non-numeric value, which
                                    // drops the whole node.
                                    configNode.ConnectionPoolSize = int.Parse(subNodeValue);
                                    break;
                                case "connectiontimeout":
                                    configNode.ConnectionTimeout = int.Parse(subNodeValue);
                                    break;
                                case "hostname":
                                    configNode.HostName = subNodeValue ?? "";
                                    break;
                                case "databasename":
                                    configNode.DatabaseName = subNodeValue ?? throw new FormatException("Не указано имя базы данных в узле " + configNode.Id);
                                    break;
                                case "port":
                                    configNode.Port = int.Parse(subNodeValue);
                                    break;
                                case "instancename":
                                    configNode.InstanceName = subNodeValue ?? "";
                                    break;
                                case "title":
                                    configNode.Title = subNodeValue;
                                    break;
                            }
                        });
                    }

                    // A node is new or changed when no previous node compares equal to it through
                    // IsEqualTo.
                    configNode.IsChanged = !_configNodes.Any(cn => cn.IsEqualTo(configNode));

                    // On a duplicate Id the first node is kept and each later one is logged and
                    // dropped.
                    if (newConfigNodes.Any(n => n.Id == configNode.Id)) throw new FormatException("Найдены два узла с одинаковыми идентификаторами: " + configNode.Id);
                    newConfigNodes.Add(configNode);
                }
                catch (Exception e)
                {
                    // The count of nodes accepted so far is logged as the node number, so skipped
                    // nodes do not advance it.
                    _tracer.Trace(nameof(UpdateConfig), TracerEventKind.Error, $"Ошибка чтения узла конфигурации №{newConfigNodes.Count}: {e}");
                    continue; // Пропускаем Datastorage если в нем ошибка
                }
            }
            //Скопируем имеющиеся идентификаторы офисов для того, чтобы их не потерять
            newConfigNodes.ForEach(nn => {
                // Site Uuids come from the database, not from the file, so they are carried over
                // to keep the cleanup of _servedSites working for nodes that still exist.
                ConfigNode oldNode = _configNodes.FirstOrDefault(cn => cn.Id == nn.Id);
                if (oldNode != null) nn.SiteUuids = oldNode.SiteUuids;
            });


            // Storages that are gone from the file have their tasks cancelled and their sites
            // released before the list is swapped.
            foreach (ConfigNode removedNode in _configNodes.Where(cn => newConfigNodes.All(nn => nn.Id != cn.Id)))
            {
                if (_cancellationTokenSources.TryRemove(removedNode.Id, out CancellationTokenSource removedCts))
                {
                    removedCts.Cancel();
                    removedNode.SiteUuids.ForEach(su => _servedSites.Remove(su));
                }
                _listenTasks.TryRemove(removedNode.Id, out Task removedTask);
                _aliveNodes.TryRemove(removedNode.Id, out DateTime removedAliveTime);
            }

            _configNodes = newConfigNodes;
            // Unchanged nodes can still be restarted by StartTasks when they are dead, disabled or
            // without a heartbeat.
            return _configNodes.Any(cn => cn.IsChanged);
        }

        /// <summary>
        /// Returns the lowercased element name and the value of its "value" attribute, matched in
        /// any letter case; the value is null when there is no such attribute.
        /// </summary>
        private static string GetXmlNodeNameAndValue(XmlNode node, out string value)
        {
            value = node.Attributes?.OfType<XmlAttribute>().FirstOrDefault(a => a.Name.ToLower() == "value")?.Value;

            return node.Name.ToLower();
        }

        /// <summary>
        /// Goes through the nodes that are changed, dead, disabled or not alive. For each, it stops
        /// the old task where needed, looks up its sites in the database and starts a new polling
        /// task.
        /// </summary>
        private static void StartTasks()
        {
            _taskInspectorTimer.Start();

            // Allows up to 400 simultaneous HTTP connections per endpoint, process-wide.
            ServicePointManager.DefaultConnectionLimit = 400;
            // A healthy running node that has not changed is left alone.
            foreach (var configNode in _configNodes.Where(n => n.IsChanged || n.IsDead || !n.IsEnabled || !IsNodeAlive(n)))
            {
                // Only changed or dead nodes are cancelled; a task entry for any other node
                // passing the filter is left in place.
                if (_cancellationTokenSources.ContainsKey(configNode.Id) && (configNode.IsChanged || configNode.IsDead))
                {
                    _cancellationTokenSources[configNode.Id].Cancel();
                    _cancellationTokenSources.TryRemove(configNode.Id, out CancellationTokenSource cts);

                    _listenTasks.TryRemove(configNode.Id, out Task task);
                    _aliveNodes.TryRemove(configNode.Id, out DateTime aliveTime);
                    configNode.SiteUuids.ForEach(su => _servedSites.Remove(su));
                    _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Info, $"{nameof(StartTasks)} ({configNode.Title}): прослушивание остановлено");
                }
                //Если узел был изменён, то на этом его жизнь заканчивается, и запустить его вновь можно только вернув isChanged = false
                configNode.IsChanged = false;

                // Disabled nodes are never started, and any old task was already cancelled above
                // if the node had changed.
                if (!configNode.IsEnabled) continue; //Если узел выключен в конфигурации - пропускаем; если его списка задач не было, то его не заведет вновь

                //Составляем строку подключения
                string sqlInstance = (configNode.HostName.Trim('\\') + @"\" + configNode.InstanceName.Trim('\\')).Trim('\\');
                // Backslashes are trimmed so host "srv\" with instance "\SQL" gives "srv\SQL", and
                // an empty instance gives just "srv".
                string connection = $"Data Source={sqlInstance};Initial Catalog={configNode.DatabaseName};Integrated Security={configNode.Sspi};User ID={configNode.User};Password={configNode.Password}; min pool size={configNode.ConnectionPoolSize}; max pool size=50";

                DbHelper dbHelper = new DbHelper(connection, _tracer);

                //Создаем список наших идентификаторов офисов для прослушивания
                string where =
                    "SELECT Uuid FROM dbo.Site\r\n" +
                    "                                  WHERE [Database] = DB_NAME() + '@' + @@ServerName OR [Database] = DB_NAME() + '@'";

                // Selects the sites whose Database column matches this database name plus "@" and
                // the server name, or this database name with nothing after "@".
                DataTable dataTable = dbHelper.GetDataTableFromSqlQuery(where);
                // Если ничего не вернуло, логируем
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    // TryAdd keeps the first title recorded for an Id, even when the lookup fails
                    // again later.
                    _wrongConfigurationNodes.TryAdd(configNode.Id, configNode.Title);
                    _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Error, $"{nameof(StartTasks)} ({configNode.Title}): не удалось получить список доступных офисов из БД");

                    continue;
                }

                //Заполняем список идентификаторов офисов
                configNode.SiteUuids = dataTable.Rows.OfType<DataRow>().Select(dr => dr["Uuid"].ToString()).ToList();

                // If any site is already served by another storage, the whole node is skipped and
                // none of its sites are claimed.
                string oldUuid = _servedSites.FirstOrDefault(us => configNode.SiteUuids.Any(su => su == us));
                if (oldUuid != null)
                {
                    _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Error, $"{nameof(StartTasks)} ({configNode.Title}): офис {oldUuid} уже добавлен в список прослушиваемых для другого соединения с БД");
                    continue;
                }
                _servedSites.AddRange(configNode.SiteUuids);
                //Подготавливаем и запускаем задачу
                _cancellationTokenSources[configNode.Id] = new CancellationTokenSource();
                // The token is captured once, so the loop below observes only this start's
                // cancellation, even if a later start replaces the dictionary entry.
                CancellationToken token = _cancellationTokenSources[configNode.Id].Token;

                // Each task launch is delayed by half a second.
                Thread.Sleep(500);
                // Long-polls the intermediary in a loop: it gets a zipped command, runs it on this
                // database and reports the zipped result. Cancellation, StopListen or StopService
                // end the loop; any other error is logged and the loop goes on.
                _listenTasks[configNode.Id] = Task.Run(async () => {

                    string users = string.Join(",", configNode.SiteUuids);

                    // Clears the dead mark, so the inspector will only flag this node again after
                    // a fresh timeout.
                    configNode.IsDead = false;
                    _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Info, $"ListenTask ({configNode.Title}): запущено прослушивание для {(configNode.SiteUuids.Count == 1 ? "офиса" : "офисов")} {users}");
                    string response = "";
                    while (true)
                    {
                        string guid = Guid.NewGuid().ToString();
                        try
                        {
                            token.ThrowIfCancellationRequested();

                            // The heartbeat is written before each poll, so a poll that hangs for
                            // more than 2 minutes lets the inspector mark the node dead.
                            _aliveNodes[configNode.Id] = DateTime.Now;

                            _tracer.Trace(typeof(Listener), TracerEventKind.Info, $"ListenTask ({configNode.Title}): отправляем запрос на задание ID: {guid}");
                            // Sends the comma-joined site Uuids, the assembly version, the machine
                            // name and a fresh request guid that shows up in the trace lines.
                            response = await IntermediatorController.Client.GetSqlAsync(users, Assembly.GetExecutingAssembly().GetName().Version.ToString(), Environment.MachineName, guid);

                            token.ThrowIfCancellationRequested();

                            //Если ничего не пришло - продолжаем слушать
                            if (response.IsNullOrEmpty())
                            {
                                _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Info, $"ListenTask ({configNode.Title}): заданий нет ID: {guid}");
                                // An empty response polls again at once, with no delay.
                                continue;
                            }
                            string xmlResponse = "";
                            DateTime timer = DateTime.Now;
                            MobileActionInfo mobileAction = ZippedJsonHelper.GetObjectFromZippedString<MobileActionInfo>(response);
                            _tracer.Trace(nameof(IntermediatorController), $"ListenTask ({configNode.Title}): Получена команда {mobileAction.ActionType} для устройства {mobileAction.DeviceId}, офисы: {users}");

                            // Releases this node's sites and ends the loop; its dictionary entries
                            // remain, so once the heartbeat is 2 minutes old the inspector marks
                            // it dead and StartTasks starts it again.
                            if (mobileAction.ActionType == ActionTypes.StopListen.ToString())
                            {
                                configNode.SiteUuids.ForEach(su => _servedSites.Remove(su));
                                _tracer.Trace(nameof(IntermediatorController), $"ListenTask ({configNode.Title}): Согласно ActionGuid {mobileAction.ActionGuid}, прервано прослушивание для офисов {users}");
                                break; // Выскакиваем из цикла
                            }

                            if (mobileAction.ActionType == ActionTypes.StopService.ToString())
                            {
                                _tracer.Trace(nameof(IntermediatorController), $"ListenTask ({configNode.Title}): Согласно ActionGuid {mobileAction.ActionGuid}, сервис остановлен");
                                // Stops the whole service through ServiceApp, then leaves this
                                // loop.
                                ServiceApp.Instance.Stop();
                                break; // Выскакиваем из цикла
                            }

                            // A query with no SqlList fills the single XmlResponse; otherwise each
                            // statement's table is serialised into XmlResponseList in the same
                            // order.
                            if (mobileAction.IsQuery)
                            {
                                if (mobileAction.SqlList == null || !mobileAction.SqlList.Any())
                                {
                                    dataTable = dbHelper.GetDataTableFromSqlQuery(mobileAction.Sql);
                                    dataTable.TableName = "SomeName";
                                    xmlResponse = DbHelper.DataTableToXml(dataTable);
                                    mobileAction.XmlResponse = xmlResponse;
                                }
                                else
                                {
                                    mobileAction.XmlResponseList = new List<string>();

                                    foreach (var sql in mobileAction.SqlList)
                                    {
                                        dataTable = dbHelper.GetDataTableFromSqlQuery(sql);
                                        dataTable.TableName = "SomeName";
                                        var xmlResponseString = DbHelper.DataTableToXml(dataTable);
                                        mobileAction.XmlResponseList.Add(xmlResponseString);
                                    }
                                }
                            }
                            else
                            {

                                // For a non-query, the response carries only the affected-row
                                // count as text.
                                int affectedRows = dbHelper.ExecuteNonQuery(mobileAction.Sql);
                                mobileAction.XmlResponse = affectedRows.ToString();
                            }
                            // xmlResponse is reused here to hold timing text for the trace,
                            // starting with the database step.
                            xmlResponse = (DateTime.Now - timer).Milliseconds.ToString();

                            timer = DateTime.Now;
                            // The length logged is that of XmlResponse when set, otherwise the sum
                            // of the XmlResponseList lengths.
                            _tracer.Trace(nameof(IntermediatorController), $"ListenTask ({configNode.Title}): Получен результат из базы {mobileAction.ActionType} " + $"для устройства {mobileAction.DeviceId}, длина {mobileAction.XmlResponse?.Length ?? mobileAction.XmlResponseList.Sum(x => x.Length)}");

                            //Отправляем на сервер результат выполнения
                            string fullResponse = ZippedJsonHelper.GetSerializedAndZippedString(mobileAction);
                            _tracer.Trace(nameof(IntermediatorController), $"ListenTask ({configNode.Title}): Отправляем на сервер результат по команде {mobileAction.ActionType} ({mobileAction.ActionGuid}) " + $"для устройства {mobileAction.DeviceId}, длина {fullResponse.Length}");

                            // The whole action, including its responses, is sent back zipped,
                            // along with the same site list.
                            string status = await IntermediatorController.Client.ReportSqlResultAsync(users, fullResponse);

                            token.ThrowIfCancellationRequested();

                            xmlResponse += " - " + (DateTime.Now - timer).Milliseconds;
                            _tracer.Trace(nameof(IntermediatorController), $"ListenTask ({configNode.Title}): Доставлен ({xmlResponse} ms) на сервер результат команды {mobileAction.ActionType} ({mobileAction.ActionGuid}) " + $"для устройства {mobileAction.DeviceId}, длина {fullResponse.Length}, ответ сервера: {status}");
                            // Cleared so the next command's timing text starts empty.
                            xmlResponse = "";
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation from any of the three checks ends the task quietly.
                            _tracer.Trace(nameof(IntermediatorController), $"ListenTask request {guid} ({configNode.Title}): Прервано прослушивание для офисов {users}");
                            break;
                        }
                        catch (Exception e) // иначе - исключение и отваливание задачи прослушивания
                        {
                            // Any other error, including a bad command or a failed report, is
                            // logged with the unzipped response text.
                            _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Error, $"ListenTask request {guid} ({configNode.Title}): {e}, {Environment.NewLine}{ZippedJsonHelper.GetUnzippedString(response)}");
                            // After a 3-second pause the loop polls again, so a failing database
                            // or intermediary does not end the task.
                            Thread.Sleep(3000);
                        }
                    }
                }, token);
            }
        }

        /// <summary>
        /// Every 3 minutes, once StartTasks has started it, logs counters and the heartbeats, marks
        /// stale running nodes dead and restarts tasks only if one was marked.
        /// </summary>
        private static void _taskInspectorTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            bool isRestartNeeded = false;
            string message = $"_listenTasks count :{_listenTasks.Count}" +
                             $"{Environment.NewLine}_servedSites count :{_servedSites.Count}"+ Environment.NewLine +
                             "_aliveNodes" + Environment.NewLine +
                             $"{string.Join(Environment.NewLine, _aliveNodes.Select(p => $"{p.Key}: {p.Value}"))}" +
                             (_wrongConfigurationNodes.Count > 0 ? Environment.NewLine + "Wrong Configuration " + $"{string.Join(Environment.NewLine, _wrongConfigurationNodes.Values)}": "");

            _tracer.Trace(nameof(_taskInspectorTimer_Elapsed), TracerEventKind.Info, message);
            _locker.LockedWriteOperation(() => {
                // Only nodes that have a task entry but a missing or stale heartbeat are marked.
                foreach (var node in _configNodes.Where(n => _listenTasks.ContainsKey(n.Id) && !IsNodeAlive(n))) {
                    node.IsDead = true; //Делаем узел нежитью
                    isRestartNeeded = true;
                    _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Error, node.Title + ": Таймаут!");
                }});

            //Рестарт списка задач выполняется только в том случае, если работа какой-то из них была прервана
            if (isRestartNeeded)
            {
                _tracer.Trace(nameof(IntermediatorController), TracerEventKind.Error, "Перезапуск потоков");
                // StartTasks cancels the dead nodes' tasks, since IsDead is set, and starts them
                // again.
                StartTasks();
            }
        }

        private static bool IsNodeAlive(ConfigNode node)
        {
            // False when the node never sent a heartbeat; otherwise true only if its last
            // heartbeat is less than 2 minutes old.
            return _aliveNodes.ContainsKey(node.Id) && DateTime.Now - _aliveNodes[node.Id] < _nodeResponseLag;
        }

        /// <summary>
        /// Starts the 20-second timer, then loads the config and starts tasks right away instead of
        /// waiting for the first tick; on the first load every node counts as changed, since there
        /// are no earlier nodes to compare with.
        /// </summary>
        public static void StartListenForSql()
        {
            _updateConfigTimer.Start();
            UpdateConfig();
            StartTasks();
        }
    }
}
