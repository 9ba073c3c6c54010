namespace Ralnevio.Interfaces.PhoneInterfaces
{
    /// <summary>
    /// A telephony account; Ext and TelNum are numeric, so leading zeros are lost.
    /// </summary>
    public interface IAccountInfo
    {
        // Логин в мегафоне.
        // У группы пользователей будет присутствовать и логин и фио, у одного пользователя только логин
        string Name { get; set; }
        // Полное имя сотрудника. Если имя сотрудника не указано, то и свойство будет пустым, но не NULL
        string RealName { get; set; }
        // Номер SIP-аккаунта
        ulong Ext { get; set; }
        // Телефонный номер должен указываться при регистрации  в формате 74951234567
        ulong TelNum { get; set; }
    }
}
