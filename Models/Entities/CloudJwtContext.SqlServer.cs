/*
 * Maps the Api, Consommateur and Jeton entities onto SQL Server tables whose column names differ
 * from the property names. It also sets up the many-to-many link between APIs and consumers
 * through the Consommateur_Api table.
 */
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace API_Access_Control.Models.Entities;

public partial class CloudJwtContext : DbContext {
    public CloudJwtContext() { }

    /// <summary>
    /// This is the constructor used when dependency injection builds the context, as Program
    /// registers it.
    /// </summary>
    public CloudJwtContext(DbContextOptions<CloudJwtContext> options) : base(options) { }

    private void OnModelCreatingSqlServer(ModelBuilder modelBuilder) {
        modelBuilder.Entity<Api>(entity => {
            entity.HasKey(e => e.ApiPk);

            entity.ToTable("Api");

            entity.Property(e => e.ApiPk).HasColumnName("Api_PK");
            // IsUnicode(false) stores the secret as varchar rather than nvarchar, capped at 64
            // characters.
            entity.Property(e => e.ClefSecrete)
                .HasMaxLength(64)
                .IsUnicode(false)
                .HasColumnName("Clef_Secrete");
        });

        modelBuilder.Entity<Consommateur>(entity => {
            entity.HasKey(e => e.ConsommateurPk);

            entity.ToTable("Consommateur");

            entity.Property(e => e.ConsommateurPk).HasColumnName("Consommateur_PK");
            entity.Property(e => e.ClefSecrete)
                .HasMaxLength(64)
                .IsUnicode(false)
                .HasColumnName("Clef_Secrete");

            // The join rows have no entity class; each one is a property bag holding two int keys
            // mapped to the columns below. ClientSetNull gives the database constraints no
            // cascade, so on delete EF only adjusts join rows it is tracking.
            entity.HasMany(d => d.CaPkApiFks).WithMany(p => p.CaPkConsommateurFks)
                .UsingEntity<Dictionary<string, object>>(
                    "ConsommateurApi",
                    r => r.HasOne<Api>().WithMany()
                        .HasForeignKey("CaPkApiFk")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .HasConstraintName("FK_CA_Api"),
                    l => l.HasOne<Consommateur>().WithMany()
                        .HasForeignKey("CaPkConsommateurFk")
                        .OnDelete(DeleteBehavior.ClientSetNull)
                        .HasConstraintName("FK_CA_Consommateur"),
                    j => {
                        // The composite key makes each consumer-API pair unique, so linking the
                        // same pair twice is rejected.
                        j.HasKey("CaPkConsommateurFk", "CaPkApiFk");
                        j.ToTable("Consommateur_Api");
                        j.IndexerProperty<int>("CaPkConsommateurFk").HasColumnName("CA_PK_Consommateur_FK");
                        j.IndexerProperty<int>("CaPkApiFk").HasColumnName("CA_PK_Api_FK");
                    });
        });

        modelBuilder.Entity<Jeton>(entity => {
            entity.HasKey(e => e.JetonPk);

            entity.ToTable("Jeton");

            entity.Property(e => e.JetonPk).HasColumnName("Jeton_PK");
            // These dates use SQL Server datetime, which is less precise than DateTime.
            entity.Property(e => e.DateAjout)
                .HasColumnType("datetime")
                .HasColumnName("Date_Ajout");
            entity.Property(e => e.DateGenerationJwt)
                .HasColumnType("datetime")
                .HasColumnName("Date_Generation_Jwt");
            entity.Property(e => e.DateMaj)
                .HasColumnType("datetime")
                .HasColumnName("Date_Maj");
            // Jwt keeps its property name as the column name, and tokens longer than 600
            // characters do not fit.
            entity.Property(e => e.Jwt)
                .HasMaxLength(600)
                .IsUnicode(false);
        });
    }

}
