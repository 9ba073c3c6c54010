using System;
using System.Globalization;

namespace Ralnevio.Jacar.ServiceModel
{
    /// <summary>
    /// Указывается имя, версия, культура сервиса. Из-за неполного имени, метод <see cref="MatchScore"/> определяет, насколько имена сервисов похожи. 
    /// </summary>
    /// <example>
    ///     <code language="cs">
    ///         // Спросим из глобального реестра фабрику для CorruptedFile
    ///         // в нейтральной культуре
    ///         ServiceName processActionName = default(ServiceName);
    ///         //// При вызове ORalnevioRuntime.GetService(...), 
    ///         //// в качестве результата может вернуться сервис
    ///         //// только того объекта, который является CorruptedFile
    ///         //// дополнительно можно указать версию и культуру,
    ///         //// чтобы сузить круг поиска, например в результат попадут только те сервисы,
    ///         //// которые соответствуют только ru-RU локали.
    ///         //// Если сервисы не были зарегистрированы c cultureInfo=ru-RU, то результатом
    ///         //// будет исключение
    ///         processActionName = new ServiceName(typeof(CorruptedFile), "default");
    ///         processActionName.CultureInfo = new CultureInfo("ru-RU");
    ///     </code>
    ///     <code language="vb">
    ///         ' Спросим из глобального реестра фабрику для CorruptedFile
    ///         ' в нейтральной культуре
    ///         Dim processActionName As New ServiceName
    ///         '' При вызове ORalnevioRuntime.GetService(...), 
    ///         '' в качестве результата может вернуться сервис
    ///         '' только того объекта, который является CorruptedFile
    ///         '' дополнительно можно указать версию и культуру,
    ///         '' чтобы сузить круг поиска, например в результат попадут только те сервисы,
    ///         '' которые соответствуют только ru-RU локали.
    ///         '' Если сервисы не были зарегистрированы c cultureInfo=ru-RU, то результатом
    ///         '' будет исключение
    ///         processActionName = New ServiceName(GetType(CorruptedFile), "default")
    ///         processActionName.CultureInfo = New CultureInfo("ru-RU")
    ///     </code>
    /// </example>
    [Serializable]
    public sealed class ServiceName : ICloneable
    {
        private string _name;
        private CultureInfo _culture;
        private Version   _version;
        private Type      _type;

