using System;

namespace Ralnevio.Interfaces.ReplicatorInterfaces
{
    /// <summary>
    /// Интерфейс атрибута зависимости репликации
    /// </summary>
    public interface IReplicationDependencyAttribute
    {
        /// <summary>
        /// Типы жизненно важных объектов
        /// </summary>
        Type[] DependsOnTypes { get; }

        /// <summary>
        /// Класс сущности
        /// </summary>
        Type RequiredToBeTransferredClass { get; }
    }
}
