/*
 * Shared constants in nested structs: a database escape character, date, id and phone formats, and
 * a footer for automatic emails.
 */
namespace Accreditation.Core;

public static class Constants
{
    public struct DB
    {
        public const string EscapeChar = "^";
    }

    public struct Formats
    {
        public const string DateFormat = "dd.MM.yyyy";
        /// <summary>
        /// Pads an int to four digits, e.g. 42 becomes 0042.
        /// </summary>
        public const string IdFourFormat = "d4";
        public const string DateTimeFullFormat = "dd.MM.yyyy HH:mm:ss";
        public const string DateTimeWithoutSecondsJsFormat = "dd.mm.yyyy HH:MM";
        public const string DateWithoutSecondsJsFormat = "dd.mm.yyyy";
        /// <summary>
        /// With 11 digits, 71234567890 gives +7 (123) 456-78-90.
        /// </summary>
        public const string PhoneNumberFormatAttribute = "{0:+# (###) ###-##-##}";
    }

    public struct Email
    {
        public const string CommonBody =
            "Это письмо создано автоматически и не требует ответа.<br/>По вопросам аккредитации транспорта:<br/>transport@company.example, 8 (900) 000 00 00";
    }
}
