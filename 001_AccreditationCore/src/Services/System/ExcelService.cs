namespace Accreditation.Core.Services.System;

/// <summary>
/// Registered by AddServices; nothing calls it yet, so it has no members.
/// </summary>
public class ExcelService
{
}
