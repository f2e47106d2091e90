/*
 * Document of the product collection: name, price and stock count.
 */
using MongoDB.Bson;

namespace ShopDemo.Entity;
public class Product
{
    public ObjectId Id { get; set; }
    public string name { get; set; }
    public double price { get; set; }
    public int stock { get; set; }
}
