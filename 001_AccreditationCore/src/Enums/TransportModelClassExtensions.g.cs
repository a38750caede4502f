using System;
using System.Runtime.CompilerServices;

namespace Accreditation.Core.Enums
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using Accreditation.Core.Enums;

    /// <summary>
    /// An auto-generated class containing extension methods for the
    /// <see cref="global::Accreditation.Core.Enums.TransportModelClass"/> type
    /// </summary>
    [GeneratedCode("NetEscapades.EnumGenerators", "1.0.0-beta09")]
    public static class TransportModelClassExtensions
    {
        /// <summary>
        /// Returns the number of members in the <see cref="global::Accreditation.Core.Enums.TransportModelClass"/> enum.
        /// This can be used to determine if the runtime values are up-to-date with compile time values.
        /// </summary>
        /// <remarks>
        /// If the runtime type has more members than indicated by this value, the <see cref="ToStringFast(global::Accreditation.Core.Enums.TransportModelClass)"/>
        /// method will return the wrong value.
        /// </remarks>
        public const int Length = 4;

        /// <summary>
        /// Converts the specified value to its display <see cref="string"/>
        /// </summary>
        /// <param name="value">The value to convert to a string</param>
        /// <remarks>
        /// Performs a switch on the value and returns a string literal.
        /// </remarks>
        /// <returns>
        /// The display string for the specified <paramref name="value"/> of the enum.
        /// If the value is unknown, returns the value of <c>value.ToString()</c>.
        /// </returns>
        public static string ToStringFast(this TransportModelClass value)
        {
            return value switch 
            {
                TransportModelClass.Economy => @"Эконом",
                TransportModelClass.Comfort => @"Комфорт",
                TransportModelClass.Business => @"Бизнес",
                TransportModelClass.Representative => @"Представительский",
                _ => value.ToString(),
            };
        }

        /// <summary>
        /// Returns whether the value is a defined member of the enum
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>
        /// <c>true</c> if the value is defined; otherwise <c>false</c>.
        /// </returns>
        public static bool IsDefined(TransportModelClass value) =>
            value switch 
            {
                TransportModelClass.Economy => true,
                TransportModelClass.Comfort => true,
                TransportModelClass.Business => true,
                TransportModelClass.Representative => true,
                _ => false,
            };

        /// <summary>
        /// Returns whether the name is the name of a defined member.
        /// </summary>
        /// <param name="name">The name to check</param>
        /// <returns>
        /// <c>true</c> if the name is defined as a member of <see cref="global::Accreditation.Core.Enums.TransportModelClass"/>. The name matching is
        /// case-sensitive.
        /// </returns>
        public static bool IsDefined(string name) => IsDefined(name, false);

        /// <summary>
        /// Returns whether the name is the name of a defined member.
        /// </summary>
        /// <param name="name">The name to check</param>
        /// <param name="allowMatchingMetadataAttribute">
        /// If <c>true</c>, also checks for a member whose display name is name (using ordinal comparison).
        /// If <c>false</c>, only performs a lookup by member identifier.
        /// </param>
        /// <returns>
        /// <c>true</c> if the name is defined as a member of <see cref="global::Accreditation.Core.Enums.TransportModelClass"/>. The name matching is
        /// case-sensitive.
        /// </returns>
        public static bool IsDefined(string name, bool allowMatchingMetadataAttribute)
        {
            var isMatch = false;
            if (allowMatchingMetadataAttribute)
            {
                isMatch = name switch
                {
                    @"Эконом" => true,
                    @"Комфорт" => true,
                    @"Бизнес" => true,
                    @"Представительский" => true,
                    _ => false,
                };
            }
            if (isMatch) return true;
            return name switch
            {
                @"Economy" => true,
                @"Comfort" => true,
                @"Business" => true,
                @"Representative" => true,
                _ => false,
            };
        }

        /// <summary>
        /// Returns whether the name is the name of a defined member.
        /// </summary>
        /// <param name="name">The name to check</param>
        /// <returns>
        /// <c>true</c> if the name is defined as a member of <see cref="global::Accreditation.Core.Enums.TransportModelClass"/>. The name matching is
        /// case-sensitive.
        /// </returns>
        public static bool IsDefined(scoped in ReadOnlySpan<char> name) => IsDefined(name, false);

        /// <summary>
        /// Returns whether the name is the name of a defined member.
        /// </summary>
        /// <param name="name">The name to check</param>
        /// <param name="allowMatchingMetadataAttribute">
        /// If <c>true</c>, also checks for a member whose display name is name (using ordinal comparison).
        /// If <c>false</c>, only performs a lookup by member identifier.
        /// </param>
        /// <returns>
        /// <c>true</c> if the name is defined as a member of <see cref="global::Accreditation.Core.Enums.TransportModelClass"/>. The name matching is
        /// case-sensitive.
        /// </returns>
        public static bool IsDefined(scoped in ReadOnlySpan<char> name, bool allowMatchingMetadataAttribute)
        {
            var isMatch = false;
            if (allowMatchingMetadataAttribute)
            {
                isMatch = name switch
                {
                    _ when name.Equals(@"Эконом".AsSpan(), StringComparison.Ordinal) => true,
                    _ when name.Equals(@"Комфорт".AsSpan(), StringComparison.Ordinal) => true,
                    _ when name.Equals(@"Бизнес".AsSpan(), StringComparison.Ordinal) => true,
                    _ when name.Equals(@"Представительский".AsSpan(), StringComparison.Ordinal) => true,
                    _ => false,
                };
            }
            if (isMatch) return true;
            return name switch
            {
                _ when name.Equals(@"Economy".AsSpan(), StringComparison.Ordinal) => true,
                _ when name.Equals(@"Comfort".AsSpan(), StringComparison.Ordinal) => true,
                _ when name.Equals(@"Business".AsSpan(), StringComparison.Ordinal) => true,
                _ when name.Equals(@"Representative".AsSpan(), StringComparison.Ordinal) => true,
                _ => false,
            };
        }

        /// <summary>
        /// Retrieves an array of the values of the constants in the enum.
        /// Unlike <c>Enum.GetValues()</c>, it does not box the values and returns a strongly typed array instead.
        /// </summary>
        /// <returns>An array that contains the values of the constants in the enum.</returns>
        public static TransportModelClass[] GetValues() =>
            new TransportModelClass[] {  TransportModelClass.Economy,  TransportModelClass.Comfort,  TransportModelClass.Business,  TransportModelClass.Representative,  };

        /// <summary>
        /// Retrieves an array of the member names of the constants in the enum,
        /// in the same order as <see cref="GetValues"/>.
        /// </summary>
        /// <returns>An array that contains the names of the constants in the enum.</returns>
        public static string[] GetNames() =>
           new string[] {  @"Economy",  @"Comfort",  @"Business",  @"Representative",  };

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <exception cref="System.ArgumentException">Thrown if the value is undefined.</exception>
        /// <returns>The parsed value.</returns>
        public static TransportModelClass Parse([NotNullWhen(true)] string? name)
        {
            if (!TryParse(name, out TransportModelClass value))
                ThrowValueNotFound(name);
            return value;
        }

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <exception cref="System.ArgumentException">Thrown if the value is undefined.</exception>
        /// <returns>The parsed value.</returns>
        public static TransportModelClass Parse([NotNullWhen(true)] string? name, bool ignoreCase)
        {
            if (!TryParse(name, out TransportModelClass value, ignoreCase))
                ThrowValueNotFound(name);
            return value;
        }

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also matches display names</param>
        /// <exception cref="System.ArgumentException">Thrown if the value is undefined.</exception>
        /// <returns>The parsed value.</returns>
        public static TransportModelClass Parse([NotNullWhen(true)] string? name, bool ignoreCase, bool allowMatchingMetadataAttribute)
        {
            if (!TryParse(name, out TransportModelClass value, ignoreCase, allowMatchingMetadataAttribute))
                ThrowValueNotFound(name);
            return value;
        }

        [DoesNotReturn]
        private static TransportModelClass ThrowValueNotFound(string? name)
        {
            throw new ArgumentException("Requested value '" + name + "' was not found.");
        }

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <remarks>
        /// The name matching is case-sensitive.
        /// </remarks>
        /// <param name="name">The string value</param>
        /// <param name="value">When this method returns, contains the <see cref="global::Accreditation.Core.Enums.TransportModelClass" /> value represented by the string ,
        /// if the parse operation succeeds. If it does not succeed, contains default(<see cref="global::Accreditation.Core.Enums.TransportModelClass" />),</param>
        /// <returns>
        /// <c>true</c> if the name parsed successfully, otherwise <c>false</c>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] string? name, [NotNullWhen(true)] out TransportModelClass value) => TryParse(name, out value, false);

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="value">When this method returns, contains the <see cref="global::Accreditation.Core.Enums.TransportModelClass" /> value represented by the string ,
        /// if the parse operation succeeds. If it does not succeed, contains default(<see cref="global::Accreditation.Core.Enums.TransportModelClass" />),</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <returns>
        /// <c>true</c> if the name parsed successfully, otherwise <c>false</c>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] string? name, [NotNullWhen(true)] out TransportModelClass value, bool ignoreCase) => TryParse(name, out value, ignoreCase, false);

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="value">When this method returns, contains the <see cref="global::Accreditation.Core.Enums.TransportModelClass" /> value represented by the string ,
        /// if the parse operation succeeds. If it does not succeed, contains default(<see cref="global::Accreditation.Core.Enums.TransportModelClass" />),</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also matches display names</param>
        /// <returns>
        /// <c>true</c> if the name parsed successfully, otherwise <c>false</c>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] string? name, [NotNullWhen(true)] out TransportModelClass value, bool ignoreCase, bool allowMatchingMetadataAttribute)
        {
            if (!ignoreCase)
                return TryParseWithCase(name, out value, allowMatchingMetadataAttribute);
            else
                return TryParseIgnoreCase(name, out value, allowMatchingMetadataAttribute);
        }

        private static bool TryParseIgnoreCase([NotNullWhen(true)] string? name, [NotNullWhen(true)] out TransportModelClass value, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case { } s when s.Equals(@"Эконом", StringComparison.OrdinalIgnoreCase):
                        value = TransportModelClass.Economy;
                        return true;
                    case { } s when s.Equals(@"Комфорт", StringComparison.OrdinalIgnoreCase):
                        value = TransportModelClass.Comfort;
                        return true;
                    case { } s when s.Equals(@"Бизнес", StringComparison.OrdinalIgnoreCase):
                        value = TransportModelClass.Business;
                        return true;
                    case { } s when s.Equals(@"Представительский", StringComparison.OrdinalIgnoreCase):
                        value = TransportModelClass.Representative;
                        return true;
                }
            }
            switch (name)
            {
                case { } s when s.Equals(@"Economy", StringComparison.OrdinalIgnoreCase):
                    value = TransportModelClass.Economy;
                    return true;
                case { } s when s.Equals(@"Comfort", StringComparison.OrdinalIgnoreCase):
                    value = TransportModelClass.Comfort;
                    return true;
                case { } s when s.Equals(@"Business", StringComparison.OrdinalIgnoreCase):
                    value = TransportModelClass.Business;
                    return true;
                case { } s when s.Equals(@"Representative", StringComparison.OrdinalIgnoreCase):
                    value = TransportModelClass.Representative;
                    return true;
                case not null when int.TryParse(name, out var result):
                    value = (TransportModelClass)result;
                    return true;
            }
            value = TransportModelClass.Economy;
            return false;
        }

        private static bool TryParseWithCase([NotNullWhen(true)] string? name, [NotNullWhen(true)] out TransportModelClass value, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case @"Эконом":
                        value = TransportModelClass.Economy;
                        return true;
                    case @"Комфорт":
                        value = TransportModelClass.Comfort;
                        return true;
                    case @"Бизнес":
                        value = TransportModelClass.Business;
                        return true;
                    case @"Представительский":
                        value = TransportModelClass.Representative;
                        return true;
                }
            }
            switch (name)
            {
                case @"Economy":
                    value = TransportModelClass.Economy;
                    return true;
                case @"Comfort":
                    value = TransportModelClass.Comfort;
                    return true;
                case @"Business":
                    value = TransportModelClass.Business;
                    return true;
                case @"Representative":
                    value = TransportModelClass.Representative;
                    return true;
                case not null when int.TryParse(name, out var result):
                    value = (TransportModelClass)result;
                    return true;
            }
            value = TransportModelClass.Economy;
            return false;
        }

        /// <summary>
        /// Converts a <c>ReadOnlySpan&lt;char&gt;</c> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <exception cref="System.ArgumentException">Thrown if the value is undefined.</exception>
        /// <returns>The parsed value.</returns>
        public static TransportModelClass Parse([NotNullWhen(true)] scoped in ReadOnlySpan<char> name)
        {
            if (!TryParse(name, out TransportModelClass value))
                ThrowValueNotFound(name.ToString());
            return value;
        }

        /// <summary>
        /// Converts a <c>ReadOnlySpan&lt;char&gt;</c> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <exception cref="System.ArgumentException">Thrown if the value is undefined.</exception>
        /// <returns>The parsed value.</returns>
        public static TransportModelClass Parse([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, bool ignoreCase)
        {
            if (!TryParse(name, out TransportModelClass value, ignoreCase))
                ThrowValueNotFound(name.ToString());
            return value;
        }

        /// <summary>
        /// Converts a <c>ReadOnlySpan&lt;char&gt;</c> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also matches display names</param>
        /// <exception cref="System.ArgumentException">Thrown if the value is undefined.</exception>
        /// <returns>The parsed value.</returns>
        public static TransportModelClass Parse([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, bool ignoreCase, bool allowMatchingMetadataAttribute)
        {
            if (!TryParse(name, out TransportModelClass value, ignoreCase, allowMatchingMetadataAttribute))
                ThrowValueNotFound(name.ToString());
            return value;
        }

        /// <summary>
        /// Converts a <c>ReadOnlySpan&lt;char&gt;</c> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="value">When this method returns, contains the <see cref="global::Accreditation.Core.Enums.TransportModelClass" /> value represented by the string ,
        /// if the parse operation succeeds. If it does not succeed, contains default(<see cref="global::Accreditation.Core.Enums.TransportModelClass" />),</param>
        /// <returns>
        /// <c>true</c> if the name parsed successfully, otherwise <c>false</c>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, [NotNullWhen(true)] out TransportModelClass value) => TryParse(name, out value, false);

        /// <summary>
        /// Converts a <c>ReadOnlySpan&lt;char&gt;</c> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="value">When this method returns, contains the <see cref="global::Accreditation.Core.Enums.TransportModelClass" /> value represented by the string ,
        /// if the parse operation succeeds. If it does not succeed, contains default(<see cref="global::Accreditation.Core.Enums.TransportModelClass" />),</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <returns>
        /// <c>true</c> if the name parsed successfully, otherwise <c>false</c>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, [NotNullWhen(true)] out TransportModelClass value, bool ignoreCase) => TryParse(name, out value, ignoreCase, false);

        /// <summary>
        /// Converts a <c>ReadOnlySpan&lt;char&gt;</c> to a <see cref="global::Accreditation.Core.Enums.TransportModelClass" />.
        /// </summary>
        /// <param name="name">The string value</param>
        /// <param name="result">When this method returns, contains the <see cref="global::Accreditation.Core.Enums.TransportModelClass" /> value represented by the string ,
        /// if the parse operation succeeds. If it does not succeed, contains default(<see cref="global::Accreditation.Core.Enums.TransportModelClass" />),</param>
        /// <param name="ignoreCase">If <c>true</c>, ignores case when converting</param>
        /// <param name="allowMatchingMetadataAttribute">If <c>true</c>, also matches display names</param>
        /// <returns>
        /// <c>true</c> if the name parsed successfully, otherwise <c>false</c>.
        /// </returns>
        public static bool TryParse([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, [NotNullWhen(true)] out TransportModelClass result, bool ignoreCase, bool allowMatchingMetadataAttribute)
        {
            if (!ignoreCase)
                return TryParseWithCase(name, out result, allowMatchingMetadataAttribute);
            else
                return TryParseIgnoreCase(name, out result, allowMatchingMetadataAttribute);
        }

        private static bool TryParseIgnoreCase([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, out TransportModelClass result, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case ReadOnlySpan<char> s when s.Equals(@"Эконом".AsSpan(), StringComparison.OrdinalIgnoreCase):
                        result = TransportModelClass.Economy;
                        return true;
                    case ReadOnlySpan<char> s when s.Equals(@"Комфорт".AsSpan(), StringComparison.OrdinalIgnoreCase):
                        result = TransportModelClass.Comfort;
                        return true;
                    case ReadOnlySpan<char> s when s.Equals(@"Бизнес".AsSpan(), StringComparison.OrdinalIgnoreCase):
                        result = TransportModelClass.Business;
                        return true;
                    case ReadOnlySpan<char> s when s.Equals(@"Представительский".AsSpan(), StringComparison.OrdinalIgnoreCase):
                        result = TransportModelClass.Representative;
                        return true;
                }
            }
            switch (name)
            {
                case ReadOnlySpan<char> s when s.Equals(@"Economy".AsSpan(), StringComparison.OrdinalIgnoreCase):
                    result = TransportModelClass.Economy;
                    return true;
                case ReadOnlySpan<char> s when s.Equals(@"Comfort".AsSpan(), StringComparison.OrdinalIgnoreCase):
                    result = TransportModelClass.Comfort;
                    return true;
                case ReadOnlySpan<char> s when s.Equals(@"Business".AsSpan(), StringComparison.OrdinalIgnoreCase):
                    result = TransportModelClass.Business;
                    return true;
                case ReadOnlySpan<char> s when s.Equals(@"Representative".AsSpan(), StringComparison.OrdinalIgnoreCase):
                    result = TransportModelClass.Representative;
                    return true;
                case not [] when int.TryParse(name, out var value):
                    result = (TransportModelClass)value;
                    return true;
            }
            result = TransportModelClass.Economy;
            return false;
        }

        private static bool TryParseWithCase([NotNullWhen(true)] scoped in ReadOnlySpan<char> name, out TransportModelClass result, bool allowMatchingMetadataAttribute)
        {
            if (allowMatchingMetadataAttribute)
            {
                switch (name)
                {
                    case ReadOnlySpan<char> s when s.Equals(@"Эконом".AsSpan(), StringComparison.Ordinal):
                        result = TransportModelClass.Economy;
                        return true;
                    case ReadOnlySpan<char> s when s.Equals(@"Комфорт".AsSpan(), StringComparison.Ordinal):
                        result = TransportModelClass.Comfort;
                        return true;
                    case ReadOnlySpan<char> s when s.Equals(@"Бизнес".AsSpan(), StringComparison.Ordinal):
                        result = TransportModelClass.Business;
                        return true;
                    case ReadOnlySpan<char> s when s.Equals(@"Представительский".AsSpan(), StringComparison.Ordinal):
                        result = TransportModelClass.Representative;
                        return true;
                }
            }
            switch (name)
            {
                case ReadOnlySpan<char> s when s.Equals(@"Economy".AsSpan(), StringComparison.Ordinal):
                    result = TransportModelClass.Economy;
                    return true;
                case ReadOnlySpan<char> s when s.Equals(@"Comfort".AsSpan(), StringComparison.Ordinal):
                    result = TransportModelClass.Comfort;
                    return true;
                case ReadOnlySpan<char> s when s.Equals(@"Business".AsSpan(), StringComparison.Ordinal):
                    result = TransportModelClass.Business;
                    return true;
                case ReadOnlySpan<char> s when s.Equals(@"Representative".AsSpan(), StringComparison.Ordinal):
                    result = TransportModelClass.Representative;
                    return true;
                case not [] when int.TryParse(name, out var value):
                    result = (TransportModelClass)value;
                    return true;
            }
            result = TransportModelClass.Economy;
            return false;
        }

    }
}
