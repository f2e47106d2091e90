// A stand-in for a MongoDB server: it answers the wire-protocol commands that MongoDB.Driver
// sends for ShopRepository (hello and find) from a JSON data file, and nothing more.
using System.Net;
using System.Net.Sockets;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoStub;

public class Program
{
    private static BsonDocument _data = new();
    private static int _connections;

    // Usage: MongoStub [port] [data file]
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 27017;
        var file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "shop.json");
        _data = BsonDocument.Parse(File.ReadAllText(file));

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"MongoStub listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client, Interlocked.Increment(ref _connections)));
        }
    }

    private static void Serve(TcpClient client, int connectionId)
    {
        using var stream = client.GetStream();
        var reader = new BinaryReader(stream);
        try
        {
            while (true)
            {
                var length = reader.ReadInt32();
                var requestId = reader.ReadInt32();
                reader.ReadInt32(); // responseTo
                var opCode = reader.ReadInt32();
                var body = reader.ReadBytes(length - 16);

                var reply = new MemoryStream();
                var writer = new BinaryWriter(reply);
                int start;
                if (opCode == 2004)
                {
                    // OP_QUERY: flags, collection name, skip, return count, then the command
                    start = Array.IndexOf(body, (byte)0, 4) + 9;
                    writer.Write(0);
                    writer.Write(0L);
                    writer.Write(0);
                    writer.Write(1);
                }
                else
                {
                    // OP_MSG: flagBits, then a section of kind 0 holding the command
                    start = 5;
                    writer.Write(0);
                    writer.Write((byte)0);
                }
                var command = BsonSerializer.Deserialize<BsonDocument>(body[start..]);
                writer.Write(Answer(command, connectionId).ToBson());

                var message = new BinaryWriter(stream);
                message.Write((int)reply.Length + 16);
                message.Write(requestId);
                message.Write(requestId);
                message.Write(opCode == 2004 ? 1 : 2013);
                message.Write(reply.ToArray());
            }
        }
        catch (IOException)
        {
        }
    }

    private static BsonDocument Answer(BsonDocument command, int connectionId)
    {
        var name = command.GetElement(0).Name;
        // Only these handshake names and find get an answer here; any other command, such as
        // getMore or insert, which a MongoDB server carries out, gets the code 59 error below.
        if (name is "hello" or "isMaster" or "ismaster")
            return new BsonDocument
            {
                { "ismaster", true }, { "isWritablePrimary", true }, { "helloOk", true },
                { "maxBsonObjectSize", 16777216 }, { "maxMessageSizeBytes", 48000000 },
                { "maxWriteBatchSize", 100000 }, { "localTime", DateTime.UtcNow },
                { "minWireVersion", 0 }, { "maxWireVersion", 21 },
                { "connectionId", connectionId }, { "ok", 1.0 }
            };
        if (name != "find")
            return new BsonDocument { { "ok", 0.0 }, { "errmsg", $"no such command: {name}" }, { "code", 59 } };

        // documents whose top-level fields equal each field of the filter, at most limit of them
        var collection = command["find"].AsString;
        var filter = command.GetValue("filter", new BsonDocument()).AsBsonDocument;
        // Unlike a MongoDB server, the filter supports no query operators such as $gt or $in, and
        // sort, skip and projection in the command are ignored; all matches go back in the first
        // batch with cursor id 0, so the driver asks for no more.
        var found = _data.GetValue(collection, new BsonArray()).AsBsonArray
            .Select(d => d.AsBsonDocument)
            .Where(d => filter.All(f => d.TryGetValue(f.Name, out var v) && v.Equals(f.Value)));
        if (command.TryGetValue("limit", out var limit) && limit.ToInt32() > 0)
            found = found.Take(limit.ToInt32());
        return new BsonDocument
        {
            { "cursor", new BsonDocument
                {
                    { "firstBatch", new BsonArray(found) }, { "id", 0L },
                    { "ns", $"{command["$db"]}.{collection}" }
                }
            },
            { "ok", 1.0 }
        };
    }
}
