/*
 * Defines the two tables the services read; each row carries ApplicationId for scoping, and Id is
 * the key by convention. Contacts link to partners only through RefId, which holds a partner Id as
 * text.
 */
using Microsoft.EntityFrameworkCore;
namespace GALREVAN.BaseService.Entities;

public class ResPartnerEntity
{
    public Guid Id { get; set; }
    public Guid ApplicationId { get; set; }
    public string Code { get; set; }
    public string Type { get; set; }
    public Guid? UserId { get; set; }
    public bool IsSmallStreet { get; set; }
}

public class ResContactEntity
{
    public Guid Id { get; set; }
    public Guid ApplicationId { get; set; }
    public string RefId { get; set; }
}

public class BaseDbContext(DbContextOptions<BaseDbContext> options) : DbContext(options)
{
    public DbSet<ResPartnerEntity> ResPartners { get; set; }
    public DbSet<ResContactEntity> ResContacts { get; set; }
}
