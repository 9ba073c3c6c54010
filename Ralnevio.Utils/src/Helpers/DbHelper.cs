/*
 * Runs SQL against SQL Server through ADO.NET and converts DataTables to and from XML. The query
 * methods open either a connection built from the stored connection string or one passed in,
 * dispose it afterwards, and report failure by tracing and returning null or -1 instead of
 * throwing. The XML pair round-trips: DataTableToXml embeds the schema that XmlToDataTable needs
 * to rebuild the columns.
 */
using Ralnevio.Interfaces.TracerInterfaces;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml;

namespace Ralnevio.Utils.Helpers
{
    public class DbHelper
    {
        readonly ITracerService _tracer;
        public DbHelper(string connectionString, ITracerService tracerService)
        {
            ConnectionString = connectionString;
            _tracer = tracerService;
        }

        public string ConnectionString { get; }

        public DataTable GetDataTableFromSqlQuery(string sqlQuery, SqlConnection connection = null)
        {
            // A supplied connection is disposed when the call ends, so it serves one call only; it
            // must also be closed, because Open on an already open connection throws and the call
            // then returns null.
            return connection != null
                ? GetDataTableFromSqlQueryInner(sqlQuery, connection)
                : GetDataTableFromSqlQueryInner(sqlQuery, new SqlConnection(ConnectionString));
        }

        DataTable GetDataTableFromSqlQueryInner(string sqlQuery, SqlConnection connection)
        {
            try
            {
                using (connection)
                {
                    connection.Open();
                    var adapter = new SqlDataAdapter(sqlQuery, connection);
                    var dataTable = new DataTable();
                    adapter.Fill(dataTable);
                    return dataTable;
                }
            }
            catch (Exception ex)
            {
                _tracer?.Trace(this, TracerEventKind.CallerPropertyInfo, "GetDataTableFromSqlQuery: " + ex);
                return null;
            }
        }

        public int ExecuteNonQuery(string aql, SqlConnection connection = null)
        {
            return connection != null
                ? ExecuteNonQueryInner(aql, connection)
                : ExecuteNonQueryInner(aql, new SqlConnection(ConnectionString));
        }

        int ExecuteNonQueryInner(string sql, SqlConnection connection)
        {
            try
            {
                using (connection)
                {
                    connection.Open();
                    var command = new SqlCommand(sql, connection);
                    // Returns the affected row count; SqlCommand also returns -1 for statements
                    // that report no row count, such as a SELECT, so -1 doesn't always mean
                    // failure.
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                _tracer?.Trace(this, TracerEventKind.CallerPropertyInfo, "ExecuteNonQuery: " + ex);
                return -1;
            }
        }

        public static string DataTableToXml(DataTable dataTable)
        {
            using (var stream = new MemoryStream())
            {
                // WriteSchema is needed because DataTable.ReadXml in XmlToDataTable can't infer
                // columns without an inline schema; the stream is rewound before it is read back
                // as text.
                dataTable.WriteXml(stream, XmlWriteMode.WriteSchema);
                stream.Position = 0;
                using (var streamReader = new StreamReader(stream, Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        public static DataTable XmlToDataTable(string xml)
        {
            var result = new DataTable();

            using (var stream = new MemoryStream())
            {
                var buffer = Encoding.UTF8.GetBytes(xml);
                stream.Write(buffer, 0, buffer.Length);
                stream.Position = 0;
                using (var streamReader = new StreamReader(stream, Encoding.UTF8))
                using (var xmlReader = XmlReader.Create(streamReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    result.ReadXml(xmlReader);
                    return result;
                }
            }
        }
    }
}
