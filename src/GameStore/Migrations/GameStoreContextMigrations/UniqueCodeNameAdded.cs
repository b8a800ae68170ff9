/*
 * Makes CodeName required, at most 254 characters and unique in the Awards, Games and Developers
 * tables; Down undoes these steps in reverse order.
 */
namespace GameStore.Migrations.GameStoreContextMigrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UniqueCodeNameAdded : DbMigration
    {
        public override void Up()
        {
            // The columns are given a length before indexing, because SQL Server cannot use an
            // unbounded string column as an index key; rows with a null or longer CodeName make
            // these alters fail.
            AlterColumn("dbo.Awards", "CodeName", c => c.String(nullable: false, maxLength: 254));
            AlterColumn("dbo.Games", "CodeName", c => c.String(nullable: false, maxLength: 254));
            AlterColumn("dbo.Developers", "CodeName", c => c.String(nullable: false, maxLength: 254));
            // Index creation fails if two existing rows already share a CodeName.
            CreateIndex("dbo.Awards", "CodeName", unique: true);
            CreateIndex("dbo.Games", "CodeName", unique: true);
            CreateIndex("dbo.Developers", "CodeName", unique: true);
        }
        
        public override void Down()
        {
            // The indexes go first because an indexed column cannot be widened back to an
            // unbounded string.
            DropIndex("dbo.Developers", new[] { "CodeName" });
            DropIndex("dbo.Games", new[] { "CodeName" });
            DropIndex("dbo.Awards", new[] { "CodeName" });
            AlterColumn("dbo.Developers", "CodeName", c => c.String());
            AlterColumn("dbo.Games", "CodeName", c => c.String());
            AlterColumn("dbo.Awards", "CodeName", c => c.String());
        }
    }
}
