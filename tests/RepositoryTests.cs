/*
 * Exercises both repositories against one migrated SQLite file shared by every test in the class.
 * Each call makes a new repository instance, and every code name is a fresh Guid, so tests never
 * collide on the unique CodeName indexes. A ListLogger stands in for the store repository's
 * logger, so the SQL it writes can be inspected.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Validation;
using System.Threading.Tasks;
using AutoMapper;
using GameStore.Entities.Configuration;
using GameStore.Entities.DataAccessModels;
using GameStore.Entities.Repositories;
using GameStore.Migrations.GameStoreContextMigrations;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Xunit;

namespace GameStore.Tests
{
    public class RepositoryTests
    {
        /// <summary>
        /// The static initializer runs once for the class and migrates one new temp file. Every
        /// test instance then reads this same string.
        /// </summary>
        private static readonly string ConnectionString = Migrate(TestDatabase.Create());

        private readonly IOptions<ConnectionOptions> _options = Options.Create(new ConnectionOptions { ConnectionString = ConnectionString });
        private readonly IMapper _mapper = new MapperConfiguration(EntitiesMapperConfiguration.InitialializeMappings).CreateMapper();
        private readonly ListLogger _logger = new ListLogger();

        private static string Migrate(string connectionString)
        {
            new DbMigrator(new GameStoreContextConfiguration { TargetDatabase = TestDatabase.Target(connectionString) }).Update();
            return connectionString;
        }

        private GameDevelopersRepository Developers() => new GameDevelopersRepository(_options);

        private GameStoreRepository Games() => new GameStoreRepository(_options, _logger, _mapper);

        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, e.g. a different value on every
        /// call.
        /// </summary>
        private static string NewCodeName() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Adds a game together with a new developer and one new award. The returned wrapper
        /// carries their generated ids, which later tests compare with read-back rows.
        /// </summary>
        private Task<GameWrapper> StoreGame(string codeName, string awardCodeName) =>
            Games().AddGame(new GameWrapper
            {
                CodeName = codeName, DisplayName = "Stored", Price = 12.5m,
                Developer = new Developer { CodeName = NewCodeName() },
                Awards = { new Award { CodeName = awardCodeName } },
            });

        [Fact]
        public async Task AddedDeveloperIsFoundByCodeNameAndListed()
        {
            var codeName = NewCodeName();
            var added = await Developers().AddDeveloper(new Developer { CodeName = codeName, DisplayName = "Added" });

            var found = await Developers().GetSingleDeveloper(codeName);
            Assert.Equal(added.Id, found.Id);
            Assert.Equal("Added", found.DisplayName);
            // An unknown code name gives null rather than throwing; the example's ?? fallbacks
            // rely on this.
            Assert.Null(await Developers().GetSingleDeveloper(NewCodeName()));
            Assert.Contains(await Developers().GetAllDevelopers(), developer => developer.Id == added.Id);

            var disposed = Developers();
            Assert.IsAssignableFrom<IDisposable>(disposed).Dispose();
            // Calling a repository after Dispose is expected to throw InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => disposed.GetAllDevelopers());
        }

        [Fact]
        public async Task AddDeveloperRefusesNullAndADuplicateCodeName()
        {
            var codeName = NewCodeName();
            await Developers().AddDeveloper(new Developer { CodeName = codeName });

            await Assert.ThrowsAsync<ArgumentNullException>(() => Developers().AddDeveloper(null));
            // The duplicate passes EF validation and is refused by the database as a
            // DbUpdateException, in line with the unique CodeName index checked in MigrationTests.
            await Assert.ThrowsAsync<DbUpdateException>(() => Developers().AddDeveloper(new Developer { CodeName = codeName }));
        }

        [Fact]
        public async Task StoredGameIsReadBackWithItsDeveloperAndAwards()
        {
            var codeName = NewCodeName();
            var awardCodeName = NewCodeName();
            var stored = await StoreGame(codeName, awardCodeName);

            var read = await Games().GetSingleGame(codeName);
            Assert.Equal(stored.Developer.Id, read.Developer.Id);
            Assert.Equal(awardCodeName, Assert.Single(read.Awards).CodeName);
            Assert.Null(await Games().GetSingleGame(NewCodeName()));
        }

        [Fact]
        public async Task AddGameRefusesNullAndAGameWithoutDeveloper()
        {
            await Assert.ThrowsAsync<ArgumentNullException>(() => Games().AddGame(null));
            // A game with no developer is caught by EF validation in SaveChanges, so
            // DbEntityValidationException is raised before any insert is sent.
            await Assert.ThrowsAsync<DbEntityValidationException>(() => Games().AddGame(new GameWrapper { CodeName = NewCodeName() }));
        }

        [Fact]
        public async Task PlainGameIsLinkedToTheExistingDeveloperAndAwards()
        {
            var developer = await Developers().AddDeveloper(new Developer { CodeName = NewCodeName() });
            var award = Assert.Single((await StoreGame(NewCodeName(), NewCodeName())).Awards);
            var codeName = NewCodeName();
            // The count is taken before AddGame, so the comparison at the end proves the developer
            // was linked, not inserted again.
            var developerCount = (await Developers().GetAllDevelopers()).Length;

            await Games().AddGame(new Game { CodeName = codeName, DisplayName = "Plain", Price = 3m }, developer, new[] { award });

            var read = await Games().GetSingleGame(codeName);
            Assert.Equal(developer.Id, read.Developer.Id);
            Assert.Equal(award.Id, Assert.Single(read.Awards).Id);
            Assert.Equal(developerCount, (await Developers().GetAllDevelopers()).Length);
        }

        [Fact]
        public async Task AddPlainGameRefusesNullArgumentsAndAnUnknownDeveloper()
        {
            var game = new Game { CodeName = NewCodeName() };
            var developer = await Developers().AddDeveloper(new Developer { CodeName = NewCodeName() });
            var awards = new List<Award>();

            // Each null argument is reported under its own parameter name, checked in the order
            // game, developer, awards.
            Assert.Equal("game", (await Assert.ThrowsAsync<ArgumentNullException>(() => Games().AddGame(null, developer, awards))).ParamName);
            Assert.Equal("developer", (await Assert.ThrowsAsync<ArgumentNullException>(() => Games().AddGame(game, null, awards))).ParamName);
            Assert.Equal("awards", (await Assert.ThrowsAsync<ArgumentNullException>(() => Games().AddGame(game, developer, null))).ParamName);
            // A developer that carries only a new Id, unknown to the database, is expected to fail
            // validation rather than surface as a foreign key error.
            await Assert.ThrowsAsync<DbEntityValidationException>(() => Games().AddGame(game, new Developer { Id = Guid.NewGuid() }, awards));
        }

        [Fact]
        public async Task AllGamesAreListedAsPlainGames()
        {
            var stored = await StoreGame(NewCodeName(), NewCodeName());

            var listed = Assert.Single(await Games().GetAllGames(), game => game.Id == stored.Id);
            // The exact type check shows GetAllGames returns Game, not GameWrapper, even for a
            // game stored through the wrapper.
            Assert.Equal(typeof(Game), listed.GetType());
            Assert.Equal((stored.CodeName, stored.DisplayName, stored.Price), (listed.CodeName, listed.DisplayName, listed.Price));

            var disposed = Games();
            Assert.IsAssignableFrom<IDisposable>(disposed).Dispose();
            await Assert.ThrowsAsync<InvalidOperationException>(() => disposed.GetAllGames());
        }

        [Fact]
        public async Task StoreContextSqlReachesTheLoggerAtDebugLevel()
        {
            var codeName = NewCodeName();
            // A lookup that finds nothing still runs a query; the assertion needs the logged Debug
            // text to contain the searched code name itself.
            await Games().GetSingleGame(codeName);

            Assert.Contains(_logger.Entries, entry => entry.Level == LogLevel.Debug && entry.Message.Contains(codeName));
        }

        /// <summary>
        /// Records every entry, since IsEnabled always returns true. Each message is formatted at
        /// the moment it is logged, and scopes are not tracked.
        /// </summary>
        private class ListLogger : ILogger<IGameStoreRepository>
        {
            public List<(LogLevel Level, string Message)> Entries { get; } = new List<(LogLevel, string)>();

            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => true;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
                Entries.Add((logLevel, formatter(state, exception)));
        }
    }
}
