using MongoDB.Driver;
using ShopDemo.Entity;
using ShopDemo.Service;

namespace ShopDemo.Repository;

public abstract class BaseRepository
{
    protected readonly IConfigurationService _config;
    protected readonly IMongoClient _client;

    public BaseRepository(IConfigurationService config)
    {
        _config = config;
        // ConnectionURI is read from configuration here, once per repository instance.
        _client = new MongoClient(_config.ConnectionURI);
    }

    private IMongoDatabase GetDatabase()
    {
        // DatabaseName is read from configuration again on every call.
        return _client.GetDatabase(_config.DatabaseName);
    }

    //When we would need to deal with User collection
    public IMongoCollection<User> GetCollectionUser()
    {
        // Collection names are fixed strings and must match the database exactly.
        return GetDatabase().GetCollection<User>("user");
    }

    //When we would need to deal with Products collection
    public IMongoCollection<Product> GetCollectionProducts()
    {
        return GetDatabase().GetCollection<Product>("product");
    }
}
