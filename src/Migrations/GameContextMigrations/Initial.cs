/*
 * Creates the Gamers table with a Guid key, a binary Version column and DisplayName and CodeName
 * strings; Down drops the whole table.
 */
namespace Migrations.GameContextMigrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Initial : DbMigration
    {
        public override void Up()
        {
            // identity: true on a Guid key makes the database generate its value by default.
            CreateTable(
                "dbo.Gamers",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Version = c.Binary(),
                        DisplayName = c.String(),
                        CodeName = c.String(),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            DropTable("dbo.Gamers");
        }
    }
}
