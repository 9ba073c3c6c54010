using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Интерфейс, за счет которого обеспечивается возможность иметь 
    /// произвольный набор данных, который будет передаваться в сериализованном виде.
    /// </summary>
    interface IAndroidReferencer
    {
        /// <summary>
        /// Коллекция, с помощью которой можно хранить
        /// необходимый набор данных в сериализованном виде.
        /// </summary>
        [DataMember]
        Dictionary<String, Object> AndroidProperties { get; }
    }
}
