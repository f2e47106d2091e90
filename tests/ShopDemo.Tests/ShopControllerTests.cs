using Microsoft.AspNetCore.Mvc.Testing;
using ShopDemo.Controllers;

namespace ShopDemo.Tests;

public class ShopControllerTests : IClassFixture<WebApplicationFactory<ShopController>>
{
    private readonly HttpClient _client;

    public ShopControllerTests(WebApplicationFactory<ShopController> factory)
    {
        _client = factory.CreateClient();
    }

    [Fact]
    public async Task AliveAnswers()
    {
        Assert.Equal("I'm alive!", await _client.GetStringAsync("/Shop/Alive"));
    }

    [Fact]
    public async Task SwaggerListsTheShopActions()
    {
        var json = await _client.GetStringAsync("/swagger/v1/swagger.json");
        foreach (var action in new[] { "Alive", "GetProducts", "GetUsers", "GetCart" })
            Assert.Contains($"\"/Shop/{action}\"", json);
    }
}
