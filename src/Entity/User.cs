/*
 * User document of the user collection, with an embedded cart; the password is left out of JSON
 * serialization.
 */
using System.Text.Json.Serialization;
using MongoDB.Bson;

namespace ShopDemo.Entity;
public class User
{
    public ObjectId Id { get; set; }
    public string name { get; set; }
    public string username { get; set; }
    [JsonIgnore]
    public string password { get; set; }
    public IList<Cart> cart { get; set; }
}
