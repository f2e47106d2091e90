/*
 * Reads the MongoDB connection URI and database name from top-level configuration keys named after
 * the properties, on every access; a missing key gives null.
 */
using Microsoft.Extensions.Configuration;

namespace ShopDemo.Service;
public class ConfigurationService : IConfigurationService
{
    private readonly IConfiguration _iconfig;

    public ConfigurationService(IConfiguration iconfig)
    {
        _iconfig = iconfig;
    }

    public string ConnectionURI { get => _iconfig.GetValue<string>(nameof(ConnectionURI)); }
    public string DatabaseName { get => _iconfig.GetValue<string>(nameof(DatabaseName)); }
}
