/*
 * Entity Framework context over the Fenvatia database. Each DbSet exposes an entity whose table or
 * view comes from its Table attribute, and the entities are queried through these sets or through
 * the ObjectContext. The only model setup is a composite key for the access-alarm view.
 */
using System.Data.Entity;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace RaEntityFrameworkContext.Fenvatia.Context
{
    /// <summary>
    /// The Fenvatia database (SQL Server) with the entities of this part. The connection string is the system's
    /// (RaSystemConnection.GetDbConnectionString); the views exist, so no initializer creates or checks them.
    /// </summary>
    public class FenvatiaContext : DbContext
    {
        /// <summary>
        /// Runs once, before the first context is created, so the null initializer is in place
        /// before any query.
        /// </summary>
        static FenvatiaContext()
        {
            Database.SetInitializer<FenvatiaContext>(null);
        }

        /// <summary>
        /// The string goes straight to DbContext, which treats it as a connection string or a
        /// config name.
        /// </summary>
        public FenvatiaContext(string connectionString) : base(connectionString)
        {
        }

        public DbSet<InfoMessage> InfoMessages { get; set; }
        public DbSet<Language> Languages { get; set; }
        public DbSet<LoadBalanceTransaction> LoadBalanceTransactions { get; set; }
        public DbSet<Document> Documents { get; set; }
        public DbSet<VMessageUnit> VMessageUnits { get; set; }
        public DbSet<VMessageUser> VMessageUsers { get; set; }
        public DbSet<VMessageInfo> VMessageInfos { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<VAdminUser> VAdminUsers { get; set; }
        public DbSet<DEBPriceList> DEBPriceLists { get; set; }
        public DbSet<Connection> Connections { get; set; }
        public DbSet<Unit> Units { get; set; }
        public DbSet<VAdminAccessAlarm> VAdminAccessAlarms { get; set; }
        public DbSet<VAdminAccessGroup> VAdminAccessGroups { get; set; }
        public DbSet<VAdminAdministrator> VAdminAdministrators { get; set; }
        public DbSet<VAdminCard> VAdminCards { get; set; }
        public DbSet<VAdminConnection> VAdminConnections { get; set; }
        public DbSet<VAdminDate> VAdminDates { get; set; }
        public DbSet<VAdminDepartment> VAdminDepartments { get; set; }
        public DbSet<VAdminDomain> VAdminDomains { get; set; }
        public DbSet<VAdminFloor> VAdminFloors { get; set; }
        public DbSet<VAdminFunction> VAdminFunctions { get; set; }
        public DbSet<VAdminMachineGroup> VAdminMachineGroups { get; set; }
        public DbSet<VAdminMachineGroupType> VAdminMachineGroupTypes { get; set; }
        public DbSet<VAdminOfflineUnit> VAdminOfflineUnits { get; set; }
        public DbSet<VAdminPreselection> VAdminPreselections { get; set; }
        /// <summary>
        /// This set's name is singular, unlike the others; it is used as it stands.
        /// </summary>
        public DbSet<VAdminReaderAccess> VAdminReaderAccess { get; set; }
        public DbSet<VAdminReaderCount> VAdminReaderCounts { get; set; }
        public DbSet<VAdminSetting> VAdminSettings { get; set; }
        public DbSet<VAdminTimeZone> VAdminTimeZones { get; set; }
        public DbSet<VAdminUnit> VAdminUnits { get; set; }

        /// <summary>
        /// HasKey replaces any key EF would infer by convention, so for this entity the pair below,
        /// not Id, identifies a row and drives change tracking.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The access-alarm rows have no key column of their own: a card's row per access group.
            modelBuilder.Entity<VAdminAccessAlarm>().HasKey(a => new { a.FkCardCounter, a.FkAccessGroup });
        }
    }
}
