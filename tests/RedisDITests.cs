/*
 * xUnit tests that put Redis settings into an in-memory configuration and register RedisLazy
 * through AddRedisLazy. They check which database Value opens and how disposing the scope affects
 * its connection. They also check how the service lifetime decides sharing, and how a configure
 * callback changes behaviour when no server answers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using StackExchange.Redis;
using Xunit;

namespace Sellerix.Redis.Configuration.Tests
{
    public class RedisDITests
    {
        /// <summary>
        /// Server localhost and database 3 are fixed, so each test varies only the port, configure
        /// and lifetime.
        /// </summary>
        private static ServiceProvider Build(string port, Action<ConfigurationOptions>? configure = null,
            ServiceLifetime lifetime = ServiceLifetime.Scoped)
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["Redis:Server"] = "localhost", ["Redis:Port"] = port, ["Redis:Db"] = "3"
            }).Build();
            var services = new ServiceCollection();
            services.AddRedisLazy(configuration, configure, lifetime);
            return services.BuildServiceProvider();
        }

        [Fact]
        public void ValueOpensTheConfiguredDatabase()
        {
            var scope = Build("6379").CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<RedisLazy>().Value;
            Assert.Equal(3, db.Database);
            db.StringSet("redis-lazy-test", "written");
            Assert.Equal("written", (string?)db.StringGet("redis-lazy-test"));
            // Disposed by hand rather than with using, so the next assert can check that the scope
            // closed the multiplexer.
            scope.Dispose();
            Assert.False(db.Multiplexer.IsConnected);
        }

        /// <summary>
        /// Each row gives the expected sharing: Singleton everywhere, Scoped only within one scope,
        /// Transient never.
        /// </summary>
        [Theory]
        [InlineData(ServiceLifetime.Singleton, true, true)]
        [InlineData(ServiceLifetime.Scoped, true, false)]
        [InlineData(ServiceLifetime.Transient, false, false)]
        public void LifetimeDecidesWhichResolvesShareOneRedisLazy(ServiceLifetime lifetime, bool sameInScope,
            bool sameAcrossScopes)
        {
            var provider = Build("6379", null, lifetime);
            using var first = provider.CreateScope();
            using var second = provider.CreateScope();
            var lazy = first.ServiceProvider.GetRequiredService<RedisLazy>();
            Assert.Equal(sameInScope, lazy == first.ServiceProvider.GetRequiredService<RedisLazy>());
            Assert.Equal(sameAcrossScopes, lazy == second.ServiceProvider.GetRequiredService<RedisLazy>());
        }

        [Fact]
        public void LifetimeOutsideTheThreeRegistersNoRedisLazy()
        {
            // Cast 3 matches none of Singleton 0, Scoped 1 or Transient 2, and the test expects
            // null rather than an exception.
            Assert.Null(Build("6379", null, (ServiceLifetime)3).GetService<RedisLazy>());
        }

        [Fact]
        public void WithNoServerOnlyTheDefaultConfigureLetsValueReturn()
        {
            // With nothing on port 1, Value is still expected to return a database when no
            // callback is passed.
            Assert.NotNull(Build("1").GetRequiredService<RedisLazy>().Value);
            var own = Build("1", options => options.ConnectTimeout = 500);
            // A caller's callback is expected to replace the default, so connecting throws; the
            // 500 ms timeout keeps the failure short.
            Assert.Throws<RedisConnectionException>(() => own.GetRequiredService<RedisLazy>().Value);
        }
    }
}
