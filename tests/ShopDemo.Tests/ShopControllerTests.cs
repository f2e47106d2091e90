/*
 * Runs the ShopDemo web app in memory and calls its HTTP actions, with the app's MongoDB
 * connection pointed at the MongoStub server started inside the same test process. xUnit builds
 * one ShopFactory for the whole class through IClassFixture, so every test shares that server and
 * the app it hosts. Expected values are read from the same shop.json file the server answers from,
 * so the tests follow whatever that file holds.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using MongoDB.Bson;
using ShopDemo.Controllers;
using ShopDemo.Dto;
using ShopDemo.Entity;

namespace ShopDemo.Tests;

// The app as Program joins it, over the MongoDB stand-in on a port of its own
public class ShopFactory : WebApplicationFactory<ShopController>
{
    public ShopFactory()
    {
        // Main never returns because it loops on accepting connections, so it runs on a pool
        // thread; given only the port, it reads shop.json from the output folder, the file _data
        // loads below.
        Task.Run(() => MongoStub.Program.Main(["27018"]));
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // Replaces the configured ConnectionURI so the app's MongoDB client talks to the server on
        // port 27018 started above.
        builder.UseSetting("ConnectionURI", "mongodb://127.0.0.1:27018");
    }
}

public class ShopControllerTests : IClassFixture<ShopFactory>
{
    private static readonly BsonDocument _data =
        BsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "shop.json")));
    private readonly HttpClient _client;

    public ShopControllerTests(ShopFactory factory)
    {
        _client = factory.CreateClient();
    }

    private static IEnumerable<BsonDocument> Documents(string collection)
    {
        return _data[collection].AsBsonArray.Select(d => d.AsBsonDocument);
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

    [Fact]
    public async Task GetProductsListsTheProducts()
    {
        var products = await _client.GetFromJsonAsync<List<Product>>("/Shop/GetProducts");
        // Assert.Equal on two sequences checks order as well as content, so the products must come
        // back in the order of the file's product array.
        Assert.Equal(Documents("product").Select(p => p["name"].AsString), products!.Select(p => p.name));
    }

    [Fact]
    public async Task GetUsersListsTheUsersWithoutPasswords()
    {
        var json = await _client.GetStringAsync("/Shop/GetUsers");
        foreach (var user in Documents("user"))
            Assert.Contains($"\"username\":\"{user["username"]}\"", json);
        // Matches the text anywhere in the response, so a password field name or a value
        // containing the word both fail the test.
        Assert.DoesNotContain("password", json);
    }

    [Fact]
    public async Task GetCartNamesTheUserAndTheProducts()
    {
        var user = Documents("user").First();
        var response = await _client.GetFromJsonAsync<UserCartResponse>($"/Shop/GetCart?userId={user["_id"]}");

        Assert.Equal(user["name"].AsString, response!.Name);
        // Expected (name, amount) pairs look up each cart line's product_id among the product
        // documents; First throws when a product_id has no match, which fails the test.
        var expected = user["cart"].AsBsonArray.Select(line => (
            Documents("product").First(p => p["_id"] == line["product_id"])["name"].AsString,
            line["amount"].AsInt32));
        Assert.Equal(expected, response.Cart.Select(line => (line.ProductName, line.Amount)));
    }

    [Fact]
    public async Task GetCartWithoutUserIdIsABadRequest()
    {
        Assert.Equal(HttpStatusCode.BadRequest, (await _client.GetAsync("/Shop/GetCart")).StatusCode);
    }

    [Fact]
    public async Task GetCartOfAnUnknownUserIsNotFoundAndOfAUserWithoutCartIsEmpty()
    {
        // A newly generated ObjectId matches no _id in the file, so this user does not exist.
        var unknown = await _client.GetAsync($"/Shop/GetCart?userId={ObjectId.GenerateNewId()}");
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);

        // First throws unless the file has at least one user without a cart field.
        var user = Documents("user").First(u => !u.Contains("cart"));
        var response = await _client.GetFromJsonAsync<UserCartResponse>($"/Shop/GetCart?userId={user["_id"]}");
        Assert.Empty(response!.Cart);
    }
}
