using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System;
#pragma warning disable 1591
namespace Accreditation.Core.Enums
{
    [GeneratedCode("NetEscapades.EnumGenerators", "1.0.0-beta09")]
    public static partial class TransportModelTypeExtensions
    {
        /// <summary>The number of unique enum members</summary>
        public const int Length = 12;
    
        /// <summary>
        /// Returns the display name of the TransportModelType value.
        /// </summary>
        /// <remarks>
        /// For [Flags] enums, will not return the correct value for combined values.
        /// In those cases, use Enum.ToString() instead.
        /// </remarks>
        /// <param name="value">The value of the enum.</param>
        /// <returns>The display name of the specified value</returns>
        public static string ToStringFast(this Accreditation.Core.Enums.TransportModelType value) =>
            value switch
            {
                Accreditation.Core.Enums.TransportModelType.Bus => "Автобус",
                Accreditation.Core.Enums.TransportModelType.Bulldozer => "Бульдозер",
                Accreditation.Core.Enums.TransportModelType.Truck => "Грузовик",
                Accreditation.Core.Enums.TransportModelType.UtilityEquipment => "Коммунальная техника",
                Accreditation.Core.Enums.TransportModelType.LightTransport => "Лёгкий транспорт",
                Accreditation.Core.Enums.TransportModelType.PassengerCar => "Легковой",
                Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery => "Сельхозтехника",
                Accreditation.Core.Enums.TransportModelType.SpecialEquipment => "Спецтехника",
                Accreditation.Core.Enums.TransportModelType.ConstructionEquipment => "Строительная техника",
                Accreditation.Core.Enums.TransportModelType.Tractor => "Тягач",
                Accreditation.Core.Enums.TransportModelType.Excavator => "Экскаватор",
                Accreditation.Core.Enums.TransportModelType.Other => "Другой",
                _ => value.ToString(),
            };

        /// <summary>
        /// Determines whether the specified value is a defined value of TransportModelType.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>True if the value is defined, otherwise false.</returns>
        public static bool IsDefined(Accreditation.Core.Enums.TransportModelType value) =>
            value switch
            {
                Accreditation.Core.Enums.TransportModelType.Bus => true,
                Accreditation.Core.Enums.TransportModelType.Bulldozer => true,
                Accreditation.Core.Enums.TransportModelType.Truck => true,
                Accreditation.Core.Enums.TransportModelType.UtilityEquipment => true,
                Accreditation.Core.Enums.TransportModelType.LightTransport => true,
                Accreditation.Core.Enums.TransportModelType.PassengerCar => true,
                Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery => true,
                Accreditation.Core.Enums.TransportModelType.SpecialEquipment => true,
                Accreditation.Core.Enums.TransportModelType.ConstructionEquipment => true,
                Accreditation.Core.Enums.TransportModelType.Tractor => true,
                Accreditation.Core.Enums.TransportModelType.Excavator => true,
                Accreditation.Core.Enums.TransportModelType.Other => true,
                _ => false,
            };
        /// <summary>
        /// Determines whether the specified name is a defined name of TransportModelType.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <returns>True if the name is defined, otherwise false.</returns>
        public static bool IsDefined(string name)
            => IsDefined(name, false);

        /// <summary>
        /// Determines whether the specified name is a defined name of TransportModelType.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also allows
        /// the name to match the display names of the enum values
        /// </param>
        /// <returns>True if the name is defined, otherwise false.</returns>
        public static bool IsDefined(string name, bool allowMatchingMetadataAttribute)
        {
            var isDefined = false;

            if (allowMatchingMetadataAttribute)
            {
                isDefined = name switch
                {
                    "Автобус" => true,
                    "Бульдозер" => true,
                    "Грузовик" => true,
                    "Коммунальная техника" => true,
                    "Лёгкий транспорт" => true,
                    "Легковой" => true,
                    "Сельхозтехника" => true,
                    "Спецтехника" => true,
                    "Строительная техника" => true,
                    "Тягач" => true,
                    "Экскаватор" => true,
                    "Другой" => true,
                    _ => false,
                };
            }
            
            if (isDefined)
            {
                return true;
            }

            return name switch
            {
                "Bus" => true,
                "Bulldozer" => true,
                "Truck" => true,
                "UtilityEquipment" => true,
                "LightTransport" => true,
                "PassengerCar" => true,
                "AgriculturalMachinery" => true,
                "SpecialEquipment" => true,
                "ConstructionEquipment" => true,
                "Tractor" => true,
                "Excavator" => true,
                "Other" => true,
                _ => false,
            };
        }
        
