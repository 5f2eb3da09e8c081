/*
 * Maps the application's PostgreSQL tables to entity classes for Entity Framework Core, taking the
 * connection string from the configuration file. Each table gets a DbSet and its key is declared
 * in OnModelCreating. Every primary key column is then marked as never generated by the database,
 * so any code that inserts a row must set the key itself. The usuario entity loads its persona row
 * lazily through a loader that EF Core injects.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using System;
using System.Configuration;
using System.Linq;

namespace Caltanix.Models
{
    // Contexto de datos sobre PostgreSQL (EF Core); la cadena de conexion "DBEntity" esta en Web.config.
    public class DBEntity : DbContext
    {
        public DbSet<usuario> usuario { get; set; }
        public DbSet<persona> persona { get; set; }
        public DbSet<producto> producto { get; set; }
        public DbSet<evento> evento { get; set; }
        public DbSet<menu> menu { get; set; }
        public DbSet<menu_x_tipo_usuario> menu_x_tipo_usuario { get; set; }
        public DbSet<tipo_usuario> tipo_usuario { get; set; }
        public DbSet<documento_cab> documento_cab { get; set; }
        public DbSet<documento_det> documento_det { get; set; }

        /// <summary>
        /// EF Core calls this when each context is built. If the DBEntity entry is missing from the
        /// config file, the indexer returns null and reading ConnectionString throws.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Reintentos: ademas guardan los resultados, asi una consulta puede recorrerse dentro de otra.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["DBEntity"].ConnectionString,
                o => o.EnableRetryOnFailure());
        }

        /// <summary>
        /// The loop after the HasKey calls reads each entity's primary key. It depends on every
        /// mapped type having one declared here.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<usuario>().HasKey(q => q.id_usuario);
            // persona is the foreign key column and persona1 the navigation. WithMany() without an
            // argument gives persona no collection of users pointing back.
            modelBuilder.Entity<usuario>().HasOne(q => q.persona1).WithMany().HasForeignKey(q => q.persona);
            modelBuilder.Entity<persona>().HasKey(q => q.id_persona);
            modelBuilder.Entity<producto>().HasKey(q => q.id_producto);
            modelBuilder.Entity<evento>().HasKey(q => q.id_evento);
            modelBuilder.Entity<menu>().HasKey(q => q.id_menu);
            // Composite key: one row per menu and user type pair, so a menu can be granted once to
            // each tipo_usuario.
            modelBuilder.Entity<menu_x_tipo_usuario>().HasKey(q => new { q.id_menu, q.tipo_usuario });
            modelBuilder.Entity<tipo_usuario>().HasKey(q => q.id_tipo_usuario);
            modelBuilder.Entity<documento_cab>().HasKey(q => q.id_doc_cab);
            // Detail lines are keyed by header id plus a line number, so id_doc_det only has to be
            // unique within its own document; the tests use 1 and 2.
            modelBuilder.Entity<documento_det>().HasKey(q => new { q.id_doc_cab, q.id_doc_det });
            // Los codigos los asigna la aplicacion (Max + 1).
            foreach (var p in modelBuilder.Model.GetEntityTypes().SelectMany(t => t.FindPrimaryKey().Properties))
                p.ValueGenerated = ValueGenerated.Never;
        }
    }

    /// <summary>
    /// Besides the public constructor used for new rows, it has a private one taking ILazyLoader,
    /// which EF Core can use when it materializes rows to inject the loader.
    /// </summary>
    public class usuario
    {
        private persona _persona1;

        public usuario() { }
        private usuario(ILazyLoader lazyLoader) { LazyLoader = lazyLoader; }
        private ILazyLoader LazyLoader { get; set; }

        public int id_usuario { get; set; }
        public string nombre_usuario { get; set; }
        /// <summary>
        /// The password is kept as bytes here; the text forms live on clsUsuario.
        /// </summary>
        public byte[] contrasena { get; set; }
        /// <summary>
        /// Nullable here, while the matching clsUsuario field is a plain int.
        /// </summary>
        public int? tipo_usuario { get; set; }
        public string estado { get; set; }
        /// <summary>
        /// Holds the persona id; persona1 holds the row it points to.
        /// </summary>
        public int persona { get; set; }
        /// <summary>
        /// Reading asks the loader to fill _persona1 and then returns the field. Setting only
        /// assigns the field.
        /// </summary>
        public persona persona1 { get => LazyLoader.Load(this, ref _persona1); set => _persona1 = value; }
    }

    public class persona
    {
        public int id_persona { get; set; }
        public string identificacion { get; set; }
        public string nombre { get; set; }
        public string apellido { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string direccion { get; set; }
        public string imagen { get; set; }
    }

    public class producto
    {
        public int id_producto { get; set; }
        public string nombre { get; set; }
        /// <summary>
        /// Nullable counts and prices here map to non-nullable fields in clsProducto.
        /// </summary>
        public int? cantidad { get; set; }
        public decimal? precio { get; set; }
        public string tipo_producto { get; set; }
        public string estado { get; set; }
    }

    public class evento
    {
        public int id_evento { get; set; }
        public int id_usuario { get; set; }
        public string descripcion { get; set; }
        public string tipo_evento { get; set; }
        public DateTime? fecha_creacion { get; set; }
        public DateTime? fecha_desde { get; set; }
        public DateTime? fecha_fin { get; set; }
        public string estado { get; set; }
    }

    public class menu
    {
        public int id_menu { get; set; }
        /// <summary>
        /// Nullable link between menus, read alongside id_menu.
        /// </summary>
        public int? id_sub_menu { get; set; }
        public string nombre { get; set; }
        public string direccion { get; set; }
        public string estado { get; set; }
    }

    public class menu_x_tipo_usuario
    {
        public int id_menu { get; set; }
        public int tipo_usuario { get; set; }
        /// <summary>
        /// Per user type flag; the tests update it by inserting the same pair again.
        /// </summary>
        public bool visible { get; set; }
    }

    public class tipo_usuario
    {
        public int id_tipo_usuario { get; set; }
        public string descripcion { get; set; }
    }

    public class documento_cab
    {
        public int id_doc_cab { get; set; }
        public string cod_documento { get; set; }
        public string tipo_doc { get; set; }
        public DateTime? fecha { get; set; }
        /// <summary>
        /// Nullable integer column of the header.
        /// </summary>
        public int? cliente { get; set; }
        public string descripcion { get; set; }
        public decimal? sub_total { get; set; }
        public decimal? descuento { get; set; }
        public decimal? iva { get; set; }
        public decimal? total { get; set; }
        public string estado { get; set; }
        public DateTime? fecha_creacion { get; set; }
        public DateTime? fecha_modificacion { get; set; }
        public int? usuario_crea { get; set; }
        public int? usuario_modifica { get; set; }
    }

    public class documento_det
    {
        public int id_doc_cab { get; set; }
        public int id_doc_det { get; set; }
        public int id_producto { get; set; }
        /// <summary>
        /// Price per line. The header amounts are stored separately, not derived here.
        /// </summary>
        public decimal? precio { get; set; }
    }
}
