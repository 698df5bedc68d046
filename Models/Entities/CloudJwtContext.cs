/*
 * EF Core context exposing the Api, Consommateur and Jeton tables and mapping them to PostgreSQL
 * table and column names. When the caller supplied no options, it builds an Npgsql connection
 * itself. When the provider is SQL Server, model building is handed to OnModelCreatingSqlServer
 * and the mapping below is skipped. Api and Consommateur are linked many-to-many through a join
 * table whose composite key is made of the two foreign keys.
 */
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace API_Access_Control.Models.Entities;

public partial class CloudJwtContext : DbContext
{
    public virtual DbSet<Api> Apis { get; set; }

    public virtual DbSet<Consommateur> Consommateurs { get; set; }

    public virtual DbSet<Jeton> Jetons { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // Options passed in, for example through dependency injection, take precedence; the
        // fallback connection below is used only when nothing has configured the builder.
        if (optionsBuilder.IsConfigured)
        {
            return;
        }

        // Fallback for a local PostgreSQL database; ConnectionString turns these fields into the
        // single string that UseNpgsql expects.
        var builder = new NpgsqlConnectionStringBuilder
    {
        Host     = "localhost",
        Port     = 5432,
        Username = "admin",
        Password = "<DB_PASSWORD>",
        Database = "cloud_jwt_test" // Nom de l'espace de travail
     };
        optionsBuilder.UseNpgsql(builder.ConnectionString);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The SQL Server path returns early, so neither the PostgreSQL mapping nor
        // OnModelCreatingPartial runs for it.
        if (Database.IsSqlServer())
        {
            OnModelCreatingSqlServer(modelBuilder);
            return;
        }

        modelBuilder.Entity<Api>(entity =>
        {
            entity.HasKey(e => e.ApiPk).HasName("api_pkey");

            entity.ToTable("api", tb => tb.HasComment("Stock les Apis enregistré par les fournisseurs"));

            entity.Property(e => e.ApiPk).HasColumnName("api_pk");
            entity.Property(e => e.ClefSecrete)
                .HasMaxLength(255)
                .HasColumnName("clef_secrete");

            // The join entity is a shared-type Dictionary with no CLR class of its own;
            // ClientSetNull on both sides means the database gets no cascading delete.
            entity.HasMany(d => d.CaPkConsommateurFks).WithMany(p => p.CaPkApiFks)
                .UsingEntity<Dictionary<string, object>>(
                    "CaConsommateurApi",
                    r => r.HasOne<Consommateur>().WithMany()
                        .HasForeignKey("CaPkConsommateurFk")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .HasConstraintName("ca_pk_consommateur_fk"),
                    l => l.HasOne<Api>().WithMany()
                        .HasForeignKey("CaPkApiFk")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .HasConstraintName("ca_pk_api_fk"),
                    j =>
                    {
                        // The composite key makes each consumer and API pair unique, so a pair can
                        // be linked only once.
                        j.HasKey("CaPkConsommateurFk", "CaPkApiFk").HasName("ca_consommateur_api_pk");
                        j.ToTable("ca_consommateur_api", tb => tb.HasComment("Join table many to many api consommateur"));
                        // Maps the key properties, which exist only on the dictionary entity, to
                        // the snake_case columns of the join table.
                        j.IndexerProperty<int>("CaPkConsommateurFk").HasColumnName("ca_pk_consommateur_fk");
                        j.IndexerProperty<int>("CaPkApiFk").HasColumnName("ca_pk_api_fk");
                    });
        });

        modelBuilder.Entity<Consommateur>(entity =>
        {
            entity.HasKey(e => e.ConsommateurPk).HasName("consommateur_pkey");

            entity.ToTable("consommateur", tb => tb.HasComment("Stock les consommateurs enregistrés dans le système"));

            entity.Property(e => e.ConsommateurPk).HasColumnName("consommateur_pk");
            entity.Property(e => e.ClefSecrete)
                .HasMaxLength(255)
                .HasColumnName("clef_secrete");
        });

        modelBuilder.Entity<Jeton>(entity =>
        {
            entity.HasKey(e => e.JetonPk).HasName("jeton_pkey");

            entity.ToTable("jeton", tb => tb.HasComment("Stock les jetons(JWTs) générés pour les consommateurs"));

            // When an insert leaves the key unset, PostgreSQL fills it from the sequence through
            // this nextval column default.
            entity.Property(e => e.JetonPk)
                .HasDefaultValueSql("nextval('jeton_jeton_pk_seq'::regclass)")
                .HasColumnName("jeton_pk");
            entity.Property(e => e.DateAjout)
                .HasComment("date d'ajout du jeton")
                .HasColumnName("date_ajout");
            entity.Property(e => e.DateGenerationJwt)
                .HasComment("date de génération du jeton")
                .HasColumnName("date_generation_jwt");
            entity.Property(e => e.DateMaj)
                .HasComment("date de la mise a jour du jeton")
                .HasColumnName("date_maj");
            entity.Property(e => e.Jwt)
                .HasComment("Le jeton généré pour le consommateur")
                .HasColumnName("jwt");
            entity.Property(e => e.Revoque)
                .HasComment("Indique si le jeton a été révoqué")
                .HasColumnName("revoque");
        });

        // Runs last, so partial-class additions can override any mapping set above.
        OnModelCreatingPartial(modelBuilder);
    }

    partial void OnModelCreatingPartial(ModelBuilder modelBuilder);
}