        /// <summary>
        /// Determines whether the specified name is a defined name of TransportModelType.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <returns>True if the name is defined, otherwise false.</returns>
        public static bool IsDefined(in ReadOnlySpan<char> name) 
            => IsDefined(in name, false);

        /// <summary>
        /// Determines whether the specified name is a defined name of TransportModelType.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also allows
        /// the name to match the display names of the enum values
        /// </param>
        /// <returns>True if the name is defined, otherwise false.</returns>
        public static bool IsDefined(in ReadOnlySpan<char> name, bool allowMatchingMetadataAttribute)
        {
            var isDefined = false;

            if (allowMatchingMetadataAttribute)
            {
                isDefined = name switch
                {
                    _ when name.Equals("Автобус", StringComparison.Ordinal) => true,
                    _ when name.Equals("Бульдозер", StringComparison.Ordinal) => true,
                    _ when name.Equals("Грузовик", StringComparison.Ordinal) => true,
                    _ when name.Equals("Коммунальная техника", StringComparison.Ordinal) => true,
                    _ when name.Equals("Лёгкий транспорт", StringComparison.Ordinal) => true,
                    _ when name.Equals("Легковой", StringComparison.Ordinal) => true,
                    _ when name.Equals("Сельхозтехника", StringComparison.Ordinal) => true,
                    _ when name.Equals("Спецтехника", StringComparison.Ordinal) => true,
                    _ when name.Equals("Строительная техника", StringComparison.Ordinal) => true,
                    _ when name.Equals("Тягач", StringComparison.Ordinal) => true,
                    _ when name.Equals("Экскаватор", StringComparison.Ordinal) => true,
                    _ when name.Equals("Другой", StringComparison.Ordinal) => true,
                    _ => false,
                };
            }
            
            if (isDefined)
            {
                return true;
            }

            return name switch
            {
                _ when name.Equals("Bus", StringComparison.Ordinal) => true,
                _ when name.Equals("Bulldozer", StringComparison.Ordinal) => true,
                _ when name.Equals("Truck", StringComparison.Ordinal) => true,
                _ when name.Equals("UtilityEquipment", StringComparison.Ordinal) => true,
                _ when name.Equals("LightTransport", StringComparison.Ordinal) => true,
                _ when name.Equals("PassengerCar", StringComparison.Ordinal) => true,
                _ when name.Equals("AgriculturalMachinery", StringComparison.Ordinal) => true,
                _ when name.Equals("SpecialEquipment", StringComparison.Ordinal) => true,
                _ when name.Equals("ConstructionEquipment", StringComparison.Ordinal) => true,
                _ when name.Equals("Tractor", StringComparison.Ordinal) => true,
                _ when name.Equals("Excavator", StringComparison.Ordinal) => true,
                _ when name.Equals("Other", StringComparison.Ordinal) => true,
                _ => false,
            };
        }
        
        /// <summary>
        /// Retrieves a TransportModelType value for the specified name.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <returns>The TransportModelType value for the specified name.</returns>
        /// <exception cref="ArgumentException">The requested value was not found.</exception>
        public static Accreditation.Core.Enums.TransportModelType Parse([NotNullWhen(true)] string? name)
            => TryParse(name, out var value, ignoreCase: false, allowMatchingMetadataAttribute: false)
                ? value
                : ThrowValueNotFound(name);

        /// <summary>
        /// Retrieves a TransportModelType value for the specified name
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <returns>The TransportModelType value for the specified name.</returns>
        /// <exception cref="ArgumentException">The requested value was not found.</exception>
        public static Accreditation.Core.Enums.TransportModelType Parse([NotNullWhen(true)] string? name, bool ignoreCase)
            => TryParse(name, out var value, ignoreCase: ignoreCase, allowMatchingMetadataAttribute: false)
                ? value
                : ThrowValueNotFound(name);

        /// <summary>
        /// Retrieves a TransportModelType value for the specified name
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also allows matching
        /// the display names of the enum values.</param>
        /// <returns>The TransportModelType value for the specified name.</returns>
        /// <exception cref="ArgumentException">The requested value was not found.</exception>
        public static Accreditation.Core.Enums.TransportModelType Parse([NotNullWhen(true)] string? name, bool ignoreCase, bool allowMatchingMetadataAttribute)
            => TryParse(name, out var value, ignoreCase: ignoreCase, allowMatchingMetadataAttribute: allowMatchingMetadataAttribute)
                ? value
                : ThrowValueNotFound(name);

