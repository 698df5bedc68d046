/*
 * Entity for a stored JWT with a revocation flag and three timestamps, mapped to the Jeton table.
 */
using System;

namespace API_Access_Control.Models.Entities;

public class Jeton
{
    public int JetonPk { get; set; }

    public string Jwt { get; set; } = null!;

    public bool Revoque { get; set; }

    public DateTime DateGenerationJwt { get; set; }

    public DateTime DateAjout { get; set; }

    public DateTime DateMaj { get; set; }
}
