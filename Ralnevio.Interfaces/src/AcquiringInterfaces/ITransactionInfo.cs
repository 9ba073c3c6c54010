using System;

namespace Ralnevio.Interfaces.AcquiringInterfaces
{
	/// <summary>
	/// Способ ввода номера карты
	/// </summary>
	public enum EntryModes
	{
		/// <summary>
		/// Undefined is the zero default value.
		/// </summary>
		Undefined,

		/// <summary> Карта ввелась с магнитной полосы </summary>
		MagneticStripeCard,

		/// <summary> карта ввелась с чипом по контакту с терминалом </summary>
		EmvChipCard,

		/// <summary> Карта ввелась с чипом через бесконтактное радио-считывание </summary>
		ContactlessChipCard,

		/// <summary> Карта ввелась с магнитной полосы через бесконтактный ридер </summary>
		ContactlessStripeCard,

		/// <summary> Некорректный ввод </summary>
		Fallback,

		/// <summary> Карта ввелась вручную </summary>
		Manual
	}

	/// <summary>
	/// Информация о транзакции эквайринга
	/// </summary>
	public interface ITransactionInfo
	{
		/// <summary>
		/// The raw operation code reported by the terminal.
		/// </summary>
		int OperationCode { get; }

		/// <summary>
		/// номер карты замаскированный (первые 6 и последние 4 видны невидимые затими, остальные заменены на *)
		/// </summary>
		string CardNumber { get; }

		/// <summary>
		/// Дата операции
		/// </summary>
		DateTime TransactionDateTime { get; }

		/// <summary>
		/// Номер терминала в сети
		/// </summary>
		string TerminalId { get; }

		/// <summary>
		/// Номер мерчата
		/// </summary>
		string MerchantId { get; }

		/// <summary>
		/// Код авторизации, который присвоил банк, эмитировавший карту.
		/// Присутствует только в случае, когда его вводилки в процессе продажи оператор.
		/// </summary>
		string AuthCode { get; }

		/// <summary>
		/// Сумма покупки в рублях
		/// </summary>
		double Amount { get; }

		/// <summary>
		/// Сумма, о возмещении которой магазину было сообщено процессингом.
		/// </summary>
		double Discount { get; }
			
		/// <summary>
		/// Тип транзакции
		/// </summary>
		TransactionTypes TransactionType { get; }

		/// <summary>
		/// Способ ввода карты
		/// </summary>
		EntryModes EntryMode { get; }
			
		/// <summary>
		/// ЭМВ приложения,
		/// уникальный идентификатор приложения, выполняющего транзакцию, который возвращается чипкартой
		/// </summary>
		string EmvAid { get; }

		/// <summary>
		/// Срок действия карты
		/// Присутствует только в случае, когда карта используется в магнитной полосой или вводится вручную.
		/// </summary>
		DateTime ExpirationDate { get; }

		/// <summary>
		/// Владелец карты
		/// </summary>
		string CardHolder { get; }

		/// <summary>
		/// Наименование банка-эмитента карты
		/// </summary>
		string IssuerName { get; }

		/// <summary>
		/// Номер счета 
		/// </summary>
		uint InvoiceNumber { get; }

		/// <summary>
		/// Номер счета, отменяемой операции 
		/// </summary>
		uint CompletionInvoiceNumber { get; }

		/// <summary>
		/// Ссылочный номер транзакции операции, который банк эмитент карты возвращает при авторизации
		/// </summary>
		string Rrn { get; }

		/// <summary>
		/// Tells whether the receipt needs the cardholder's signature.
		/// </summary>
		bool IsNeededSignatureVerification { get; }

		/// <summary>
		/// Track 3 data of the card, as reported by the terminal.
		/// </summary>
		string Track3 { get; }

		/// <summary>
		/// Дополнительные данные
		/// </summary>
		string AdditionalData { get; }
			
		/// <summary>
		/// Информация о терминале
		/// </summary>
		string TerminalInfo { get; }

		/// <summary>
		/// Название дисконтной программы
		/// </summary>
		string DiscountName { get; }

		/// <summary>
		/// Реквизиты для идентификатора участника дисконтной программы
		/// </summary>
		string DiscountAttribute { get; }

		/// <summary>
		/// Data the terminal returns for the cash register.
		/// </summary>
		string EcrData { get; }

		/// <summary>
		/// The final status of the transaction.
		/// </summary>
		TransactionStatuses TransactionStatus { get; }

		/// <summary>
		/// The currency name; CurrencyCode holds the code.
		/// </summary>
		string Currency { get; }

		/// <summary>
		/// TransactionBatchNumber - Это порядковый номер операции, не сбрасывается даже при клиринге
		/// Два раза такие номера сбрасывались: при переносе на другой хост и при сбросе паролей пользователей
		/// </summary>
		uint TransactionBatchNumber { get; }

		/// <summary>
		/// The value as reported by the terminal.
		/// </summary>
		string Rnk { get; }

		/// <summary>
		/// The currency code of the transaction.
		/// </summary>
		string CurrencyCode { get; }
	}

	/// <summary>
	/// Undefined is the zero default value.
	/// </summary>
	public enum TransactionStatuses
	{
		Undefined,

		/// <summary>
		/// Успешно завершена
		/// </summary>
		Approved,

		/// <summary>
		/// Отклонена
		/// </summary>
		Declined,

		/// <summary>
		/// Сторнирована
		/// </summary>
		Reversed,

		/// <summary>
		/// Аннулирована
		/// </summary>
		Canceled
	}

	/// <summary>
	/// Undefined is the zero default value.
	/// </summary>
	public enum TransactionTypes
	{
		Undefined,

		/// <summary>
		/// Продажа
		/// </summary>
		Purchase,

		/// <summary>
		/// Возврат средств
		/// </summary>
		Refund,

		/// <summary>
		/// Аннулирвание
		/// </summary>
		Void
	}
}