        [DoesNotReturn]
        private static Accreditation.Core.Enums.TransportModelType ThrowValueNotFound(string? name)
            => throw new ArgumentException($"Requested value '{name}' was not found.");
        
        /// <summary>
        /// Converts the name of an enum member to the matching TransportModelType value.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="value">When this method returns, contains the TransportModelType value
        /// equivalent to the name, if the name is valid; otherwise the default value.
        /// This parameter is passed uninitialized.</param>
        /// <returns>
        /// <see langword="true"/> if the name is valid member of TransportModelType;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] string? name, out Accreditation.Core.Enums.TransportModelType value)
            => TryParse(name, out value, ignoreCase: false, allowMatchingMetadataAttribute: false);

        /// <summary>
        /// Converts the name of an enum member to the matching TransportModelType value.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="value">When this method returns, contains the TransportModelType value
        /// equivalent to the name, if the name is valid; otherwise the default value.
        /// This parameter is passed uninitialized.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <returns>
        /// <see langword="true"/> if the name is valid member of TransportModelType;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] string? name, out Accreditation.Core.Enums.TransportModelType value, bool ignoreCase)
            => TryParse(name, out value, ignoreCase: ignoreCase, allowMatchingMetadataAttribute: false);

        /// <summary>
        /// Converts the name of an enum member to the matching TransportModelType value.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="value">When this method returns, contains the TransportModelType value
        /// equivalent to the name, if the name is valid; otherwise the default value.
        /// This parameter is passed uninitialized.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also allows matching
        /// the display names of the enum values.</param>
        /// <returns>
        /// <see langword="true"/> if the name is valid member of TransportModelType;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] string? name, out Accreditation.Core.Enums.TransportModelType value, bool ignoreCase, bool allowMatchingMetadataAttribute)
        {
            return ignoreCase
                ? TryParseIgnoreCase(name, out value, allowMatchingMetadataAttribute)
                : TryParseWithCase(name, out value, allowMatchingMetadataAttribute);
        }
        
