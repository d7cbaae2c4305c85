/*
 * Reads contacts through the shared database context, keeping only rows of one application whose
 * RefId equals the given string exactly.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.BaseService.Entities;
namespace GALREVAN.BaseContact.Business.ResContact;

public interface IResContactService
{
    Task<List<ResContactEntity>> GetContactsByRefAsync(Guid applicationId, string refId);
}

public class ResContactService(BaseDbContext db) : IResContactService
{
    public Task<List<ResContactEntity>> GetContactsByRefAsync(Guid applicationId, string refId) => db.ResContacts.Where(c => c.ApplicationId == applicationId && c.RefId == refId).ToListAsync();
}
