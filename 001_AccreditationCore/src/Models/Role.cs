/*
 * Identity role keyed by int, declaring its own non-null Name that defaults to empty.
 */
using Accreditation.Core.Interfaces;

using Microsoft.AspNetCore.Identity;

namespace Accreditation.Core.Models;

public class Role : IdentityRole<int>, IHasId, IHasName
{
    public string Name { get; set; } = string.Empty;
}
