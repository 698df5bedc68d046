/*
 * Entity for a registered API: its key, its secret, and the consumers linked to it.
 */
namespace API_Access_Control.Models.Entities;

public class Api {
    public int ApiPk { get; set; }

    public string ClefSecrete { get; set; } = null!;

    public virtual ICollection<Consommateur> CaPkConsommateurFks { get; set; } = new List<Consommateur>();
}
