// Stand-in for SQL Server: writes the EF6 migration operations of this project as SQLite SQL,
// since the SQLite provider brings no migration SQL generator of its own.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;

namespace GameStore.Stubs
{
    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        /// <summary>
        /// An added foreign key is skipped only when its dependent table is created in the same
        /// batch. A key on a table that already exists reaches the default case and throws, where
        /// the SQL Server generator emits ALTER TABLE ... ADD CONSTRAINT.
        /// </summary>
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            ProviderManifest = DbConfiguration.DependencyResolver.GetService<DbProviderServices>(SQLiteConfiguration.ProviderName)
                                                                 .GetProviderManifest(providerManifestToken);
            var operations = migrationOperations.ToList();
            var createdTables = operations.OfType<CreateTableOperation>().Select(table => table.Name).ToList();
            var foreignKeys = operations.OfType<AddForeignKeyOperation>().ToList();

            return operations.SelectMany(operation => Generate(operation, createdTables, foreignKeys))
                             .Select(sql => new MigrationStatement { Sql = sql })
                             .ToList();
        }

        private IEnumerable<string> Generate(MigrationOperation operation, List<string> createdTables, List<AddForeignKeyOperation> foreignKeys)
        {
            switch (operation)
            {
                case CreateTableOperation table:
                    // SQLite adds no foreign key to an existing table, so the batch's keys go in here.
                    var definitions = table.Columns.Select(column => Column(column, false))
                        .Append($"PRIMARY KEY ({Names(table.PrimaryKey.Columns)})")
                        .Concat(foreignKeys.Where(key => key.DependentTable == table.Name)
                                           .Select(key => $"FOREIGN KEY ({Names(key.DependentColumns)}) REFERENCES {Name(key.PrincipalTable)} ({Names(key.PrincipalColumns)})"
                                                          + (key.CascadeDelete ? " ON DELETE CASCADE" : "")));
                    yield return $"CREATE TABLE {Name(table.Name)} ({string.Join(", ", definitions)})";
                    break;
                case AddForeignKeyOperation key when createdTables.Contains(key.DependentTable):
                    break;
                case DropTableOperation table:
                    yield return $"DROP TABLE {Name(table.Name)}";
                    break;
                case CreateIndexOperation index:
                    yield return $"CREATE {(index.IsUnique ? "UNIQUE " : "")}INDEX {IndexName(index.Table, index.Name)} ON {Name(index.Table)} ({Names(index.Columns)})";
                    break;
                case DropIndexOperation index:
                    yield return $"DROP INDEX {IndexName(index.Table, index.Name)}";
                    break;
                case AddColumnOperation add:
                    yield return $"ALTER TABLE {Name(add.Table)} ADD COLUMN {Column(add.Column, true)}";
                    break;
                case DropColumnOperation drop:
                    yield return $"ALTER TABLE {Name(drop.Table)} DROP COLUMN {Quote(drop.Name)}";
                    break;
                case AlterColumnOperation alter:
                    // SQLite has no ALTER COLUMN: the new column takes the old one's place and values.
                    var column = Quote(alter.Column.Name);
                    var oldColumn = Quote(alter.Column.Name + "_Old");
                    yield return $"ALTER TABLE {Name(alter.Table)} RENAME COLUMN {column} TO {oldColumn}";
                    yield return $"ALTER TABLE {Name(alter.Table)} ADD COLUMN {Column(alter.Column, true)}";
                    yield return $"UPDATE {Name(alter.Table)} SET {column} = {oldColumn}";
                    yield return $"ALTER TABLE {Name(alter.Table)} DROP COLUMN {oldColumn}";
                    break;
                case HistoryOperation history:
                    foreach (var tree in history.CommandTrees)
                        yield return History(tree);
                    break;
                case SqlOperation sql:
                    yield return sql.Sql;
                    break;
                default:
                    // Any other operation, such as renaming a column or table or dropping a
                    // foreign or primary key, throws here, while the SQL Server generator writes
                    // SQL for each of them.
                    throw new NotSupportedException(operation.GetType().Name);
            }
        }

        /// <summary>
        /// An identity Guid column defaults to randomblob(16), where the SQL Server generator uses
        /// newsequentialid(), so keys here are random rather than sequential.
        /// </summary>
        private string Column(ColumnModel column, bool existingRows)
        {
            var sql = $"{Quote(column.Name)} {ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name}";
            if (column.IsNullable == false)
                sql += " NOT NULL";
            // The identity keys of this project are Guids; the provider reads a new key back by rowid.
            if (column.IsIdentity)
                sql += " DEFAULT (randomblob(16))";
            // A NOT NULL column added to a table needs a default for the rows already there.
            else if (column.IsNullable == false && existingRows)
                sql += $" DEFAULT ({Literal(column.ClrDefaultValue)})";
            return sql;
        }

        private static string History(DbModificationCommandTree tree)
        {
            var table = Name(((DbScanExpression)tree.Target.Expression).Target.Table);
            switch (tree)
            {
                case DbInsertCommandTree insert:
                    var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                    return $"INSERT INTO {table} ({string.Join(", ", clauses.Select(clause => Expression(clause.Property)))}) "
                           + $"VALUES ({string.Join(", ", clauses.Select(clause => Expression(clause.Value)))})";
                case DbDeleteCommandTree delete:
                    return $"DELETE FROM {table} WHERE {Expression(delete.Predicate)}";
                default:
                    throw new NotSupportedException(tree.CommandTreeKind.ToString());
            }
        }

        private static string Expression(DbExpression expression)
        {
            switch (expression)
            {
                case DbPropertyExpression property:
                    return Quote(property.Property.Name);
                case DbConstantExpression constant:
                    return Literal(constant.Value);
                case DbAndExpression and:
                    return $"{Expression(and.Left)} AND {Expression(and.Right)}";
                case DbComparisonExpression equals when equals.ExpressionKind == DbExpressionKind.Equals:
                    return $"{Expression(equals.Left)} = {Expression(equals.Right)}";
                default:
                    throw new NotSupportedException(expression.ExpressionKind.ToString());
            }
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case byte[] bytes:
                    return "X'" + Convert.ToHexString(bytes) + "'";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static string Names(IEnumerable<string> names) => string.Join(", ", names.Select(Quote));

        // SQLite has no dbo schema.
        private static string Unqualified(string name) => name.Substring(name.IndexOf('.') + 1);

        private static string Name(string name) => Quote(Unqualified(name));

        // Index names are database-wide in SQLite, so the table name goes in front.
        private static string IndexName(string table, string index) => Quote(Unqualified(table) + "_" + index);

        private static string Quote(string name) => "[" + name + "]";
    }
}
