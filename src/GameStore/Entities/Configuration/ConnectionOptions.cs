/*
 * Carries the connection string the repositories pass to their database contexts.
 */
namespace GameStore.Entities.Configuration
{
    public class ConnectionOptions
    {
        public string ConnectionString { get; set; }
    }
}
