/*
 * A vehicle listed on an accreditation request, with its registration plate, make, model, colour,
 * owning subject, pass type and photo list. It also tracks approval and issue through flags,
 * optional timestamps and the issuing user, and it stores the recipient's name as plain text.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Accreditation.Core.Models;

public class Transport : BaseModel
{
    public int? ReissueId { get; set; }

    public Request? Request { get; set; }

    public int? RequestId { get; set; }

    private string _govNumber = string.Empty;

    public string GovNumber
    {
        get => _govNumber;
        // The setter upper-cases whatever is assigned, so "a123bc" is stored as "A123BC" and every
        // value set through this property is upper-case.
        set => _govNumber = value.ToUpper();
    }

    public bool IsGovNumberNonStandard { get; set; }

    public string Functional { get; set; } = string.Empty;

    public TransportManufacturer? TransportManufacturer { get; set; }

    public int? TransportManufacturerId { get; set; }

    public TransportModel? TransportModel { get; set; }

    public int? TransportModelId { get; set; }

    public HtmlColor? HtmlColor { get; set; }

    public int? HtmlColorId { get; set; }

    public Subject? Subject { get; set; }

    public int? SubjectId { get; set; }

    public List<string> Photos { get; set; } = new();

    public bool Approved { get; set; }

    public DateTime? ApprovedOn { get; set; }

    public bool Issued { get; set; }

    public User? IssuedBy { get; set; }

    public int? IssuedById { get; set; }

    public DateTime? IssuedOn { get; set; }

    public string RecipientName { get; set; } = string.Empty;

    public TypePass? TypePass { get; set; }

    public int? TypePassId { get; set; }
}
