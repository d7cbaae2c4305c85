/*
 * Queries partners for one application: every public method starts from Partners, so no result
 * crosses into another application's rows. GetAllAsync filters, sorts, pages and maps entities to
 * view models, while the lookups return raw entities and both code checks share one query.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.ResContacts.Models;
namespace GALREVAN.BaseContact.Business.ResPartners;

public interface IResPartnerService
{
    Task<ResponsePagination<ResPartnerViewModel>> GetAllAsync(Guid applicationId, ResPartnerQueryModel query);
    Task<ResponseList<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId);
    Task<ResPartnerEntity> FindAsync(Guid applicationId, Guid id);
    Task<bool> IsCodeAvailable(Guid applicationId, Guid? partnerId, string code);
    Task<bool> IsCodeByTypeAvailable(Guid applicationId, string type, Guid? partnerId, string code);
}

public class ResPartnerService(BaseDbContext db) : IResPartnerService
{
    /// <summary>
    /// Base query for every method; scoping by ApplicationId here is what keeps applications apart.
    /// </summary>
    IQueryable<ResPartnerEntity> Partners(Guid applicationId) => db.ResPartners.Where(p => p.ApplicationId == applicationId);

    public async Task<ResponsePagination<ResPartnerViewModel>> GetAllAsync(Guid applicationId, ResPartnerQueryModel query)
    {
        // Each null or empty filter drops out of the condition, so an empty query model matches
        // every partner of the application.
        var partners = Partners(applicationId).Where(p => (string.IsNullOrEmpty(query.Type) || p.Type == query.Type)
            && (query.UserId == null || p.UserId == query.UserId) && (query.IsSmallStreet == null || p.IsSmallStreet == query.IsSmallStreet));
        // A leading minus means descending: Sort "-Code" gives name "Code", which differs from
        // Sort, so OrderByDescending is used; no Sort leaves database order.
        var name = query.Sort?.TrimStart('-');
        if (!string.IsNullOrEmpty(name))
            partners = name == query.Sort ? partners.OrderBy(p => EF.Property<object>(p, name)) : partners.OrderByDescending(p => EF.Property<object>(p, name));
        // Pages are one-based: CurrentPage 2 with PageSize 1 skips one row and takes one, while
        // the count below covers the whole filtered query.
        var page = await partners.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToListAsync();
        return new(page.AutoMap<List<ResPartnerEntity>, List<ResPartnerViewModel>>(), await partners.CountAsync());
    }

    public async Task<ResponseList<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId) => new(await Partners(applicationId).Where(p => p.UserId == userId).ToListAsync());

    /// <summary>
    /// A missing id and an id from another application both throw.
    /// </summary>
    public async Task<ResPartnerEntity> FindAsync(Guid applicationId, Guid id) => await Partners(applicationId).FirstOrDefaultAsync(p => p.Id == id) ?? throw new KeyNotFoundException($"Partner {id} not found");

    public Task<bool> IsCodeAvailable(Guid applicationId, Guid? partnerId, string code) => IsCodeByTypeAvailable(applicationId, null, partnerId, code);

    /// <summary>
    /// Excluding partnerId lets a partner keep its own code; a null type checks codes across all
    /// types.
    /// </summary>
    public async Task<bool> IsCodeByTypeAvailable(Guid applicationId, string type, Guid? partnerId, string code) =>
        !await Partners(applicationId).AnyAsync(p => (type == null || p.Type == type) && p.Code == code && p.Id != partnerId);
}
