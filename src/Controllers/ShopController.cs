/*
 * Serves GET endpoints, each at its method name under the controller route, returning all
 * products, all users, or one user's cart read through the injected repository.
 */
using Microsoft.AspNetCore.Mvc;
using MongoDB.Bson;
using ShopDemo.Dto;
using ShopDemo.Entity;
using ShopDemo.Repository;

namespace ShopDemo.Controllers;

[ApiController]
[Route("[controller]")]
public class ShopController : ControllerBase
{
    private readonly ILogger<ShopController> _logger;
    private readonly IShopRepository _shopRepo;

    public ShopController(ILogger<ShopController> logger, IShopRepository shopRepo)
    {
        _logger = logger;
        _shopRepo = shopRepo;
    }

    [HttpGet("[action]")]
    public string Alive()
    {
        return "I'm alive!";
    }

    [HttpGet("[action]")]
    public IEnumerable<Product> GetProducts()
    {
        return _shopRepo.GetProducts();
    }

    [HttpGet("[action]")]
    public IEnumerable<User> GetUsers()
    {
        return _shopRepo.GetUsers();
    }

    [HttpGet("[action]")]
    public ActionResult<UserCartResponse> GetCart(string userId)
    {
        // Malformed ids get a 400 response before any database query.
        if (!ObjectId.TryParse(userId, out var bsonUserId))
            return BadRequest();
        var cart = _shopRepo.GetCart(bsonUserId);
        // Null only means no such user; a user with no cart yields an empty Cart list.
        if (cart == null)
            return NotFound();
        var products = _shopRepo.GetProducts();

        // Names come from full user and product scans; First throws if the user or a cart product
        // is missing from them.
        var response = new UserCartResponse
        {
            Name = GetUsers().First(f => f.Id == bsonUserId).name,
            Cart = cart.Select(s => new ProductInCart
            {
                ProductId = s.product_id,
                Amount = s.amount,
                ProductName = products.First(f => f.Id == s.product_id).name
            }).ToList()
        };

        return response;
    }
}
