/*
 * Response shape for GetCart: the user's name plus each cart line with its product name.
 */
using MongoDB.Bson;

namespace ShopDemo.Dto;
public class UserCartResponse
{
    public string Name { get; set; }
    public List<ProductInCart> Cart { get; set; }
}
public class ProductInCart
{
    public ObjectId ProductId { get; set; }
    public string ProductName { get; set; }
    public int Amount { get; set; }
}
