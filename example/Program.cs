/*
 * Runs the game store end to end on a SQLite file. It registers the SQLite provider and migrates
 * the store and gamers schemas into that one database. It then builds both repositories over the
 * same connection string, a console logger and an AutoMapper mapper. Each record is looked up by
 * code name and added only when the lookup gives null, so a second run reuses the rows of the
 * first. Finally the plain game is read back and all games and developers are printed.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Linq;
using AutoMapper;
using GameStore.Entities.Configuration;
using GameStore.Entities.DataAccessModels;
using GameStore.Entities.Repositories;
using GameStore.Migrations.GameStoreContextMigrations;
using GameStore.Stubs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Migrations.GameContextMigrations;

// A first argument replaces the whole string, so it has to carry BinaryGUID=True itself, as the
// default here does.
var connectionString = args.Length > 0 ? args[0] : "Data Source=gamestore.db;BinaryGUID=True";

// SQLite stands in for SQL Server; both contexts are migrated as Update-Database would.
DbConfiguration.SetConfiguration(new SQLiteConfiguration());
// SetConfiguration on the line above must come before this first EF call, because the provider
// name given here resolves to the SQLite services it registers.
var database = new DbConnectionInfo(connectionString, SQLiteConfiguration.ProviderName);
new DbMigrator(new GameStoreContextConfiguration { TargetDatabase = database }).Update();
new DbMigrator(new GamersContextConfiguration { TargetDatabase = database }).Update();

// The tests show the store context's SQL is logged at Debug, so the Debug minimum is what lets
// that SQL reach the console.
using var loggerFactory = LoggerFactory.Create(logging => logging.AddConsole().SetMinimumLevel(LogLevel.Debug));
var options = Options.Create(new ConnectionOptions { ConnectionString = connectionString });
var mapper = new MapperConfiguration(EntitiesMapperConfiguration.InitialializeMappings).CreateMapper();
using var developers = new GameDevelopersRepository(options);
using var games = new GameStoreRepository(options, loggerFactory.CreateLogger<IGameStoreRepository>(), mapper);

var developer = await developers.GetSingleDeveloper("north-studio")
                ?? await developers.AddDeveloper(new Developer { CodeName = "north-studio", DisplayName = "North Studio" });
Console.WriteLine($"Developer: {developer.CodeName} ({developer.DisplayName}) {developer.Id}");

// The stored game brings its own new developer, east-works, and a new award, all added with it;
// north-studio is not used here.
var storedGame = await games.GetSingleGame("star-harbour")
                 ?? await games.AddGame(new GameWrapper
                 {
                     CodeName = "star-harbour", DisplayName = "Star Harbour", Price = 19.99m,
                     Developer = new Developer { CodeName = "east-works", DisplayName = "East Works" },
                     Awards = { new Award { CodeName = "best-story", DisplayName = "Best Story" } },
                 });
Console.WriteLine($"Stored game: {storedGame.CodeName} by {storedGame.Developer.CodeName}");

// This overload links the existing north-studio developer and the stored game's awards; the tests
// show it adds no further developer row.
var plainGame = await games.GetSingleGame("quiet-valley")
                ?? await games.AddGame(new Game { CodeName = "quiet-valley", DisplayName = "Quiet Valley", Price = 4.5m },
                                       developer, storedGame.Awards);
Console.WriteLine($"Plain game: {plainGame.CodeName} by {plainGame.Developer.CodeName}");

var readGame = await games.GetSingleGame("quiet-valley");
Console.WriteLine($"Read back: {readGame.CodeName} ({readGame.DisplayName}, {readGame.Price}) by {readGame.Developer.CodeName}, "
                  + $"awards: {string.Join(", ", readGame.Awards.Select(award => award.CodeName))}");

// The tests show GetAllGames returns plain Game objects even for games stored through a wrapper,
// so the printed type name is Game.
foreach (var game in await games.GetAllGames())
    Console.WriteLine($"Game: {game.GetType().Name} {game.CodeName} ({game.DisplayName}) {game.Price}");
foreach (var listed in await developers.GetAllDevelopers())
    Console.WriteLine($"Developer listed: {listed.CodeName} ({listed.DisplayName})");
