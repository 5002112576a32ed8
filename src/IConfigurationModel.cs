/*
 * Exposes the configuration section name that an implementing model reports.
 */
namespace Sellerix.Configuration.Interfaces
{
    public interface IConfigurationModel
    {
        string SectionName { get; }
    }
}
