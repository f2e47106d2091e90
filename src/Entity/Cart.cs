/*
 * One cart line embedded in a user document: product id and quantity.
 */
using MongoDB.Bson;

namespace ShopDemo.Entity;
public class Cart
{
    public ObjectId product_id { get; set; }
    public int amount { get; set; }
}
