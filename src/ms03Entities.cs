/*
 * Entity Framework context built from the "ms03Entities" connection string. OnModelCreating throws
 * to stop Code First, so the model must come from that string's metadata.
 */
namespace FromRabbitMqtoAddress
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class ms03Entities : DbContext
    {
        public ms03Entities()
            : base("name=ms03Entities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<GPS_History> GPS_History { get; set; }
        public virtual DbSet<GPS_Last> GPS_Last { get; set; }
    }
}
