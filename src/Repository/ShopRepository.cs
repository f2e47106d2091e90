/*
 * Implements the shop queries against MongoDB collections obtained from the base repository, each
 * call building its query from scratch.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using ShopDemo.Entity;
using ShopDemo.Service;

namespace ShopDemo.Repository;
public class ShopRepository : BaseRepository, IShopRepository
{
    public ShopRepository(IConfigurationService config) : base(config)
    {
    }

    public IEnumerable<Product> GetProducts()
    {
        // An empty filter matches every product document.
        return GetCollectionProducts().Find(Builders<Product>.Filter.Empty).ToEnumerable();
    }

    public IEnumerable<User> GetUsers()
    {
        return GetCollectionUser().Find(Builders<User>.Filter.Empty).ToEnumerable();
    }

    public IEnumerable<Cart> GetCart(ObjectId userId)
    {
        var user = GetCollectionUser().Find(Builders<User>.Filter.Eq(e => e.Id, userId));

        // Null signals an unknown user; a user document whose cart is missing becomes an empty
        // list.
        if (!user.Any())
            return null;
        else
            return user.First().cart ?? new List<Cart>();
    }
}
