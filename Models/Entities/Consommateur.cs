/*
 * Entity for a consumer that requests tokens: its key, its secret, and the APIs it is linked to.
 */
using System.Collections.Generic;

namespace API_Access_Control.Models.Entities;

public class Consommateur
{
    public int ConsommateurPk { get; set; }

    public string ClefSecrete { get; set; } = null!;

    public virtual ICollection<Api> CaPkApiFks { get; set; } = new List<Api>();
}
