/*
 * Settings the repositories need to reach MongoDB: connection URI and database name.
 */
namespace ShopDemo.Service;
public interface IConfigurationService 
{
    string ConnectionURI { get; }
    string DatabaseName { get; }
}
