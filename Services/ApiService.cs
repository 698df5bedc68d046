/*
 * Answers two database questions about an API: whether an id and secret match one row, and whether
 * a given consumer is linked to it through the join table.
 */
using API_Access_Control.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace API_Access_Control.Services;

public class ApiService {
	private readonly CloudJwtContext _context;

	public ApiService(CloudJwtContext context) {
		this._context = context;
	}

	public bool Exists(int apiId, string apiSecret) {
		return _context.Apis.Any(a => a.ApiPk.Equals(apiId) && a.ClefSecrete.Equals(apiSecret));
	}

	public bool IsLinked(int apiId, int callerId) {
		// The secret is not checked here; ValidatorHandler calls Exists first.
		return _context.Apis.Any(a => a.ApiPk.Equals(apiId) && a.CaPkConsommateurFks.Any(c => c.ConsommateurPk.Equals(callerId)));
	}
}
