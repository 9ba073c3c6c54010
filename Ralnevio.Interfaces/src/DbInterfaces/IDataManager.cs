using System;
using System.Collections.Generic;
using System.Data;

namespace Ralnevio.Interfaces.DbInterfaces
{
	/// <summary>
	/// Database helper: queries are passed in as text, and results are mapped to objects, tables or
	/// XML.
	/// </summary>
	public interface IDataManager
	{
		/// <summary>
		/// Создать запись по объекту
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sqlQuery">Текст запроса</param>
		/// <param name="item">Объект</param>
		/// <param name="idFieldName">Имя поля идентификатора</param>
		/// <param name="dbConnection">Соединение</param>
		/// <returns></returns>
		T Create<T>(string sqlQuery, T item, string idFieldName, IDbConnection dbConnection = null);

		/// <summary>
		/// Удалить запись по идентификатору
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sqlQuery">Текст запроса</param>
		/// <param name="id">Идентификатор</param>
		/// <param name="idFieldName">Имя поля идентификатора</param>
		/// <param name="dbConnection">Соединение</param>
		void Delete<T>(string sqlQuery, Guid id, string idFieldName, IDbConnection dbConnection = null);

		/// <summary>
		/// Получить объект
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sqlQuery">Текст запроса</param>
		/// <param name="id">Идентификатор</param>
		/// <param name="idFieldName">Имя поля идентификатора</param>
		/// <param name="dbConnection">Соединение</param>
		/// <param name="canCompleteQuery">Признак дополнения запроса</param>
		/// <returns></returns>
		T Get<T>(string sqlQuery, object id = null, string idFieldName = null, IDbConnection dbConnection = null, bool canCompleteQuery = true);

		/// <summary>
		/// Получить список объектов
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sqlQuery">Текст запроса</param>
		/// <param name="id">Идентификатор</param>
		/// <param name="idFieldName">Имя поля идентификатора</param>
		/// <param name="dbConnection">Соединение</param>
		/// <param name="canCompleteQuery">Признак дополнения запроса</param>
		/// <returns></returns>
		List<T> GetModelList<T>(string sqlQuery, object id = null, string idFieldName = null, IDbConnection dbConnection = null, bool canCompleteQuery = true);

		/// <summary>
		/// Обновить запись по объекту
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sqlQuery">Текст запроса</param>
		/// <param name="item">Объект</param>
		/// <param name="idFieldName">Имя поля идентификатора</param>
		/// <param name="dbConnection">Соединение</param>
		void Update<T>(string sqlQuery, T item, string idFieldName = null, IDbConnection dbConnection = null);

		/// <summary>
		/// Последнее исключение
		/// </summary>
		Exception LastException { get; }

		/// <summary>
		/// Признак учавствовать ли в обработке
		/// исключений для передачи в LastException
		/// </summary>
		bool CatchExceptions { get; set; }

		/// <summary>
		/// Вернуть подключение
		/// </summary>
		/// <returns></returns>
		IDbConnection GetDbConnection();

		/// <summary>
		/// Выполняет некоторый сетевой запрос и присваивает результат в таблицу.
		/// </summary>
		/// <param name="sqlQuery">Запрос к таблице</param>
		/// <param name="connection">Соединение</param>
		/// <returns></returns>
		DataTable GetDataTableFromSqlQuery(string sqlQuery, IDbConnection connection = null);

		/// <summary>
		/// Выполняет запрос
		/// </summary>
		/// <param name="sql">Текст запроса</param>
		/// <param name="connection">Соединение</param>
		/// <returns></returns>
		int ExecuteNonQuery(string sql, IDbConnection connection = null);

		/// <summary>
		/// Преобразует таблицу в XML-строку.
		/// </summary>
		/// <param name="dataTable">Таблица</param>
		/// <returns></returns>
		string DataTableToXml(DataTable dataTable);

		/// <summary>
		/// Преобразует XML-строку в таблицу.
		/// </summary>
		/// <param name="xml">XML-строка</param>
		/// <returns></returns>
		DataTable XmlToDataTable(string xml);

		/// <summary>
		/// Преобразует таблицу в список объектов
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="dt">Таблица</param>
		/// <returns></returns>
		List<T> ConvertDataTableToList<T>(DataTable dt);

		/// <summary>
		/// Преобразование объекта в таблицу
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">Объект</param>
		/// <param name="objKey">Ключ объекта</param>
		/// <param name="arrayName">Имя массива</param>
		/// <returns></returns>
		DataTable ConvertJsonToDataTable<T>(object obj, string objKey, string arrayName);

		/// <summary>
		/// Преобразование списка объектов в таблицу
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data">Список объектов</param>
		/// <returns></returns>
		DataTable ConvertListToDataTable<T>(IList<T> data);
	}
}
