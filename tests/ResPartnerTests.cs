/*
 * Starts the whole app on a fresh SQLite file, seeds partners and contacts for two applications,
 * then calls the HTTP API as application App. The tests check that listing, lookups and code
 * checks never see the other application's rows, and that failures come back as 400.
 */
using Xunit;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc.Testing;
using GALREVAN.BaseService.Entities;

public class ResPartnerTests
{
    static readonly Guid App = Guid.NewGuid(), Other = Guid.NewGuid(), User = Guid.NewGuid();
    readonly ResPartnerEntity shop = new() { ApplicationId = App, Code = "A", Type = "shop", UserId = User },
        otherApp = new() { ApplicationId = Other, UserId = User };
    readonly HttpClient client;

    public ResPartnerTests()
    {
        // A new temp file per test instance gives each test its own database.
        var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Default", $"Data Source={Path.GetTempFileName()}"));
        var db = factory.Services.CreateScope().ServiceProvider.GetRequiredService<BaseDbContext>();
        db.AddRange(shop, otherApp, new ResPartnerEntity { ApplicationId = App, Code = "C", Type = "farm" });
        // shop.Id is already set because EF Core assigns Guid keys on Add; shop gets two contacts,
        // otherApp one.
        foreach (var refId in new[] { shop.Id, shop.Id, otherApp.Id })
            db.Add(new ResContactEntity { ApplicationId = App, RefId = refId.ToString() });
        db.SaveChanges();
        client = factory.CreateClient(new() { BaseAddress = new("http://localhost/v1/res-partner/") });
        client.DefaultRequestHeaders.Add("X-Actor-Application-Id", App.ToString());
    }

    async Task<JsonNode> Data(string path) => (await client.GetFromJsonAsync<JsonNode>(path))["data"];

    [Fact]
    public async Task ListFiltersSortsAndPages()
    {
        // App has codes A and C; descending gives C, A, so page 2 of size 1 holds only A while the
        // total stays 2.
        var page = await client.GetFromJsonAsync<JsonNode>("?sort=-Code&size=1&page=2");
        Assert.Equal(2, (int)page["totalCount"]);
        Assert.Equal("A", (string)page["data"].AsArray().Single()["code"]);
        var body = await (await client.PostAsJsonAsync("filter", new { Type = "farm" })).Content.ReadFromJsonAsync<JsonNode>();
        Assert.Equal("C", (string)body["data"].AsArray().Single()["code"]);
    }

    [Fact]
    public async Task FindsByUserAndByIdWithContacts()
    {
        // otherApp shares the user but belongs to Other, so only shop is returned.
        Assert.Equal(shop.Id, (Guid)(await Data($"byuserid/{User}")).AsArray().Single()["id"]);
        Assert.Equal(2, (await Data($"{shop.Id}?includeContact=true"))["contacts"].AsArray().Count);
        var response = await client.GetAsync($"{otherApp.Id}");
        // otherApp exists only outside App, so the lookup throws and comes back as 400.
        Assert.Equal(400, (int)response.StatusCode);
        Assert.Contains("not found", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ChecksCodesInTheRequestsApplication()
    {
        Assert.False((bool)await Data("A/is-available"));
        Assert.True((bool)await Data("farm/A/is-available"));
        // With Other as the application, code A is free, since Other's partner has no code.
        client.DefaultRequestHeaders.Add("X-Application-Id", Other.ToString());
        Assert.True((bool)await Data("A/is-available"));
    }
}
