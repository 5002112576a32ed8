/*
 * Registers a RedisLazy in the service container with the chosen lifetime, after binding
 * RedisOptions from the configuration section named Redis. Each registration resolves the options
 * monitor and passes it, with the connection callback, to the RedisLazy it builds.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using StackExchange.Redis;

namespace Sellerix.Redis.Configuration
{
    // ReSharper disable once InconsistentNaming
    public static class RedisDI
    {
        public static void AddRedisLazy(this IServiceCollection service,
            IConfiguration configuration, Action<ConfigurationOptions>? configure = null,
            ServiceLifetime connectionLifetime = ServiceLifetime.Scoped)
        {
            // A callback from the caller replaces this default entirely, so it must turn off
            // AbortOnConnectFail itself if it still wants that.
            configure ??= options => { options.AbortOnConnectFail = false; };

            service.Configure<RedisOptions>(configuration.GetSection(RedisOptions.SectionKey));

            // A lifetime value outside these three cases registers nothing.
            switch (connectionLifetime)
            {
                case ServiceLifetime.Singleton:
                    service.AddSingleton<RedisLazy>(provider =>
                        new RedisLazy(provider.GetRequiredService<IOptionsMonitor<RedisOptions>>(), configure));
                    break;

                case ServiceLifetime.Scoped:
                    // Each scope builds its own RedisLazy, so the first use in every scope creates
                    // a new connection, closed when the scope ends.
                    service.AddScoped<RedisLazy>(provider =>
                        new RedisLazy(provider.GetRequiredService<IOptionsMonitor<RedisOptions>>(), configure));
                    break;

                case ServiceLifetime.Transient:
                    // Every resolve builds a new RedisLazy, and so opens a new connection on its
                    // first use.
                    service.AddTransient<RedisLazy>(provider =>
                        new RedisLazy(provider.GetRequiredService<IOptionsMonitor<RedisOptions>>(), configure));
                    break;
            }
        }
    }
}
