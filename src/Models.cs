/*
 * The view model adds a Contacts list to partner fields; the query model ignores null filters and
 * defaults to page one of twenty.
 */
using GALREVAN.BaseService.Entities;
namespace GALREVAN.ResContacts.Models;

public class ResPartnerViewModel : ResPartnerEntity
{
    public List<ResContactEntity> Contacts { get; set; }
}

public class ResPartnerQueryModel
{
    public string Sort { get; set; }
    public int PageSize { get; set; } = 20;
    public int CurrentPage { get; set; } = 1;
    public string Type { get; set; }
    public Guid? UserId { get; set; }
    public bool? IsSmallStreet { get; set; }
}
