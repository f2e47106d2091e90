/*
 * Read-only data access the controller uses for products, users and one user's cart.
 */
using MongoDB.Bson;
using ShopDemo.Entity;

namespace ShopDemo.Repository;
public interface IShopRepository
{
    IEnumerable<Product> GetProducts();
    IEnumerable<User> GetUsers();
    IEnumerable<Cart> GetCart(ObjectId userId);
}
