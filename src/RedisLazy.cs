/*
 * Defers opening a Redis database until Value is first read, and closes its connection when
 * disposed.
 */
using System;
using Microsoft.Extensions.Options;
using StackExchange.Redis;

namespace Sellerix.Redis.Configuration
{
    public class RedisLazy : Lazy<IDatabase>, IDisposable
    {
        /// <summary>
        /// The factory reads CurrentValue, so the settings in force at first use apply, not those
        /// at construction.
        /// </summary>
        public RedisLazy(IOptionsMonitor<RedisOptions> redisOptions,
            Action<ConfigurationOptions>? configure)
            : base(() => Repository.Create(redisOptions.CurrentValue.Server,
                redisOptions.CurrentValue.Port.ToString(),
                redisOptions.CurrentValue.Db,
                configure))
        {
        }

        /// <summary>
        /// Closes the connection when the container ends this RedisLazy's lifetime.
        /// </summary>
        public void Dispose()
        {
            // Reading Value without this check would open a connection just to close it.
            if (IsValueCreated)
            {
                Value.Multiplexer.Dispose();
            }
        }
    }
}
