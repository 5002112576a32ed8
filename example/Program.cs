/*
 * Reads settings from the command-line arguments and registers RedisLazy with them. Inside one
 * scope, it writes the last two arguments to Redis as a key and a value, then prints the value
 * read back and the database number.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.Redis.Configuration.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var configuration = new ConfigurationBuilder().AddCommandLine(args).Build();
            var services = new ServiceCollection();
            services.AddRedisLazy(configuration);
            using var scope = services.BuildServiceProvider().CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<RedisLazy>().Value;
            // There must be at least two arguments. For arguments ending "greeting hi", the key is
            // "greeting" and the value is "hi". Fewer than two arguments throws
            // IndexOutOfRangeException.
            string key = args[^2], value = args[^1];
            db.StringSet(key, value);
            Console.WriteLine($"{key} = {db.StringGet(key)} (database {db.Database})");
        }
    }
}