        /// <summary>
        /// Простое имя сервиса
        /// </summary>
        /// <value>
        /// Простое имя сервиса
        /// </value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Тип сервиса
        /// </summary>
        /// <value>
        /// Тип сервиса
        /// </value>
        public Type Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Культура сервиса
        /// </summary>
        /// <value>
        /// Локалья сервиса
        /// </value>
        public CultureInfo CultureInfo
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
            }
        }

        /// <summary>
        /// Версия сервиса
        /// </summary>
        /// <value>
        /// Версия сервиса
        /// </value>
        public Version Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Возвращает полное имя сервиса, включая имя, тип, версию и культуру сервиса. 
        /// </summary>
        /// <value>
        /// <p>
        /// Простое имя сервиса + ",Type=" полное имя типа + ",Version=" версия сервиса + ",Culture=" текущая культура, или "neutral"
        /// </p>
        /// <example>
        ///     <code language="cs">
        ///         ServiceName processActionName = new ServiceName(typeof(CorruptedFile), "default");
        ///         processActionName.CultureInfo = new CultureInfo("ru-RU");
        ///         // default,Type=Ralnevio.Core.CorruptedFile,Version=,Culture=ru-RU
        ///     </code>
        /// </example>
        /// </value>
        public string FullName
        {
            get
            {
                // Null version gives an empty segment, and a null culture or one with an empty
                // Name prints "neutral". For example, name "default" with culture ru-RU and no
                // version gives "default,Type=<type full name>,Version=,Culture=ru-RU".
                return _name+",Type="+_type.FullName+",Version="+(_version?.ToString())+",Culture="+((_culture!=null && _culture.Name.Length != 0)? _culture.Name : "neutral");
            }
        }

        public ServiceName(Type type)
        {
            _type=type;
            // This constructor sets a default Version, while the two-argument one leaves it null.
            // So names built by different constructors never reach the maximum score against each
            // other.
            _version = new Version();
        }

        public ServiceName(Type type, string simpleName)
        {
            _type = type;
            _name = simpleName;
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        /// <param name="serviceName">The <see cref="ServiceName" />
        /// object to attach the new <see cref="ServiceName" /> object to.</param>
        private ServiceName(ServiceName serviceName)
        {
            // The Type reference is shared between the copy and the source. Name, culture and
            // version come from their own Clone calls.
            _type    = serviceName._type;
            _name    = (string)serviceName._name?.Clone();
            _culture = (CultureInfo) serviceName._culture?.Clone();
            _version = (Version) serviceName._version?.Clone();
        }

        public override string ToString()
        {
            return FullName;
        }

        object ICloneable.Clone()
        {
            return new ServiceName(this);
        }

        /// <summary>
        /// Количество независимых параметров идентификации сервиса. Использует для определения соответствия сервисов.
        /// </summary>
        /// <value>
        /// Количество независимых параметров идентификации сервиса.
        /// </value>
        public static int MaximumScore
        {
            get
            {
                // Must equal the number of attributes MatchScore compares, because Equals requires
                // exactly this score.
                return 4;
            }
        }

        /// <summary>
        /// Определяет, насколько данный сервис соотвествует другому. <see langword="this.MatchScore(other)"/>.
        /// </summary>
        /// <param name="other">
        /// Проверяемый объект
        /// </param>
        /// <returns>
        /// <p>
        /// Общее число совпадающих атрибутов указанных в <see cref="ServiceName"/>:
        /// </p>
        /// <p>
        /// 1) Совпадает или объекты <see cref="Type"/> этих имен совпадает с текущим, должно быть равно 1, иначе всегда 0
        /// </p>
        /// <p>
        /// 2) Совпадает <see cref="Version"/> для двух имен, равно 1, иначе совпряжение не корректно
        /// </p>
        /// <p>
        /// 3) Совпадает <see cref="ServiceName.CultureInfo"/> для двух имен, равно 1, 
        ///    иначе совпряжение не корректно
        /// </p>
        /// <p>
        /// 4) Совпадает <see cref="ServiceName.Name"/> для двух имен, равно 1, 
        ///    иначе совпряжение не корректно
        /// </p>
        /// <p>
        /// Если один сервис имеет простое имя, тогда как другой нет, то этого сервис будет считаться не соответствующим данному.
        /// Таким же образом обрабатываются культура и версия.
        /// </p>
        /// </returns>
        public int MatchScore(ServiceName other)
        {
            // The score counts matched attributes in a fixed order: type, version, culture, name.
            // A type mismatch returns 0 at once. Two set values that differ stop scoring and
            // return the count so far. A value set on one side only earns no point, but scoring
            // goes on.
            int count = 0;
            if (other == null)
                return  count;

            if (!this._type.Equals(other._type))
                return count;
            else
                count++;

            // For example, with the same type, both versions 1.0, culture ru-RU here but null on
            // the other, and both names "default", the score is 3.
            if (_version != null && other._version != null)
            {
                if (!_version.Equals(other._version))
                    return count;
                count++;
            }
            else if (_version == null && other._version == null)
                count++;

            if (_culture != null && other._culture != null)
            {
                if (!_culture.Equals(other._culture))
                    return count;
                count++;
            }
            else if (_culture == null && other._culture == null)
                count++;

            if (_name != null && other._name != null)
            {
                if (!_name.Equals(other._name))
                    return count;
                count++;
            }
            else if (((object)_name) == null && ((object)other._name) == null)
                count++;
            
            return count;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Rejects objects of any other runtime type before the cast below.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            ServiceName serviceName = (ServiceName) obj;
            // Equal only when every attribute matches or is null on both sides.
            if (MatchScore(serviceName)<MaximumScore)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Uses only the type, which stays consistent with Equals because equal names always
            // share the same type.
            return _type.GetHashCode();
        }
    }
}
