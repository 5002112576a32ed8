using System;
using StackExchange.Redis;

namespace Sellerix.Redis.Configuration
{
    public static class Repository
    {
        /// <summary>
        /// Opens a new connection on every call and returns its database db.
        /// </summary>
        public static IDatabase Create(string server, string port, int db,
            Action<ConfigurationOptions>? configure)
        {
            var options = ConfigurationOptions.Parse($"{server}:{port}");
            configure?.Invoke(options);
            return ConnectionMultiplexer.Connect(options).GetDatabase(db);
        }
    }
}
