/*
 * Holds the Redis server, port and database number bound from the configuration section named
 * Redis.
 */
using System.ComponentModel.DataAnnotations;
using Sellerix.Configuration.Interfaces;

namespace Sellerix.Redis.Configuration
{
    public class RedisOptions : IConfigurationModel
    {
        public const string SectionKey = nameof(Redis);

        public string SectionName => SectionKey;

        [Required]
        public string Server { get; set; }
        [Required]
        public int Port { get; set; }
        /// <summary>
        /// If left unset, Db stays 0.
        /// </summary>
        public int Db { get; set; }
    }
}