        private static bool TryParseIgnoreCase([NotNullWhen(true)] string? name, out Accreditation.Core.Enums.TransportModelType value, bool allowMatchingMetadataAttribute)
        {
            
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case not null when name.Equals("Автобус", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.Bus;
                        return true;
                    case not null when name.Equals("Бульдозер", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                        return true;
                    case not null when name.Equals("Грузовик", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.Truck;
                        return true;
                    case not null when name.Equals("Коммунальная техника", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                        return true;
                    case not null when name.Equals("Лёгкий транспорт", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.LightTransport;
                        return true;
                    case not null when name.Equals("Легковой", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                        return true;
                    case not null when name.Equals("Сельхозтехника", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                        return true;
                    case not null when name.Equals("Спецтехника", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                        return true;
                    case not null when name.Equals("Строительная техника", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                        return true;
                    case not null when name.Equals("Тягач", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.Tractor;
                        return true;
                    case not null when name.Equals("Экскаватор", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.Excavator;
                        return true;
                    case not null when name.Equals("Другой", StringComparison.OrdinalIgnoreCase):
                        value = Accreditation.Core.Enums.TransportModelType.Other;
                        return true;
                }
            }
            
            switch (name)
            {
                case not null when name.Equals("Bus", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.Bus;
                    return true;
                case not null when name.Equals("Bulldozer", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                    return true;
                case not null when name.Equals("Truck", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.Truck;
                    return true;
                case not null when name.Equals("UtilityEquipment", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                    return true;
                case not null when name.Equals("LightTransport", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.LightTransport;
                    return true;
                case not null when name.Equals("PassengerCar", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                    return true;
                case not null when name.Equals("AgriculturalMachinery", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                    return true;
                case not null when name.Equals("SpecialEquipment", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                    return true;
                case not null when name.Equals("ConstructionEquipment", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                    return true;
                case not null when name.Equals("Tractor", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.Tractor;
                    return true;
                case not null when name.Equals("Excavator", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.Excavator;
                    return true;
                case not null when name.Equals("Other", StringComparison.OrdinalIgnoreCase):
                    value = Accreditation.Core.Enums.TransportModelType.Other;
                    return true;
            }
            if(int.TryParse(name, out var underlyingValue))
            {
                value = (Accreditation.Core.Enums.TransportModelType) underlyingValue;
                return true;
            }

            value = default;
            return false;
        }
        
        private static bool TryParseWithCase([NotNullWhen(true)] string? name, out Accreditation.Core.Enums.TransportModelType value, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case "Автобус":
                        value = Accreditation.Core.Enums.TransportModelType.Bus;
                        return true;
                    case "Бульдозер":
                        value = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                        return true;
                    case "Грузовик":
                        value = Accreditation.Core.Enums.TransportModelType.Truck;
                        return true;
                    case "Коммунальная техника":
                        value = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                        return true;
                    case "Лёгкий транспорт":
                        value = Accreditation.Core.Enums.TransportModelType.LightTransport;
                        return true;
                    case "Легковой":
                        value = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                        return true;
                    case "Сельхозтехника":
                        value = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                        return true;
                    case "Спецтехника":
                        value = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                        return true;
                    case "Строительная техника":
                        value = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                        return true;
                    case "Тягач":
                        value = Accreditation.Core.Enums.TransportModelType.Tractor;
                        return true;
                    case "Экскаватор":
                        value = Accreditation.Core.Enums.TransportModelType.Excavator;
                        return true;
                    case "Другой":
                        value = Accreditation.Core.Enums.TransportModelType.Other;
                        return true;
                }
            }
            
            switch (name)
            {
                case "Bus":
                    value = Accreditation.Core.Enums.TransportModelType.Bus;
                    return true;
                case "Bulldozer":
                    value = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                    return true;
                case "Truck":
                    value = Accreditation.Core.Enums.TransportModelType.Truck;
                    return true;
                case "UtilityEquipment":
                    value = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                    return true;
                case "LightTransport":
                    value = Accreditation.Core.Enums.TransportModelType.LightTransport;
                    return true;
                case "PassengerCar":
                    value = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                    return true;
                case "AgriculturalMachinery":
                    value = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                    return true;
                case "SpecialEquipment":
                    value = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                    return true;
                case "ConstructionEquipment":
                    value = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                    return true;
                case "Tractor":
                    value = Accreditation.Core.Enums.TransportModelType.Tractor;
                    return true;
                case "Excavator":
                    value = Accreditation.Core.Enums.TransportModelType.Excavator;
                    return true;
                case "Other":
                    value = Accreditation.Core.Enums.TransportModelType.Other;
                    return true;
            }
            if(int.TryParse(name, out var underlyingValue))
            {
                value = (Accreditation.Core.Enums.TransportModelType) underlyingValue;
                return true;
            }

            value = default;
            return false;
        }
        
        
        /// <summary>
        /// Retrieves a TransportModelType value for the specified name.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <returns>The TransportModelType value for the specified name.</returns>
        /// <exception cref="ArgumentException">The requested value was not found.</exception>
        public static Accreditation.Core.Enums.TransportModelType Parse([NotNullWhen(true)] in ReadOnlySpan<char> name)
            => TryParse(in name, out var value, ignoreCase: false, allowMatchingMetadataAttribute: false)
                ? value
                : ThrowValueNotFound(name.ToString());

        /// <summary>
        /// Retrieves a TransportModelType value for the specified name
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <returns>The TransportModelType value for the specified name.</returns>
        /// <exception cref="ArgumentException">The requested value was not found.</exception>
        public static Accreditation.Core.Enums.TransportModelType Parse([NotNullWhen(true)] in ReadOnlySpan<char> name, bool ignoreCase)
            => TryParse(in name, out var value, ignoreCase: ignoreCase, allowMatchingMetadataAttribute: false)
                ? value
                : ThrowValueNotFound(name.ToString());

        /// <summary>
        /// Retrieves a TransportModelType value for the specified name
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also allows matching
        /// the display names of the enum values.</param>
        /// <returns>The TransportModelType value for the specified name.</returns>
        /// <exception cref="ArgumentException">The requested value was not found.</exception>
        public static Accreditation.Core.Enums.TransportModelType Parse([NotNullWhen(true)] in ReadOnlySpan<char> name, bool ignoreCase, bool allowMatchingMetadataAttribute)
            => TryParse(in name, out var value, ignoreCase: ignoreCase, allowMatchingMetadataAttribute: allowMatchingMetadataAttribute)
                ? value
                : ThrowValueNotFound(name.ToString());
        
        /// <summary>
        /// Converts the name of an enum member to the matching TransportModelType value.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="value">When this method returns, contains the TransportModelType value
        /// equivalent to the name, if the name is valid; otherwise the default value.
        /// This parameter is passed uninitialized.</param>
        /// <returns>
        /// <see langword="true"/> if the name is valid member of TransportModelType;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] in ReadOnlySpan<char> name, out Accreditation.Core.Enums.TransportModelType value)
            => TryParse(in name, out value, ignoreCase: false, allowMatchingMetadataAttribute: false);

        /// <summary>
        /// Converts the name of an enum member to the matching TransportModelType value.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="value">When this method returns, contains the TransportModelType value
        /// equivalent to the name, if the name is valid; otherwise the default value.
        /// This parameter is passed uninitialized.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <returns>
        /// <see langword="true"/> if the name is valid member of TransportModelType;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] in ReadOnlySpan<char> name, out Accreditation.Core.Enums.TransportModelType value, bool ignoreCase)
            => TryParse(in name, out value, ignoreCase: ignoreCase, allowMatchingMetadataAttribute: false);

        /// <summary>
        /// Converts the name of an enum member to the matching TransportModelType value.
        /// </summary>
        /// <param name="name">The name of the constant to find.</param>
        /// <param name="result">When this method returns, contains the TransportModelType value
        /// equivalent to the name, if the name is valid; otherwise the default value.
        /// This parameter is passed uninitialized.</param>
        /// <param name="ignoreCase">If <c>true</c>, performs a case-insensitive lookup.</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also allows matching
        /// the display names of the enum values.</param>
        /// <returns>
        /// <see langword="true"/> if the name is valid member of TransportModelType;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] in ReadOnlySpan<char> name, out Accreditation.Core.Enums.TransportModelType result, bool ignoreCase, bool allowMatchingMetadataAttribute)
        {
            return ignoreCase
                ? TryParseIgnoreCase(in name, out result, allowMatchingMetadataAttribute)
                : TryParseWithCase(in name, out result, allowMatchingMetadataAttribute);
        }
    
        private static bool TryParseIgnoreCase([NotNullWhen(true)] in ReadOnlySpan<char> name, out Accreditation.Core.Enums.TransportModelType result, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case { } when name.Equals("Автобус", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.Bus;
                        return true;
                    case { } when name.Equals("Бульдозер", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                        return true;
                    case { } when name.Equals("Грузовик", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.Truck;
                        return true;
                    case { } when name.Equals("Коммунальная техника", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                        return true;
                    case { } when name.Equals("Лёгкий транспорт", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.LightTransport;
                        return true;
                    case { } when name.Equals("Легковой", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                        return true;
                    case { } when name.Equals("Сельхозтехника", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                        return true;
                    case { } when name.Equals("Спецтехника", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                        return true;
                    case { } when name.Equals("Строительная техника", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                        return true;
                    case { } when name.Equals("Тягач", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.Tractor;
                        return true;
                    case { } when name.Equals("Экскаватор", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.Excavator;
                        return true;
                    case { } when name.Equals("Другой", StringComparison.OrdinalIgnoreCase):
                        result = Accreditation.Core.Enums.TransportModelType.Other;
                        return true;
                } 
            }
            
            switch (name)
            {
                case { } when name.Equals("Bus", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.Bus;
                    return true;
                case { } when name.Equals("Bulldozer", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                    return true;
                case { } when name.Equals("Truck", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.Truck;
                    return true;
                case { } when name.Equals("UtilityEquipment", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                    return true;
                case { } when name.Equals("LightTransport", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.LightTransport;
                    return true;
                case { } when name.Equals("PassengerCar", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                    return true;
                case { } when name.Equals("AgriculturalMachinery", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                    return true;
                case { } when name.Equals("SpecialEquipment", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                    return true;
                case { } when name.Equals("ConstructionEquipment", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                    return true;
                case { } when name.Equals("Tractor", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.Tractor;
                    return true;
                case { } when name.Equals("Excavator", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.Excavator;
                    return true;
                case { } when name.Equals("Other", StringComparison.OrdinalIgnoreCase):
                    result = Accreditation.Core.Enums.TransportModelType.Other;
                    return true;
            }
            
            if(int.TryParse(name, out var underlyingValue))
            {
                result = (Accreditation.Core.Enums.TransportModelType) underlyingValue;
                return true;
            }
            
            result = default;
            return false;
        }
    
        private static bool TryParseWithCase([NotNullWhen(true)] in ReadOnlySpan<char> name, out Accreditation.Core.Enums.TransportModelType result, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case { } when name.Equals("Автобус", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.Bus;
                        return true;
                    case { } when name.Equals("Бульдозер", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                        return true;
                    case { } when name.Equals("Грузовик", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.Truck;
                        return true;
                    case { } when name.Equals("Коммунальная техника", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                        return true;
                    case { } when name.Equals("Лёгкий транспорт", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.LightTransport;
                        return true;
                    case { } when name.Equals("Легковой", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                        return true;
                    case { } when name.Equals("Сельхозтехника", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                        return true;
                    case { } when name.Equals("Спецтехника", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                        return true;
                    case { } when name.Equals("Строительная техника", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                        return true;
                    case { } when name.Equals("Тягач", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.Tractor;
                        return true;
                    case { } when name.Equals("Экскаватор", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.Excavator;
                        return true;
                    case { } when name.Equals("Другой", StringComparison.Ordinal):
                        result = Accreditation.Core.Enums.TransportModelType.Other;
                        return true;
                } 
            }
            
            switch (name)
            {
                case { } when name.Equals("Bus", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.Bus;
                    return true;
                case { } when name.Equals("Bulldozer", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.Bulldozer;
                    return true;
                case { } when name.Equals("Truck", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.Truck;
                    return true;
                case { } when name.Equals("UtilityEquipment", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.UtilityEquipment;
                    return true;
                case { } when name.Equals("LightTransport", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.LightTransport;
                    return true;
                case { } when name.Equals("PassengerCar", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.PassengerCar;
                    return true;
                case { } when name.Equals("AgriculturalMachinery", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery;
                    return true;
                case { } when name.Equals("SpecialEquipment", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.SpecialEquipment;
                    return true;
                case { } when name.Equals("ConstructionEquipment", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.ConstructionEquipment;
                    return true;
                case { } when name.Equals("Tractor", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.Tractor;
                    return true;
                case { } when name.Equals("Excavator", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.Excavator;
                    return true;
                case { } when name.Equals("Other", StringComparison.Ordinal):
                    result = Accreditation.Core.Enums.TransportModelType.Other;
                    return true;
            }
            
            if(int.TryParse(name, out var underlyingValue))
            {
                result = (Accreditation.Core.Enums.TransportModelType) underlyingValue;
                return true;
            }
            
            result = default;
            return false;
        }
        
        /// <summary>
        /// Retrieves an array of the values of the constants in the TransportModelType enum.
        /// </summary>
        /// <returns>An array of TransportModelType values</returns>
        public static Accreditation.Core.Enums.TransportModelType[] GetValues() =>
            new Accreditation.Core.Enums.TransportModelType[]
            {
                Accreditation.Core.Enums.TransportModelType.Bus,
                Accreditation.Core.Enums.TransportModelType.Bulldozer,
                Accreditation.Core.Enums.TransportModelType.Truck,
                Accreditation.Core.Enums.TransportModelType.UtilityEquipment,
                Accreditation.Core.Enums.TransportModelType.LightTransport,
                Accreditation.Core.Enums.TransportModelType.PassengerCar,
                Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery,
                Accreditation.Core.Enums.TransportModelType.SpecialEquipment,
                Accreditation.Core.Enums.TransportModelType.ConstructionEquipment,
                Accreditation.Core.Enums.TransportModelType.Tractor,
                Accreditation.Core.Enums.TransportModelType.Excavator,
                Accreditation.Core.Enums.TransportModelType.Other,
            };

        /// <summary>
        /// Retrieves an array of the names of the constants in the TransportModelType enum.
        /// </summary>
        /// <returns>An array of strings with the names of the constants in TransportModelType</returns>
        public static string[] GetNames() =>
            new []
            {
                nameof(Accreditation.Core.Enums.TransportModelType.Bus),
                nameof(Accreditation.Core.Enums.TransportModelType.Bulldozer),
                nameof(Accreditation.Core.Enums.TransportModelType.Truck),
                nameof(Accreditation.Core.Enums.TransportModelType.UtilityEquipment),
                nameof(Accreditation.Core.Enums.TransportModelType.LightTransport),
                nameof(Accreditation.Core.Enums.TransportModelType.PassengerCar),
                nameof(Accreditation.Core.Enums.TransportModelType.AgriculturalMachinery),
                nameof(Accreditation.Core.Enums.TransportModelType.SpecialEquipment),
                nameof(Accreditation.Core.Enums.TransportModelType.ConstructionEquipment),
                nameof(Accreditation.Core.Enums.TransportModelType.Tractor),
                nameof(Accreditation.Core.Enums.TransportModelType.Excavator),
                nameof(Accreditation.Core.Enums.TransportModelType.Other),
            };
    }
}
#pragma warning restore 1591
