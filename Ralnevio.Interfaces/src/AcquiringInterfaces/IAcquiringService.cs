using System;
using System.Collections.Generic;

namespace Ralnevio.Interfaces.AcquiringInterfaces
{
	/// <summary>
	/// A card payment terminal driver. Amounts are given in roubles as double.
	/// </summary>
	public interface IAcquiringService
	{
		string CurrencyCode { get; set; }

		// Подключение к эквайринговой системе
		// При неудаче возвращает строку с текстом ошибки.
		string Connect(int comPortNumber);

		// Проверка состояния подключения
		// При неудаче возвращает непустую строку.
		string CheckAcquiringConnection(bool fast = true);

		/// <summary>
		/// Returns a text description of the terminal's state.
		/// </summary>
		string GetState();

		// Результат последней операции
		int LastResultCode { get; }

		// Описание результата последней операции
		string LastResultDescription { get; }

		// Проведение покупки. Сумма задаётся в рублях.
		// При ошибке выкидывает исключение
		string Purchase(double sumToPay);

		// Подтверждение покупки формата 'crGetMessage' .
		// При ошибке выкидывает исключение.
		string Confirm(out string rrn, out uint invoiceNum);

		// Отмена покупки формата 'crGetMessage' .
		// При ошибке выкидывает исключение.
		string Cancel();

		// Проведение возврата. Сумма задаётся в рублях. 
		// Требует ввода карты, после которой выдаёт rrn для ввода вручную
		// При ошибке выкидывает исключение. 
		string Refund(double sumToRefund, string rrn);

		// Аннулирование операции по её номеру
		// При ошибке выкидывает исключение.
		string Void(uint invoiceNum);

		// Информация о последней транзакции с сервера. 
		// При ошибке выкидывает исключение.
		ITransactionInfo LastTransactionInfo { get; }

		// Получение номера идентифицированной карты
		string IdentyfyCard();

		// Запрос закрытия бизнес-дня
		string Settlement();

		// Печать последней итоговой копии чека от сервера
		string PrintLastSettleCopy();

		// Печать последней промежуточной копии чека от сервера
		string PrintBatchTotals();

		// вывод журнала
		string PrintBatchJournal();

		// информация о терминале эквайринга
		string AcquiringTerminalInfo { get; }

		// транзакции "открытой смены"
		string GetAllSettlementTransactions(out List<ITransactionInfo> transactions);

		/// <summary>
		/// Opens the terminal's cashier menu.
		/// </summary>
		string CashierMenu();
	}
}
