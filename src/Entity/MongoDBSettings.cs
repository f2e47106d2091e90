/*
 * Plain holder for MongoDB connection, database and collection name settings.
 */
namespace ShopDemo.Entity;
public class MongoDBSettings
{
    public string ConnectionURI { get; set; }
    public string DatabaseName { get; set; }
    public string CollectionName { get; set; }
}
