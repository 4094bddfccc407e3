/*
 * Gives the database connection string; ConnectionStringProvider reads it from the registry.
 */
namespace VideoOS.LogServer.DB
{
	interface IConnectionStringProvider
	{
		string ConnectionString { get; }
	}
}
