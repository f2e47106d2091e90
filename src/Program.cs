using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ShopDemo.Repository;
using ShopDemo.Service;

/// <summary>
/// We have only one microservice which has 3 layers:
/// - Controllers : the controllers, similar to route table of backend (it's a separate layer here, since it is a defined standard of .NET)
/// - Repository : will communicate with the mongodb / datalayer
/// - Entity : the structures
/// Services are mainly configuration, settings and utility classes need for the microservice
/// Dto : mostly for structuring
/// </summary>
class Program
{
    private static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddControllers();
        builder.Services.AddEndpointsApiExplorer();
        builder.Services.AddSwaggerGen();

        //DI
        builder.Services.AddScoped<IConfigurationService, ConfigurationService>();
        // Scoped means each request builds a new ShopRepository and, through the BaseRepository
        // constructor, a new MongoClient.
        builder.Services.AddScoped<IShopRepository, ShopRepository>();

        var app = builder.Build();
        // Configure the HTTP request pipeline.
        app.UseSwagger();
        app.UseSwaggerUI();

        app.UseAuthorization();

        // Routes come from [Route("[controller]")] and [HttpGet("[action]")], e.g. /Shop/GetCart.
        app.MapControllers();

        app.Run();
    }
}
