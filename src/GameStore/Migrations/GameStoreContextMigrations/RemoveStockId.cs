/*
 * Drops the StockItemId column from the Games table; Down re-adds it as an empty string column, so
 * dropped values are not restored.
 */
namespace GameStore.Migrations.GameStoreContextMigrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveStockId : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.Games", "StockItemId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Games", "StockItemId", c => c.String());
        }
    }
}
